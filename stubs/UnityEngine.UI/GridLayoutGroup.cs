// Stand-in for Unity UI's GridLayoutGroup: the minimum size its cells need, and the cells placed
// row by row from the upper left corner.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
        }

        [SerializeField] private Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] private Vector2 m_Spacing = Vector2.zero;
        [SerializeField] private Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] private int m_ConstraintCount = 2;
        [NonSerialized] private List<Transform> m_Placed = new List<Transform>();
        [NonSerialized] private Rect m_PlacedIn;

        public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }
        public Vector2 spacing { get => m_Spacing; set => m_Spacing = value; }
        public Constraint constraint { get => m_Constraint; set => m_Constraint = value; }
        public int constraintCount { get => m_ConstraintCount; set => m_ConstraintCount = Math.Max(1, value); }

        /// <summary>The width of the fewest columns allowed: one when flexible.</summary>
        public float minWidth => Size(MinColumns(), m_CellSize.x, m_Spacing.x);

        /// <summary>The height of the rows the active children fill at the columns that fit the current width.</summary>
        public float minHeight
        {
            get
            {
                int n = ActiveChildren();
                int rows;
                if (m_Constraint == Constraint.FixedColumnCount) rows = Ceil(n, m_ConstraintCount);
                else if (m_Constraint == Constraint.FixedRowCount) rows = m_ConstraintCount;
                else
                {
                    float width = ((RectTransform)transform).rect.width;
                    int columns = Math.Max(1, (int)Math.Floor((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
                    rows = Ceil(n, columns);
                }
                return Size(rows, m_CellSize.y, m_Spacing.y);
            }
        }

        /// <summary>Places the active children in cells of cellSize; the stand-in's event system calls it before it aims.</summary>
        public void SetLayoutVertical()
        {
            RectTransform rt = (RectTransform)transform;
            int columns = m_Constraint == Constraint.FixedColumnCount ? m_ConstraintCount
                : Math.Max(1, (int)Math.Floor((rt.rect.width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
            int i = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform c)) continue;
                c.anchorMin = new Vector2(0.5f, 0.5f);
                c.anchorMax = new Vector2(0.5f, 0.5f);
                c.sizeDelta = m_CellSize;
                float x = rt.rect.xMin + i % columns * (m_CellSize.x + m_Spacing.x) + m_CellSize.x * c.pivot.x;
                float y = rt.rect.yMax - i / columns * (m_CellSize.y + m_Spacing.y) - m_CellSize.y * (1 - c.pivot.y);
                c.localPosition = new Vector3(x, y, 0);
                i++;
            }
        }

        /// <summary>Places the children again only when its rect or its active children or their order changed, as a
        /// layout is marked for rebuild; a child that a tween moves in between stays where it was moved.</summary>
        protected virtual void LateUpdate()
        {
            List<Transform> active = new List<Transform>();
            foreach (Transform child in transform) if (child.gameObject.activeSelf) active.Add(child);
            Rect rect = ((RectTransform)transform).rect;
            if (rect == m_PlacedIn && active.SequenceEqual(m_Placed)) return;
            m_PlacedIn = rect;
            m_Placed = active;
            SetLayoutVertical();
        }

        private int MinColumns()
        {
            if (m_Constraint == Constraint.FixedColumnCount) return m_ConstraintCount;
            if (m_Constraint == Constraint.FixedRowCount) return Ceil(ActiveChildren(), m_ConstraintCount);
            return 1;
        }

        private int ActiveChildren()
        {
            int n = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf) n++;
            }
            return n;
        }

        private static int Ceil(int n, int d) => (n + d - 1) / d;

        private static float Size(int count, float cell, float space) => count <= 0 ? 0 : count * cell + (count - 1) * space;
    }
}
