/*
 * Adapts a TCP PhysicalSocket to the XmppAsyncSocket interface the client uses. The constructor
 * creates the socket for the server's address family and re-raises its connect, read and close
 * events as Connected, EventRead and Closed. Writes go into a growable byte buffer. That buffer is
 * pushed out by the write-event handler, both right after each Write and whenever the socket
 * signals it can take more, so data the socket could not take at once stays queued in order.
 */
using System;
using libjingleCSharp.Interfaces.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace libjingleCSharp.Source.XMPP
{
    public class XmppSocket : XmppAsyncSocket
    {
        const int SOCK_STREAM = 1;

        private AsyncSocket cricket_socket_;
        SocketState state_;
        /// <summary>
        /// Pending outgoing bytes; only the first bufferlen bytes are valid, and bytes already sent
        /// are shifted off the front.
        /// </summary>
        private byte[] buffer_ = new Byte[64000];
        uint bufferlen= 0;

        XmppClientSettings settings_;
        public event EventHandler Connected;
        protected virtual void SignalConnected(EventArgs e)
        {
            if (Connected != null)
                Connected(this, e);
        }

        public event EventHandler SSLConnected;
        protected virtual void SignalSSLConnected(EventArgs e)
        {
            if (SSLConnected != null)
                SSLConnected(this, e);
        }

        public event EventHandler Closed;
        protected virtual void SignalClosed(EventArgs e)
        {
            if (Closed != null)
                Closed(this, e);
        }

        public event EventHandler EventRead;
        protected virtual void SignalEventRead(EventArgs e)
        {
            if (EventRead != null)
                EventRead(this, e);
        }

        System.Net.Sockets.SocketError error_;
        TalkThread pth;

        public XmppSocket(XmppClientSettings settings)
        {
            settings_ = settings;
            error_ = System.Net.Sockets.SocketError.Success;
            pth = TalkThread.Current();
            PhysicalSocket physical_socket = new PhysicalSocket(null, settings.Server.Family(),null);
            physical_socket.Create(settings.Server.Family(), System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            cricket_socket_ = physical_socket;
            cricket_socket_.CloseEvent += new EventHandler<TypedEventArgs<System.Net.Sockets.SocketError>>(cricket_socket__CloseEvent);
            cricket_socket_.ConnectEvent += new EventHandler(cricket_socket__ConnectEvent);
            cricket_socket_.ReadEvent += new EventHandler(cricket_socket__ReadEvent);
            cricket_socket_.WriteEvent += new EventHandler(cricket_socket__WriteEvent);
            state_ = SocketState.STATE_CLOSED;
        }

        public void Destructor()
        {
            Close();
        }

        /// <summary>
        /// Sends until the buffer is empty. For example, with bufferlen 100, a Send that returns 60
        /// leaves 40, and bytes 60 to 99 are moved to positions 0 to 39 before the loop tries
        /// again.
        /// </summary>
        void cricket_socket__WriteEvent(object sender, EventArgs e)
        {
            while (bufferlen != 0)
            {
                int sent = cricket_socket_.Send(buffer_, bufferlen);
                if (sent > 0)
                {
                    bufferlen -= ((uint)(sent));
                    Array.Copy(buffer_, sent, buffer_, 0, bufferlen);
                }
                else
                {
                    // A send that moves nothing ends the loop. When the socket is not blocking,
                    // Closed is raised; otherwise the rest waits for the next write event.
                    if (!cricket_socket_.IsBlocking())
                        SignalClosed(EventArgs.Empty);
                    return;
                }
            }
        }

        void cricket_socket__ReadEvent(object sender, EventArgs e)
        {
            SignalEventRead(EventArgs.Empty);
        }

        /// <summary>
        /// Only a completed connect moves the state to OPEN, which Close requires before it acts.
        /// </summary>
        void cricket_socket__ConnectEvent(object sender, EventArgs e)
        {
            state_ = SocketState.STATE_OPEN;
            SignalConnected(EventArgs.Empty);
        }

        void cricket_socket__CloseEvent(object sender, TypedEventArgs<System.Net.Sockets.SocketError> e)
        {
            error_ = e.data;
            SignalClosed(EventArgs.Empty);
        }

        public SocketState state() {
            return state_;
        }

        public SocketError error() {
            return SocketError.ERROR_NONE;
        }

        public System.Net.Sockets.SocketError GetError()
        {
            return error_;
        }
        

        /// <summary>
        /// Returns true when the connect succeeds at once, or when it failed only because it is
        /// still pending (IsBlocking); the Connected event marks the real finish.
        /// </summary>
        public bool Connect(TalkSocketAddress addr) {
          if (cricket_socket_.Connect(addr) >= 0)
            return true;

          return cricket_socket_.IsBlocking();
        }

        /// <summary>
        /// len_read is set only when bytes arrive; zero or an error returns false and leaves it
        /// unchanged.
        /// </summary>
        public bool Read(byte[] data, uint len, ref int len_read) {
          int read = cricket_socket_.Recv(ref data, len);
          if (read > 0) {
              len_read = read;
            return true;
          }
          return false;
        }

        /// <summary>
        /// When the data won't fit, the buffer at least doubles. For example, with capacity 64000,
        /// 60000 bytes pending and a 10000-byte write, 70000 &gt; 64000, so it grows to max(128000,
        /// 70000) = 128000. It returns true even if nothing was sent yet.
        /// </summary>
        public bool Write(byte[] data, uint len) {
            if (bufferlen + len > buffer_.Length)
                Array.Resize(ref buffer_, (int)Math.Max((long)buffer_.Length * 2, (long)bufferlen + len));
            Array.Copy(data, 0, buffer_, bufferlen, len);
            bufferlen += len;
            cricket_socket__WriteEvent(cricket_socket_, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Acts only on an open socket, and raises Closed only when the underlying close returns 0.
        /// </summary>
        public bool Close() {
            if (state_ != SocketState.STATE_OPEN)
                return false;
            if(0 == cricket_socket_.Close()) {
              state_ = SocketState.STATE_CLOSED;
              SignalClosed(EventArgs.Empty);
              return true;
            } else {
              return false;
            }
        }


        public bool StartTls(string domainname)
        {
            return false;
        }
    }
}
