/*
 * True when the machine stores the most significant byte first.
 */
using System;

namespace libjingleCSharp.Source.talk_base
{
    public static class ByteOrder
    {
        public static bool IsHostBigEndian()
        {
            return !BitConverter.IsLittleEndian;
        }
    }
}
