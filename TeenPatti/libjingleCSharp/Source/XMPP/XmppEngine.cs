using System;
using System.Net.Sockets;

using libjingle.Source.talk_base;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Interfaces.XMPP;
using libjingleCSharp.Source.engine;

namespace libjingleCSharp.Source.XMPP
{
    public enum XmppReturnStatus
    {
        XMPP_RETURN_OK,             // Operation has succeeded
        XMPP_RETURN_BADARGUMENT,    // An input value was invalid
        XMPP_RETURN_BADSTATE,       // e.g. Sending when not observing
        XMPP_RETURN_PENDING,        // info is pending, called back later
        XMPP_RETURN_UNEXPECTED,     // unanticipated failure (indicates a bug)
        XMPP_RETURN_NOTYETIMPLEMENTED// More code is required
    };

    public enum XmppError {
        ERROR_NONE,            // There is no error.
        ERROR_XML,             // Malformed XML was sent or received.
        ERROR_STREAM,          // An unspecified stream error occurred.
        ERROR_VERSION,         // The stream version is not supported.
        ERROR_UNAUTHORIZED,    // The user could not be authenticated.
        ERROR_TLS,             // TLS could not be negotiated.
        ERROR_AUTH,            // Authentication could not take place.
        ERROR_BIND,            // Resource could not be bound.
        ERROR_CONNECTION_CLOSED, // The connection closed by the output handler.
        ERROR_DOCUMENT_CLOSED, // The document closed by the other party.
        ERROR_SOCKET,          // A TCP error occurred; use GetSocketError()
        ERROR_NETWORK_TIMEOUT, // has the connection died?
        ERROR_MISSING_USERNAME,
        ERROR_REGISTERATION_CONFLICT,//conflict while registration

        REGISTRATION_SUCCESSFUL,//registration went thru and successful
        REGISTRATION_UNSUCCESSFUL,//registration didn't go thru and successful
    };

    public enum XmppState
    {
        STATE_NONE,         // The state of an engine before it is started.

        // XmppEngine started; i.e. Connect() method was called.
        STATE_START,

        // Connecting to the XMPP host and opening the stream.
        STATE_OPENING,

        // The stream is open; the next step is authentication.
        STATE_OPEN,

        // The stream has been closed.
        STATE_CLOSED,
    };

    public enum XmppStanzaError {
        XSE_BAD_REQUEST,
        XSE_CONFLICT,
        XSE_FEATURE_NOT_IMPLEMENTED,
        XSE_FORBIDDEN,
        XSE_GONE,
        XSE_INTERNAL_SERVER_ERROR,
        XSE_ITEM_NOT_FOUND,
        XSE_JID_MALFORMED,
        XSE_NOT_ACCEPTABLE,
        XSE_NOT_ALLOWED,
        XSE_PAYMENT_REQUIRED,
        XSE_RECIPIENT_UNAVAILABLE,
        XSE_REDIRECT,
        XSE_REGISTRATION_REQUIRED,
        XSE_SERVER_NOT_FOUND,
        XSE_SERVER_TIMEOUT,
        XSE_RESOURCE_CONSTRAINT,
        XSE_SERVICE_UNAVAILABLE,
        XSE_SUBSCRIPTION_REQUIRED,
        XSE_UNDEFINED_CONDITION,
        XSE_UNEXPECTED_REQUEST,
    };

    public enum HandlerLevel {
        HL_NONE,        // Remove this handler
        HL_PEEK,        // Peek at stanzas, without consuming
        HL_SINGLE,      // Handle single stanza, like a singleton IQ get
        HL_SENDER,      // Handle stanza send by a particular JID
        HL_TYPE,        // Handle stanza from a particular JID with matching type
        HL_ALL,         // Handle stanzas of all types
        HL_COUNT
    };

    public interface XmppEngine
    {
        event EventHandler RegistrationSuccessful;

