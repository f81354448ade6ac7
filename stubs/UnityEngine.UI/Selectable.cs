// Stand-in for Unity UI's controls: Button (onClick on a pointer click), Slider, InputField.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public bool interactable { get; set; } = true;
        public UnityEvent onClick { get; set; } = new UnityEvent();

        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        /// <summary>Raises onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Slider : UIBehaviour
    {
        float m_Value;
        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();
        /// <summary>Clamped to 0..1 (the default range); a change raises onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : UIBehaviour
    {
        string m_Text = "";
        public UnityEvent<string> onEndEdit { get; set; } = new UnityEvent<string>();
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }
}
