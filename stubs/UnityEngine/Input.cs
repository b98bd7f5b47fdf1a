// Stands in for the Unity engine (UnityEngine): Input (keys and touches fed by the host for the next frame) and Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Simulated keys and touches are queued and reach GetKeyDown, anyKeyDown and touches only once
    /// BeginFrame swaps them in; deltaPosition comes from each finger's last position, which is
    /// dropped when the touch ends or is cancelled.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Mouse3 = 326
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
        public int fingerId { get; set; }
        // Pixels, origin bottom-left, y up.
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static List<KeyCode> _queuedKeys = new List<KeyCode>();
        static List<KeyCode> _keys = new List<KeyCode>();
        static List<Touch> _queuedTouches = new List<Touch>();
        static Touch[] _touches = new Touch[0];
        static readonly Dictionary<int, Vector2> _fingers = new Dictionary<int, Vector2>();

        public static bool anyKeyDown
        {
            get { return _keys.Count > 0; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keys.Contains(key);
        }

        public static Touch[] touches
        {
            get { return (Touch[])_touches.Clone(); }
        }

        // Not Unity's: the key counts as pressed during the next frame only.
        public static void SimulateKeyDown(KeyCode key)
        {
            _queuedKeys.Add(key);
        }

        // Not Unity's: the touch is in Input.touches during the next frame only.
        public static void SimulateTouch(int fingerId, Vector2 pixelPosition, TouchPhase phase)
        {
            Vector2 previous;
            Vector2 delta = phase != TouchPhase.Began && _fingers.TryGetValue(fingerId, out previous) ? pixelPosition - previous : Vector2.zero;
            _fingers[fingerId] = pixelPosition;
            if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
            {
                _fingers.Remove(fingerId);
            }
            _queuedTouches.Add(new Touch { fingerId = fingerId, position = pixelPosition, deltaPosition = delta, deltaTime = EngineLoop.FrameTime, tapCount = 1, phase = phase });
        }

        internal static void BeginFrame()
        {
            _keys = _queuedKeys;
            _queuedKeys = new List<KeyCode>();
            _touches = _queuedTouches.ToArray();
            _queuedTouches.Clear();
        }

        internal static void Clear()
        {
            _queuedKeys.Clear();
            _keys.Clear();
            _queuedTouches.Clear();
            _touches = new Touch[0];
            _fingers.Clear();
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        Landscape = 3
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

        /// <summary>
        /// Width and height change at once here and fullscreen is ignored, whereas Unity applies a
        /// new resolution when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
