using System;
using System.Net.Sockets;

namespace libjingleCSharp.Source.talk_base
{
    // This is a socket meant for sending packets, with an overridable packet
    // receipt signal.  Sending is done based on the packet socket type.  UDP is
    // treated as datagrams, and all other socket are treated as streams.

    // This will probably turn into a full wrapper for a socket, similar to
    // Java's socket class.  At that time, more thought will have to go into
    // the various connect methods.
    public interface AsyncPacketSocket
    {
        /// <summary>
        /// Raised with each received packet; the event arguments type carries the packet data.
        /// </summary>
        event EventHandler<TalkEventArgs.ReadPacketEventArgs> ReadPacket;
        event EventHandler<TalkEventArgs.TypedEventArgs<TalkSocketAddress>> AddressReady;
        event EventHandler Connect;
        /// <summary>
        /// Carries the SocketError that came with the close, so handlers can tell why the socket
        /// closed.
        /// </summary>
        event EventHandler<TalkEventArgs.TypedEventArgs<System.Net.Sockets.SocketError>> CloseEvent;
        /// <summary>
        /// The new socket shares this interface, so it can be wired up with the same handlers.
        /// </summary>
        event EventHandler<TalkEventArgs.TypedEventArgs<AsyncPacketSocket>> NewConnection;

        TalkSocketAddress GetLocalAddress();
        TalkSocketAddress GetRemoteAddress();

        // Send a packet. pv is a buffer of length cb.  This will return < 0 in the
        // case of blocking, and set the socket error to EWOULDBLOCK.
        int Send(byte[] pv, uint cb);

        // Send a packet to a certain destination. This will return < 0 in the
        // case of blocking, and set the socket error to EWOULDBLOCK.
        int SendTo(byte[] pv, uint cb, TalkSocketAddress addr);

        // Get the current state of the connection
        State GetState();

        // Close the socket
        int Close();

        // Socket options
        int GetOption(libjingle.Source.talk_base.TalkSocket.Option opt, ref int value);
        /// <summary>
        /// GetOption returns its result through the ref value, leaving the int return for the
        /// status.
        /// </summary>
        int SetOption(libjingle.Source.talk_base.TalkSocket.Option opt, int value);

        // Gets the most recent socket error for this socket
        SocketError GetError();
        /// <summary>
        /// Overwrites what GetError reports, such as the would-block error behind a negative Send
        /// or SendTo result.
        /// </summary>
        void SetError(SocketError error);

        //destructor
        void AsyncPacketSocketDestructor();
    }
}
