/*
 * Decodes the first len bytes as UTF-8 and writes them to the Unity console, with a prefix for the
 * direction.
 */
using System.Text;

namespace libjingleCSharp.Source.talk_base
{
    // Logs the XMPP traffic (the client's LogInput/LogOutput events).
    public static class DebugLog
    {
        public static void Input(byte[] data, int len)
        {
            UnityEngine.Debug.Log("RECV: " + Encoding.UTF8.GetString(data, 0, len));
        }

        public static void Output(byte[] data, int len)
        {
            UnityEngine.Debug.Log("SEND: " + Encoding.UTF8.GetString(data, 0, len));
        }
    }
}
