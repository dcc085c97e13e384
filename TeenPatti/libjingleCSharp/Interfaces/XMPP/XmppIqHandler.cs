using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Interfaces.XMPP
{
    /// <summary>
    /// Implementations are passed to SendIq together with the cookie that comes back here in
    /// IqResponse.
    /// </summary>
    public interface XmppIqHandler
    {
        // If cookie is null, this is an unexpected stanza (you should send an
        // error if it is an IQ get or set).  This callback should only be called
        // to report a type='error' or type='result' IQ stanza. 
        void IqResponse(object cookie, XmlElement pelStanza);
    }
}
