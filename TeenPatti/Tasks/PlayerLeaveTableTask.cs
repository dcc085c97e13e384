/*
 * Asks the server to remove the player from a table and reports the outcome. LeaveTable, called
 * while the task is in STATE_INIT, builds an iq set holding an empty leavetable query addressed to
 * the table, and starting the task sends it. The reply is found by its id in HandleStanza and
 * parsed there. A non-result reply raises OnPlayerLeaveTableError, and a result that echoes the
 * query raises OnPlayerLeaveTableSuccess. Both events carry only the bare JID of the sender as the
 * table id.
 */
using System;
using System.Text;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace TeenPatti.Tasks
{
    public class PlayerLeaveTableTask : XmppTask
    {
        protected static readonly string NS_MELVIZO_LEAVETABLE =
          "teenpatti:iq:leavetable";

        protected static readonly QName QN_MELVIZO_LEAVETABLE_QUERY =
          new QName(true, NS_MELVIZO_LEAVETABLE, "query");

        protected static readonly QName QN_MELVIZO_LEAVETABLE_ERROR =
          new QName(true, NS_MELVIZO_LEAVETABLE, "error");

        /// <summary>
        /// Static counter shared by every instance of this class, so ids stay distinct between
        /// concurrent leave requests.
        /// </summary>
        protected static int next_id = 0;
        private string id_;
        private XmlElement stanza_;
        public event EventHandler<GenericEventArgs1<string>> OnPlayerLeaveTableSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnPlayerLeaveTableError;

        public PlayerLeaveTableTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
        {
            // A leave with no matching reply within 30 seconds ends through OnTimeout.
            set_timeout_seconds(30);
        }

        /// <summary>
        /// Clearing the events after base teardown stops the Fire methods from reaching subscribers
        /// that are gone.
        /// </summary>
        public override void Destructor()
        {
            base.Destructor();
            OnPlayerLeaveTableSuccess = null;
            OnPlayerLeaveTableError = null;
        }
        /// <summary>
        /// Only prepares stanza_; the request goes out when the task is started. Any state other
        /// than STATE_INIT returns XMPP_RETURN_BADSTATE without changing the prepared stanza.
        /// </summary>
        public XmppReturnStatus LeaveTable(string tableId)
        {
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            id_ = NextId();
            XmlElement iqStanza = MakeIq("set", new Jid(tableId), id_);
            // The query carries no children: the target table is conveyed only by the iq's to
            // address.
            XmlElement query = new XmlElement(QN_MELVIZO_LEAVETABLE_QUERY, true);

            iqStanza.AddElement(query);
            stanza_ = iqStanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected override Task.TaskState OnTimeout()
        {
            return base.OnTimeout();
        }

        protected string NextId()
        {
            // With the counter at 3, this returns PlayerLeaveTableTask3 and leaves the counter at
            // 4.
            StringBuilder nextId = new StringBuilder("PlayerLeaveTableTask");
            nextId.Append(next_id++);
            return nextId.ToString();
        }

        protected override Task.TaskState ProcessStart()
        {
            // If the send fails the task goes to STATE_ERROR, and neither event is raised.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return Task.TaskState.STATE_ERROR;
            }
            return Task.TaskState.STATE_RESPONSE;
        }

        protected override Task.TaskState ProcessResponse()
        {
            // Parsing and events already happened in HandleStanza, so this only waits for the
            // queued reply and then ends the task.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }

            return Task.TaskState.STATE_DONE;
        }


        public override bool HandleStanza(XmlElement stanza)
        {
            Jid arbitraryJid = XmppConstants.JID_EMPTY;
            // The reply is accepted only if the base matcher pairs it with id_; the empty JID
            // stands in for a specific sender address.
            if (!MatchResponseIqFromArbitrary(stanza, arbitraryJid, id_))
            {
                return false;
            }

            QueueStanza(stanza);
            ParseResponse(stanza);

            return true;
        }

        protected void ParseResponse(XmlElement stanza)
        {
            Jid from_jid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // The table id reported to subscribers comes from the reply's sender, not from the
            // tableId passed to LeaveTable.
            string from_id = from_jid.BareJid.Str();
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                FirePlayerLeaveTableError(from_id);
            }      
            else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                // A result that lacks the leavetable query raises no event, even though the task
                // still completes in ProcessResponse.
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_LEAVETABLE_QUERY);     
                if (query != null)
                {
         
                    FirePlayerLeaveTableSuccess(from_id);
                }
            }
        }

        protected virtual void FirePlayerLeaveTableSuccess(string tableId)
        {
            if (OnPlayerLeaveTableSuccess != null)
            {
                OnPlayerLeaveTableSuccess(this,
                        new GenericEventArgs1<string>(tableId));
            }
        }

        protected virtual void FirePlayerLeaveTableError(string tableId)
        {
            if (OnPlayerLeaveTableError != null )
            {
                OnPlayerLeaveTableError(this,
                        new GenericEventArgs1<string>(tableId));
            }
        }
    }
}
