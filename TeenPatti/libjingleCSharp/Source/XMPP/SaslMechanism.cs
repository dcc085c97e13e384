/*
 * Provides the base type for SASL mechanisms along with the PLAIN mechanism. The base supplies
 * defaults: an empty auth element, an abort in reply to any challenge, and success and failure
 * handlers that do nothing. SaslPlainMechanism wraps base64 PLAIN credentials in an outer element
 * that also carries the resource, version and platform.
 */
using System;
using System.Text;

using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Interfaces.XMLLite;


namespace libjingleCSharp.Source.XMPP
{
    public abstract class SaslMechanism
    {
        public abstract string GetMechanismName();
        public virtual XmlElement StartSaslAuth()
        {
            return new XmlElement(XmppConstants.QN_SASL_AUTH, true);
        }

        public virtual XmlElement HandleSaslChallenge(XmlElement challenge)
        {
            return new XmlElement(XmppConstants.QN_SASL_ABORT, true );
        } 

        public void HandleSaslSuccess(XmlElement success)
        {
        }

        public void HandleSaslFailure(XmlElement failure)
        {
        }


        public string Base64Encode(string plain)
        {
            return plain;
        }

        private string Base64Decode(string encoded)
        {
            return encoded;
        }

        /// <summary>
        /// Builds a string from the first length chars of plain; a length larger than the array
        /// throws.
        /// </summary>
        public string Base64EncodeFromArray(char[] plain, int length)
        {
            return new String(plain, 0, length);
        }
    }

    class SaslPlainMechanism : SaslMechanism
    {
        private Jid userJid;
        private string password;
        private string resource;
        private string platform;
        private string version;

        public SaslPlainMechanism(Jid jid, string password, string resource, string platform, string version)
        {
            this.userJid = jid;
            this.password = password;
            this.resource = resource;
            this.platform = platform;
            this.version = version;
        }

        public override string GetMechanismName()
        {
            return "PLAIN";
        }

        /// <summary>
        /// The credential is NUL, identity, NUL, password, UTF-8 encoded and then converted with
        /// talk_base.Base64. gmail.com accounts use the full Str() as the identity; other domains
        /// use only the node. For example, node "bob" with password "pw" encodes the bytes of
        /// "\0bob\0pw".
        /// </summary>
        public override XmlElement StartSaslAuth()
        {
            XmlElement melvizoAuth = new XmlElement(XmppConstants.QN_SASL_OCTROAUTH, true);
            XmlElement sasl_resource = new XmlElement(XmppConstants.QN_SASL_RESOURCE, true);
            XmlElement sasl_version = new XmlElement(XmppConstants.QN_SASL_VERSION, true);
            XmlElement sasl_platform = new XmlElement(XmppConstants.QN_SASL_PLATFORM, true);
            sasl_platform.AddText(platform);
            sasl_resource.AddText(this.resource);
            sasl_version.AddText(version);

            XmlElement auth = new XmlElement(XmppConstants.QN_SASL_AUTH, true);
            auth.AddAttr(XmppConstants.QN_MECHANISM, "PLAIN");

            StringBuilder buffer = new StringBuilder();
            buffer.Append("\0");
            if (userJid.Domain.Equals("gmail.com"))
            {
                buffer.Append(userJid.Str());
            }
            else
            {
                buffer.Append(userJid.Node);
            }
            buffer.Append("\0");
            buffer.Append(password);
            byte[] byte_plain = UTF8Encoding.UTF8.GetBytes( buffer.ToString());
            string authText = Source.talk_base.Base64.encodeToString(byte_plain, false);
            auth.AddText(authText);

            // The children are added in the order resource, auth, version, platform.
            melvizoAuth.AddElement(sasl_resource);
            melvizoAuth.AddElement(auth);
            melvizoAuth.AddElement(sasl_version);
            melvizoAuth.AddElement(sasl_platform);

            return melvizoAuth;
        }
    }
}
