/*
 * Wraps a .NET Socket in the AsyncSocket interface. Background completions never raise events
 * themselves: the connect callback, the receive loop and a pool thread waiting for writability
 * post MSG_ ids to the TalkThread captured at construction. OnMessage runs there, updates the
 * state and raises the events. Received bytes are appended to a locked buffer and drained by Recv.
 * Listening, accepting, datagrams, options and MTU return -1 or null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using libjingle.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace libjingleCSharp.Source.talk_base
{
    /// <summary>
    /// A non-blocking TCP socket. Connecting and receiving complete in the background; the Connect,
    /// Read, Write and Close events are raised on the thread that made the socket. Recv hands out
    /// what has arrived so far, Send sends what the socket takes without waiting.
    /// </summary>
    public class PhysicalSocket : AsyncSocket, MessageHandler
    {
        private const int MSG_CONNECT = 0;
        private const int MSG_READ = 1;
        private const int MSG_WRITE = 2;
        private const int MSG_CLOSE = 3;

        private PhysicalSocketServer ss_;
        private AddressFamily family_;
        private Socket s_;
        private SocketError error_;
        /// <summary>
        /// Received reads it on a receive thread while Connect, Close and OnMessage write it on
        /// other threads, hence volatile.
        /// </summary>
        private volatile ConnState state_;
        private TalkThread thread_;
        /// <summary>
        /// Filled by Received on completion threads and emptied by Recv on the owning thread; every
        /// access locks the list itself.
        /// </summary>
        private List<byte> recvd_ = new List<byte>();

        public PhysicalSocket(PhysicalSocketServer ss, AddressFamily family, Socket s)
        {
            ss_ = ss;
            family_ = family;
            s_ = s;
            error_ = SocketError.Success;
            // A socket passed in is taken as already connected; with none, Create must supply one
            // before Connect.
            state_ = (s == null) ? ConnState.CS_CLOSED : ConnState.CS_CONNECTED;
            thread_ = ThreadManager.CurrentThread();
        }

        public bool Create(AddressFamily family, SocketType sockType, ProtocolType protoType)
        {
            family_ = family;
            s_ = new Socket(family, sockType, protoType);
            return (s_ != null);
        }

        public override TalkSocketAddress GetLocalAddress()
        {
            IPEndPoint ep = (IPEndPoint)s_.LocalEndPoint;
            return TalkSocketAddress.CreateTalkSocketAddress(ep.Address, (ushort)ep.Port);
        }

        public override TalkSocketAddress GetRemoteAddress()
        {
            IPEndPoint ep = (IPEndPoint)s_.RemoteEndPoint;
            return TalkSocketAddress.CreateTalkSocketAddress(ep.Address, (ushort)ep.Port);
        }

        public override int Bind(TalkSocketAddress addr)
        {
            s_.Bind(addr.RemoteEndPoint);
            return 0;
        }

        /// <summary>
        /// The state becomes CS_CONNECTING before the attempt so OnMessage accepts MSG_CONNECT.
        /// When ConnectAsync returns false the connect finished synchronously and Completed will
        /// not fire, so the handler is called directly. The 0 returned says nothing about success;
        /// a failure arrives later as the Close event.
        /// </summary>
        public override int Connect(TalkSocketAddress addr)
        {
            SocketAsyncEventArgs args = new SocketAsyncEventArgs();
            args.RemoteEndPoint = addr.RemoteEndPoint;
            args.Completed += OnConnectCompleted;
            state_ = ConnState.CS_CONNECTING;
            if (!s_.ConnectAsync(args))
            {
                OnConnectCompleted(s_, args);
            }
            return 0;
        }

        private void OnConnectCompleted(object sender, SocketAsyncEventArgs e)
        {
            if (e.SocketError != SocketError.Success)
            {
                thread_.Post(this, MSG_CLOSE, new TypedMessageData<int>((int)e.SocketError));
                return;
            }
            // From here on the socket is non-blocking, so Send returns WouldBlock instead of
            // stalling the owning thread. A 4096-byte buffer, reused by every receive, then starts
            // the read loop.
            s_.Blocking = false;
            thread_.Post(this, MSG_CONNECT);

            SocketAsyncEventArgs readArgs = new SocketAsyncEventArgs();
            readArgs.SetBuffer(new byte[4096], 0, 4096);
            readArgs.Completed += OnReceiveCompleted;
            Receive(readArgs);
        }

        private void Receive(SocketAsyncEventArgs args)
        {
            try
            {
                // Synchronous completions do not raise Completed, so this loop handles them inline
                // until one goes pending or the connection ends.
                do
                {
                    if (s_.ReceiveAsync(args))
                    {
                        return;     // OnReceiveCompleted goes on
                    }
                } while (Received(args));
            }
            catch (ObjectDisposedException)
            {
                // closed meanwhile
            }
        }

        private void OnReceiveCompleted(object sender, SocketAsyncEventArgs e)
        {
            if (Received(e))
            {
                Receive(e);
            }
        }

        // Keeps what arrived and tells the owning thread; false when the connection is over.
        private bool Received(SocketAsyncEventArgs e)
        {
            // Success with zero bytes means the peer closed the connection, so the code falls
            // through and posts MSG_CLOSE carrying SocketError.Success.
            if (e.SocketError == SocketError.Success && e.BytesTransferred > 0)
            {
                lock (recvd_)
                {
                    for (int i = 0; i < e.BytesTransferred; i++)
                    {
                        recvd_.Add(e.Buffer[i]);
                    }
                }
                // One MSG_READ is posted per chunk, so a later ReadEvent may find the buffer
                // already drained by an earlier Recv and get -1.
                thread_.Post(this, MSG_READ);
                return true;
            }
            // After a local Close the state is already CS_CLOSED, so the receive failure that
            // follows posts nothing.
            if (state_ != ConnState.CS_CLOSED)
            {
                thread_.Post(this, MSG_CLOSE, new TypedMessageData<int>((int)e.SocketError));
            }
            return false;
        }

        public override int Send(byte[] pv, uint cb)
        {
            if (state_ != ConnState.CS_CONNECTED)
            {
                error_ = SocketError.NotConnected;
                return -1;
            }
            SocketError err;
            int sent = s_.Send(pv, 0, (int)cb, SocketFlags.None, out err);
            if (err == SocketError.Success)
            {
                return sent;
            }
            error_ = err;
            // On WouldBlock a pool thread waits without limit until the socket is writable and
            // then posts MSG_WRITE, so the owner gets a WriteEvent and can retry.
            if (err == SocketError.WouldBlock)
            {
                Socket s = s_;
                ThreadPool.QueueUserWorkItem(delegate(object o)
                {
                    try
                    {
                        s.Poll(-1, SelectMode.SelectWrite);
                        thread_.Post(this, MSG_WRITE);
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                });
            }
            return -1;
        }

        public override int SendTo(byte[] pv, uint cb, TalkSocketAddress addr)
        {
            // The address is ignored; data goes to the connected peer.
            return Send(pv, cb);
        }

        // Copies into pv what has arrived, at most cb bytes; -1 (would block) when nothing has.
        public override int Recv(ref byte[] pv, uint cb)
        {
            lock (recvd_)
            {
                if (recvd_.Count == 0)
                {
                    error_ = SocketError.WouldBlock;
                    return -1;
                }
                // For example, a cb of 100 with 250 bytes buffered copies the first 100 and leaves
                // 150 for the next call.
                int read = Math.Min((int)cb, recvd_.Count);
                recvd_.CopyTo(0, pv, 0, read);
                recvd_.RemoveRange(0, read);
                return read;
            }
        }

        public override int RecvFrom(ref byte[] pv, ref uint cb, ref TalkSocketAddress paddr)
        {
            return -1;
        }

        public override int Listen(int backlog)
        {
            return -1;
        }

        public override AsyncSocket Accept(ref TalkSocketAddress paddr)
        {
            return null;
        }

        public override int Close()
        {
            // Marking the socket CS_CLOSED before closing it keeps the resulting receive failure
            // and any MSG_CLOSE already queued from raising a Close event for a close the owner
            // asked for.
            state_ = ConnState.CS_CLOSED;
            s_.Close();
            return 0;
        }

        public override SocketError GetError()
        {
            return error_;
        }

        public override void SetError(SocketError error)
        {
            error_ = error;
        }

        public override bool IsBlocking()
        {
            // Reports only whether the last recorded error was WouldBlock, not the socket's
            // Blocking mode.
            return error_ == SocketError.WouldBlock;
        }

        public override int GetOption(Option opt, ref int value)
        {
            return -1;
        }

        public override int SetOption(Option opt, int value)
        {
            return -1;
        }

        public override ConnState GetState()
        {
            return state_;
        }

        public override int EstimateMTU(ref ushort mtu)
        {
            return -1;
        }

        public void OnMessage(Message pmsg)
        {
            switch (pmsg.messageID)
            {
                case MSG_CONNECT:
                    // The message is dropped unless the socket is still connecting, for example
                    // when Close ran before it was handled.
                    if (state_ == ConnState.CS_CONNECTING)
                    {
                        state_ = ConnState.CS_CONNECTED;
                        SignalConnectEvent(EventArgs.Empty);
                    }
                    break;
                case MSG_READ:
                    SignalReadEvent(EventArgs.Empty);
                    break;
                case MSG_WRITE:
                    SignalWriteEvent(EventArgs.Empty);
                    break;
                case MSG_CLOSE:
                    // Only the first close is signalled, and the error code posted with it becomes
                    // the value GetError returns.
                    if (state_ != ConnState.CS_CLOSED)
                    {
                        state_ = ConnState.CS_CLOSED;
                        error_ = (SocketError)((TypedMessageData<int>)pmsg.pdata).data();
                        SignalCloseEvent(new TypedEventArgs<SocketError>(error_));
                    }
                    break;
            }
        }
    }
}