        event EventHandler<TalkEventArgs.TypedEventArgs<string>> RegistrationUnsuccessful;

        event EventHandler<TalkEventArgs.CaptchaRegisterListEventArgs> CaptchaRegisterListResult;

        // Construction of XmppClients does not require that an engine exist yet. 
	    // These functions must be externally called before attempting to /or as soon as/ 
	    // you call Connect() to set up the I/O and configure the engine.

        // Sets the output handler that allows the XmppEngine to perform out-bound
	    // network traffic.  Call this method once (to initialize the output), or call
	    // with a value of null to shut down the XmppEngine.  It is possible that
	    // calling this method with a value of null will result in calls back-out on
	    // the already-registered output handler.
        XmppReturnStatus SetOutputHandler(XmppOutputHandler pxoh);

        // Sends network traffic to the XmppEngine.  This method is designed
	    // to accept streaming input.  As a result, the typical calling pattern
	    // might be a repetition of this call, passing consecutive buffers of
	    // network traffic.  The buffers are not required to be split at XML
	    // boundaries.
        XmppReturnStatus HandleInput(byte[] bytes, int len);

        // Informs the XmppEngine that the connection has been closed.  If the
	    // connection had been closed cleanly, then the parameter should be
	    // ERROR_NONE.  If the connection had been closed by an error, the
	    // parameter should be ERROR_SOCKET and the 'subcode' identifies the
	    // sub-error code.  Any other parameter is invalid.  This invocation
	    // can result in calls back-out to SetOutputHandler.
        XmppReturnStatus ConnectionClosed(System.Net.Sockets.SocketError subcode);

        XmppReturnStatus SetUser(Jid jid); // User's JID

        Jid GetUser();

        XmppReturnStatus SetSaslHandler(SaslHandler h); 

        XmppReturnStatus SetUseTls(bool useTls);

        // Sets the explicit host to connect to.
	    // Set this to asynchronously lookup the hostname before connecting to access xmpp servers.
        XmppReturnStatus SetTlsServer(string proxy_hostname, string proxy_domain);

        bool GetUseTls();

        XmppReturnStatus SetRequestedResource(string resource);

        string GetRequestedResource();

        void SetLanguage(string lang);

        // Determines where to inform of certain engine events, such as
	    // when the engine is ready to Connect.
        XmppReturnStatus SetSessionHandler(XmppSessionHandler handler);

        // Before starting the connection, the general configuration of the
	    // XmppEngine must be done (SetUseTls, SetTlsServer).  This is followed
	    // by the output handler configuration (SetOutputHandler).  To start
	    // the connection, call the following two methods: SetUser, Connect.
        XmppReturnStatus Connect();

        XmppState GetState();//engine workflow state

        bool IsEncrypted();

        XmppError GetError(ref System.Net.Sockets.SocketError subcode); //error in the stream between client and xmpp server

        XmlElement GetStreamError();//xmpp xml error stanza if err is stream

        // Clean shutdown of the connection to the XMPP server.
        XmppReturnStatus Disconnect();

        XmppReturnStatus AddStanzaHandler(XmppStanzaHandler handler, HandlerLevel level);//for receiving

        XmppReturnStatus RemoveStanzaHandler(XmppStanzaHandler handler);

        XmppReturnStatus SendStanza(XmlElement pelStanza);

        XmppReturnStatus SendRaw(string text);//for testing

        XmppReturnStatus SendIq(XmlElement pelStanza, XmppIqHandler iq_handler, object cookie);

        XmppReturnStatus RemoveIqHandler(object cookie, ref XmppIqHandler iq_handler);

        XmppReturnStatus SendStanzaError(XmlElement pelOriginal, XmppStanzaError code, string text);

        Jid FullJid();

        string NextId();

        void poll();

        void Destructor();

        void GetRegisterErrorStrings(ref string code, ref string type, ref string name, ref string text);
    }
}
