/*
 * Three stacks recycle objects for socket work. Pop returns the most recently pushed object, or a
 * new one when the stack is empty, and Push hands one back for reuse. Nothing resets a pushed
 * object, so its state carries over to the next Pop. None of the pools has a size limit.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using libjingleCSharp.Source.engine;
using libjingleCSharp.Source.talk_base;

namespace libjingle.Source.talk_base
{
    // Pools of the objects a socket's reads and writes use again and again; Pop makes a new one when empty.

    public class RecvSocketEventArgsPool
    {
        private Stack<SocketAsyncEventArgs> pool_ = new Stack<SocketAsyncEventArgs>();

        public SocketAsyncEventArgs Pop()
        {
            if (pool_.Count > 0)
            {
                return pool_.Pop();
            }
            SocketAsyncEventArgs args = new SocketAsyncEventArgs();
            // A new receive object gets a buffer of MAX_BUFFER_SIZE bytes, with offset 0 and the
            // full length, so one receive fills at most that many bytes.
            args.SetBuffer(new byte[TalkPhysicalSocket.MAX_BUFFER_SIZE], 0, TalkPhysicalSocket.MAX_BUFFER_SIZE);
            return args;
        }

        public void Push(SocketAsyncEventArgs args)
        {
            pool_.Push(args);
        }
    }

    public class SendSocketEventArgsPool
    {
        private Stack<SocketAsyncEventArgs> pool_ = new Stack<SocketAsyncEventArgs>();

        public SocketAsyncEventArgs Pop()
        {
            // Unlike the receive pool's objects, a new send object comes without a buffer.
            return (pool_.Count > 0) ? pool_.Pop() : new SocketAsyncEventArgs();
        }

        public void Push(SocketAsyncEventArgs args)
        {
            pool_.Push(args);
        }
    }

    public class UDPSocketReadEventArgsPool
    {
        private Stack<UdpSocketReadEvent> pool_ = new Stack<UdpSocketReadEvent>();

        public UdpSocketReadEvent Pop()
        {
            return (pool_.Count > 0) ? pool_.Pop() : new UdpSocketReadEvent();
        }

        public void Push(UdpSocketReadEvent e)
        {
            pool_.Push(e);
        }
    }
}
