/*
 * Receives the new XmppState whenever a pump state change is reported.
 */
using libjingleCSharp.Source.XMPP;

namespace libjingleCSharp.Interfaces.XMPP
{
    public interface XmppPumpNotify
    {
        void OnStateChange(XmppState state);
    }
}
