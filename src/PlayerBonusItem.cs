/*
 * Fills one prize-winner entry with an avatar and a name. Awake loads every sprite under
 * Resources/Icons and asks GlobalVariableInfor whether to refresh. On a refresh, Start picks a
 * random sprite and name not already in BonusInforPanel's static lists, adds them to those lists,
 * and stores their indices in PlayerPrefs keyed by Itemid. Otherwise it reads the stored indices
 * back, using index 0 when a stored index is −1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBonusItem : MonoBehaviour
{
    [Header("所有图片资源")] [SerializeField] private Sprite[] m_AllIconSprites;
    [Header("头像")] [SerializeField] private Image m_IconImg;
    [Header("名字")] [SerializeField] private Text m_NameText;
    /// <summary>
    /// Name pool of 14 entries. The refresh path picks from it without repeats across items.
    /// </summary>
    private string[] m_PlayerName = { "醒不来的梦", "皎月夜", "Agness", "Cloud", "TommyS", "遗失的美好", "南小瓜", "Edison", "浅浅淡淡", "Mathews", "水寒枫", "SkyChaser", "富有的企鹅", "Willian" };


    private string playerName;
    private Sprite sprite;
    private int nameId;
    private int spriteId;
    public int Itemid;
    private bool isRefresh;


    private void Awake()
    {
        m_AllIconSprites = Resources.LoadAll<Sprite>("Icons");
        isRefresh = GlobalVariableInfor.JudgeIsRefreshBonusInfor();
    }
    void Start()
    {
        if (isRefresh)
        {
            // 刷新信息
            spriteId = Random.Range(0, m_AllIconSprites.Length);
            // Redraws until it finds an index not in SpriteIdList. The loop ends only while some
            // sprite index is still unused.
            while (BonusInforPanel.SpriteIdList.Contains(spriteId))
            {
                spriteId = Random.Range(0, m_AllIconSprites.Length);
            }
            BonusInforPanel.SpriteIdList.Add(spriteId);
            PlayerPrefs.SetInt(GlobalVariableInfor.PrizewinnersSpriteId + Itemid, spriteId);


            nameId = Random.Range(0, m_PlayerName.Length);
            playerName = m_PlayerName[nameId];
            // Name repeats are checked by string, not by index, against BonusInforPanel.nameList.
            while (BonusInforPanel.nameList.Contains(playerName))
            {
                nameId = Random.Range(0, m_PlayerName.Length);
                playerName = m_PlayerName[nameId];
            }
            BonusInforPanel.nameList.Add(playerName);
            PlayerPrefs.SetInt(GlobalVariableInfor.PrizewinnersNameId + Itemid, nameId);

            // 赋值
            spriteId = GlobalVariableInfor.GetPrizeWinnerSpriteId(Itemid);
            sprite = m_AllIconSprites[spriteId];

        }
        else
        {
            spriteId = GlobalVariableInfor.GetPrizeWinnerSpriteId(Itemid);
            // −1 is treated as "nothing stored", and the first sprite is used instead.
            if (spriteId != -1)
            {
                sprite = m_AllIconSprites[spriteId];
            }
            else
            {
                sprite = m_AllIconSprites[0];
            }
            nameId = GlobalVariableInfor.GetPrizeWinnerNameId(Itemid);
            if (nameId != -1)
            {
                playerName = m_PlayerName[nameId];
            }
            else
            {
                playerName = m_PlayerName[0];
            }
        }

        m_IconImg.sprite = sprite;
        m_NameText.text = playerName;
    }



    void Update()
    {

    }

    private void OnDisable()
    {
        // The entry destroys itself when disabled, so each time the panel is shown again it needs
        // new entries.
        Destroy(this.gameObject);
    }




}
