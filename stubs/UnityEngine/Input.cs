// Stands in for the Unity engine API: Input and KeyCode. Presses come from Engine.PressKey (a mouse
// button is KeyCode.Mouse0 + n): down and held during the next frame, up during the frame after.
// Engine.Drag holds mouse button 0 over several frames: down, held, then up the frame after release.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        // Set by Engine.Drag; Unity reads it from the device.
        internal static Vector3 mousePositionValue;

        public static Vector3 mousePosition { get { return mousePositionValue; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return down.Contains(key) || held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        internal static void Press(KeyCode key)
        {
            pending.Add(key);
        }

        internal static void Hold(KeyCode key, bool hold)
        {
            if (hold)
            {
                pending.Add(key);
                held.Add(key);
            }
            else
            {
                held.Remove(key);
                up.Add(key);
            }
        }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pending);
            pending.Clear();
        }

        internal static void EndFrame()
        {
            up.Clear();
            up.UnionWith(down);
            up.ExceptWith(held);
            down.Clear();
        }

        internal static void Reset()
        {
            pending.Clear();
            down.Clear();
            up.Clear();
            held.Clear();
            mousePositionValue = Vector3.zero;
        }
    }

    /// <summary>
    /// Only some of Unity's key codes are declared here, so a key that Unity has but this enum
    /// lacks cannot be pressed or queried through this stub.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
