// Stand-in for UnityEngine.ScreenCapture (Unity engine). Nothing is drawn here, so a capture of the
// screen is the text of what it shows: each active object with a Text or a Button, by its path,
// with its text and whether it is a button.
using System.IO;
using System.Text;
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

        /// <summary>One line per active object that shows a text or is a button.</summary>
        public static string Describe()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                Text text = go.GetComponent<Text>();
                Button button = go.GetComponent<Button>();
                bool showsText = text != null && text.enabled;
                bool isButton = button != null && button.enabled;
                if (!showsText && !isButton) continue;
                sb.Append(PlayerLoop.PathOf(go.transform));
                if (isButton) sb.Append(" [button]");
                if (showsText) sb.Append(" \"").Append(text.text).Append('"');
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
