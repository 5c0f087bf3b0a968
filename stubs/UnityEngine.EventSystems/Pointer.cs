// Pointer input of the stand-in for Unity's UI event system: the host presses, releases and moves
// a pointer at a screen point; the topmost graphic under it (by canvas sorting, then hierarchy
// order) is hit, and the pointer events go to the nearest handler up its parents, as
// ExecuteEvents.ExecuteHierarchy does.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public partial class EventSystem
    {
        private PointerEventData m_Pointer;

        /// <summary>The screen point at the centre of an object's rect (on an overlay canvas world space is screen pixels).</summary>
        public static Vector2 ScreenPointOf(GameObject go)
        {
            RectTransform rt = go.transform as RectTransform;
            return rt != null ? rt.TransformPoint(rt.rect.center) : go.transform.position;
        }

        /// <summary>The screen rect of an object: its lower left corner and its size.</summary>
        public static Rect ScreenRectOf(RectTransform rt)
        {
            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
        }

        /// <summary>The topmost raycast target under the point, or null.</summary>
        public static GameObject RaycastAt(Vector2 point)
        {
            foreach (VerticalLayoutGroup layout in UnityEngine.Object.FindObjectsOfType<VerticalLayoutGroup>()) layout.SetLayoutVertical();
            foreach (GridLayoutGroup layout in UnityEngine.Object.FindObjectsOfType<GridLayoutGroup>()) layout.SetLayoutVertical();
            GameObject best = null;
            int bestOrder = int.MinValue;
            List<GameObject> all = PlayerLoop.SceneObjects();
            for (int i = 0; i < all.Count; i++)
            {
                GameObject go = all[i];
                Graphic g = go.GetComponent<Graphic>();
                if (g == null || !g.raycastTarget || !g.isActiveAndEnabled || !(go.transform is RectTransform rt)) continue;
                if (!ScreenRectOf(rt).Contains(point)) continue;
                int order = SortingOrder(go.transform);
                if (best == null || order >= bestOrder)
                {
                    best = go;
                    bestOrder = order;
                }
            }
            return best;
        }

        private static int SortingOrder(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && (c.overrideSorting || t.parent == null)) return c.sortingOrder;
            }
            return 0;
        }

        /// <summary>The nearest object up the parents that has a handler of type T.</summary>
        public static GameObject GetEventHandler<T>(GameObject go) where T : IEventSystemHandler
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
                }
            }
            return null;
        }

        private static GameObject Execute<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(target);
            if (handler == null) return null;
            foreach (T h in handler.GetComponents<T>()) call(h);
            return handler;
        }

        public void PointerDown(Vector2 point)
        {
            Input.mousePosition = point;
            Input.SetMouseButton(0, true);
            GameObject hit = RaycastAt(point);
            m_Pointer = new PointerEventData(this)
            {
                position = point, pointerEnter = hit,
            };
            m_Pointer.pointerPress = Execute<IPointerDownHandler>(hit, h => h.OnPointerDown(m_Pointer)) ?? GetEventHandler<IPointerClickHandler>(hit);
        }

        public void PointerMove(Vector2 point)
        {
            Input.mousePosition = point;
            if (m_Pointer == null) return;
            m_Pointer.position = point;
        }

        public void PointerUp(Vector2 point)
        {
            PointerMove(point);
            Input.SetMouseButton(0, false);
            if (m_Pointer == null) return;
            PointerEventData data = m_Pointer;
            m_Pointer = null;
            GameObject hit = RaycastAt(point);
            if (data.pointerPress != null) Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            if (data.pointerPress != null && data.pointerPress == GetEventHandler<IPointerClickHandler>(hit))
            {
                Execute<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));
            }
            // A touch that ends leaves the object it was over.
            if (data.pointerEnter != null) Execute<IPointerExitHandler>(data.pointerEnter, h => h.OnPointerExit(data));
        }
    }
}
