// Stand-in of UnityEngine.Time: frame time, advanced by PlayerLoop.RunFrame.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_clock = Stopwatch.StartNew();
        static float s_levelLoadTime;

        public static float timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup
        {
            get { return (float)s_clock.Elapsed.TotalSeconds; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time - s_levelLoadTime; }
        }

        /// <summary>
        /// Game time moves only here, by the seconds given, not by a measured frame clock as in
        /// Unity.
        /// </summary>
        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }

        internal static void ResetLevelTime()
        {
            s_levelLoadTime = time;
        }
    }
}
