/*
 * A central table of the names used to build and match XMPP traffic. Plain strings cover the IQ
 * types and the namespaces. QName pairs of namespace and local name are what elements and
 * attributes are compared against. The standard groups (client stanzas, stream, TLS, SASL, roster,
 * registration, vCard, delay) sit beside names in the game's own namespaces for its login wrapper
 * and extensions.
 */
using libjingleCSharp.Source.XMLLite;

namespace libjingleCSharp.Source.XMPP
{
    /// <summary>
    /// The XMPP names the library and the game use: the standard ones (RFC 3920/6120 and the XEPs), and
    /// the game's own (its login wrapper, the pvg child, the ping query ...) in namespaces of the game's own form.
    /// </summary>
    public static class XmppConstants
    {
        public const string STR_GET = "get";
        public const string STR_SET = "set";
        public const string STR_RESULT = "result";
        public const string STR_REMOVE = "remove";
        public const string STR_QUERY = "query";
        /// <summary>
        /// Three more names for the same "set" value, so a comparison with any of them gives the
        /// same result.
        /// </summary>
        public const string IQ_TYPE_SET = STR_SET;
        public const string STR_IQ_TYPE_SET = STR_SET;
        public const string STR_TYPE_SET = STR_SET;

        /// <summary>
        /// NS_CLIENT is the default namespace that the engine declares in the stream header, which
        /// is why stanzas printed inside the stream need not repeat it.
        /// </summary>
        public const string NS_CLIENT = "jabber:client";
        public const string NS_STREAM = "http://etherx.jabber.org/streams";
        public const string NS_XSTREAM = "urn:ietf:params:xml:ns:xmpp-streams";
        public const string NS_TLS = "urn:ietf:params:xml:ns:xmpp-tls";
        public const string NS_SASL = "urn:ietf:params:xml:ns:xmpp-sasl";
        public const string NS_STANZA = "urn:ietf:params:xml:ns:xmpp-stanzas";
        public const string NS_ROSTER = "jabber:iq:roster";
        public const string NS_REGISTER = "jabber:iq:register";
        public const string NS_VCARD = "vcard-temp";
        public const string NS_DELAY = "jabber:x:delay";
        public const string NS_GAME_AUTH = "game:iq:auth";
        public const string NS_GAME_PVG = "game:iq:pvg";
        public const string NS_GAME_RELAY = "game:iq:relay";
        public const string NS_GAME_JISP = "game:x:jisp";
        public const string NS_GAME_BOT = "game:x:bot";
        public const string NS_GAME_DEVICETOKEN = "game:iq:devicetoken";

        /// <summary>
        /// A JID built from the empty string; the engine starts with it as both its user and its
        /// bound JID.
        /// </summary>
        public static readonly Jid JID_EMPTY = new Jid(string.Empty);

        // attributes
        public static readonly QName QN_TYPE = new QName(true, XmlConstants.STR_EMPTY, "type");
        /// <summary>
        /// Attributes carry the empty namespace because unprefixed XML attributes belong to no
        /// namespace, unlike unprefixed elements.
        /// </summary>
        public static readonly QName QN_ID = new QName(true, XmlConstants.STR_EMPTY, "id");
        public static readonly QName QN_FROM = new QName(true, XmlConstants.STR_EMPTY, "from");
        public static readonly QName QN_TO = new QName(true, XmlConstants.STR_EMPTY, "to");
        public static readonly QName QN_JID = new QName(true, XmlConstants.STR_EMPTY, "jid");
        public static readonly QName QN_NAME = new QName(true, XmlConstants.STR_EMPTY, "name");
        public static readonly QName QN_SUBSCRIPTION = new QName(true, XmlConstants.STR_EMPTY, "subscription");
        public static readonly QName QN_MECHANISM = new QName(true, XmlConstants.STR_EMPTY, "mechanism");
        public static readonly QName QN_CODE = new QName(true, XmlConstants.STR_EMPTY, "code");
        public static readonly QName QN_VERSION = new QName(true, XmlConstants.STR_EMPTY, "version");
        public static readonly QName kQnStamp = new QName(true, XmlConstants.STR_EMPTY, "stamp");

        // stanzas
        public static readonly QName QN_IQ = new QName(true, NS_CLIENT, "iq");
        public static readonly QName QN_MESSAGE = new QName(true, NS_CLIENT, "message");
        public static readonly QName QN_PRESENCE = new QName(true, NS_CLIENT, "presence");
        /// <summary>
        /// This body is the message body in jabber:client, which is not the same as
        /// BoshConstants.QN_BODY, the BOSH wrapper in the httpbind namespace.
        /// </summary>
        public static readonly QName QN_BODY = new QName(true, NS_CLIENT, "body");
        public static readonly QName QN_SUBJECT = new QName(true, NS_CLIENT, "subject");
        /// <summary>
        /// The stanza-level error child that SendStanzaError builds; stream-level errors use
        /// QN_STREAM_ERROR, which ends the engine's session.
        /// </summary>
        public static readonly QName QN_ERROR = new QName(true, NS_CLIENT, "error");
        public static readonly QName QN_SHOW = new QName(true, NS_CLIENT, "show");
        public static readonly QName QN_STATUS = new QName(true, NS_CLIENT, "status");
        public static readonly QName QN_PRIORITY = new QName(true, NS_CLIENT, "priority");

