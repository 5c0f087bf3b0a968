/*
 * UI hit test: checks whether a screen point falls inside an active RectTransform's rect,
 * converting the point through the root canvas's camera.
 */
namespace Utility
{
    using UnityEngine;

    /// <summary>
    /// UGUI相关的实用函数。
    /// </summary>
    public static class UGUIAssistant
    {
        /// <summary>
        /// 屏幕上的点是否落在目标（激活的RectTransform）的矩形内。
        /// 目标所在画布不是Overlay时，用画布的相机换算。
        /// </summary>
        public static bool IsHaveTarget(Vector2 screenPosition, GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }

            RectTransform rectTransform = target.transform as RectTransform;
            if (rectTransform == null)
            {
                return false;
            }

            Canvas canvas = target.GetComponentInParent<Canvas>();
            // Overlay canvases, and targets with no canvas above them, pass a null camera, which
            // is what RectTransformUtility expects for Screen Space - Overlay.
            Camera camera = canvas != null && canvas.rootCanvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.rootCanvas.worldCamera : null;
            // If the point cannot be projected onto the rect's plane the conversion fails, which
            // also yields false.
            return RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPosition, camera, out Vector2 localPoint)
                   && rectTransform.rect.Contains(localPoint);
        }
    }
}
