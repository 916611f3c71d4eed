// Stand-in for the Unity engine (UnityEngine.Input): mouse and keys, set only through the Player host API.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        /// <summary>The left button (0), the only one the host presses.</summary>
        internal static bool held, down, up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Screen coordinates (pixels) of the pointer.</summary>
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>Ends the frame: Down and Up flags last one frame.</summary>
        internal static void ClearFrame()
        {
            down = false;
            up = false;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            ClearFrame();
            held = false;
            keys.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