        // stream, TLS, SASL
        public static readonly QName QN_STREAM_STREAM = new QName(true, NS_STREAM, "stream");
        /// <summary>
        /// The features and error elements are in the streams namespace, which the stream header
        /// binds to the stream: prefix.
        /// </summary>
        public static readonly QName QN_STREAM_FEATURES = new QName(true, NS_STREAM, "features");
        public static readonly QName QN_STREAM_ERROR = new QName(true, NS_STREAM, "error");
        /// <summary>
        /// Text children of stream errors and stanza errors use different namespaces;
        /// SendStanzaError puts the stanza one beside the condition element.
        /// </summary>
        public static readonly QName QN_XSTREAM_TEXT = new QName(true, NS_XSTREAM, "text");
        public static readonly QName QN_STANZA_TEXT = new QName(true, NS_STANZA, "text");
        public static readonly QName QN_TLS_STARTTLS = new QName(true, NS_TLS, "starttls");
        public static readonly QName QN_SASL_AUTH = new QName(true, NS_SASL, "auth");
        public static readonly QName QN_SASL_SUCCESS = new QName(true, NS_SASL, "success");
        public static readonly QName QN_SASL_ABORT = new QName(true, NS_SASL, "abort");
        public static readonly QName QN_SASL_JID = new QName(true, NS_SASL, "jid");

        // the game's login wrapper around the SASL auth: <octroauth><resource/><auth/><version/><platform/></octroauth>
        public static readonly QName QN_SASL_OCTROAUTH = new QName(true, NS_GAME_AUTH, "octroauth");
        /// <summary>
        /// Despite the QN_SASL_ prefix, these names and the wrapper above are in NS_GAME_AUTH, not
        /// NS_SASL, so they match only elements in that namespace.
        /// </summary>
        public static readonly QName QN_SASL_RESOURCE = new QName(true, NS_GAME_AUTH, "resource");
        public static readonly QName QN_SASL_VERSION = new QName(true, NS_GAME_AUTH, "version");
        public static readonly QName QN_SASL_PLATFORM = new QName(true, NS_GAME_AUTH, "platform");
        public static readonly QName QN_MISSING_USERNAME = new QName(true, NS_GAME_AUTH, "missing-username");

        // roster, registration, vCard, delay
        public static readonly QName QN_ROSTER_QUERY = new QName(true, NS_ROSTER, "query");
        public static readonly QName QN_ROSTER_ITEM = new QName(true, NS_ROSTER, "item");
        public static readonly QName QN_ROSTER_GROUP = new QName(true, NS_ROSTER, "group");
        /// <summary>
        /// The register query and its username and password fields share jabber:iq:register; the
        /// QN_DISCO_ prefix does not change that namespace.
        /// </summary>
        public static readonly QName QN_IQ_REGISTER_QUERY = new QName(true, NS_REGISTER, "query");
        public static readonly QName QN_DISCO_USERNAME = new QName(true, NS_REGISTER, "username");
        public static readonly QName QN_DISCO_PASSWORD = new QName(true, NS_REGISTER, "password");
        public static readonly QName QN_VCARD = new QName(true, NS_VCARD, "vCard");
        public static readonly QName QN_VCARD_NICKNAME = new QName(true, NS_VCARD, "NICKNAME");
        /// <summary>
        /// Together with kQnStamp this describes a delay marker: an x element in jabber:x:delay
        /// with an unqualified stamp attribute.
        /// </summary>
        public static readonly QName kQnDelayX = new QName(true, NS_DELAY, "x");

        // the game's own
        public static readonly QName QN_PVG = new QName(true, NS_GAME_PVG, "pvg");
        /// <summary>
        /// The relay and devicetoken queries share the local name query and differ only by
        /// namespace.
        /// </summary>
        public static readonly QName QN_RELAY_QUERY = new QName(true, NS_GAME_RELAY, STR_QUERY);
        public static readonly QName QN_JISP = new QName(true, NS_GAME_JISP, "jisp");
        public static readonly QName QN_BOT = new QName(true, NS_GAME_BOT, "bot");
        public static readonly QName QN_DEVICETOKEN_QUERY = new QName(true, NS_GAME_DEVICETOKEN, STR_QUERY);
        /// <summary>
        /// The token and os names share the devicetoken namespace with QN_DEVICETOKEN_QUERY.
        /// </summary>
        public static readonly QName QN_DEVICETOKEN_TOKEN = new QName(true, NS_GAME_DEVICETOKEN, "token");
        public static readonly QName QN_DEVICE_OS_TOKEN = new QName(true, NS_GAME_DEVICETOKEN, "os");
    }
}
