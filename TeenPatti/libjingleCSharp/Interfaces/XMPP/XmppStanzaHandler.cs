using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Interfaces.XMPP
{
    /// <summary>
    /// The handler is registered with XmppEngine.AddStanzaHandler together with a HandlerLevel that
    /// sets which stanzas it sees.
    /// </summary>
    public interface XmppStanzaHandler
    {
	    // Do not destroy the stanza object;  it belongs to the caller.
	    // Use the stanza only during the call; copy it if you need to keep it.
	    // Return true if you own this stanza now; return false if you do not,
	    // and the stanza will continue to traverse the list of stanza handlers.
        bool HandleStanza(XmlElement stanza);
    }
}
