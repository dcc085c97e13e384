using libjingleCSharp.Source.talk_base;

namespace libjingleCSharp.Source.XMPP
{
    // What XmppClient.Connect needs: where to connect, who logs in, and what the client is.
    public class XmppClientSettings
    {
        /// <summary>
        /// The address the socket connects to. Host is the JID domain, and BoshUrl is where
        /// ConnectSession posts.
        /// </summary>
        public TalkSocketAddress Server { get; set; }

        // the domain of the user's JID
        public string Host { get; set; }
        public string User { get; set; }
        public string Pass { get; set; }
        /// <summary>
        /// An empty resource is not requested from the engine.
        /// </summary>
        public string Resource { get; set; }
        public string Platform { get; set; }
        public string Version { get; set; }
        public string Game { get; set; }
        public bool UseTLS { get; set; }
        public bool IgnoreBadCert { get; set; }
        public string BoshUrl { get; set; }
    }
}
