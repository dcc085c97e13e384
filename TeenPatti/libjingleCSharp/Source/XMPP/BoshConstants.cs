/*
 * Collects the names and timings for carrying XMPP over BOSH. The QNames name the body wrapper and
 * its attributes. The plain strings are the attribute keys of the session creation response, which
 * Response stores by local name. The integers set how late a request may be and how reconnects
 * back off.
 */
using libjingleCSharp.Source.XMLLite;

namespace libjingleCSharp.Source.XMPP
{
    // The names of BOSH (XEP-0124, XEP-0206) and the BOSH transport's timings.
    public static class BoshConstants
    {
        /// <summary>
        /// NS_HTTPBIND is the namespace of the body wrapper; NS_XBOSH is the namespace of the
        /// version and restart attributes added for XMPP.
        /// </summary>
        public const string NS_HTTPBIND = "http://jabber.org/protocol/httpbind";
        public const string NS_XBOSH = "urn:xmpp:xbosh";

        public static readonly QName QN_BODY = new QName(true, NS_HTTPBIND, "body");
        /// <summary>
        /// The BOSH attributes carry the empty namespace because unprefixed XML attributes belong
        /// to no namespace. Only lang, the xmpp prefix declaration and the xbosh version and
        /// restart attributes have one.
        /// </summary>
        public static readonly QName QN_CONTENT = new QName(true, XmlConstants.STR_EMPTY, "content");
        public static readonly QName QN_FROM = new QName(true, XmlConstants.STR_EMPTY, "from");
        public static readonly QName QN_HOLD = new QName(true, XmlConstants.STR_EMPTY, "hold");
        public static readonly QName QN_RID = new QName(true, XmlConstants.STR_EMPTY, "rid");
        public static readonly QName QN_TO = new QName(true, XmlConstants.STR_EMPTY, "to");
        public static readonly QName QN_WAIT = new QName(true, XmlConstants.STR_EMPTY, "wait");
        public static readonly QName QN_ACK = new QName(true, XmlConstants.STR_EMPTY, "ack");
        public static readonly QName QN_SID = new QName(true, XmlConstants.STR_EMPTY, "sid");
        public static readonly QName QN_TYPE = new QName(true, XmlConstants.STR_EMPTY, "type");
        public static readonly QName QN_LANG = new QName(true, XmlConstants.NS_XML, "lang");
        public static readonly QName QN_XMPP_NS = new QName(true, XmlConstants.NS_XMLNS, "xmpp");
        public static readonly QName QN_XMPP_VER = new QName(true, NS_XBOSH, "version");
        public static readonly QName QN_XMPP_RESTART = new QName(true, NS_XBOSH, "restart");

        // the attributes of the session creation response
        public const string HOLD_ATTR = "hold";
        public const string WAIT_ATTR = "wait";
        public const string INACTIVITY_ATTR = "inactivity";
        public const string MAXPAUSE_ATTR = "maxpause";
        public const string REQUESTS_ATTR = "requests";
        public const string POLLING_ATTR = "polling";
        public const string SECURE_ATTR = "secure";
        public const string SID_ATTR = "sid";
        public const string AUTHID_ATTR = "authid";

        // milliseconds allowed on top of the server's wait before a request counts as lost
        public const int DATA_LATENCY = 2000;
        // seconds before the first reconnect, and the factor each further one waits longer
        public const int DEFAULT_RECONNECT_LAPSE = 1;
        /// <summary>
        /// Taken as the factor described above on DEFAULT_RECONNECT_LAPSE, successive lapses would
        /// be 1, 2, 4 and 8 seconds.
        /// </summary>
        public const int RECONNECT_BACKOFF = 2;
    }
}
