// Stand-in for the engine's input (UnityEngine): one finger, seen as the mouse and as touch 0, and keys.
using System.Collections.Generic;
using UnityStub;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape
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
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        internal static int KeyDownFrame;
        private static bool _down;
        private static Touch _touch;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            get { return _down ? 1 : 0; }
        }

        /// <summary>
        /// Any index gives the one stored touch in this stub, while Unity returns the touch at that
        /// index.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            return _touch;
        }

        public static bool GetKey(KeyCode key)
        {
            return Keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Keys.Contains(key) && Engine.FrameCount == KeyDownFrame;
        }

        /// <summary>
        /// Only button 0 is ever reported in this stub; Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _down && _touch.phase == TouchPhase.Began;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && _down && _touch.phase != TouchPhase.Ended;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && _down && _touch.phase == TouchPhase.Ended;
        }

        internal static void Touch(Vector2 position, TouchPhase phase)
        {
            _down = true;
            _touch = new Touch {phase = phase, position = position};
            mousePosition = position;
        }

        internal static void Clear()
        {
            _down = false;
            Keys.Clear();
        }
    }
}
