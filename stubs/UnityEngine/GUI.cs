// Stand-in of UnityEngine.GUI (immediate-mode GUI, used from OnGUI): nothing is drawn or clicked.
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            return clientRect;
        }

        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static void Box(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text)
        {
        }
    }
}
