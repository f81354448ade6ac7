/*
 * Fills one row of the end-of-game ranking with a controller's localised rank, nickname, score and
 * colour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverRankItem : MonoBehaviour
{
    public TextMeshProUGUI textRank;
    public TextMeshProUGUI textScore;
    public Image imgRankBg;
    public Image imgItemBg;
    public Text textName;

    public GameObject imgFrame;

    public void Init(DinosaurControllerBase ctrl, int rank)
    {
        textRank.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("EndRank"), rank.ToString());
        textName.text = ctrl.infoData.nickName;
        textScore.text = ctrl.ScoreCount.ToString();
        // The rank background takes the colour found in UIMgr.npcColors by the controller's
        // colorId.
        ColorUtility.TryParseHtmlString(UIMgr.npcColors[ctrl.infoData.colorId], out Color color);
        imgRankBg.color = color;
        // The controller with ctlId 0 gets a white sprite tinted with its own colour, plus a
        // frame. Every other row gets a fixed sprite in plain white. Both use alpha 0.6.
        if (ctrl.infoData.ctlId == 0)
        {
            imgItemBg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.IO, "bg-bai");
            imgItemBg.color = new Color(color.r,color.g,color.b,0.6f);
            imgFrame.SetActive(true);
        }
        else
        {
            imgItemBg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "bg-jbdi");
            imgItemBg.color = new Color(1, 1, 1, 0.6f);
            imgFrame.SetActive(false);
        }
    }
}
