// Stand-in for UnityEngine.RectTransformUtility (Unity engine). UI canvases are screen-space
// overlays here, so world space is screen pixels and no camera is involved.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>The screen point on the rect's plane, in world space; true unless there is no rect.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect == null ? 0f : rect.position.z);
            return rect != null;
        }

        /// <summary>The screen point in the rect's local space; true unless there is no rect.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
            return true;
        }
    }
}
