// Stand-in for Unity's EventSystems: UIBehaviour, PointerEventData, the pointer/drag handler interfaces, and a dispatcher that plays a click or a drag on an object.
using System;
using UnityEngine;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
    }

    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>
    /// Plays pointer input on an active object, as the event system does for a touch on it: each event goes to
    /// the nearest object from it up to the root that has an enabled handler of that kind (all its handlers).
    /// </summary>
    public static class PointerDispatcher
    {
        /// <summary>Pointer down, up, then click.</summary>
        public static void Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return;
            var e = new PointerEventData();
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(e));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(e));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(e));
        }

        /// <summary>Begin drag, one drag by delta, end drag.</summary>
        public static void Drag(GameObject go, Vector2 delta)
        {
            if (go == null || !go.activeInHierarchy) return;
            var e = new PointerEventData();
            Send<IBeginDragHandler>(go, h => h.OnBeginDrag(e));
            e.delta = delta;
            Send<IDragHandler>(go, h => h.OnDrag(e));
            Send<IEndDragHandler>(go, h => h.OnEndDrag(e));
        }

        static void Send<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                bool found = false;
                foreach (T h in t.GetComponents<T>())
                {
                    if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                    found = true;
                    try { call(h); }
                    catch (Exception ex) { Debug.LogException(ex); }     // logged, as the event system does
                }
                if (found) return;
            }
        }
    }
}
