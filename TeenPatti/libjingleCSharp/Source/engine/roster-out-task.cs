/*
 * Runs one roster request/response exchange with the server. A caller first builds the outgoing iq
 * with Send (a roster "get") or SendRequest (a roster "set" that adds, renames or removes one
 * contact), and the result is kept in stanza_. ProcessStart then sends it and waits. HandleStanza
 * accepts only the reply whose id matches id_, and turns it into events: an error event, a
 * Subscription event for an acknowledged set, or one RosterUpdate per returned item followed by
 * EndBuddyList. ProcessResponse only dequeues that reply to finish the task, and a timeout raises
 * RosterError.
 */
using System;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingle.Source.talk_base;

namespace libjingleCSharp.Source.engine
{
    /// <summary>
    /// The fields set by SendRequest (iJid, iAdd) tell HandleStanza which event to raise when the
    /// reply arrives, so they must be set before the task starts.
    /// </summary>
    public class RosterOutTask : XmppTask
    {
        XmppClient client_;
        XmlElement stanza_;
        Jid iJid;
        String id_;
        bool iAdd;
        RosterOutType type_;

        /// <summary>
        /// HL_SINGLE with a 45 second timeout: if no matching reply arrives in time, OnTimeout
        /// reports RosterError.
        /// </summary>
        public RosterOutTask(XmppClient parent, RosterOutType inType)
            :
            base(parent, HandlerLevel.HL_SINGLE)
        {
            client_ = ((XmppClient)(parent));
            set_timeout_seconds(45);
            iAdd = false;
            type_ = inType;
        }

