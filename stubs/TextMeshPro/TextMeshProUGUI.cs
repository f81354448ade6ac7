// Stand-in for TextMeshPro's UI text (TMPro.TextMeshProUGUI): a text Graphic holding its string.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        string m_text = "";
        public string text { get => m_text; set => m_text = value; }
        public void SetText(string sourceText) { text = sourceText; }
    }
}
