// Stand-in for the engine's Input: touches and the mouse, as the host's commands set them.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        private static readonly List<Touch> s_Touches = new List<Touch>();
        private static readonly bool[] s_Buttons = new bool[3];

        public static Vector3 mousePosition { get; set; }
        public static int touchCount => s_Touches.Count;

        public static Touch GetTouch(int index) => s_Touches[index];

        public static bool GetMouseButton(int button) => button >= 0 && button < s_Buttons.Length && s_Buttons[button];

        /// <summary>Set by the host: whether a mouse button is held.</summary>
        public static void SetMouseButton(int button, bool held) => s_Buttons[button] = held;

        /// <summary>Set by the host: the touches of this frame, replacing the previous ones.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            s_Touches.Clear();
            s_Touches.AddRange(touches);
        }
    }
}
