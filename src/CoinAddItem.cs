/*
 * Shows a reward string on its TextMeshPro label, and SetData replaces the text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoinAddItem : MonoBehaviour
{
    public TextMeshProUGUI rewardTxt;

    /// <summary>
    /// 设置领取的奖励
    /// </summary>
    /// <param name="txt"></param>
    public void SetData(string txt)
    {
        rewardTxt.text = txt;
    }

}
