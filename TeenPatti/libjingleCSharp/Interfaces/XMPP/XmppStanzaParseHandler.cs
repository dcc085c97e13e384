/*
 * Stream-level parse events: opening stream element, each complete stanza, stream end, and XML
 * errors.
 */
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Interfaces.XMPP
{
    public interface XmppStanzaParseHandler
    {
        void StartStream(XmlElement pelStream);

        void Stanza(XmlElement pelStanza);

        void EndStream();

        void XmlError();
    }
}
