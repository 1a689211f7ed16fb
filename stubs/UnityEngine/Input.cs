// Stand-in for the Unity engine (UnityEngine): Input. The host queues touches (tap, swipe); each frame
// plays the next one back as a touch and as the mouse Unity simulates from it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum TouchType { Direct, Indirect, Stylus }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get { return position; } }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get { return TouchType.Direct; } }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304, Mouse0 = 323, Mouse1, Mouse2 }

    public static partial class Input
    {
        static readonly Queue<Touch?> s_Queue = new Queue<Touch?>();
        static Touch? s_Current;
        static Vector2 s_Last;

        public static bool multiTouchEnabled { get; set; }
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool touchSupported { get { return true; } }

        /// <summary>Queues a tap at a screen point: down this frame, up the next.</summary>
        public static void QueueTap(Vector2 at)
        {
            s_Queue.Enqueue(new Touch { phase = TouchPhase.Began, position = at, tapCount = 1 });
            s_Queue.Enqueue(new Touch { phase = TouchPhase.Ended, position = at, tapCount = 1 });
        }

        /// <summary>Queues a swipe from a screen point by delta over a few frames.</summary>
        public static void QueueSwipe(Vector2 from, Vector2 delta)
        {
            s_Queue.Enqueue(new Touch { phase = TouchPhase.Began, position = from });
            for (int i = 1; i <= 3; i++)
                s_Queue.Enqueue(new Touch { phase = TouchPhase.Moved, position = from + delta * (i / 3f), deltaPosition = delta / 3f });
            s_Queue.Enqueue(new Touch { phase = TouchPhase.Ended, position = from + delta });
        }

        public static bool HasQueuedInput { get { return s_Queue.Count > 0; } }

        internal static void Advance()
        {
            s_Current = s_Queue.Count > 0 ? s_Queue.Dequeue() : null;
            if (s_Current.HasValue)
            {
                var t = s_Current.Value;
                t.deltaTime = Time.unscaledDeltaTime;
                s_Current = t;
                s_Last = t.position;
            }
        }

        /// <summary>
        /// At most one touch at a time, whatever multiTouchEnabled says; Unity reports every finger
        /// on the screen.
        /// </summary>
        public static int touchCount { get { return s_Current.HasValue ? 1 : 0; } }
        public static Touch GetTouch(int i) { if (!s_Current.HasValue || i != 0) throw new ArgumentException("Index out of bounds."); return s_Current.Value; }
        public static Touch[] touches { get { return s_Current.HasValue ? new[] { s_Current.Value } : new Touch[0]; } }
        public static Vector3 mousePosition { get { return s_Last; } }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        static bool Phase(TouchPhase p) { return s_Current.HasValue && s_Current.Value.phase == p; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && Phase(TouchPhase.Began); }
        public static bool GetMouseButtonUp(int b) { return b == 0 && Phase(TouchPhase.Ended); }
        public static bool GetMouseButton(int b) { return b == 0 && s_Current.HasValue; }
        public static bool anyKey { get { return s_Current.HasValue; } }
        public static bool anyKeyDown { get { return Phase(TouchPhase.Began); } }
        public static bool GetKeyDown(KeyCode k) { return k == KeyCode.Mouse0 && Phase(TouchPhase.Began); }
        public static bool GetKeyUp(KeyCode k) { return k == KeyCode.Mouse0 && Phase(TouchPhase.Ended); }
        public static bool GetKey(KeyCode k) { return k == KeyCode.Mouse0 && s_Current.HasValue; }
        /// <summary>
        /// Named keys, buttons and axes always read false or zero here; Unity looks them up from
        /// the real keyboard and the Input Manager.
        /// </summary>
        public static bool GetKeyDown(string k) { return false; }
        public static bool GetKey(string k) { return false; }
        public static bool GetButtonDown(string b) { return false; }
        public static bool GetButton(string b) { return false; }
        public static float GetAxis(string a) { return 0; }
        public static float GetAxisRaw(string a) { return 0; }
        internal static void Clear() { s_Queue.Clear(); s_Current = null; }
    }
}
