/*
 * Turns <link>name</link> markup in a UI Text into red clickable spans and reports the clicked
 * name through onClick. When vertices are marked dirty, GetOutputText rewrites the text with color
 * tags and records each link's vertex range. OnPopulateMesh renders that rewritten text and turns
 * each range into one rectangle per line, which OnPointerClick tests against the local click
 * point. Get replaces a plain Text on a GameObject with this component and carries over its main
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HyperlinkText : Text, IPointerClickHandler
{
    /// <summary>
    /// Hyperlink点击事件
    /// 参数是超链接文本中的名字
    /// </summary>
    public Action<string> onClick;

    /// <summary>
    /// Rendered text with link tags swapped for color tags; the text property itself keeps the raw
    /// &lt;link&gt; markup.
    /// </summary>
    private string m_OutputText;

    /// <summary>
    /// <Hyperlink> Text
    /// </Hyperlink>
    /// 要给文本添加<link></link>标签
    /// 例如："去掷色子在棋盘上<link>前进5</link>步"
    /// 		当点击了Hyperkink后，onClick("前进5")会被调用，参数为link名"前进5"
    /// </summary>
    protected static readonly StringBuilder s_TextBuilder = new StringBuilder();

    /// <summary>
    /// <link>123</link>
    /// group_0 : <link>
    /// group_1 : 123
    /// group_2 : </link>
    /// </summary>
    public static readonly Regex s_HrefRegex = new Regex(@"(<link>)(.*?)(</link>)", RegexOptions.Singleline);

    /// <summary>
    /// One entry per match, in text order; GetOutputText rebuilds the list and OnPopulateMesh fills
    /// in the boxes.
    /// </summary>
    private readonly List<HyperlinkInfo> m_HyperlinkInfos = new List<HyperlinkInfo>();

    private class HyperlinkInfo
    {
        /// <summary>
        /// One rectangle per line the link covers, in the RectTransform's local space.
        /// </summary>
        public readonly List<Rect> boxes = new List<Rect>();
        /// <summary>
        /// Exclusive end vertex index, counted at four vertices per character.
        /// </summary>
        public int endIndex;
        public string name;

        public int startIndex;
    }

    public static HyperlinkText Get(Transform go)
    {
        return Get(go?.gameObject);
    }

    public static HyperlinkText Get(Component go)
    {
        return Get(go?.gameObject);
    }

    public static HyperlinkText Get(GameObject go)
    {
        if (go == null) return null;

        // If the object already has this component, it is returned unchanged and nothing is
        // copied.
        var targetCp = go.GetComponent<HyperlinkText>();
        if (targetCp) return targetCp;

        var cp = go.GetComponent<Text>();
        if (cp)
        {
            //不可能存在Text组件，所以必须创建，防止HyperlinkText组件依赖Text组件，导致Text的mesh重新计算
            var textCopy = new TextCopy
            {
                font = cp.font,
                text = cp.text,
                supportRichText = cp.supportRichText,
                resizeTextForBestFit = cp.resizeTextForBestFit,
                resizeTextMinSize = cp.resizeTextMinSize,
                resizeTextMaxSize = cp.resizeTextMaxSize,
                alignment = cp.alignment,
                alignByGeometry = cp.alignByGeometry,
                fontSize = cp.fontSize,
                horizontalOverflow = cp.horizontalOverflow,
                verticalOverflow = cp.verticalOverflow,
                lineSpacing = cp.lineSpacing,
                fontStyle = cp.fontStyle,
                color = cp.color
            };
            // The settings are held in textCopy because cp is gone after this, and the old Text is
            // removed before the new component is added. Properties not listed in TextCopy fall
            // back to their defaults.
            DestroyImmediate(cp);

            targetCp = go.AddComponent<HyperlinkText>();
            targetCp.font = textCopy.font;
            targetCp.text = textCopy.text;
            targetCp.supportRichText = textCopy.supportRichText;
            targetCp.resizeTextForBestFit = textCopy.resizeTextForBestFit;
            targetCp.resizeTextMinSize = textCopy.resizeTextMinSize;
            targetCp.resizeTextMaxSize = textCopy.resizeTextMaxSize;
            targetCp.alignment = textCopy.alignment;
            targetCp.alignByGeometry = textCopy.alignByGeometry;
            targetCp.fontSize = textCopy.fontSize;
            targetCp.horizontalOverflow = textCopy.horizontalOverflow;
            targetCp.verticalOverflow = textCopy.verticalOverflow;
            targetCp.lineSpacing = textCopy.lineSpacing;
            targetCp.fontStyle = textCopy.fontStyle;
            targetCp.color = textCopy.color;

            return targetCp;
        }

        // With no Text on the object, a fresh component with default settings is added.
        return go.AddComponent<HyperlinkText>();
    }

    public override void SetVerticesDirty()
    {
        base.SetVerticesDirty();
        // Recomputed on every dirty mark, so link ranges follow any change to text.
        m_OutputText = GetOutputText(text);
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        // Base rendering reads m_Text, so it is swapped briefly to draw the color-tagged output,
        // then restored so text still returns the raw markup.
        var orig = m_Text;
        m_Text = m_OutputText;
        base.OnPopulateMesh(toFill);
        m_Text = orig;

        var vert = new UIVertex();
        foreach (var hrefInfo in m_HyperlinkInfos)
        {
            hrefInfo.boxes.Clear();
            // A link whose first vertex was not generated, for example because it was cut off by
            // overflow, keeps no boxes and cannot be clicked.
            if (hrefInfo.startIndex >= toFill.currentVertCount) continue;

            //toFill保存了最终的mesh：根据mesh重新计算Hyperlink包围盒
            toFill.PopulateUIVertex(ref vert, hrefInfo.startIndex);
            var pos = vert.position;
            var bounds = new Bounds(pos, Vector3.zero);
            for (int i = hrefInfo.startIndex, m = hrefInfo.endIndex; i < m; i++)
            {
                if (i >= toFill.currentVertCount) break;

                toFill.PopulateUIVertex(ref vert, i);
                pos = vert.position;
                // A vertex left of the current box's minimum is taken as a wrap to a new line, so
                // the finished box is stored and a new one starts at this vertex.
                if (pos.x < bounds.min.x) //换行
                {
                    hrefInfo.boxes.Add(new Rect(bounds.min, bounds.size));
                    bounds = new Bounds(pos, Vector3.zero);
                }
                else
                {
                    bounds.Encapsulate(pos); //扩大包围盒
                }
            }

            // Stores the last box, or the only one for a link on a single line.
            hrefInfo.boxes.Add(new Rect(bounds.min, bounds.size));
        }
    }

    protected virtual string GetOutputText(string outputText)
    {
        // The shared builder is cleared on every call, so its contents hold only this text's
        // result.
        s_TextBuilder.Length = 0;
        m_HyperlinkInfos.Clear();

        var matches = s_HrefRegex.Matches(outputText);
        var indexText = 0;
        var identifyIndex = 0;
        foreach (Match match in matches)
        {
            // Copies the plain text between the previous match and this one.
            s_TextBuilder.Append(outputText.Substring(indexText, match.Index - indexText));
            var group = match.Groups[2];

            // Example: "去掷色子在棋盘上<link>前进5</link>步" has 8 characters before the link, so startIndex
            // = 8*4 = 32 and endIndex = (8+3)*4 = 44. Subtracting identifyIndex removes color tags
            // added for earlier links, which are not drawn.
            var hyperlink = new HyperlinkInfo
            {
                startIndex = (s_TextBuilder.Length - identifyIndex) * 4,
                endIndex = (s_TextBuilder.Length - identifyIndex + group.Length) * 4,
                name = group.Value
            };

            m_HyperlinkInfos.Add(hyperlink);

            var replaceBefore = "<color=red>";
            var replaceEnd = "</color>";
            s_TextBuilder.Append(replaceBefore);
            s_TextBuilder.Append(group.Value);
            s_TextBuilder.Append(replaceEnd);
            indexText = match.Index + match.Length;
            // Adds 11 + 8 = 19 tag characters per link, so the next link's index skips them.
            identifyIndex += replaceBefore.Length + replaceEnd.Length;
        }

        // Appends the text after the last match, or the whole text when there is no match.
        s_TextBuilder.Append(outputText.Substring(indexText, outputText.Length - indexText));
        return s_TextBuilder.ToString();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Converts the screen point into the same local space as the boxes, using the camera that
        // handled the press.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out var pos))
        {
            foreach (var hrefInfo in m_HyperlinkInfos)
            {
                var boxes = hrefInfo.boxes;
                for (var j = 0; j < boxes.Count; ++j)
                {
                    // The first link in text order whose box holds the point wins, and only one
                    // onClick fires per click.
                    if (boxes[j].Contains(pos))
                    {
                        onClick?.Invoke(hrefInfo.name);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the Text settings while the original component is destroyed and this one is added.
    /// </summary>
    private class TextCopy
    {
        public Font font;
        public string text;
        public bool supportRichText;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public TextAnchor alignment;
        public bool alignByGeometry;
        public int fontSize;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        public float lineSpacing;
        public FontStyle fontStyle;
        public Color color;
    }
}
