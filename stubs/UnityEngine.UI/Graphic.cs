// Stand-in for Unity UI's graphics: MaskableGraphic (the one graphic base), VertexHelper, Image, RawImage, Text (values only, nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : UIBehaviour
    {
        Material m_Material;
        Material defaultMaterial;
        protected bool useLegacyMeshGeneration { get; set; }

        public Color color { get; set; } = Color.white;
        /// <summary>The material set, else this graphic's default UI material.</summary>
        public Material material
        {
            get => m_Material ?? (defaultMaterial ??= new Material(Shader.Find("UI/Default")));
            set => m_Material = value;
        }
        public RectTransform rectTransform => transform as RectTransform;

        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    /// <summary>The vertices a graphic would draw.</summary>
    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
    }
}
