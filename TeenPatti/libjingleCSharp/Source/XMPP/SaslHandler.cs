/*
 * Chooses and builds SASL mechanisms for an XMPP login. PlainSasHandler and XmppAuth each pick one
 * mechanism name from the list the server offers, then build a SaslMechanism for that name from
 * the stored JID, password or cookie. The cookie mechanism puts a NUL-separated username and
 * cookie into its auth element, passed through Base64Encode. XmppAuth also serves as the pre-login
 * step: StartPreXmppAuth stores the credentials, marks itself done and raises AuthDone.
 * StartPreXmppAuth must run before ChooseBestSaslMecjanism, because that method reads jid_.Domain
 * whenever no Google mechanism is offered.
 */
using System;
using System.Collections.Generic;
using System.Text;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Interfaces.XMPP;

namespace libjingleCSharp.Source.XMPP
{
    public class PlainSasHandler: SaslHandler
    {
        Jid jid;
        string password;
        /// <summary>
        /// When true, PLAIN may be chosen even over an unencrypted channel; when false, an
        /// unencrypted channel yields an empty mechanism name.
        /// </summary>
        bool allow_plain;

        /// <summary>
        /// Passed unchanged to SaslPlainMechanism together with the JID and password.
        /// </summary>
        string resource_;
        string platform_;
        string version_;
        public PlainSasHandler(Jid jid, string passwd, bool allow, string resource, string platform, string version)
        {
            this.jid = jid;
            this.password = passwd;
            this.allow_plain = allow;

            resource_ = resource;
            platform_ = platform;
            version_ = version;
        }

        //
        // SaslHandler implementation.
        //
        public string ChooseBestSaslMecjanism(List<string> mechanisms, bool encrypted)
        {
            // FYI: Propenly, only accept PLAIN over an encrypted chantel, but for the purposes of expiremnting,
            // we allow it over a non-encrypted one as well.
            if (!encrypted && !allow_plain)
                return string.Empty;

            // List IndexOf uses case-sensitive string equality, so an offered "plain" is not
            // matched; for example ["DIGEST-MD5", "PLAIN"] yields "PLAIN" while ["DIGEST-MD5"]
            // yields an empty string.
            int i = mechanisms.IndexOf("PLAIN");
            if (i == -1)
            {
                return string.Empty;
            }

            return "PLAIN";
        }

        public SaslMechanism CreateSaslMechanism(string mechanism)
        {
            // Names are matched exactly and case-sensitively; a null mechanism throws
            // NullReferenceException on Equals, and any name not listed returns null, so callers
            // must handle a null result.
            if (mechanism.Equals("PLAIN"))
            {
                return new SaslPlainMechanism(jid, password, resource_, platform_, version_);
            }
            else if (mechanism.Equals("DIGEST-MD5"))
            {
                return new SaslMD5Mechanism(jid, password);
            }
            else if (mechanism.Equals("REGISTER"))
            {
                return new SaslRegisterMechanism(jid, password);
            }

            return null;
        }

    }

    class SaslMD5Mechanism : SaslMechanism
    {
        private Jid userJid;
        private string password;

        public SaslMD5Mechanism(Jid  jid, string password)
        {
            this.userJid = jid;
            this.password = password;
        }

        public override string GetMechanismName()
        {            
            return "DIGEST-MD5";
        }

        public XmlElement StartSaslAuth()
        {
            XmlElement auth = new XmlElement(XmppConstants.QN_SASL_AUTH, true);
            auth.AddAttr(XmppConstants.QN_MECHANISM, "DIGEST-MD5");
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

            return auth;
        }
    }

    public class SaslCookieMechanism : SaslMechanism
    {
        private string mechanism_;
        private string username_;
        private string cookie_;

        public SaslCookieMechanism(string mechanism, string username, string cookie)
        {
            mechanism_ = mechanism;
            username_ = username;
            cookie_ = cookie;
        }

        /// <summary>
        /// Returns the same stored name as GetMechanismName.
        /// </summary>
        public virtual string GetMechanism()
        {
            return mechanism_;
        }

