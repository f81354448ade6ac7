using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The steering area: a drag on it sets the direction the player's dinosaur turns to. The camera
/// looks along world +z, so screen right is +x and screen up is +z. Drags count only while
/// enableTouch is on (during a round); the direction stays after the drag, so the dinosaur keeps
/// going the last way it was steered.
/// </summary>
public class DirectionInput : MonoBehaviour, IDragHandler
{
    public static DirectionInput Instance;
    public bool enableTouch;
    public Vector3 direction = Vector3.zero; //最后拖动的方向，回合开始时为zero

    private void Awake()
    {
        Instance = this;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!enableTouch || eventData.delta == Vector2.zero)
        {
            return;
        }
        direction = new Vector3(eventData.delta.x, 0, eventData.delta.y).normalized;
    }
}
