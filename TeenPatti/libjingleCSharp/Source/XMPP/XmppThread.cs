/*
 * Runs an XmppPump on its own TalkThread so that login and disconnect requests from other code
 * become queued messages. Login and Disconnect only post a message to this thread. OnMessage runs
 * later on the thread's loop, creating the socket and calling the pump there, so all pump and
 * socket work stays on this thread.
 */
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Interfaces.XMPP;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace libjingleCSharp.Source.XMPP
{
    /// <summary>
    /// Carries the settings and the register flag from Login to the thread that runs the login.
    /// </summary>
    public class LoginData : MessageData
    {
        public bool register_;
        public XmppClientSettings xcs;
        public LoginData(XmppClientSettings s, bool reg)
        {
            xcs = s;
            register_ = reg;

        }
    }

    public class XmppThread : TalkThread, XmppPumpNotify, MessageHandler
    {
        public const int MSG_LOGIN = 1;
        public const int MSG_DISCONNECT = 2;
        private XmppPump pump_;

        public XmppThread() : base(null,string.Empty)
        {
            pump_ = new XmppPump(this);
        }

        public override bool ProcessMessages(int cms)
        {
            return base.ProcessMessages(cms);
        }

        public void Login(XmppClientSettings xcs,bool reg)
        {
            // Returns at once; the login itself starts when the thread processes MSG_LOGIN.
            Post(this, MSG_LOGIN, new LoginData(xcs, reg));

        }

        public void Disconnect()
        {
            Post(this, MSG_DISCONNECT, null);
        }

        public void OnStateChange(XmppState state)
        {

        }

        /// <summary>
        /// A new XmppSocket is built here for each login and passed to the pump with no pre-auth;
        /// unknown message ids are ignored.
        /// </summary>
        public void OnMessage(Message pmsg)
        {
            if (pmsg.messageID == MSG_LOGIN)
            {
                LoginData data = (LoginData)(pmsg.pdata);
                pump_.DoLogin(data.xcs, new XmppSocket(data.xcs), null, data.register_);
            }
            else if (pmsg.messageID == MSG_DISCONNECT)
            {
                pump_.DoDisconnect();
            }
            else
            {
            }
        }
    }
}
