using System;
using System.Net.Sockets;

using libjingleCSharp.Source.talk_base;

namespace libjingleCSharp.Interfaces.XMPP
{
    /// <summary>
    /// STATE_CLOSED is zero, so a default SocketState reads as closed.
    /// </summary>
    public enum SocketState
    {
        STATE_CLOSED,
        STATE_CLOSING,
        STATE_CONNECTING,
        STATE_OPEN,
        STATE_TLS_CONNECTING,
        STATE_TLS_OPEN
    };

    /// <summary>
    /// This enum shares its name with System.Net.Sockets.SocketError, which is why that type is
    /// always written fully qualified here.
    /// </summary>
    public enum SocketError
    {
        ERROR_NONE,      // value returned from read/write when state is OPEN or TLS_OPEN
        ERROR_WINSOCK,   // unknown socket error
        ERROR_DNS,       // failed hostname lookup
        ERROR_WRONGSTATE,// Socket function called from invalid state
        ERROR_SSL        // SSL negotiation failed
    };

    /// <summary>
    /// Connection, TLS completion, closing and readable data arrive as events, while Read, Write
    /// and Close report success through bool results.
    /// </summary>
    public interface XmppAsyncSocket
    {
        event EventHandler Connected;
        event EventHandler SSLConnected;
        event EventHandler Closed;
        event EventHandler EventRead;

        // Always returns one of the 6 supported states
        SocketState state();

        // If state() != OPEN, returns reason
        SocketError error();

        // Returns the System.Net.Sockets.SocketError
        System.Net.Sockets.SocketError GetError();

        // Connect to the specified host
        bool Connect(TalkSocketAddress addr);

        // Data, Length to read, out: Length read
        bool Read(byte[] data, uint len, ref int len_read);

        // Write len bytes to socket
        bool Write(byte[] data, uint len);

        // Close the connection
        bool Close();

        void Destructor();

        // Begin ssl/tls negotiation (if supported)
        // Caller must hook the SSLConnected event to know when negotiation has
        // successfully completed
        bool StartTls(string domainname);
    }
}
