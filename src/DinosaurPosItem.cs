using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DinosaurPosItem : MonoBehaviour
{
    public Image imgLabel;
    public TextMeshProUGUI textId;
    public GameObject labelObj;

    int colorId = -1;
    /// <summary>
    /// Sprite lookup runs only when colorId changes (and on the first call, as no colour id is -1),
    /// avoiding a repeated atlas fetch on every call.
    /// </summary>
    public void SetData(DinosaurControllerBase ctrl, int rank, Vector3 direction,int colorId, float curDis)
    {
        if (this.colorId != colorId)
        {
            imgLabel.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.IO, UIMgr.MatchItemBgs[colorId]);
        }
        this.colorId = colorId;
        // Opacity falls linearly with distance: at half of posLabelDis alpha is 0.5, and at or
        // beyond it the label is invisible.
        var disRatio = Mathf.Clamp01(1 - curDis / BuildSetting.Instance.posLabelDis);
        imgLabel.color = new Color(imgLabel.color.r, imgLabel.color.g, imgLabel.color.b, disRatio);
        textId.color = new Color(textId.color.r, textId.color.g, textId.color.b, disRatio);

        textId.text = rank.ToString();
        // Points the label's up axis away from direction, so it faces back along that vector.
        labelObj.transform.up = -direction;

        // Level 45 adds 0.65 to the growth, giving scale 0.65*1.65, about 1.07; higher levels are
        // capped by Clamp01.
        var star = Mathf.Clamp01(ctrl.DinasourLevel / 45f * 0.65f);
        gameObject.transform.localScale = new Vector3(0.65f* (1+star), 0.65f * (1 + star), 1);
    }
}
