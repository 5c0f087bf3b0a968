// Stand-in for Unity UI (UnityEngine.UI): Graphic, MaskableGraphic, Text, Image and Button.
// Nothing is drawn. A graphic builds its mesh at the start of the frame after it changed, as the
// canvas would before drawing. A Text lays out one 4-vertex quad per character outside rich text
// tags, each a fixed advance (its font size) wide, from the top left of its rect, wrapping at the
// rect's width; lines below the rect are kept.
using System;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [NonSerialized] private bool m_VerticesDirty;

        public virtual Color color
        {
            get => m_Color;
            set
            {
                if (m_Color == value) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }

        public RectTransform rectTransform => transform as RectTransform;

        protected virtual void OnEnable() => SetVerticesDirty();

        /// <summary>The mesh is built again at the start of the next frame.</summary>
        public virtual void SetVerticesDirty()
        {
            if (m_VerticesDirty) return;
            m_VerticesDirty = true;
            PlayerLoop.Later(Rebuild);
        }

        /// <summary>Builds the mesh now, if it changed and the graphic is shown.</summary>
        public void Rebuild()
        {
            if (this == null || !m_VerticesDirty) return;
            m_VerticesDirty = false;
            if (IsActive()) OnPopulateMesh(new VertexHelper());
        }

        /// <summary>A quad over the rect.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = rectTransform.rect;
            vh.AddVert(new Vector3(r.xMin, r.yMin), color);
            vh.AddVert(new Vector3(r.xMin, r.yMax), color);
            vh.AddVert(new Vector3(r.xMax, r.yMax), color);
            vh.AddVert(new Vector3(r.xMax, r.yMin), color);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {

    }

    public class Text : MaskableGraphic
    {
        private static readonly Regex s_Tag = new Regex(@"\G</?(b|i|size|color|material|quad)(=[^>]*)?>");

        [SerializeField] private Font m_Font;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private int m_MinSize = 10;
        [SerializeField] private int m_MaxSize = 40;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_AlignByGeometry;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;

        public virtual string text
        {
            get => m_Text;
            set
            {
                if (m_Text == (value ?? string.Empty)) return;
                m_Text = value ?? string.Empty;
                SetVerticesDirty();
            }
        }

        public Font font { get => m_Font; set { m_Font = value; SetVerticesDirty(); } }
        public bool supportRichText { get => m_RichText; set { m_RichText = value; SetVerticesDirty(); } }
        public bool resizeTextForBestFit { get => m_BestFit; set => m_BestFit = value; }
        public int resizeTextMinSize { get => m_MinSize; set => m_MinSize = value; }
        public int resizeTextMaxSize { get => m_MaxSize; set => m_MaxSize = value; }
        public TextAnchor alignment { get => m_Alignment; set { m_Alignment = value; SetVerticesDirty(); } }
        public bool alignByGeometry { get => m_AlignByGeometry; set => m_AlignByGeometry = value; }
        public int fontSize { get => m_FontSize; set { m_FontSize = value; SetVerticesDirty(); } }
        public HorizontalWrapMode horizontalOverflow { get => m_HorizontalOverflow; set { m_HorizontalOverflow = value; SetVerticesDirty(); } }
        public VerticalWrapMode verticalOverflow { get => m_VerticalOverflow; set => m_VerticalOverflow = value; }
        public float lineSpacing { get => m_LineSpacing; set { m_LineSpacing = value; SetVerticesDirty(); } }
        public FontStyle fontStyle { get => m_FontStyle; set => m_FontStyle = value; }

        /// <summary>One quad per character outside rich text tags; a line break gives an empty one.</summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            Rect r = rectTransform.rect;
            float advance = m_FontSize, lineHeight = m_FontSize * m_LineSpacing;
            float x = r.xMin, y = r.yMax;
            for (int i = 0; i < m_Text.Length; i++)
            {
                if (m_RichText && m_Text[i] == '<')
                {
                    Match tag = s_Tag.Match(m_Text, i);
                    if (tag.Success)
                    {
                        i += tag.Length - 1;
                        continue;
                    }
                }
                if (m_Text[i] == '\n')
                {
                    AddQuad(toFill, x, y, 0f, lineHeight);
                    x = r.xMin;
                    y -= lineHeight;
                    continue;
                }
                if (m_HorizontalOverflow == HorizontalWrapMode.Wrap && x > r.xMin && x + advance > r.xMax)
                {
                    x = r.xMin;
                    y -= lineHeight;
                }
                AddQuad(toFill, x, y, advance, lineHeight);
                x += advance;
            }
        }

        /// <summary>The screen point at the middle of the index-th quad that OnPopulateMesh lays out; false past the last.</summary>
        internal bool ScreenPointOfCharacter(int index, out Vector2 point)
        {
            VertexHelper vh = new VertexHelper();
            OnPopulateMesh(vh);
            point = Vector2.zero;
            if (index < 0 || index * 4 + 2 >= vh.currentVertCount) return false;
            UIVertex a = new UIVertex(), b = new UIVertex();
            vh.PopulateUIVertex(ref a, index * 4);
            vh.PopulateUIVertex(ref b, index * 4 + 2);
            point = rectTransform.TransformPoint((a.position + b.position) / 2f);
            return true;
        }

        private void AddQuad(VertexHelper vh, float x, float top, float width, float height)
        {
            vh.AddVert(new Vector3(x, top), color);
            vh.AddVert(new Vector3(x + width, top), color);
            vh.AddVert(new Vector3(x + width, top - height), color);
            vh.AddVert(new Vector3(x, top - height), color);
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set { m_Sprite = value; SetVerticesDirty(); } }

        /// <summary>Sizes the rect to the sprite's pixels.</summary>
        public void SetNativeSize()
        {
            if (m_Sprite == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = m_Sprite.rect.size;
            SetVerticesDirty();
        }
    }

    /// <summary>Takes the clicks on its object, as a button does; nothing here listens to them.</summary>
    public class Button : UIBehaviour, IPointerClickHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }
    }
}
