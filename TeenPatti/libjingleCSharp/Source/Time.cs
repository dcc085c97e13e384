using System;

// In libjingleCSharp.Source rather than talk_base: game scripts that import talk_base and UnityEngine use Unity's Time.
namespace libjingleCSharp.Source
{
    public static class Time
    {
        // Milliseconds on a clock that only goes forward.
        public static long CurrentTime()
        {
            // A 64-bit count since system start. Unlike TickCount, it does not wrap after about 25
            // days.
            return Environment.TickCount64;
        }
    }
}
