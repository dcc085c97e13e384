/*
 * Encodes bytes as Base64, optionally with line breaks every 76 characters.
 */
using System;

namespace libjingleCSharp.Source.talk_base
{
    public static class Base64
    {
        public static string encodeToString(byte[] data, bool lineBreaks)
        {
            return Convert.ToBase64String(data, lineBreaks ? Base64FormattingOptions.InsertLineBreaks : Base64FormattingOptions.None);
        }
    }
}
