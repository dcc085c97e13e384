// Stand-in of UnityEngine.Random: Range as Unity defines it (the int form excludes max).
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random s_random = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : s_random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)s_random.NextDouble() * (max - min);
        }
    }
}
