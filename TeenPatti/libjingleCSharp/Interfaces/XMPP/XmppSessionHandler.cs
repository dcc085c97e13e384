/*
 * Registered with XmppEngine.SetSessionHandler to receive the engine's XmppState changes.
 */
using libjingleCSharp.Source.XMPP;

namespace libjingleCSharp.Interfaces.XMPP
{
    public interface XmppSessionHandler
    {
        void OnStateChange(XmppState state);
    }
}
