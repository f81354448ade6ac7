/*
 * Labels one dinosaur in a name list with its nickname and a colour from UIMgr.npcColors, chosen
 * by its colorId. Refresh repeats Init's work and also writes the rank.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DinosaurNameItem : MonoBehaviour
{
    public Image imgBg;
    public TextMeshProUGUI textRank;
    public Text textName;

    public void Init(DinosaurControllerBase ctrl)
    {
        // The parse result is ignored; the background and rank text take whatever colour it
        // outputs.
        ColorUtility.TryParseHtmlString(UIMgr.npcColors[ctrl.infoData.colorId], out Color color);
        imgBg.color = color;
        textRank.color = color;
        textName.text = ctrl.infoData.nickName;
    }

    public void Refresh(DinosaurControllerBase ctrl, int rank)
    {
        textRank.text = rank.ToString();
        ColorUtility.TryParseHtmlString(UIMgr.npcColors[ctrl.infoData.colorId], out Color color);
        imgBg.color = color;
        textRank.color = color;
        textName.text = ctrl.infoData.nickName;
    }
}
