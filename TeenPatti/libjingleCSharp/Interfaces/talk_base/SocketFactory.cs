using System.Net.Sockets;

using libjingle.Source.talk_base;
using libjingleCSharp.Source.talk_base;

namespace libjingleCSharp.Interfaces.talk_base
{
    /// <summary>
    /// A socket factory, used for creating sockets.
    /// </summary>
    public interface SocketFactory
    {
        TalkSocket CreateSocket(SocketType type, AddressFamily family);

        /// <summary>
        /// Unlike CreateSocket, this takes no AddressFamily, only the socket type.
        /// </summary>
        AsyncSocket CreateAsyncSocket(SocketType type);
    }
}
