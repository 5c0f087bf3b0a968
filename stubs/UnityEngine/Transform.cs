// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): the hierarchy, local and
// world position, rotation and scale; a RectTransform lays itself out inside its parent's rect.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        /// <summary>Used when AddComponent turns a Transform into a RectTransform.</summary>
        internal virtual void TakeOver(Transform old)
        {
            m_LocalRotation = old.m_LocalRotation;
            m_LocalScale = old.m_LocalScale;
            m_Parent = old.m_Parent;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(old)] = this;
            localPosition = old.m_LocalPosition;
            foreach (Transform c in old.m_Children) { c.m_Parent = this; m_Children.Add(c); }
            old.m_Children.Clear();
        }

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value);
        }

        public int childCount => m_Children.Count;

        public virtual Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }


        /// <summary>
        /// Here a local point is scaled by lossyScale and then turned by the world rotation, while
        /// Unity multiplies by the full localToWorldMatrix. The two differ when a rotated child
        /// sits under a parent with non-uniform scale. For example, take a parent with scale (2, 1,
        /// 1) and a child turned 90° about z. The child's point (1, 0, 0) gives (0, 2, 0) here but
        /// (0, 1, 0) in Unity.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        /// <summary>
        /// This undoes the same lossyScale-then-rotation shortcut as TransformPoint rather than
        /// Unity's inverse matrix, so the two diverge from Unity in the same cases.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            PlayerLoop.HierarchyChanged(this, wasActive);
        }

        public Transform GetChild(int index) => m_Children[index];

        public int GetSiblingIndex() => m_Parent == null ? PlayerLoop.RootIndex(this) : m_Parent.m_Children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place here, while Unity moves a root object among the
            // scene's root objects.
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            index = Math.Max(0, Math.Min(index, m_Parent.m_Children.Count));
            m_Parent.m_Children.Insert(index, this);
        }



        /// <summary>Finds a child by name, or by a path of names such as "A/B".</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in current.m_Children)
                {
                    if (c.name == part) { next = c; break; }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }



        public IEnumerator GetEnumerator() => new List<Transform>(m_Children).GetEnumerator();

        internal void CollectSubtree(List<GameObject> list)
        {
            list.Add(gameObject);
            foreach (Transform c in m_Children) c.CollectSubtree(list);
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchoredPosition;
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] private float m_Z;

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }

        /// <summary>Follows the anchors: the anchored position plus the anchors' reference point in the parent.</summary>
        public override Vector3 localPosition
        {
            get
            {
                // A root canvas covers the screen: its centre is the screen's, so world space is screen pixels.
                if (IsRootCanvas) return new Vector3(Screen.width / 2f, Screen.height / 2f, m_Z);
                Vector2 p = m_AnchoredPosition + AnchorOffset();
                return new Vector3(p.x, p.y, m_Z);
            }
            set { m_AnchoredPosition = (Vector2)value - AnchorOffset(); m_Z = value.z; }
        }

        public Vector2 offsetMin
        {
            get => m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                Vector2 offset = value - (m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot));
                m_SizeDelta -= offset;
                anchoredPosition = m_AnchoredPosition + Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                Vector2 offset = value - (m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot));
                m_SizeDelta += offset;
                anchoredPosition = m_AnchoredPosition + Vector2.Scale(offset, m_Pivot);
            }
        }

        /// <summary>The rect in local space, relative to the pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = ParentSize();
                Vector2 own = IsRootCanvas ? size : Vector2.Scale(size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-own.x * m_Pivot.x, -own.y * m_Pivot.y, own.x, own.y);
            }
        }



        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }


        /// <summary>Where the anchors' reference point lies in the parent's local space.</summary>
        private Vector2 AnchorOffset()
        {
            if (!(parent is RectTransform p)) return Vector2.zero;
            Rect pr = p.rect;
            Vector2 size = pr.size;
            Vector2 refPoint = new Vector2(pr.xMin + size.x * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x),
                pr.yMin + size.y * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y));
            return refPoint;
        }

        private bool IsRootCanvas => parent == null && gameObject != null && gameObject.GetComponent<Canvas>() != null;

        private Vector2 ParentSize()
        {
            if (parent is RectTransform p) return p.rect.size;
            return new Vector2(Screen.width, Screen.height);
        }

    }
}
