// Stand-in for the Unity engine (UnityEngine.Input): mouse and keys, set only through the Player host API.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly bool[] held = new bool[3];
        internal static readonly bool[] down = new bool[3];
        internal static readonly bool[] up = new bool[3];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        /// <summary>Screen coordinates (pixels) of the pointer.</summary>
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < 3 && held[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < 3 && down[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button >= 0 && button < 3 && up[button];
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        /// <summary>Ends the frame: Down and Up flags last one frame.</summary>
        internal static void ClearFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                down[i] = false;
                up[i] = false;
            }
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void Reset()
        {
            ClearFrame();
            for (int i = 0; i < 3; i++)
            {
                held[i] = false;
            }
            keys.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
