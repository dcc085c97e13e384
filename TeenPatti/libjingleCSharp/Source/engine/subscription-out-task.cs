/*
 * Builds an XMPP IQ "set" stanza with a roster query holding one item, and sends it when the task
 * starts. Send only stores the stanza in stanza_, and it only works while the task is still in its
 * initial state. ProcessStart later sends that stanza and ends the task at once, without waiting
 * for any reply.
 */
using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Source.engine
{
    public class SubscriptionOutTask : XmppTask
    {
        XmlElement stanza_;

        public SubscriptionOutTask(Task parent)
            :
            base(parent)
        {
        }

        public XmppReturnStatus Send(Jid jid, String str)
        {
            if (GetState() != TaskState.STATE_INIT)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            // Every stanza from this task carries the same fixed id, and nothing here matches a
            // reply against it.
            string id = "ADD";
            XmlElement iq = MakeIq("set", jid, id);
            XmlElement query = new XmlElement(XmppConstants.QN_ROSTER_QUERY, true);
            XmlElement item = new XmlElement(XmppConstants.QN_ROSTER_ITEM);
            // The item's jid attribute comes from str, while the IQ itself is addressed to jid.
            item.AddAttr(XmppConstants.QN_JID, str);
            query.AddElement(item);
            iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected override TaskState ProcessStart()
        {
            // A failed send ends in the error state; a successful one goes straight to done, so no
            // response is ever processed.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
                return TaskState.STATE_ERROR;

            return TaskState.STATE_DONE;
        }
    }
}
