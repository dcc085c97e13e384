using libjingleCSharp.Source.XMPP;

namespace TeenPatti.Helpers
{
    //the player id a jabber id stands for: its node ("fb_<facebook id>", "guest_<device id>_android" ...)
    public static class JidTOidConvertor
    {
        public static string getIdFromJabberId(Jid jid)
        {
            // Domain and resource are dropped; only the node names the player.
            return jid.Node;
        }
    }
}