        public XmppReturnStatus Send()
        {
            // Building is allowed only before the task has started; afterwards stanza_ would no
            // longer be sent.
            if (GetState() != TaskState.STATE_INIT)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            // An empty Jid sends the query without a "to" address, so the user's own server
            // answers it.
            Jid jid = new Jid(XmlConstants.STR_EMPTY);
            id_ = NextId();

            XmlElement stanza = new XmlElement(XmppConstants.QN_ROSTER_QUERY, true);
            XmlElement iq = MakeIq("get", jid, id_);
            iq.AddElement(stanza);

            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Static, so ids are unique across every RosterOutTask in the process: "roster0",
        /// "roster1", and so on.
        /// </summary>
        static int m_nextId = 0;

        public string NextId()
        {
            StringBuilder strBuilder = new StringBuilder("roster");
            strBuilder.Append(m_nextId++);
            return strBuilder.ToString();
        }

        /// <summary>
        /// Builds the roster "set" but does not check the task state the way Send does. With add ==
        /// false the item carries subscription="remove". The nick is written only when it is
        /// non-empty.
        /// </summary>
        public XmppReturnStatus SendRequest(Jid jid, bool add, string nick = "")
        {
            Jid orig = new Jid(XmlConstants.STR_EMPTY);
            id_ = NextId();
            XmlElement iqStanza = MakeIq("set", orig, id_);

            XmlElement queryStanza = new XmlElement(XmppConstants.QN_ROSTER_QUERY, true);
            XmlElement itemStanza = new XmlElement(XmppConstants.QN_ROSTER_ITEM);
            // The server roster is keyed on bare JIDs, so any resource part of jid is dropped.
            itemStanza.AddAttr(XmppConstants.QN_JID, jid.BareJid.Str());
            if (nick.Length > 0)
                itemStanza.AddAttr(XmppConstants.QN_NAME, nick);

            if (!add)
                itemStanza.AddAttr(XmppConstants.QN_SUBSCRIPTION, XmppConstants.STR_REMOVE);

            // Remembered for HandleStanza, which reports the subscription for this JID once an
            // empty result confirms the set.
            iJid = jid;
            iAdd = add;
            queryStanza.AddElement(itemStanza);
            iqStanza.AddElement(queryStanza);
            stanza_ = iqStanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected override Task.TaskState ProcessStart()
        {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
                return TaskState.STATE_ERROR;

            return TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// The reply was already interpreted in HandleStanza. This step only consumes it so the
        /// task can finish.
        /// </summary>
        protected override Task.TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;

            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// All reply handling happens here, at receive time. Returning true claims the stanza, so
        /// no other handler sees it.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            Jid jid = new Jid(XmlConstants.STR_EMPTY);
            if (!MatchResponseIqFromArbitrary(stanza, jid, id_))
                return false;

            QueueStanza(stanza);
            // Any type other than "result" counts as failure. The failure of an add is reported
            // with the roster type, and other failures with a plain RosterError.
            if (stanza.Attr(XmppConstants.QN_TYPE) != XmppConstants.STR_RESULT)
            {
                if (iAdd)
                    SignalRosterAddError(new Source.talk_base.TalkEventArgs.TypedEventArgs<RosterOutType>(type_));
                else
                    SignalRosterError(EventArgs.Empty);

                return true;
            }

            XmlElement pQuery = stanza.FirstNamed(XmppConstants.QN_ROSTER_QUERY);
            // A successful "set" normally comes back with no query child. The Subscription event
            // then confirms the remembered JID and add flag.
            if (pQuery == null)
            {
                if (iJid.IsValid)
                    SignalSubscription(new Source.talk_base.TalkEventArgs.SubscriptionEventArgs(iJid, iAdd, type_));

                return true;
            }

            XmlElement pItem = pQuery.FirstNamed(XmppConstants.QN_ROSTER_ITEM);
            while (pItem != null)
            {
                Jid ijid = new Jid(pItem.Attr(XmppConstants.QN_JID));
                String nick = pItem.Attr(XmppConstants.QN_NAME);
                String subscription = pItem.Attr(XmppConstants.QN_SUBSCRIPTION);
                String group = String.Empty;
                XmlChild pChild = pItem.FirstChild();
                // Scans the children for the first group element. Items with no group report an
                // empty group string, and any later groups are ignored.
                while (pChild != null && pChild.AsElement().Name() != XmppConstants.QN_ROSTER_GROUP)
                    pChild = pChild.NextChild;

                if (pChild != null)
                    group = pChild.AsElement().BodyText();

                pItem = pItem.NextNamed(XmppConstants.QN_ROSTER_ITEM);
                SignalRosterUpdate(new Source.talk_base.TalkEventArgs.RosterUpdateEventArgs(ijid, subscription, nick, group, type_));
            }

            // Raised after the last item, and also when the query held no items, so listeners can
            // close the list.
            SignalEndBuddyList(EventArgs.Empty);
            return true;
        }

        protected override Task.TaskState OnTimeout()
        {
            SignalRosterError(EventArgs.Empty);
            return TaskState.STATE_DONE;
        }

        protected virtual void SignalRosterError(EventArgs e)
        {
            if (RosterError != null)
            {
                RosterError(this, e);
            }
        }

        protected virtual void SignalRosterCleaned(EventArgs e)
        {
            if (RosterCleaned != null)
            {
                RosterCleaned(this, e);
            }
        }

        protected virtual void SignalEndBuddyList(EventArgs e)
        {
            if (EndBuddyList != null)
            {
                EndBuddyList(this, e);
            }
        }

        protected virtual void SignalRosterUpdate(libjingleCSharp.Source.talk_base.TalkEventArgs.RosterUpdateEventArgs e)
        {
            if (RosterUpdate != null)
            {
                RosterUpdate(this, e);
            }
        }

        protected virtual void SignalSubscription(libjingleCSharp.Source.talk_base.TalkEventArgs.SubscriptionEventArgs e)
        {
            if (Subscription != null)
            {
                Subscription(this, e);
            }
        }

        protected virtual void SignalRosterAddError(Source.talk_base.TalkEventArgs.TypedEventArgs<RosterOutType> e)
        {
            if (RosterAddError != null)
            {
                RosterAddError(this, e);
            }
        }

        #region events
        public event EventHandler RosterCleaned;
        public event EventHandler RosterError;
        public event EventHandler EndBuddyList;
        public event EventHandler<Source.talk_base.TalkEventArgs.TypedEventArgs<RosterOutType>> RosterAddError;
        public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.RosterUpdateEventArgs> RosterUpdate;
        public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.SubscriptionEventArgs> Subscription;
        #endregion

    }
}
