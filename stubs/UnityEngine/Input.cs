// Plain stand-in of part of the Unity engine: Input (touches and keys), fed by the host through Engine.KeyDown/Touch.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Only the keys the game reads (Unity's values).
    public enum KeyCode { None = 0, F = 102, R = 114 }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<KeyCode> queuedKeys = new List<KeyCode>(), down = new List<KeyCode>(), up = new List<KeyCode>();
        static readonly List<Vector2> queuedTouches = new List<Vector2>();
        static Touch[] current = new Touch[0];

        internal static void Queue(KeyCode k) => queuedKeys.Add(k);
        internal static void Queue(Vector2 pos) => queuedTouches.Add(pos);
        internal static void NextFrame()
        {
            up.Clear(); up.AddRange(down);
            down.Clear(); down.AddRange(queuedKeys);
            queuedKeys.Clear();
            // Each queued touch lasts one frame and is always Began here, whereas Unity tracks a
            // touch through Moved, Stationary and Ended as well.
            current = queuedTouches.Select(p => new Touch { position = p, phase = TouchPhase.Began }).ToArray();
            queuedTouches.Clear();
        }
        internal static void Reset()
        {
            queuedKeys.Clear(); down.Clear(); up.Clear(); queuedTouches.Clear();
            current = new Touch[0];
        }

        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
    }
}
