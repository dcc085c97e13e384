using System;

using libjingle.Source.talk_base;
using libjingleCSharp.Source.talk_base;

namespace libjingleCSharp.Interfaces.talk_base
{
    /// <summary>
    /// A factory for creating different kinds of P2PSocket.
    /// P2PSocket is constructed by passing endpoints' IP and Port.
    /// </summary>
    public interface PacketSocketFactory
    {
        /// <summary>
        /// The min_port and max_port values bound the local port range, and because both are UInt16
        /// neither can exceed 65535.
        /// </summary>
        AsyncPacketSocket CreateUdpSocket(TalkSocketAddress address,
                                                       UInt16 min_port, UInt16 max_port);

        // Listens on the given address.
        AsyncPacketSocket CreateServerTcpSocket(TalkSocketAddress local_address,
                                                             UInt16 min_port, UInt16 max_port, bool ssl);

        /// <summary>
        /// Only the client socket takes a remote address, proxy settings and a user agent.
        /// </summary>
        AsyncPacketSocket CreateClientTcpSocket(TalkSocketAddress local_address,
                                      TalkSocketAddress remote_address, ProxyInfo proxy_info,
                                      string user_agent, bool ssl);
    }
}
