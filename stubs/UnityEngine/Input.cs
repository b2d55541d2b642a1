// Stand-in for Unity's (legacy) Input: pointer position, mouse buttons and keys set by the host; Down/Up hold for the frame after the change.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Vector3 s_MousePosition;
        static readonly bool[] s_MouseHeld = new bool[3];
        static readonly bool[] s_MousePrev = new bool[3];
        static readonly bool[] s_MouseDown = new bool[3];
        static readonly bool[] s_MouseUp = new bool[3];
        static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysPrev = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        /// <summary>Stand-in only: the pointer's screen position.</summary>
        public static void SetMousePosition(Vector3 position) => s_MousePosition = position;
        /// <summary>Stand-in only: whether a mouse button (0 left, 1 right, 2 middle) is held.</summary>
        public static void SetMouseButton(int button, bool held) => s_MouseHeld[button] = held;
        /// <summary>Stand-in only: whether a key is held.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) s_KeysHeld.Add(key); else s_KeysHeld.Remove(key);
        }

        public static Vector3 mousePosition => s_MousePosition;

        public static bool GetMouseButton(int button) => s_MouseHeld[button];
        public static bool GetMouseButtonDown(int button) => s_MouseDown[button];
        public static bool GetMouseButtonUp(int button) => s_MouseUp[button];
        public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);

        // Down/Up from the change since the last frame
        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                s_MouseDown[i] = s_MouseHeld[i] && !s_MousePrev[i];
                s_MouseUp[i] = !s_MouseHeld[i] && s_MousePrev[i];
                s_MousePrev[i] = s_MouseHeld[i];
            }
            s_KeysDown.Clear();
            foreach (KeyCode k in s_KeysHeld) if (!s_KeysPrev.Contains(k)) s_KeysDown.Add(k);
            s_KeysPrev.Clear();
            s_KeysPrev.UnionWith(s_KeysHeld);
        }

        internal static void ResetInput()
        {
            s_MousePosition = Vector3.zero;
            for (int i = 0; i < 3; i++) s_MouseHeld[i] = s_MousePrev[i] = s_MouseDown[i] = s_MouseUp[i] = false;
            s_KeysHeld.Clear();
            s_KeysPrev.Clear();
            s_KeysDown.Clear();
        }
    }
}
