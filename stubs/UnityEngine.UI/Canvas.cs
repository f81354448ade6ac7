// Stand-in for Unity's Canvas, CanvasGroup, ICanvasRaycastFilter, RectTransformUtility and the UI layout helpers (layout itself is a no-op: nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point on the rect's plane, in the rect's local space. No camera = a screen-space canvas (world = screen).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = screenPoint;
            if (cam != null) world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, cam.WorldToScreenPoint(rect.position).z));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 p) && rect.rect.Contains(p);
        }
    }
}

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour { }

    public static class LayoutRebuilder
    {
        /// <summary>No-op: there is no layout pass.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
