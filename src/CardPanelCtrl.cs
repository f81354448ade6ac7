/*
 * Shows a single awarded card and records it. On enable it picks the card in one of two ways: by a
 * weighted roll when GlobalVariableInfor.isRandomGetBonusCard is set, which it then clears, or
 * from GlobalVariableInfor.GetCardId. It shows the matching sprite and text. For the five colored
 * cards it adds one to that color's stored count and to the total count in PlayerPrefs, while a
 * gold card only changes the title sprite and text. The light behind the card spins continuously,
 * and the take button destroys the parent object.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardPanelCtrl : MonoBehaviour
{
    [SerializeField, Header("获得卡牌页面")]
    private GameObject m_CardPanel;

    /// <summary>
    /// 标题
    /// </summary>
    [SerializeField, Header("标题")]
    private Image m_TopBarImg;
    [SerializeField]
    private Sprite[] m_TitleSprites;
    /// <summary>
    /// 转动的光
    /// </summary>
    [SerializeField, Header("卡牌背景光")]
    private Transform m_LightTrans;

    /// <summary>
    /// 获得卡片图
    /// </summary>
    [SerializeField, Header("所获得卡牌图片")]
    private Image m_CardImage;
    [SerializeField, Header("所有卡牌图集")]
    private Sprite[] m_CardImgSprites;

    /// <summary>
    /// 获得卡牌描述图
    /// </summary>
    [SerializeField, Header("获得卡牌信息描述")]
    private Text m_DescriptionText;

    /// <summary>
    /// 收下按钮
    /// </summary>
    [SerializeField, Header("收下按钮")]
    private Button m_TakeButton;

    /// <summary>
    /// Values 0 to 5 index m_CardImgSprites directly, so the sprite array must list the cards in
    /// this order.
    /// </summary>
    public enum E_ColorCard
    {
        RedCard,
        OrangeCard,
        YellowCard,
        GreenCard,
        BlueCard,
        GoldCard
    }

    
    private int GetId = -1;

    private void Awake()
    {
        m_TakeButton.onClick.AddListener(() =>
        {
            // Destroys the parent GameObject, which removes this panel and everything else under
            // that parent.
            Destroy(transform.parent.gameObject);
        });
    }

    private void OnEnable()
    {
        if (GlobalVariableInfor.isRandomGetBonusCard)
        {
            GetId = JudgeIsRandomGetCard();
            // Clearing the flag here means the next showing falls back to GetCardId unless
            // something sets the flag again.
            GlobalVariableInfor.isRandomGetBonusCard = false;
        }
        else
        {
            GetId = (int)GlobalVariableInfor.GetCardId;
            //数据收集（转盘获得分红卡）
            CollectInfoEvent.SendEvent(EventType.ShareCardGet_Wheel, new string[] { "分红卡获得-转盘", GetCardName(GetId) });
        }

        m_CardImage.sprite = m_CardImgSprites[GetId];
        m_TopBarImg.sprite = m_TitleSprites[0];

        switch (GetId)
        {
            case (int)E_ColorCard.RedCard:
                // Each colored case reads, increments and writes its count, e.g. a stored red
                // count of 2 becomes 3.
                cardCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.RedCard);
                cardCount++;
                PlayerPrefs.SetInt(GlobalVariableInfor.RedCard, cardCount);
                m_DescriptionText.text = "分红红卡*1";
                break;
            case (int)E_ColorCard.OrangeCard:
                cardCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.OrangeCard);
                cardCount++;
                PlayerPrefs.SetInt(GlobalVariableInfor.OrangeCard, cardCount);
                m_DescriptionText.text = "分红橙卡*1";
                break;
            case (int)E_ColorCard.YellowCard:
                cardCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.YellowCard);
                cardCount++;
                PlayerPrefs.SetInt(GlobalVariableInfor.YellowCard, (cardCount));
                m_DescriptionText.text = "分红黄卡*1";
                break;
            case (int)E_ColorCard.GreenCard:
                cardCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.GreenCard);
                cardCount++;
                PlayerPrefs.SetInt(GlobalVariableInfor.GreenCard, (cardCount));
                m_DescriptionText.text = "分红绿卡*1";
                break;
            case (int)E_ColorCard.BlueCard:
                cardCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.BlueCard);
                cardCount++;
                PlayerPrefs.SetInt(GlobalVariableInfor.BlueCard, (cardCount));
                m_DescriptionText.text = "分红蓝卡*1";
                break;
            case (int)E_ColorCard.GoldCard:
                // Only the gold card swaps to title sprite 1; the other cards keep sprite 0, set
                // above.
                m_TopBarImg.sprite = m_TitleSprites[1];
                m_DescriptionText.text = "恭喜获得1次分红资格";
                break;
            default:
                break;
        }

        // Gold cards are left out of the total, and every colored card adds one to it.
        cardTotalCount = GlobalVariableInfor.GetCardCountInfor(GlobalVariableInfor.TotalCardCount);

        if (GetId != (int)E_ColorCard.GoldCard)
        {
            cardTotalCount++;
            PlayerPrefs.SetInt(GlobalVariableInfor.TotalCardCount, cardTotalCount);
        }

    }

    [SerializeField, Header("光转动速度")]
    private float m_RotateSpeed = 25f;
    private void Update()
    {
        // Rotate takes degrees, so scaling by deltaTime makes m_RotateSpeed degrees per second; at
        // 25, one turn takes about 14.4 seconds.
        m_LightTrans.transform.Rotate(Vector3.forward * Time.deltaTime * m_RotateSpeed);
    }

    private int JudgeIsRandomGetCard()
    {
        // Random.Range with int arguments excludes the upper bound, so this rolls 1 to 100
        // inclusive.
        int RandomNub = UnityEngine.Random.Range(1, 100 + 1);
        int GetDesNub = 0;

        // Picks the first index whose cumulative bound is at least the roll. A roll of 1–10 gives
        // 1 (orange), 11–30 gives 2 (yellow), 31–60 gives 3 (green) and 61–100 gives 4 (blue), so
        // a roll of 25 stops at index 2.
        for (int i = 0; i < CardProbCount.Length; i++)
        {
            if (RandomNub <= CardProbCount[i])
            {
                GetDesNub = i;
                break;
            }
        }

        //数据收集（关卡胜利随机获得红橙黄绿蓝卡）
        CollectInfoEvent.SendEvent(EventType.ShareCardGet_Level, new string[] { "分红卡获得-通关", GetCardName(GetDesNub) });
        // Both analytics channels are told about a level-win card, whereas the GetCardId path in
        // OnEnable sends only through CollectInfoEvent.
        GameInfoEvent.SendGameEvent(GameEventType.ShareCardGet_Level, new string[] { "分红卡获得-通关", GetCardName(GetDesNub) });

        return GetDesNub;
    }

    private string GetCardName(int id)
    {
        switch (id)
        {
            case (int)E_ColorCard.RedCard:
                return "红卡";
            case (int)E_ColorCard.OrangeCard:
                return "橙卡";
            case (int)E_ColorCard.YellowCard:
                return "黄卡";
            case (int)E_ColorCard.GreenCard:
                return "绿卡";
            case (int)E_ColorCard.BlueCard:
                return "蓝卡";
            case (int)E_ColorCard.GoldCard:
                return "金卡";
            default:
                // Ids outside the enum give an empty name in the analytics payload.
                return string.Empty;
        }
    }

    /// <summary>
    /// Cumulative upper bounds of the 1–100 roll, one per colored card id. They must stay ascending
    /// and end at 100 so that every roll matches some index.
    /// </summary>
    int[] CardProbCount = { 0, 10, 30, 60, 100 };


    private int cardCount;
    private int cardTotalCount;
}
