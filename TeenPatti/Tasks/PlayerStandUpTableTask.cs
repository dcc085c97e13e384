/*
 * Asks a table to stand the player up and reports the reply through the success or error event.
 * The caller creates the task and then calls StandUpFromTable while the task is still in its
 * initial state, which builds and stores the iq. ProcessStart later sends that iq. HandleStanza
 * picks out the reply by its id, queues it for ProcessResponse to finish the task, and parses it
 * at once to raise an event. The id counter is static, so every instance draws from one shared
 * sequence.
 */
using System;
using System.Text;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMLLite;

namespace TeenPatti.Tasks
{
    /// <summary>
    /// This class is responsible for sending a "set" iq to the table
    /// and listening for its asynchronous response to determine whether
    /// the player has successfully stood up from the table or not.
    /// </summary>
    public class PlayerStandUpTableTask : XmppTask
    {
        #region Constructor(s)
        /// <summary>
        /// Handles only the single reply matching this task's id, and gives up on it after 30
        /// seconds.
        /// </summary>
        public PlayerStandUpTableTask(Task parent) :
            base (parent, HandlerLevel.HL_SINGLE) {
        set_timeout_seconds(30); }
        #endregion

        #region Events
        public event EventHandler<GenericEventArgs2<string, bool>> OnPlayerStandUpFromTableSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnPlayerStandUpFromTableError;
        #endregion

        static PlayerStandUpTableTask()
        {
            next_id = 0;
        }

        protected static readonly string NS_MELVIZO_STANDUP_TABLE = "teenpatti:iq:standup";
        protected static readonly QName QN_MELVIZO_STANDUP_TABLE_QUERY = new QName(true, NS_MELVIZO_STANDUP_TABLE, "query");
        protected static readonly QName QN_MELVIZO_STANDUP_TABLE_NEXT  = new QName(true, NS_MELVIZO_STANDUP_TABLE, "next");
        protected static readonly QName QN_MELVIZO_STANDUP_TABLE_ERROR = new QName(true, NS_MELVIZO_STANDUP_TABLE, "error");

        /// <summary>
        /// Shared by all instances and only ever incremented, so ids from different tasks differ
        /// within one run.
        /// </summary>
        protected static int next_id;

        private string id_;
        private bool now_;
        private XmlElement stanza_;

        /// <summary>
        /// Clears both events after base cleanup, so a finished task holds no references to its
        /// subscribers.
        /// </summary>
        public override void Destructor()
        {
            base.Destructor();

            OnPlayerStandUpFromTableSuccess = null;
            OnPlayerStandUpFromTableError = null;
        }

        /// <summary>
        /// Only builds and stores the iq without sending it, so it must run before the task starts;
        /// in any other state it returns XMPP_RETURN_BADSTATE and changes nothing. The now flag is
        /// kept in now_ and reported back in the success event.
        /// </summary>
        public XmppReturnStatus StandUpFromTable(string tableId, bool now, int set)
        {
            if (GetState() != TaskState.STATE_INIT) {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            id_ = NextId();

            XmlElement stanza = MakeIq(XmppConstants.STR_SET,
                                       new Jid(tableId),
                                       this.id_);

            // First, create the request to stand up from the table.
            XmlElement query = new XmlElement(QN_MELVIZO_STANDUP_TABLE_QUERY,
                                               true);

            this.now_ = now;
            // For a deferred stand-up, the set number goes in a next child as decimal text; for
            // example set 3 gives next with body "3". With now true, the query is sent empty.
            if (!now)
            {
                XmlElement next = new XmlElement(QN_MELVIZO_STANDUP_TABLE_NEXT,
                                                  true);
                next.AddText(set + string.Empty);
                query.AddElement(next);
            }
            stanza.AddElement(query);

            this.stanza_ = stanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }
        /// <summary>
        /// Appends the shared counter to a fixed prefix and then advances it, giving
        /// PlayerStandUpTableTask0, PlayerStandUpTableTask1 and so on.
        /// </summary>
        protected string NextId()
        {
            StringBuilder str = new StringBuilder("PlayerStandUpTableTask");
            str.Append(next_id++);
            return str.ToString();
        }
        #region PlayerStandUpTableTask Action Handler Methods
        protected override TaskState OnTimeout()
        {
            return base.OnTimeout();
        }
        protected override TaskState ProcessStart()
        {
            // Sends the iq stored by StandUpFromTable; a failed send ends the task in the error
            // state.
            if ((SendStanza(stanza_)) != XmppReturnStatus.XMPP_RETURN_OK) {
                return TaskState.STATE_ERROR;
            }

            // Transition to response state.
            return TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// Stays blocked until HandleStanza queues the matching reply, then finishes; the events
        /// have already fired by then.
        /// </summary>
        protected override TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();

            if (stanza == null) {
                return TaskState.STATE_BLOCKED;
            }

            return TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            // Check to see if the id and the jid of the stanza corresponds.
            Jid jid = XmppConstants.JID_EMPTY;

            if (!MatchResponseIqFromArbitrary(stanza, jid, this.id_))
            {
                return false;
            }

            QueueStanza(stanza);
            // Parses on the handling path rather than in ProcessResponse, so subscribers hear the
            // outcome as soon as the reply arrives.
            ParseResponse(stanza);

            return true;
        }
        #endregion

        #region PlayerStandUpTableTask Processing Completion Methods
        public void ParseResponse(XmlElement stanza)
        {
            // Obtain the "from" jid.
            Jid fromJid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // The table is named by the bare form of the sender's jid, without any resource part.
            string tableId = fromJid.BareJid.Str();

            // Any type other than result is reported as an error. A result reply without a standup
            // query child raises neither event.
            if (!(stanza.Attr(XmppConstants.QN_TYPE)
                     .Equals(XmppConstants.STR_RESULT)))
            {
                FirePlayerStandUpFromTableError(tableId);
            }
            else
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_STANDUP_TABLE_QUERY);

                if (query != null) {
                    FirePlayerStandUpFromTableSuccess(tableId, now_);
                }
            }
        }

        protected virtual void FirePlayerStandUpFromTableSuccess(string tableId, bool now)
        {
            // Copies the delegate to a local first, so a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler<GenericEventArgs2<string, bool>> handler =
                OnPlayerStandUpFromTableSuccess;

            if (handler != null) {
                handler(this,
                        new GenericEventArgs2<string, bool>(tableId, now));
            }
        }

        protected virtual void FirePlayerStandUpFromTableError(string tableId)
        {
            EventHandler<GenericEventArgs1<string>> handler =
                OnPlayerStandUpFromTableError;

            if (handler != null) {
                handler(this, new GenericEventArgs1<string>(tableId));
            }
        }
        #endregion
    }
}
