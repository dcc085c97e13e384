/*
 * An XMPP task that sends the player's yes-or-no answer to a private table invitation and reports
 * the table's reply through two events. ReplyInvite must be called while the task is still in its
 * initial state; it builds the iq that ProcessStart sends later. HandleStanza accepts only the
 * response that carries the generated id, parses it at once to fire success or error, and queues
 * it so ProcessResponse can finish the task. The task waits at most 30 seconds for the reply.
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
    /// This class sends the player's answer (yes/no) to an invitation to a
    /// private table and listens for the table's response.
    /// </summary>
    public class ReplyInviteToPrivateTableTask : XmppTask
    {
        #region Constructor(s)
        public ReplyInviteToPrivateTableTask(Task parent) :
            base (parent, HandlerLevel.HL_SINGLE) {
        // Limits the wait for the table's reply to 30 seconds.
        set_timeout_seconds(30); }
        #endregion

        #region Events
        public event EventHandler<GenericEventArgs1<string>> OnReplyInviteToPrivateTableSuccess;
        public event EventHandler<GenericEventArgs2<string, string>> OnReplyInviteToPrivateTableError;
        #endregion

        protected static readonly string NS_MELVIZO_REPLY_INVITE = "teenpatti:iq:replyinvite";
        protected static readonly QName QN_MELVIZO_REPLY_INVITE_QUERY = new QName(true, NS_MELVIZO_REPLY_INVITE, "query");
        protected static readonly QName QN_MELVIZO_REPLY_INVITE_YES   = new QName(true, NS_MELVIZO_REPLY_INVITE, "yes");
        protected static readonly QName QN_MELVIZO_REPLY_INVITE_NO    = new QName(true, NS_MELVIZO_REPLY_INVITE, "no");
        protected static readonly QName QN_MELVIZO_REPLY_INVITE_ERROR = new QName(true, NS_MELVIZO_REPLY_INVITE, "error");

        /// <summary>
        /// Shared by all instances, so ids keep counting across tasks:
        /// ReplyInviteToPrivateTableTask0, ReplyInviteToPrivateTableTask1, and so on.
        /// </summary>
        protected static int next_id = 0;

        private string id_;
        private XmlElement stanza_;

        public override void Destructor()
        {
            base.Destructor();

            // Clearing the handlers drops the task's references to its subscribers, so nothing
            // fires into them after destruction.
            OnReplyInviteToPrivateTableSuccess = null;
            OnReplyInviteToPrivateTableError = null;
        }

        public XmppReturnStatus ReplyInvite(string tableId, bool accept)
        {
            // Only a task still in STATE_INIT may build the request. Calling again before the task
            // runs replaces the stanza and takes a new id.
            if (GetState() != TaskState.STATE_INIT) {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            // Stored so that HandleStanza can tie the reply to this request.
            id_ = NextId();

            // An iq of type set addressed to the table; the query holds one empty yes or no
            // element, such as a query containing yes when accepting.
            XmlElement stanza = MakeIq(XmppConstants.STR_SET, new Jid(tableId), id_);
            XmlElement query = new XmlElement(QN_MELVIZO_REPLY_INVITE_QUERY, true);
            query.AddElement(new XmlElement(accept ? QN_MELVIZO_REPLY_INVITE_YES : QN_MELVIZO_REPLY_INVITE_NO));
            stanza.AddElement(query);

            stanza_ = stanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected string NextId()
        {
            StringBuilder str = new StringBuilder("ReplyInviteToPrivateTableTask");
            str.Append(next_id++);
            return str.ToString();
        }

        #region ReplyInviteToPrivateTableTask Action Handler Methods
        protected override TaskState ProcessStart()
        {
            // A failed send ends the task in error without firing either event.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }

        protected override TaskState ProcessResponse()
        {
            // The events have already fired from HandleStanza, so this step only waits for the
            // queued reply; with nothing queued the task blocks until HandleStanza queues one.
            XmlElement stanza = NextStanza();
            if (stanza == null) {
                return TaskState.STATE_BLOCKED;
            }
            return TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            // An empty expected sender accepts the reply from any address, so only the iq id ties
            // it to this request.
            Jid jid = XmppConstants.JID_EMPTY;
            if (!MatchResponseIqFromArbitrary(stanza, jid, id_)) {
                return false;
            }
            QueueStanza(stanza);
            // The events fire here, inside stanza handling, before the task reaches STATE_DONE.
            ParseResponse(stanza);
            return true;
        }
        #endregion

        #region ReplyInviteToPrivateTableTask Processing Completion Methods
        protected void ParseResponse(XmlElement stanza)
        {
            // The reported table id is the sender's bare JID, so any resource is dropped:
            // table@host/res gives table@host.
            Jid fromJid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            string tableId = fromJid.BareJid.Str();

            // Any type other than result counts as a refusal or failure.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                // The error text stays empty when the reply lacks a query or its error child.
                string error = string.Empty;
                XmlElement errorElement = stanza.FirstNamed(QN_MELVIZO_REPLY_INVITE_QUERY);
                if (errorElement != null) {
                    errorElement = errorElement.FirstNamed(QN_MELVIZO_REPLY_INVITE_ERROR);
                }
                if (errorElement != null) {
                    error = errorElement.BodyText();
                }
                FireReplyInviteError(tableId, error);
            }
            else
            {
                FireReplyInviteSuccess(tableId);
            }
        }

        protected virtual void FireReplyInviteSuccess(string tableId)
        {
            EventHandler<GenericEventArgs1<string>> handler = OnReplyInviteToPrivateTableSuccess;
            if (handler != null) {
                handler(this, new GenericEventArgs1<string>(tableId));
            }
        }

        protected virtual void FireReplyInviteError(string tableId, string error)
        {
            EventHandler<GenericEventArgs2<string, string>> handler = OnReplyInviteToPrivateTableError;
            if (handler != null) {
                handler(this, new GenericEventArgs2<string, string>(tableId, error));
            }
        }
        #endregion
    }
}
