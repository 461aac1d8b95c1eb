// Stand-in for the Unity engine (UnityEngine): Input (keys, first mouse button, one touch) fed by the Driver, Touch, TouchPhase, KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        private static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
        private static bool s_MouseDown, s_MouseUp, s_MouseHeld;
        private static Vector3 s_MousePosition;
        private static readonly List<Touch> s_Touches = new List<Touch>();

        public static bool multiTouchEnabled { get; set; } = true;

        // A key typed for one frame: down and held in that frame, up in the next.
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }
        public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }

        internal static void Reset()
        {
            s_KeysDown.Clear(); s_KeysUp.Clear(); s_Touches.Clear();
            s_MouseDown = s_MouseUp = s_MouseHeld = false;
        }

        public static void PressKey(KeyCode key) { s_KeysDown.Add(key); }

        // The finger (and the mouse Unity simulates from it) goes down at a screen position.
        public static void PointerDown(Vector2 position)
        {
            s_MouseDown = s_MouseHeld = true;
            s_MousePosition = position;
            SetTouch(position, Vector2.zero, TouchPhase.Began);
        }

        public static void PointerMove(Vector2 position)
        {
            Vector2 tDelta = position - (Vector2)s_MousePosition;
            s_MousePosition = position;
            if (s_Touches.Count > 0) SetTouch(position, tDelta, TouchPhase.Moved);
        }

        public static void PointerUp(Vector2 position)
        {
            s_MouseUp = true;
            s_MouseHeld = false;
            s_MousePosition = position;
            SetTouch(position, Vector2.zero, TouchPhase.Ended);
        }

        private static void SetTouch(Vector2 position, Vector2 delta, TouchPhase phase)
        {
            s_Touches.Clear();
            s_Touches.Add(new Touch { fingerId = 0, position = position, rawPosition = position, deltaPosition = delta, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = phase });
        }

        // Called at the end of every frame: one-frame states clear, a lifted finger goes away, a resting one turns stationary.
        public static void EndFrame()
        {
            s_KeysUp = s_KeysDown;
            s_KeysDown = new HashSet<KeyCode>();
            s_MouseDown = s_MouseUp = false;
            if (s_Touches.Count == 0) return;
            Touch tTouch = s_Touches[0];
            if (tTouch.phase == TouchPhase.Ended || tTouch.phase == TouchPhase.Canceled) { s_Touches.Clear(); return; }
            tTouch.phase = TouchPhase.Stationary;
            tTouch.deltaPosition = Vector2.zero;
            s_Touches[0] = tTouch;
        }
    }
}
