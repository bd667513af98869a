// Stand-in for Unity's UnityEngine.Input (with Touch, TouchPhase and KeyCode): input that the host feeds in through its Simulate calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        A = 97,
        S = 115,
        LeftControl = 306
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static Vector3 mousePositionValue;
        private static bool mouseHeld;
        private static bool mouseDown;
        private static readonly List<Touch> touches = new List<Touch>();
        private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition
        {
            get { return mousePositionValue; }
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>Host: the left button goes down at the screen position; the next frame sees the press.</summary>
        public static void SimulateMousePress(Vector3 screenPosition)
        {
            mousePositionValue = screenPosition;
            mouseHeld = true;
            mouseDown = true;
        }

        /// <summary>Host: the left button goes up.</summary>
        public static void SimulateMouseRelease()
        {
            mouseHeld = false;
        }

        /// <summary>Host: a touch that the next frame sees, and only that frame.</summary>
        public static void SimulateTouch(Vector2 screenPosition, TouchPhase phase)
        {
            Touch touch = new Touch();
            touch.position = screenPosition;
            touch.phase = phase;
            touches.Add(touch);
        }

        /// <summary>Host: a key goes down (held) or up; GetKeyDown is true on the first frame after it goes down.</summary>
        public static void SimulateKey(KeyCode key, bool held)
        {
            if (held)
            {
                if (keysHeld.Add(key))
                {
                    keysDown.Add(key);
                }
            }
            else
            {
                keysHeld.Remove(key);
            }
        }

        /// <summary>Called at the end of every frame: clears what lasts one frame.</summary>
        internal static void NextFrame()
        {
            mouseDown = false;
            touches.Clear();
            keysDown.Clear();
        }

        internal static void Reset()
        {
            mousePositionValue = Vector3.zero;
            mouseHeld = false;
            NextFrame();
            keysHeld.Clear();
        }
    }
}
