// Stand-in for UnityEngine.Input (Unity engine): the mouse and keys as the host sets them. A press
// or release counts for the frame in which the host reports it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        private static readonly List<Touch> s_Touches = new List<Touch>();

        public static int touchCount => s_Touches.Count;

        public static Touch GetTouch(int index) => s_Touches[index];

        /// <summary>Set by the host: the touches of this frame, replacing the previous ones.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            s_Touches.Clear();
            s_Touches.AddRange(touches);
        }

        private static readonly Dictionary<KeyCode, int> s_KeyDownFrame = new Dictionary<KeyCode, int>();
        private static readonly bool[] s_MouseHeld = new bool[3];
        private static readonly int[] s_MouseUpFrame = { -1, -1, -1 };

        /// <summary>The pointer's screen position in pixels, set by the host.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => s_KeyDownFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;

        public static bool GetMouseButton(int button) => s_MouseHeld[button];


        public static bool GetMouseButtonUp(int button) => s_MouseUpFrame[button] == Time.frameCount;

        /// <summary>The host reports a key pressed in this frame.</summary>
        public static void PressKey(KeyCode key) => s_KeyDownFrame[key] = Time.frameCount;

        /// <summary>The host reports a mouse button pressed or released in this frame.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (s_MouseHeld[button] == down) return;
            s_MouseHeld[button] = down;
            if (!down) s_MouseUpFrame[button] = Time.frameCount;
        }
    }
}
