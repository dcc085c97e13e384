/*
 * Provides a REGISTER mechanism that, instead of a SASL auth element, returns an iq of type "set"
 * with id "register". Its registration query holds the JID's node as the username, plus the
 * password. Both handlers create it from CreateSaslMechanism when given "REGISTER".
 */
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;

namespace libjingleCSharp.Source.XMPP
{
    class SaslRegisterMechanism : SaslMechanism
    {
        private Jid userJid;
        private string password;

        public SaslRegisterMechanism(Jid jid, string password)
        {
            this.userJid = jid;
            this.password = password;
        }

        public override string GetMechanismName()
        {
            return "REGISTER";
        }

        public override XmlElement StartSaslAuth ()
        {
            XmlElement iq = null;
            XmlElement register = null;

            iq = new XmlElement(XmppConstants.QN_IQ);
            iq.AddAttr(XmppConstants.QN_TYPE, "set");
            iq.AddAttr(XmppConstants.QN_ID, "register");

            register =  new XmlElement(XmppConstants.QN_IQ_REGISTER_QUERY, true);

            XmlElement username  = new XmlElement(XmppConstants.QN_DISCO_USERNAME);
            XmlElement pass  = new XmlElement(XmppConstants.QN_DISCO_PASSWORD);

            // Only the node is sent as the username, so the domain and resource of userJid are
            // left out.
            username.AddText(userJid.Node);
            pass.AddText(password);

            register.AddElement(username);
            register.AddElement(pass);

            iq.AddElement(register);

            return iq;
        }
    }
}
