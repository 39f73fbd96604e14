// Stand-in for UnityEngine (Unity's engine): Input with the touches the host sets, Touch, TouchPhase,
// DeviceOrientation, KeyCode.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum KeyCode { Tab = 9 }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
        public int tapCount;
    }

    public static class Input
    {
        static Touch[] s_Touches = new Touch[0], s_Next = new Touch[0];
        static bool s_Button, s_Previous, s_Down, s_Up;

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is tracked here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Button; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        /// <summary>
        /// Always false in this stub, whatever the key; Unity reports whether the key was pressed
        /// this frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }

        internal static void SetTouches(Touch[] touches) { s_Next = touches ?? new Touch[0]; }
        internal static void BeginFrame()
        {
            s_Touches = s_Next;
            s_Next = new Touch[0];
            s_Down = s_Button && !s_Previous;
            s_Up = !s_Button && s_Previous;
        }
        internal static void EndFrame()
        {
            s_Touches = new Touch[0];
            s_Previous = s_Button;
            s_Down = s_Up = false;
        }
        internal static void Reset()
        {
            s_Next = new Touch[0];
            mousePosition = Vector3.zero;
            s_Button = s_Previous = false;
            EndFrame();
        }
    }
}
