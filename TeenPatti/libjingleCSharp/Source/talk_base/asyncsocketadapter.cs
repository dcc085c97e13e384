/*
 * Wraps another AsyncSocket and forwards each operation to it. The inner socket's four events are
 * re-raised as the adapter's own, so listeners subscribe to the adapter and see it as the sender.
 * Subclasses can override single members to change behaviour, while the rest still pass through to
 * socket_. IsBlocking, GetOption and Accept are not forwarded and throw NotSupportedException.
 */
using System;
using libjingle.Source.talk_base;
using System.Net.Sockets;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace libjingleCSharp.Source.talk_base
{
    public class AsyncSocketAdapter : AsyncSocket
    {
        protected AsyncSocket socket_;

        /// <summary>
        /// Keeps no reference to the given socket and hooks no events, so socket_ stays null.
        /// </summary>
        public AsyncSocketAdapter(TalkSocket socket)
        {
        }

        /// <summary>
        /// The subscriptions made here are never removed in this class, so the inner socket holds a
        /// reference to the adapter for as long as it lives.
        /// </summary>
        public AsyncSocketAdapter(AsyncSocket socket)
        {
            this.socket_ = socket;
            socket.ConnectEvent += new EventHandler(socket_ConnectEvent);
            socket.ReadEvent += new EventHandler(socket_ReadEvent);
            socket.WriteEvent += new EventHandler(socket_WriteEvent);
            socket.CloseEvent += new EventHandler<TypedEventArgs<SocketError>>(socket_CloseEvent);
        }

        #region raise events handlers

        public void socket_CloseEvent(object sender, TypedEventArgs<SocketError> e)
        {
            SignalCloseEvent(e);
        }

        /// <summary>
        /// The original arguments are replaced with EventArgs.Empty, while the other three handlers
        /// pass theirs through unchanged.
        /// </summary>
        public void socket_WriteEvent(object sender, EventArgs e)
        {
            SignalWriteEvent(EventArgs.Empty);
        }

        public void socket_ReadEvent(object sender, EventArgs e)
        {
            SignalReadEvent(e);
        }

        public void socket_ConnectEvent(object sender, EventArgs e)
        {
            SignalConnectEvent(e);
        }
        #endregion

        public override TalkSocketAddress GetLocalAddress()
        {
            return socket_.GetLocalAddress();
        }

        public override TalkSocketAddress GetRemoteAddress()
        {
            return socket_.GetRemoteAddress();
        }

        public override int Bind(TalkSocketAddress addr)
        {
            return socket_.Bind(addr);
        }

        public override int Connect(TalkSocketAddress addr)
        {
            return socket_.Connect(addr);
        }

        public override int Send(byte[] pv, uint cb)
        {
            return socket_.Send(pv, cb);
        }

        public override int SendTo(byte[] pv, uint cb, TalkSocketAddress addr)
        {
            return socket_.SendTo(pv, cb, addr);
        }

        public override int Recv(ref byte[] pv, uint cb)
        {
            return socket_.Recv(ref pv, cb);
        }

        public override int RecvFrom(ref byte[] pv, ref uint cb, ref TalkSocketAddress paddr)
        {
            return socket_.RecvFrom(ref pv, ref cb, ref paddr);
        }

        public override int Listen(int backlog)
        {
            return socket_.Listen(backlog);
        }

        public override int Close()
        {
            return socket_.Close();
        }

        public override SocketError GetError()
        {
            return socket_.GetError();
        }

        public override void SetError(SocketError error)
        {
            socket_.SetError(error);
        }

        public override TalkSocket.ConnState GetState()
        {
            return socket_.GetState();
        }

        public override int EstimateMTU(ref ushort mtu)
        {
            return socket_.EstimateMTU(ref mtu);
        }

        public override int SetOption(Option opt, int value)
        {
            return socket_.SetOption(opt, value);
        }

        /// <summary>
        /// Not forwarded: callers get NotSupportedException, unlike the other pass-through members.
        /// </summary>
        public override bool IsBlocking()
        {
            throw new NotSupportedException();
        }

        public override int GetOption(Option opt, ref int value)
        {
            throw new NotSupportedException();
        }

        public override AsyncSocket Accept(ref TalkSocketAddress paddr)
        {
            throw new NotSupportedException();
        }
    }
}
