// Plain stand-ins for Unity's Input (mouse button 0 only) and Screen, both set by the Host.
namespace UnityEngine
{
    public static class Input
    {
        static bool pending;
        static bool pressed;
        static bool down;
        static bool up;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) => button == 0 && pressed;

        /// <summary>
        /// True only during the Host.Frame that first saw the button pressed.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void Set(Vector3 position, bool isPressed)
        {
            mousePosition = position;
            pending = isPressed;
        }

        internal static void Advance()
        {
            down = pending && !pressed;
            up = !pending && pressed;
            pressed = pending;
        }

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            pending = false;
            pressed = false;
            down = false;
            up = false;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
    }
}
