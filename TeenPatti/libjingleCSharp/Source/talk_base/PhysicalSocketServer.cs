using System.Net.Sockets;
using System.Threading;
using libjingle.Source.talk_base;
using libjingleCSharp.Interfaces.talk_base;

namespace libjingleCSharp.Source.talk_base
{
    /// <summary>
    /// Makes PhysicalSockets and lets a TalkThread wait until it is woken (a message posted)
    /// or the time is up. The sockets' I/O completes on the system's own threads and is
    /// posted to the thread that owns the socket.
    /// </summary>
    public class PhysicalSocketServer : TalkSocketServer
    {
        /// <summary>
        /// AutoResetEvent: one WakeUp releases one wait, and a WakeUp that comes before Wait is not
        /// lost.
        /// </summary>
        private AutoResetEvent signal_ = new AutoResetEvent(false);

        /// <summary>
        /// Blocks for up to cms milliseconds (-1 means no limit) or until WakeUp; returns true
        /// either way.
        /// </summary>
        public bool Wait(int cms, bool process_io)
        {
            signal_.WaitOne(cms);
            return true;
        }

        public void WakeUp()
        {
            signal_.Set();
        }

        public TalkSocket CreateSocket(SocketType type, AddressFamily family)
        {
            PhysicalSocket socket = new PhysicalSocket(this, family, null);
            // Stream sockets get TCP; any other socket type gets UDP.
            socket.Create(family, type, (type == SocketType.Stream) ? ProtocolType.Tcp : ProtocolType.Udp);
            return socket;
        }

        public AsyncSocket CreateAsyncSocket(SocketType type)
        {
            // Always IPv4.
            return (AsyncSocket)CreateSocket(type, AddressFamily.InterNetwork);
        }
    }
}
