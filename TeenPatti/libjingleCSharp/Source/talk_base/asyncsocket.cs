/*
 * Adds accept support and four notification events (read, write, connect and close) to the basic
 * TalkSocket operations. Derived sockets call the Signal methods to raise these events, and each
 * raise is skipped when nothing is subscribed. SignalReadEvent is public, so code outside the
 * hierarchy can trigger a read notification, while the others can only be raised by subclasses.
 */
using System;
using libjingle.Source.talk_base;
using System.Net.Sockets;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace libjingleCSharp.Source.talk_base
{
    public abstract class AsyncSocket : TalkSocket
    {
        public abstract AsyncSocket Accept(ref TalkSocketAddress paddr);

        #region events
        public event EventHandler ReadEvent;
        public event EventHandler WriteEvent;
        public event EventHandler ConnectEvent;
        public event EventHandler<TypedEventArgs<SocketError>> CloseEvent;
        #endregion
        #region raise events
        public virtual void SignalReadEvent(EventArgs e)
        {
            if (ReadEvent != null)
            {
                ReadEvent(this, e);
            }
        }

        protected virtual void SignalWriteEvent(EventArgs e)
        {
            if (WriteEvent != null)
            {
                WriteEvent(this, e);
            }
        }

        protected virtual void SignalConnectEvent(EventArgs e)
        {
            if (ConnectEvent != null)
            {
                ConnectEvent(this, e);
            }
        }

        /// <summary>
        /// The close event carries the socket error that caused it.
        /// </summary>
        protected virtual void SignalCloseEvent(TypedEventArgs<SocketError> e)
        {
            if (CloseEvent != null)
            {
                CloseEvent(this, e);
            }
        }

        #endregion
    }
}
