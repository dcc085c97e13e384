/*
 * Asks a table whether to rejoin an active game, sending a yes or no choice. It reports the answer
 * through success and error events that echo the table JID and the choice. RejoinActiveTables must
 * run while the task is in its initial state to build the get query; ProcessStart then sends it
 * and waits. The reply is parsed as soon as HandleStanza accepts it, so the events fire there, and
 * ProcessResponse only takes the queued stanza and ends the task. A 30-second timeout raises the
 * error event with an empty message.
 */
using System;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMLLite;


namespace libjingleCSharp.Source.GameCommonTasks
{
    public class RejoinActiveTableTask : XmppTask
    {
        protected static readonly string NS_JOIN_ACTIVE_TABLE = "game:iq:joinactivetable";


        protected static readonly QName QN_ACTIVE_TABLE_QUERY = new QName(true, NS_JOIN_ACTIVE_TABLE, "query");

        protected static readonly QName QN_ACTIVE_TABLE_PLATFORM = new QName(true, NS_JOIN_ACTIVE_TABLE, "platform");
        protected static readonly QName QN_ACTIVE_TABLE_CHOICE = new QName(true, NS_JOIN_ACTIVE_TABLE, "choice");
        protected static readonly QName QN_ACTIVE_TABLE_ERROR = new QName(true, NS_JOIN_ACTIVE_TABLE, "error");
        protected static readonly QName QN_ACTIVE_TABLE_VARIATION = new QName(true, NS_JOIN_ACTIVE_TABLE, "variation");

        protected static readonly string STR_YES = "yes";
        protected static readonly string STR_NO = "no";
        private static int nextId_ = 0;
        /// <summary>
        /// Public, and reset in the constructor; it holds the current request's join choice and is
        /// echoed in every event, including the timeout error.
        /// </summary>
        public bool rejoin_ = false;
        protected string id_;
        protected Jid tableId_;
        protected XmlElement stanza_;

        public event EventHandler<GenericEventArgs2<Jid, bool>> OnRejoinTableSuccess = null;
        public event EventHandler<GenericEventArgs3<Jid, bool, string>> OnRejoinTableError = null;

        public RejoinActiveTableTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
            rejoin_ = false;
        }

        public XmppReturnStatus RejoinActiveTables(Jid tableId,bool join, string platform)
        {
            // A null table id is rejected with the same BADSTATE status as a task that has already
            // started.
            if (GetState() != TaskState.STATE_INIT || tableId == null)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            id_ = nextId();
            tableId_ = tableId;
            rejoin_ = join;
            
            // A get iq sent straight to the table JID; its query holds an empty variation element,
            // the platform text and a choice of yes or no.
            XmlElement stanza = MakeIq(XmppConstants.STR_GET, tableId, id_);

            XmlElement queryElement = new XmlElement( QN_ACTIVE_TABLE_QUERY,true);
            stanza.AddElement(queryElement);
           
            XmlElement variationElement = new XmlElement(QN_ACTIVE_TABLE_VARIATION);
            queryElement.AddElement(variationElement);
            XmlElement platformElement = new XmlElement(QN_ACTIVE_TABLE_PLATFORM);
            platformElement.SetBodyText(platform);
            queryElement.AddElement(platformElement);

            XmlElement choiceElement = new XmlElement(QN_ACTIVE_TABLE_CHOICE);
            if (join)
            {
                choiceElement.SetBodyText(STR_YES);
            }
            else
            {
                choiceElement.SetBodyText(STR_NO);
            }

            queryElement.AddElement(choiceElement);

            stanza_ = stanza;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            Jid arbitraryServer = XmppConstants.JID_EMPTY;

            // Only a stanza matching id_, with the empty JID as expected sender, is queued and
            // parsed; others return false.
            if (!MatchResponseIqFromArbitrary(stanza, arbitraryServer,  id_))
            {
                return false;
            }

            QueueStanza(stanza);

            // Events fire here, before ProcessResponse runs; the state machine still has to
            // consume the queued copy to finish.
            parseResponse(stanza);

            return true;
        }
        protected override TaskState OnTimeout()
        {
            // This empty message equals the one produced by a server error that has no error
            // child, so handlers cannot tell the two apart by text alone.
            FireRejoinTableErrorEvent(tableId_, rejoin_, string.Empty);

            return base.OnTimeout();
        }

        protected override TaskState ProcessStart()
        {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }

            return TaskState.STATE_RESPONSE;
        }

        protected override TaskState ProcessResponse()
        {
            // Only drains the stanza queued by HandleStanza, because parsing and events already
            // happened there.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }
            return TaskState.STATE_DONE;
        }

        protected string nextId()
        {
            StringBuilder sb = new StringBuilder("RejoinActiveTableTask");

            // The static counter is shared by all instances; the first id is the prefix plus 0,
            // then the prefix plus 1, and so on.
            sb.Append(nextId_++);
            return sb.ToString();
        }

        protected void parseResponse(XmlElement stanza)
        {
            if (stanza == null)
            {
                return;
            }

            string type = stanza.Attr(XmppConstants.QN_TYPE);

            // A missing, empty or non-result type counts as failure; the message comes from an
            // error child in this task's own namespace, not the standard error element, and is
            // empty when that child is absent.
            if (string.IsNullOrEmpty(type) || !type.Equals(XmppConstants.STR_RESULT))
            {
                XmlElement errorElement = stanza.FirstNamed(QN_ACTIVE_TABLE_ERROR);
                string error = errorElement == null ? string.Empty : errorElement.BodyText();
                FireRejoinTableErrorEvent(tableId_, rejoin_, error);
            }
            else
            {
                FireRejoinTableSuccessEvent(tableId_, rejoin_);
            }
        }

        protected void FireRejoinTableSuccessEvent(Jid tableId, bool join)
        {
            if (OnRejoinTableSuccess != null)
                OnRejoinTableSuccess(this, new GenericEventArgs2<Jid, bool>(tableId, join));
        }

        protected void FireRejoinTableErrorEvent(Jid tableId, bool join, string error)
        {
            if (OnRejoinTableError != null)
                OnRejoinTableError(this, new GenericEventArgs3<Jid, bool, string>(tableId, join, error));
        }

    }

}
