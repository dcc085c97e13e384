/*
 * Builds outgoing presence stanzas and sends them in order through the task's stanza queue. Send
 * and SendSubscribe, called by the owner, only build a stanza and queue it, and they refuse with a
 * bad-state status in any task state other than initial or start. ProcessStart later takes one
 * queued stanza per run and hands it to SendStanza. A presence that is not available carries just
 * the unavailable type, while an available one also carries show, status text and priority.
 * Subscription answers are addressed to the requesting jid.
 */
using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Source.engine
{
    /// <summary>
    /// Sends our presence, and the answers to subscription requests. It stays running and sends
    /// each presence queued with Send or SendSubscribe.
    /// </summary>
    public class PresenceOutTask : XmppTask
    {
        public PresenceOutTask(Task parent)
            :
            base(parent)
        {
        }

        public XmppReturnStatus Send(Status s)
        {
            if (GetState() != TaskState.STATE_INIT && GetState() != TaskState.STATE_START)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            XmlElement presence = new XmlElement(XmppConstants.QN_PRESENCE);
            if (!s.Available)
            {
                presence.AddAttr(XmppConstants.QN_TYPE, "unavailable");
            }
            else
            {
                string show = null;
                // Values without a case here, such as SHOW_ONLINE, leave show null, so the stanza
                // gets no show element and plain availability is implied; SHOW_DND, for example,
                // writes a show of dnd.
                switch (s.show)
                {
                    case Status.Show.SHOW_AWAY: show = "away"; break;
                    case Status.Show.SHOW_XA: show = "xa"; break;
                    case Status.Show.SHOW_DND: show = "dnd"; break;
                    case Status.Show.SHOW_CHAT: show = "chat"; break;
                }
                if (show != null)
                {
                    presence.AddElement(new XmlElement(XmppConstants.QN_SHOW));
                    presence.AddText(show, 1);
                }
                presence.AddElement(new XmlElement(XmppConstants.QN_STATUS));
                presence.AddText(s.status, 1);
                presence.AddElement(new XmlElement(XmppConstants.QN_PRIORITY));
                presence.AddText(s.Priority.ToString(), 1);
            }
            QueueStanza(presence);
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        // Accepts (add) or refuses a subscription request from jid.
        public XmppReturnStatus SendSubscribe(Jid jid, bool add)
        {
            if (GetState() != TaskState.STATE_INIT && GetState() != TaskState.STATE_START)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            XmlElement presence = new XmlElement(XmppConstants.QN_PRESENCE);
            presence.AddAttr(XmppConstants.QN_TO, jid.Str());
            // add true sends subscribed, which grants the requester our presence; false sends
            // unsubscribed, which refuses or revokes it.
            presence.AddAttr(XmppConstants.QN_TYPE, add ? "subscribed" : "unsubscribed");
            QueueStanza(presence);
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected override TaskState ProcessStart()
        {
            // Only one stanza is sent per run. STATE_START keeps the task running so the next
            // queued stanza goes out on a later run, and STATE_BLOCKED is returned while the queue
            // is empty.
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;

            // A failed send puts the task into STATE_ERROR instead of continuing.
            if (SendStanza(stanza) != XmppReturnStatus.XMPP_RETURN_OK)
                return TaskState.STATE_ERROR;

            return TaskState.STATE_START;
        }
    }
}
