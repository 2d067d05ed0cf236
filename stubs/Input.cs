// Stand-in for the Unity engine (UnityEngine): input from the state that the host sets; no
// renderer, no physics simulation, no sound output.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32,
        A = 97,
        D = 100,
        S = 115,
        Mouse0 = 323
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// A key or button is down in the first frame it is held and up in the first frame after it is
    /// let go; the host holds and releases them between frames.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        private static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_now = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_before = new HashSet<KeyCode>();
        private static Vector2? s_finger, s_lastFinger;

        public static void Hold(KeyCode key) => s_held.Add(key);
        public static void Release(KeyCode key) => s_held.Remove(key);

        /// <summary>
        /// Puts the finger down or moves it to that position; null lifts it.
        /// </summary>
        public static void SetFinger(Vector2? position) => s_finger = position;

        internal static void NextFrame()
        {
            s_before = s_now;
            s_now = new HashSet<KeyCode>(s_held);
            if (s_finger is Vector2 finger)
            {
                TouchPhase phase = s_lastFinger is Vector2 last ? (last.Equals(finger) ? TouchPhase.Stationary : TouchPhase.Moved) : TouchPhase.Began;
                touches = new[] { new Touch { position = finger, phase = phase } };
            }
            else
            {
                touches = s_lastFinger is Vector2 last ? new[] { new Touch { position = last, phase = TouchPhase.Ended } } : new Touch[0];
            }
            s_lastFinger = s_finger;
        }

        public static bool GetKey(KeyCode key) => s_now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_now.Contains(key) && !s_before.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => s_before.Contains(KeyCode.Mouse0 + button) && !s_now.Contains(KeyCode.Mouse0 + button);
    }
}
