// Stand-in for the Unity engine: Input (keys and touches the host gives), KeyCode, Touch and TouchPhase.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Touch[] pendingTouches;
        static Touch[] current = new Touch[0];

        /// <summary>True during the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        public static Touch GetTouch(int index) => current[index];

        internal static void BeginFrame()
        {
            keysDown.Clear();
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
            // Touches, phase included, stay the same every frame until the host sets new ones; in
            // Unity a touch's phase moves on and an ended touch leaves.
            if (pendingTouches != null) { current = pendingTouches; pendingTouches = null; }
        }

        internal static void Reset()
        {
            keysDown.Clear();
            pendingKeys.Clear();
            pendingTouches = null;
            current = new Touch[0];
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }
}
