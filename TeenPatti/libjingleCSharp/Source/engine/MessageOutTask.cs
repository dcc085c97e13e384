/*
 * Builds one outgoing XMPP message stanza and sends it when the task runs. The caller must first
 * call Send, SendGroup or SendBot while the task is still in STATE_INIT. That call stores the
 * stanza in stanza_. ProcessStart later sends it. The three builders differ only in the type
 * attribute and in one extra child element.
 */
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source;

namespace libjingleCSharp.Source.engine
{
    /// <summary>
    /// Sends XMPP Messages with support for Group Chat and Bots
    /// </summary>
    public class MessageOutTask : XmppTask
    {
        public MessageOutTask(Task parent)
            : base(parent)
        {
        }

        public XmppReturnStatus Send(Jid jid, string str)
        {
            // Only a task still in STATE_INIT accepts a stanza. Any other state returns
            // XMPP_RETURN_BADSTATE and leaves stanza_ as it was.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            XmlElement stanza = new XmlElement(XmppConstants.QN_MESSAGE);
            stanza.AddAttr(XmppConstants.QN_TO, jid.Str());
            // The "chat" type is what MessagePushTask uses on the receiving side to route a
            // message through its one-to-one branch.
            stanza.AddAttr(XmppConstants.QN_TYPE, "chat");

            XmlElement body = new XmlElement(XmppConstants.QN_BODY);
            body.AddText(str);

            stanza.AddElement(body);
            // The stanza is only stored here; nothing goes out until ProcessStart runs.
            stanza_ = stanza;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public XmppReturnStatus SendGroup(Jid jid, string str)
        {
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            XmlElement stanza = new XmlElement(XmppConstants.QN_MESSAGE);
            stanza.AddAttr(XmppConstants.QN_TO, jid.Str());
            stanza.AddAttr(XmppConstants.QN_TYPE, "groupchat");

            XmlElement body = new XmlElement(XmppConstants.QN_BODY);
            body.AddText(str);

            stanza.AddElement(body);
            // Unlike Send, this uses type "groupchat" and adds a QN_JISP child after the body.
            stanza.AddElement(new XmlElement(XmppConstants.QN_JISP, true));
            stanza_ = stanza;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public XmppReturnStatus SendBot(Jid jid, string str)
        {
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            XmlElement stanza = new XmlElement(XmppConstants.QN_MESSAGE);
            stanza.AddAttr(XmppConstants.QN_TO, jid.Str());
            stanza.AddAttr(XmppConstants.QN_TYPE, "groupchat");

            XmlElement body = new XmlElement(XmppConstants.QN_BODY);
            body.AddText(str);

            stanza.AddElement(body);
            // This is also "groupchat", but with a QN_BOT child. MessagePushTask looks for that
            // element to set its bot flag.
            stanza.AddElement(new XmlElement(XmppConstants.QN_BOT));
            stanza_ = stanza;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected override TaskState ProcessStart()
        {
            // Sends the stanza stored by the most recent Send, SendGroup or SendBot call. A failed
            // send ends the task in STATE_ERROR; success moves it to STATE_RESPONSE.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }

            return TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// Holds at most one stanza, so a second builder call before the task starts replaces the
        /// first one.
        /// </summary>
        private XmlElement stanza_;

    }
}
