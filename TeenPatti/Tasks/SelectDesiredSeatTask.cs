/*
 * An XMPP task that asks a table for a particular seat and reports whether it was given.
 * SelectDesiredSeat must be called while the task is still in its initial state; it remembers the
 * requested index and builds an iq set whose query carries it, and ProcessStart sends it.
 * HandleStanza accepts only the response with the generated id, parses it at once and queues it so
 * ProcessResponse can end the task. Both events carry the table id and a seat index, taken from
 * the reply when it has one and otherwise from the request.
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
    /// This class is responsible for sending a "set" iq to the table with
    /// the seat index the player wants to sit on and listening for the
    /// response to determine whether the seat was given or not.
    /// </summary>
    public class SelectDesiredSeatTask : XmppTask
    {
        #region Constructor(s)
        public SelectDesiredSeatTask(Task parent) :
            base (parent, HandlerLevel.HL_SINGLE) {
        // Limits the wait for the table's answer to 30 seconds.
        set_timeout_seconds(30); }
        #endregion

        #region Events
        public event EventHandler<GenericEventArgs2<string, string>> OnSelectDesiredSeatSuccess;
        public event EventHandler<GenericEventArgs3<string, string, string>> OnSelectDesiredSeatError;
        #endregion

        protected static readonly string NS_MELVIZO_SELECT_SEAT = "teenpatti:iq:selectseat";
        protected static readonly QName QN_MELVIZO_SELECT_SEAT_QUERY = new QName(true, NS_MELVIZO_SELECT_SEAT, "query");
        protected static readonly QName QN_MELVIZO_SELECT_SEAT_INDEX = new QName(true, NS_MELVIZO_SELECT_SEAT, "index");
        protected static readonly QName QN_MELVIZO_SELECT_SEAT_ERROR = new QName(true, NS_MELVIZO_SELECT_SEAT, "error");

        /// <summary>
        /// Shared by all instances, so ids run SelectDesiredSeatTask0, SelectDesiredSeatTask1, and
        /// so on across tasks.
        /// </summary>
        protected static int next_id = 0;

        private string id_;
        /// <summary>
        /// Kept so the events can still report the requested seat when the reply has no index
        /// element.
        /// </summary>
        private string index_;
        private XmlElement stanza_;

        public override void Destructor()
        {
            base.Destructor();

            // Clearing the handlers drops the task's references to its subscribers once the task
            // is destroyed.
            OnSelectDesiredSeatSuccess = null;
            OnSelectDesiredSeatError = null;
        }

        public XmppReturnStatus SelectDesiredSeat(string tableId, string index)
        {
            // Only a task in STATE_INIT may build the request. A repeat call before the task runs
            // replaces the stanza and index and takes a new id.
            if (GetState() != TaskState.STATE_INIT) {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            // The id is stored so that HandleStanza can match the reply to this request.
            id_ = NextId();
            index_ = index;

            // With index "3" the iq set to the table holds a query whose index element has the
            // body text 3.
            XmlElement stanza = MakeIq(XmppConstants.STR_SET, new Jid(tableId), id_);
            XmlElement query = new XmlElement(QN_MELVIZO_SELECT_SEAT_QUERY, true);
            XmlElement indexElement = new XmlElement(QN_MELVIZO_SELECT_SEAT_INDEX, true);
            // The index is sent exactly as the caller passes it; nothing here checks that it is a
            // number.
            indexElement.AddText(index);
            query.AddElement(indexElement);
            stanza.AddElement(query);

            stanza_ = stanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected string NextId()
        {
            StringBuilder str = new StringBuilder("SelectDesiredSeatTask");
            str.Append(next_id++);
            return str.ToString();
        }

        #region SelectDesiredSeatTask Action Handler Methods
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
            // The events have already fired in HandleStanza, so this step only waits for the
            // queued reply; with none queued it stays blocked.
            XmlElement stanza = NextStanza();
            if (stanza == null) {
                return TaskState.STATE_BLOCKED;
            }
            return TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            // An empty expected sender accepts a reply from any address, so only the iq id must
            // match.
            Jid jid = XmppConstants.JID_EMPTY;
            if (!MatchResponseIqFromArbitrary(stanza, jid, id_)) {
                return false;
            }
            QueueStanza(stanza);
            // Parsing happens during stanza handling, so the handlers run before the task reaches
            // STATE_DONE.
            ParseResponse(stanza);
            return true;
        }
        #endregion

        #region SelectDesiredSeatTask Processing Completion Methods
        protected void ParseResponse(XmlElement stanza)
        {
            Jid fromJid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // The bare JID drops any resource part of the sender's address.
            string tableId = fromJid.BareJid.Str();

            XmlElement query = stanza.FirstNamed(QN_MELVIZO_SELECT_SEAT_QUERY);
            // Starts from the requested seat; if the reply names an index, that one is reported
            // instead.
            string index = index_;
            XmlElement indexElement = (query != null) ? query.FirstNamed(QN_MELVIZO_SELECT_SEAT_INDEX) : null;
            if (indexElement != null) {
                index = indexElement.BodyText();
            }

            // Any type other than result is treated as the seat not being given.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                string error = string.Empty;
                // The index and the error are read from the same query, so a reply without a query
                // reports the requested index with an empty error.
                XmlElement errorElement = (query != null) ? query.FirstNamed(QN_MELVIZO_SELECT_SEAT_ERROR) : null;
                if (errorElement != null) {
                    error = errorElement.BodyText();
                }
                FireSelectDesiredSeatError(tableId, index, error);
            }
            else
            {
                FireSelectDesiredSeatSuccess(tableId, index);
            }
        }

        protected virtual void FireSelectDesiredSeatSuccess(string tableId, string index)
        {
            EventHandler<GenericEventArgs2<string, string>> handler = OnSelectDesiredSeatSuccess;
            if (handler != null) {
                handler(this, new GenericEventArgs2<string, string>(tableId, index));
            }
        }

        protected virtual void FireSelectDesiredSeatError(string tableId, string index, string error)
        {
            EventHandler<GenericEventArgs3<string, string, string>> handler = OnSelectDesiredSeatError;
            if (handler != null) {
                handler(this, new GenericEventArgs3<string, string, string>(tableId, index, error));
            }
        }
        #endregion
    }
}
