/*
 * One row of a score ranking. Refresh writes the rank and the dinosaur's score through the
 * localized GameUIScore format and colours the row by the dinosaur's colour id. InitSelf marks the
 * row as the self row.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RankItem : MonoBehaviour
{
    /// <summary>
    /// 排名
    /// </summary>
    private int rank;

    /// <summary>
    /// 排名信息
    /// </summary>
    public TextMeshProUGUI textInfo;

    /// <summary>
    /// 背景
    /// </summary>
    public Image imgBg;

    public Image rankBg;

    /// <summary>
    /// 是否为自己
    /// </summary>
    private bool isSelf = false;

    /// <summary>
    /// 自己使用
    /// </summary>
    /// <param name="ctrl"></param>
    public void InitSelf(DinosaurControllerBase ctrl)
    {
        isSelf = true;
    }

    public void InitNpc(int rank)
    {
        this.rank = rank;
    }

    /// <summary>
    /// 刷新排名
    /// </summary>
    /// <param name="rank"></param>
    public void Refresh(DinosaurControllerBase ctrl, int rank)
    {
        textInfo.text = string.Format(LanguageData.Instance.GetText("GameUIScore"), rank, ctrl.ScoreCount);

        Color color;

        // The self row tints the whole background and forces white text. Other rows tint only
        // rankBg, using the HTML colour string that UIMgr.npcColors holds for the colour id.
        if (isSelf)
        {
            ColorUtility.TryParseHtmlString(UIMgr.npcColors[ctrl.infoData.colorId], out color);
            imgBg.color = color;
            textInfo.color = Color.white;
        }
        else
        {
            ColorUtility.TryParseHtmlString(UIMgr.npcColors[ctrl.infoData.colorId], out color);
            rankBg.color = color;
        }
    }
}
