// Stand-in for the engine's RectTransformUtility: screen points onto a RectTransform's plane.
using System;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// The ray from the camera through the screen point (without a camera, the screen point is
        /// the world point on an overlay canvas) meets the rect's plane there.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            Ray ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -1000f), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Math.Abs(denom) < 1e-6f) return false;
            float t = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            if (t < 0) return false;
            worldPoint = ray.GetPoint(t);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