        public virtual XmlElement StartSasAuth()
        {
            XmlElement auth = new XmlElement(libjingleCSharp.Source.XMPP.XmppConstants.QN_SASL_AUTH, true);

            auth.AddAttr(XmppConstants.QN_MECHANISM, mechanism_);

            StringBuilder buffer = new StringBuilder();
            // Builds NUL, username, NUL, cookie: username "a" and cookie "b" give the four
            // characters \0a\0b, which Base64Encode turns into the element text.
            buffer.Append('\0', 1);
            buffer.Append(username_);
            buffer.Append('\0', 1);
            buffer.Append(cookie_);
            auth.AddText(Base64Encode(buffer.ToString()));

            return auth;
        }

        public override string GetMechanismName()
        {
            return mechanism_;
        }
    }

    public class XmppAuth : SaslHandler, PreXmppAuth
    {
        private Jid jid_;
        private string passwd_;
        private string auth_cookie_;
        private bool done_;
        private bool error_;
        /// <summary>
        /// Supplies the resource, platform and version for the PLAIN mechanism built in
        /// CreateSaslMechanism.
        /// </summary>
        XmppClientSettings xcs_;

        public XmppAuth(XmppClientSettings xcs)
        {
            done_ = false;
            error_ = false;
            xcs_ = xcs;
        }

        # region Event handler registration and signaling

        public event EventHandler AuthDone;

        public void StartPreXmppAuth(Jid jid,
                                    libjingleCSharp.Source.talk_base.TalkSocketAddress server,
                                    string pass,
                                    string auth_cookie)
        {
            jid_ = jid;
            passwd_ = pass;
            auth_cookie_ = auth_cookie;
            // Only an exact empty string marks an error; a null cookie compares unequal to
            // string.Empty, so it leaves error_ false and IsAuthorized true.
            error_ = (auth_cookie == string.Empty);
            done_ = true;

            // Raised synchronously after done_ and error_ are set, so handlers that query
            // IsAuthDone or IsAuthorized see the final state.
            SignalAuthDone(EventArgs.Empty);
        }

        public bool IsAuthDone()
        {
            return done_;
        }

        public bool IsAuthorized()
        {
            return !error_;
        }

        public bool HadError()
        {
            return error_;
        }

        public System.Net.Sockets.SocketError GetError()
        {
            // Always reports Success, whatever error_ holds.
            return System.Net.Sockets.SocketError.Success;
        }

        public CaptchaChallenge GetCaptchaChallenge()
        {
            // Returns a new, empty challenge on every call.
            return new CaptchaChallenge();
        }

        public string GetAuthCookie()
        {
            return auth_cookie_;
        }

        public string ChooseBestSaslMecjanism(List<string> mechanisms, bool encrypted)
        {
            // Token outranks cookie: if both are offered, X-GOOGLE-TOKEN wins; the later branches
            // read jid_.Domain, so jid_ must already be set by StartPreXmppAuth.
            if (mechanisms.Contains("X-GOOGLE-TOKEN"))
            {
                return "X-GOOGLE-TOKEN";
            }
            else if (mechanisms.Contains("X-GOOGLE-COOKIE"))
            {
                return "X-GOOGLE-COOKIE";
            }
            else if (!encrypted && jid_.Domain == "google.com")
            {
                // Note: Refusing to send the password unencrypted.
                return string.Empty;
            }
            else if (encrypted && jid_.Domain != "google.com" && mechanisms.Contains("PLAIN"))
            {
                // PLAIN is the only option available; the channel is encrypted, so the password is not sent in the clear.
                return "PLAIN";
            }

            return string.Empty;
        }

        public SaslMechanism CreateSaslMechanism(string mechanism)
        {
            // X-GOOGLE-TOKEN sends the full JID string as the username along with the stored
            // cookie; only this name, PLAIN and REGISTER produce a mechanism, and any other name
            // returns null.
            if (mechanism == "X-GOOGLE-TOKEN")
            {
                return new SaslCookieMechanism(mechanism, jid_.Str(), auth_cookie_);
            }
            else if (mechanism == "PLAIN")
            {
                return new SaslPlainMechanism(jid_, passwd_, xcs_.Resource, xcs_.Platform, xcs_.Version);
            }
            else if (mechanism == "REGISTER")
            {
                return new SaslRegisterMechanism(jid_, passwd_);
            }

            return null;
        }

        /// <summary>
        /// Signal EventHandler AuthDone
        /// </summary>
        /// <param name="e"></param>
        protected virtual void SignalAuthDone(EventArgs e)
        {
            // The null check covers the case where no handler has subscribed to AuthDone.
            if (AuthDone != null)
                AuthDone(this, e);
        }

        #endregion Event handler registration
    }
}
