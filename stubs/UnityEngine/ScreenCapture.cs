// Stand-in for UnityEngine.ScreenCapture (Unity engine). Nothing is drawn here, so a capture of the
// screen is the text of what it shows: each active object with a Text, a Button or an Image, by its
// path, with its text, whether it is a button, the image's sprite name and its colour when not
// white, and for a button or an image the screen point at its centre (as a click aims); for a
// clickable text, each <link> in it and the screen point inside the link's first character.
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        /// <summary>Writes the screen's text to the file (a relative name lies under persistentDataPath).</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, Describe());
        }

        /// <summary>One line per active object that shows a text or an image or is a button.</summary>
        public static string Describe()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                Text text = go.GetComponent<Text>();
                Button button = go.GetComponent<Button>();
                Image image = go.GetComponent<Image>();
                bool showsText = text != null && text.enabled;
                bool isButton = button != null && button.enabled;
                bool showsImage = image != null && image.enabled;
                if (!showsText && !isButton && !showsImage) continue;
                sb.Append(PlayerLoop.PathOf(go.transform));
                if (isButton) sb.Append(" [button]");
                if (showsText) sb.Append(" \"").Append(text.text).Append('"');
                if (showsText && text is IPointerClickHandler) AppendLinks(sb, text);
                if (showsImage) sb.Append(" image");
                if (showsImage && image.sprite != null) sb.Append(" \"").Append(image.sprite.name).Append('"');
                if (showsImage && image.color != Color.white)
                    sb.Append(string.Format(CultureInfo.InvariantCulture, " color {0} {1} {2} {3}", image.color.r, image.color.g, image.color.b, image.color.a));
                if (isButton || showsImage) AppendPoint(sb, " at ", EventSystem.ScreenPointOf(go));
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>" link "name" at x y" for each link; a link's tags lay out no characters.</summary>
        private static void AppendLinks(StringBuilder sb, Text text)
        {
            int tags = 0;
            foreach (Match link in Regex.Matches(text.text, "<link>(.*?)</link>", RegexOptions.Singleline))
            {
                if (text.ScreenPointOfCharacter(link.Index - tags, out Vector2 p))
                    AppendPoint(sb, " link \"" + link.Groups[1].Value + "\" at ", p);
                tags += "<link></link>".Length;
            }
        }

        private static void AppendPoint(StringBuilder sb, string label, Vector2 p) =>
            sb.Append(label).Append(Mathf.RoundToInt(p.x).ToString(CultureInfo.InvariantCulture)).Append(' ')
                .Append(Mathf.RoundToInt(p.y).ToString(CultureInfo.InvariantCulture));
    }
}
