// Stand-in for Unity UI's graphics (Graphic, MaskableGraphic, Text, Image) and VertexHelper. Text
// lays out simply and fixed: one 4-vertex quad per character, rich-text tags skipped, a fixed
// advance per character.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>The vertices of one UI mesh as they are filled.</summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();

        public int currentVertCount => m_Verts.Count;

        public void Clear() => m_Verts.Clear();

        public void AddVert(UIVertex v) => m_Verts.Add(v);

        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = m_Verts[i];
    }

    /// <summary>
    /// A dirty graphic rebuilds its mesh at the start of the next frame, as the canvas would
    /// before rendering.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        private bool m_VertsDirty;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>The last mesh built.</summary>
        public VertexHelper mesh { get; } = new VertexHelper();

        public virtual void SetVerticesDirty()
        {
            if (m_VertsDirty) return;
            m_VertsDirty = true;
            PlayerLoop.Later(() => { if (m_VertsDirty && this) Rebuild(); });
        }

        /// <summary>Builds the mesh now.</summary>
        public void Rebuild()
        {
            m_VertsDirty = false;
            OnPopulateMesh(mesh);
        }

        protected virtual void OnEnable() => SetVerticesDirty();

        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set { m_Sprite = value; SetVerticesDirty(); } }
    }

    public class Text : MaskableGraphic
    {
        private static readonly Regex s_Tags = new Regex(@"</?(b|i|size|color|material|quad)(=[^>]*)?>");

        [SerializeField] protected string m_Text = string.Empty;

        public Font font { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public bool alignByGeometry { get; set; }
        public int fontSize { get; set; } = 14;
        public HorizontalWrapMode horizontalOverflow { get; set; } = HorizontalWrapMode.Wrap;
        public VerticalWrapMode verticalOverflow { get; set; } = VerticalWrapMode.Truncate;
        public float lineSpacing { get; set; } = 1f;
        public FontStyle fontStyle { get; set; } = FontStyle.Normal;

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

        /// <summary>
        /// From the rect's upper left corner, each character outside a rich-text tag gets a quad
        /// fontSize high and fontSize/2 wide; a line break gets an empty quad and starts a new line
        /// fontSize*lineSpacing lower.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
            string s = m_Text ?? string.Empty;
            Rect r = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
            float advance = fontSize * 0.5f, x = r.xMin, y = r.yMax;
            for (int i = 0; i < s.Length; i++)
            {
                if (supportRichText && s[i] == '<')
                {
                    Match tag = s_Tags.Match(s, i);
                    if (tag.Success && tag.Index == i)
                    {
                        i += tag.Length - 1;
                        continue;
                    }
                }
                float w = s[i] == '\n' ? 0 : advance;
                AddQuad(toFill, x, y - fontSize, x + w, y);
                x += w;
                if (s[i] == '\n')
                {
                    x = r.xMin;
                    y -= fontSize * lineSpacing;
                }
            }
        }

        private void AddQuad(VertexHelper vh, float x0, float y0, float x1, float y1)
        {
            Color32 c = color;
            vh.AddVert(new UIVertex { position = new Vector3(x0, y1), color = c });
            vh.AddVert(new UIVertex { position = new Vector3(x1, y1), color = c });
            vh.AddVert(new UIVertex { position = new Vector3(x1, y0), color = c });
            vh.AddVert(new UIVertex { position = new Vector3(x0, y0), color = c });
        }
    }
}
