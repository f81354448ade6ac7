// Stand-in for TextMeshPro's UI text (TMPro.TextMeshProUGUI): a text Graphic holding its string.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        public string text { get; set; } = "";
        public void SetText(string sourceText) { text = sourceText; }
    }
}
