// Stand-in of UnityEngine.Input, Screen, Handheld and QualitySettings: there is no touch screen,
// keyboard or mouse here (nothing is ever pressed) and no display; they keep the values set on them.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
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
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool anyKeyDown
        {
            get { return false; }
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain settable fields starting at 1280x720, unlike Unity, where width and
        /// height are read-only and report the actual display.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }

    public static class QualitySettings
    {
        static int s_level = 5;

        public static int vSyncCount = 1;

        public static int GetQualityLevel()
        {
            return s_level;
        }

        public static void SetQualityLevel(int index)
        {
            s_level = index;
        }

        public static void DecreaseLevel()
        {
            if (s_level > 0) s_level--;
        }
    }
}
