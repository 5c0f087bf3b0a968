// Stand-in for Unity UI's VerticalLayoutGroup: stacks the active children from the top, each at
// its own height, with the spacing between them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class VerticalLayoutGroup : UIBehaviour
    {
        [SerializeField] private float m_Spacing;

        public float spacing { get => m_Spacing; set => m_Spacing = value; }

        /// <summary>Places the children; the stand-in's event system calls it before it aims.</summary>
        public void SetLayoutVertical()
        {
            RectTransform rt = (RectTransform)transform;
            float y = rt.rect.yMax;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform c)) continue;
                c.anchorMin = new Vector2(0.5f, 0.5f);
                c.anchorMax = new Vector2(0.5f, 0.5f);
                float h = c.rect.height;
                c.localPosition = new Vector3(0, y - h * (1 - c.pivot.y), 0);
                y -= h + m_Spacing;
            }
        }

        protected virtual void LateUpdate() => SetLayoutVertical();
    }
}
