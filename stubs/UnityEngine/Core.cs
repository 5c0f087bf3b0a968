// Stand-in for the Unity engine's small services: Time, Debug, Application, Screen, Random,
// PlayerPrefs (kept in a file under persistentDataPath), WWW (reading a file), the script
// attributes, Color, and the asset types TextAsset, Sprite and Texture2D.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        private static int s_FrameCount;
        private static double s_Time;
        private static double s_RealTime;

        /// <summary>The fixed step of one frame of the stand-in's player loop.</summary>
        public static float captureDeltaTime { get; set; } = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => s_FrameCount;
        /// <summary>
        /// deltaTime is always captureDeltaTime times timeScale, so each frame lasts 1/60 of a
        /// second by default, whatever the wall clock does. Unity's captureDeltaTime defaults to 0,
        /// which makes deltaTime the measured frame time.
        /// </summary>
        public static float deltaTime => captureDeltaTime * timeScale;
        public static float unscaledDeltaTime => captureDeltaTime;
        public static float time => (float)s_Time;
        public static double timeAsDouble => s_Time;
        public static float unscaledTime => (float)s_RealTime;

        internal static void Advance()
        {
            s_FrameCount++;
            s_Time += deltaTime;
            s_RealTime += captureDeltaTime;
        }

        internal static void Restart()
        {
            s_FrameCount = 0;
            s_Time = 0;
            s_RealTime = 0;
            timeScale = 1f;
        }
    }

    /// <summary>
    /// Unity's LogType also has Warning, between Assert and Log, so Log and Exception here are 2
    /// and 3 where Unity's are 3 and 4.
    /// </summary>
    public enum LogType
    {
        Error,
        Assert,
        Log,
        Exception,
    }

    public static class Debug
    {

        private static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Application.RaiseLog(text, Environment.StackTrace, type);
            if (type == LogType.Log && !Application.EchoLogs) return;
            Console.Error.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored here; Unity uses it to tie the message to an object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
    }

    public static class Application
    {
        private static string s_DataPath;
        private static string s_PersistentDataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every message that goes through Debug.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>Whether plain Debug.Log messages are written out too (errors and warnings always are).</summary>
        public static bool EchoLogs { get; set; } = Environment.GetEnvironmentVariable("UNITY_ECHO_LOGS") == "1";

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        /// <summary>
        /// Always true here; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// Settable here, while Unity's companyName and productName are read-only;
        /// persistentDataPath is built from them.
        /// </summary>
        public static string companyName { get; set; } = "DefaultCompany";
        public static string productName { get; set; } = "TotalOfNineShut";

        /// <summary>The project's Assets folder: the nearest one above the program or the working folder (or UNITY_DATA_PATH).</summary>
        public static string dataPath
        {
            get => s_DataPath ?? (s_DataPath = FindDataPath());
            set => s_DataPath = value;
        }

        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        /// <summary>Where saves go (UNITY_PERSISTENT_DATA_PATH, else ~/.config/unity3d/company/product as on Linux).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath != null) return s_PersistentDataPath;
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (!string.IsNullOrEmpty(env)) return env;
                string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                return Path.Combine(home, ".config", "unity3d", companyName, productName);
            }
            set => s_PersistentDataPath = value;
        }


        private static string FindDataPath()
        {
            string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
            if (!string.IsNullOrEmpty(env)) return env;
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets").Replace('\\', '/');
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/');
        }

        /// <summary>Raised when the application quits, after OnApplicationQuit reached the scripts.</summary>
        public static event Action quitting;

        internal static void RaiseQuitting() => quitting?.Invoke();

        public static void Quit() => PlayerLoop.Quit();
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size that can be set; Unity's Screen.width and height are read-only and
        /// give the real window size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed) => s_Random = new System.Random(seed);

        public static float value => (float)s_Random.NextDouble();

        /// <summary>An int from min (inclusive) to max (exclusive), or min when max is not above it.</summary>
        public static int Range(int min, int max) => max <= min ? min : s_Random.Next(min, max);

        /// <summary>A float from min to max, both inclusive.</summary>
        public static float Range(float min, float max) => min + (float)s_Random.NextDouble() * (max - min);
    }

    /// <summary>Kept in memory and written to persistentDataPath/PlayerPrefs.json on Save and on quit.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;

        /// <summary>
        /// Unity stores prefs elsewhere (the registry on Windows, a prefs file on Linux), so values
        /// saved by a Unity build are not read here.
        /// </summary>
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    var read = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath));
                    if (read != null) s_Values = read;
                }
                return s_Values;
            }
        }

        /// <summary>Forgets what is in memory, so the next read loads the file again (a new start of the program).</summary>
        public static void Reload() => s_Values = null;

        public static void SetString(string key, string value) => Values[key] = value;

        public static string GetString(string key) => GetString(key, string.Empty);
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(Values, Newtonsoft.Json.Formatting.Indented));
        }
    }

    /// <summary>Reads a local file (a path or a file:// address) at once.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone => true;
        public string text => bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            this.url = url;
            // Only local files are read: an http address is treated as a path and fails, leaving
            // empty bytes and the error message, where Unity's WWW downloads it.
            string path = url.StartsWith("file://", StringComparison.Ordinal) ? url.Substring(7) : url;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                error = e.Message;
            }
        }

        public void Dispose() { }
    }

    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);

        public static Color operator *(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f, c.a * f);
        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        /// <summary>
        /// Compares the four floats exactly; Unity's Color == treats nearly equal colors as equal.
        /// </summary>
        public static bool operator ==(Color x, Color y) => x.Equals(y);
        public static bool operator !=(Color x, Color y) => !x.Equals(y);
        public static Color Lerp(Color x, Color y, float t) { t = Mathf.Clamp01(t); return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t); }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);

        public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
    }

    [Serializable]
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color32(Color c) => new Color32((byte)Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255));
    }

    public static class ColorUtility
    {
        /// <summary>Reads #RGB, #RRGGBB or #RRGGBBAA.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.white;
            // Unity also accepts #RGBA and names such as red; both give false here.
            if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#') return false;
            string hex = htmlString.Substring(1);
            if (hex.Length == 3) hex = "" + hex[0] + hex[0] + hex[1] + hex[1] + hex[2] + hex[2];
            if (hex.Length == 6) hex += "FF";
            if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }

    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text)
        {
            m_Bytes = System.Text.Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes, string name)
        {
            m_Bytes = bytes;
            this.name = name;
        }

        /// <summary>The bytes decoded as UTF-8, or as the encoding a byte order mark names (the mark is not part of the text).</summary>
        public string text => new System.IO.StreamReader(new System.IO.MemoryStream(m_Bytes), System.Text.Encoding.UTF8, true).ReadToEnd();
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        /// <summary>
        /// Centers the box on zero whatever the pivot, where Unity shifts the center by the
        /// sprite's pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "Sprite" };
        }
    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        /// <summary>Grows the box to hold the point.</summary>
        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
            center = (lo + hi) * 0.5f;
            extents = (hi - lo) * 0.5f;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Draws nothing; Unity draws these in the editor's Scene view.
        /// </summary>
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawMesh(Mesh mesh) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;
        internal readonly Type m_Type1;
        internal readonly Type m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute
    {
        public int order { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    using System;

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; }
    }
}
