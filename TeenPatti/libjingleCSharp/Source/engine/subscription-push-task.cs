/*
 * Runs for the whole session, receiving roster pushes from the server. HandleStanza queues each
 * roster-query "set" it is offered. ProcessStart takes one stanza, acknowledges it with an iq
 * result carrying the same id, and raises RosterUpdate for each pushed item that is not a removal.
 * It then returns to STATE_START to wait for the next push. The queue is the only state shared
 * between the two methods.
 */
using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Source.engine
{
    public class SubscriptionPushTask : XmppTask
    {
        /// <summary>
        /// HL_TYPE lets the task see incoming stanzas by type rather than only replies to its own
        /// ids.
        /// </summary>
        public SubscriptionPushTask(Task parent)
            :
            base(parent, HandlerLevel.HL_TYPE)
        {
        }


        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;

            // HandleStanza already filters on type "set", so this branch is a guard. It raises
            // Error and returns STATE_DONE, which ends the task instead of looping like the
            // success path.
            if (stanza.Attr(XmppConstants.QN_TYPE) != XmppConstants.STR_SET)
            {
                SignalError(EventArgs.Empty);
                return TaskState.STATE_DONE;
            }

            XmlElement pQuery = stanza.FirstNamed(XmppConstants.QN_ROSTER_QUERY);
            if (pQuery == null)
                return TaskState.STATE_DONE;

            // The acknowledgement is sent before any updates are signalled. If sending fails, the
            // task errors and none of the pushed items are reported.
            XmlElement pIq = MakeIqResult(pQuery);
            // The server pairs the acknowledgement with its push by id, so the id is copied from
            // the push.
            pIq.SetAttr(XmppConstants.QN_ID, stanza.Attr(XmppConstants.QN_ID));
            if (SendStanza(pIq) != XmppReturnStatus.XMPP_RETURN_OK)
                return TaskState.STATE_ERROR;
            XmlElement pItem;
            for (pItem = pQuery.FirstNamed(XmppConstants.QN_ROSTER_ITEM);
                pItem != null;
                pItem = pItem.NextNamed(XmppConstants.QN_ROSTER_ITEM))
            {
                Jid jid = new Jid(pItem.Attr(XmppConstants.QN_JID));
                string nick = pItem.Attr(XmppConstants.QN_NAME);
                string subscription = pItem.Attr(XmppConstants.QN_SUBSCRIPTION);

                // Items marked "remove" are skipped entirely, so listeners get no event when a
                // contact is deleted by a push.
                if (subscription == XmppConstants.STR_REMOVE)
                    continue;

                string group = string.Empty;
                XmlChild pChild = pItem.FirstChild();
                while (pChild != null && pChild.AsElement().Name() != XmppConstants.QN_ROSTER_GROUP)
                {
                    pChild = pChild.NextChild;
                }

                if (pChild != null)
                {
                    group = pChild.AsElement().BodyText();
                }

                SignalRosterUpdate(new Source.talk_base.TalkEventArgs.RosterUpdateEventArgs(jid, subscription, nick, group, RosterOutType.BUDDYLIST));
            }

            // Returning STATE_START instead of STATE_DONE makes the task run ProcessStart again
            // for the next queued push, and it blocks when the queue is empty.
            return TaskState.STATE_START;
        }

        /// <summary>
        /// Only stanzas that contain a roster query and have type "set" are claimed. Everything
        /// else passes on to other handlers.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            XmlElement query = stanza.FirstNamed(XmppConstants.QN_ROSTER_QUERY);
            if (query == null || stanza.Attr(XmppConstants.QN_TYPE) != XmppConstants.STR_SET)
                return false;

            QueueStanza(stanza);
            return true;
        }

        #region events
        public event EventHandler Error;
        public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.RosterUpdateEventArgs> RosterUpdate;
        #endregion

        #region SignalFunctions

        protected virtual void SignalError(EventArgs e)
        {
            if (Error != null)
            {
                Error(this, e);
            }
        }

        protected virtual void SignalRosterUpdate(libjingleCSharp.Source.talk_base.TalkEventArgs.RosterUpdateEventArgs e)
        {
            if (RosterUpdate != null)
            {
                RosterUpdate(this, e);
            }
        }
        #endregion

    }
}
