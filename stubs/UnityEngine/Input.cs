// Plain stand-in of part of the Unity engine: Input (touches, keys, mouse), fed by the host through Engine.KeyDown/Touch.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<KeyCode> queuedKeys = new List<KeyCode>(), down = new List<KeyCode>(), up = new List<KeyCode>();
        static readonly List<Vector2> queuedTouches = new List<Vector2>();
        static Touch[] current = new Touch[0];
        static bool mouseDown, mouseUp;

        internal static void Queue(KeyCode k) => queuedKeys.Add(k);
        internal static void Queue(Vector2 pos) => queuedTouches.Add(pos);
        internal static void NextFrame()
        {
            up.Clear(); up.AddRange(down);
            down.Clear(); down.AddRange(queuedKeys);
            queuedKeys.Clear();
            mouseUp = mouseDown;
            current = queuedTouches.Select((p, i) => new Touch { fingerId = i, position = p, phase = TouchPhase.Began, tapCount = 1 }).ToArray();
            queuedTouches.Clear();
            mouseDown = current.Length > 0;
            if (mouseDown) mousePosition = current[0].position;
        }
        internal static void Reset()
        {
            queuedKeys.Clear(); down.Clear(); up.Clear(); queuedTouches.Clear();
            current = new Touch[0];
            mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
        }

        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetKeyDown(KeyCode k) => down.Contains(k) || (k == KeyCode.Mouse0 && mouseDown);
        public static bool GetKey(KeyCode k) => down.Contains(k) || (k == KeyCode.Mouse0 && mouseDown);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k) || (k == KeyCode.Mouse0 && mouseUp);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static Vector3 mousePosition { get; private set; }
    }
}
