namespace libjingleCSharp.Source.talk_base
{
    public enum ProxyType
    {
        PROXY_NONE,
        PROXY_HTTPS,
        PROXY_SOCKS5,
        PROXY_UNKNOWN
    }


    /// <summary>
    /// This structure holds the information required to make network connections
    //   through a public or private proxy server.  it includes a proxy type, host, and
    //   port for na addr, as well as an optional username and password for
    //   authentication.
    /// </summary>
    public struct ProxyInfo
    {
        /// <summary>
        /// A default ProxyInfo has type PROXY_NONE, the zero member.
        /// </summary>
        public ProxyType type;
        public TalkSocketAddress address;
        /// <summary>
        /// Optional; null in a default ProxyInfo.
        /// </summary>
        public string username;
        public string password;
    }
}
