// Stand-in for Unity UI's graphics: Graphic, MaskableGraphic, VertexHelper, Image, RawImage, Text (values only, nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        Material m_Material;
        Material defaultMaterial;
        protected bool useLegacyMeshGeneration { get; set; } = true;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        /// <summary>The material set, else this graphic's default UI material.</summary>
        public virtual Material material
        {
            get => m_Material ?? (defaultMaterial ??= new Material(Shader.Find("UI/Default")) { name = "Default UI Material" });
            set => m_Material = value;
        }
        public RectTransform rectTransform => transform as RectTransform;

        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public abstract class MaskableGraphic : Graphic { }

    /// <summary>The vertices a graphic would draw.</summary>
    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Image : MaskableGraphic
    {
        Sprite m_Sprite;
        float m_FillAmount = 1;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (m_Sprite != null) rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value; }
        public Font font { get; set; }
    }
}
