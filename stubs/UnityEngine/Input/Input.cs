// Stand-in for the Unity engine (UnityEngine): Input (keys, first mouse button, one touch) fed by the Driver, Touch, TouchPhase, KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27, C = 99
    }

    public static class Input
    {
        private static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static bool s_MouseDown, s_MouseUp;
        private static Vector3 s_MousePosition;
        private static readonly List<Touch> s_Touches = new List<Touch>();

        public static bool multiTouchEnabled { get; set; } = true;

        // A key typed for one frame: down and held in that frame, up in the next.
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }

        internal static void Reset()
        {
            s_KeysDown.Clear(); s_Touches.Clear();
            s_MouseDown = s_MouseUp = false;
        }

        public static void PressKey(KeyCode key) { s_KeysDown.Add(key); }

        // The finger (and the mouse Unity simulates from it) goes down at a screen position.
        public static void PointerDown(Vector2 position)
        {
            s_MouseDown = true;
            s_MousePosition = position;
            SetTouch(position, TouchPhase.Began);
        }

        public static void PointerMove(Vector2 position)
        {
            s_MousePosition = position;
            if (s_Touches.Count > 0) SetTouch(position, TouchPhase.Moved);
        }

        public static void PointerUp(Vector2 position)
        {
            s_MouseUp = true;
            s_MousePosition = position;
            SetTouch(position, TouchPhase.Ended);
        }

        private static void SetTouch(Vector2 position, TouchPhase phase)
        {
            s_Touches.Clear();
            s_Touches.Add(new Touch { position = position, phase = phase });
        }

        // Called at the end of every frame: one-frame states clear, a lifted finger goes away, a resting one turns stationary.
        public static void EndFrame()
        {
            s_KeysDown = new HashSet<KeyCode>();
            s_MouseDown = s_MouseUp = false;
            if (s_Touches.Count == 0) return;
            Touch tTouch = s_Touches[0];
            if (tTouch.phase == TouchPhase.Ended || tTouch.phase == TouchPhase.Canceled) { s_Touches.Clear(); return; }
            tTouch.phase = TouchPhase.Stationary;
            s_Touches[0] = tTouch;
        }
    }
}
