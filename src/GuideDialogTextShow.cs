/*
 * Reveals a string on the attached TextMeshPro text two characters every 0.05 seconds, and any
 * earlier reveal still running is cancelled whenever SetText is called again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 引导对话框的字符串特效显示
/// </summary>
public class GuideDialogTextShow : MonoBehaviour
{
    public TextMeshProUGUI text;//内容文本

    public string origStr;  //原始字符
    public int index = 0;   //当前显示字符的索引

    public void SetText(string str)
    {
        text = GetComponent<TextMeshProUGUI>();

        if (IsInvoking("TextAnima"))
        {
            CancelInvoke("TextAnima");
        }

        origStr = str;
        // Starting at -1 makes the ticks show 1, 3, 5 characters; a 4-character string shows 1,
        // then 3, then is clamped to 4 and stops.
        index = -1;
        InvokeRepeating("TextAnima", 0.0f, 0.05f);
    }

    private void TextAnima()
    {
        index += 2;
        if (index >= origStr.Length)
        {
            index = origStr.Length;
        }
        text.text = origStr.Substring(0, index);
        if (index >= origStr.Length)
        {
            CancelInvoke("TextAnima");
        }
       
    }
}
