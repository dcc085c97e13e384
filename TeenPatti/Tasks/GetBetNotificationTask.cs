/*
 * Asks a game server for the user's bet notifications with one XMPP IQ "get" and turns the reply
 * into a BetNotificationStruct for subscribers. A caller first builds the request with
 * requestBetNotifications while the task is still in its initial state. When the task runs,
 * ProcessStart sends it and ProcessResponse waits. HandleStanza claims the reply whose id matches,
 * queues it to wake ProcessResponse, and parses it straight away in Signal, which raises the
 * success or error event. The reply is parsed as nested match and bet_summary elements, each read
 * as plain text.
 */
using System;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;

using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

using libjingleCSharp.Interfaces.XMLLite;

using TeenPatti.Structs;

namespace TeenPatti.Tasks{
    public class GetBetNotificationsTask : XmppTask{

        /// <summary>
        /// Registers as a child of the given parent task with a 30-second timeout, after which
        /// OnTimeout ends the task.
        /// </summary>
        public GetBetNotificationsTask(Task parent) : base(parent,HandlerLevel.HL_SINGLE)
            {set_timeout_seconds(30);}
        /// <summary>
        /// Every element below is looked up in this namespace, so reply elements in any other
        /// namespace are not found.
        /// </summary>
        private static readonly string NS_GET_BET_NOTIFICATIONS = "bet:iq:getbetnotifications";
        private static readonly QName QN_GET_BET_NOTIFICATIONS_QUERY = new QName(true, NS_GET_BET_NOTIFICATIONS, "query");
        private static readonly QName QN_GET_BET_NOTIFICATIONS_ERROR = new QName(true, NS_GET_BET_NOTIFICATIONS, "error");
        /// <summary>
        /// The parsed reply nests as query &gt; notifications &gt; match (repeated) &gt;
        /// match_name, match_id, bet_summary (repeated) &gt; team_name, total_bet_amt,
        /// total_bet_amt_won, bet_status.
        /// </summary>
        private static readonly QName QN_GET_BET_NOTIFICATIONS_NOTIFICATIONSTAG = new QName(true,NS_GET_BET_NOTIFICATIONS,"notifications");
        private static readonly QName QN_GET_BET_NOTIFICATIONS_MATCH = new QName(true,NS_GET_BET_NOTIFICATIONS,"match");
        private static readonly QName QN_GET_BET_NOTIFICATIONS_MATCH_NAME = new QName(true,NS_GET_BET_NOTIFICATIONS,"match_name");
        private static readonly QName QN_GET_BET_NOTIFICATIONS_MATCH_ID = new QName(true,NS_GET_BET_NOTIFICATIONS,"match_id");
        private static readonly QName QN_GET_BET_NOTIFICATIONS_BET_SUMMARY = new QName(true,NS_GET_BET_NOTIFICATIONS,"bet_summary");
        private static readonly QName QN_GET_BET_NOTIFICATIONS_TEAM_NAME = new QName(true,NS_GET_BET_NOTIFICATIONS,"team_name");
        private static readonly QName QN_GET_BET_NOTIFICATIONS_TOTAL_BET_AMOUNT= new QName(true,NS_GET_BET_NOTIFICATIONS,"total_bet_amt");
        private static readonly QName QN_GET_BET_NOTIFICATIONS_TOTAL_BET_AMOUNT_WON= new QName(true,NS_GET_BET_NOTIFICATIONS,"total_bet_amt_won");
        private static readonly QName QN_GET_BET_NOTIFICATIONS_BET_STATUS = new QName(true,NS_GET_BET_NOTIFICATIONS,"bet_status");

        /// <summary>
        /// stanza_ is built by requestBetNotifications and sent by ProcessStart. id_ is the IQ id
        /// that HandleStanza uses to recognise the reply.
        /// </summary>
        private XmlElement stanza_ ;
        private string id_;
        /// <summary>
        /// Static, so every instance of this class draws from one counter and gets a distinct id.
        /// </summary>
        private static int next_id = 0;

        public event EventHandler<GenericEventArgs1<BetNotificationStruct>> OnGetBetNotificationsSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnGetBetNotificationsError;

        /// <summary>
        /// A timeout finishes the task as done without raising either event, so subscribers hear
        /// nothing when no reply arrives.
        /// </summary>
        override protected Task.TaskState OnTimeout(){
            return Task.TaskState.STATE_DONE;
        }

        /// <summary>
        /// Only builds and stores the request; nothing is sent until the task starts. Once the task
        /// has left the initial state it refuses with XMPP_RETURN_BADSTATE and leaves the stored
        /// stanza unchanged.
        /// </summary>
        public XmppReturnStatus requestBetNotifications(Jid server)
        {


            if (GetState() != Task.TaskState.STATE_INIT) {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            id_ = NextId();
            XmlElement iq = MakeIq("get",server, id_);


            XmlElement get_bet_notifications_query_stanza = new XmlElement(QN_GET_BET_NOTIFICATIONS_QUERY,true);
            iq.AddElement(get_bet_notifications_query_stanza);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;

        }

        /// <summary>
        /// Appends the counter to a fixed prefix and then increments it, e.g.
        /// "GetBetNotificationTask0" first, then "GetBetNotificationTask1".
        /// </summary>
        protected string NextId()
        {
            StringBuilder sb = new StringBuilder("GetBetNotificationTask");
            sb.Append(next_id++);
            return sb.ToString();
        }

        override protected Task.TaskState ProcessStart()
        {

            // If the send fails, the task goes to the error state and neither event is raised.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
                return Task.TaskState.STATE_ERROR;
            return Task.TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// Blocks until HandleStanza has queued the reply, then finishes. The content was already
        /// handled in Signal, so the dequeued stanza is not read here.
        /// </summary>
        override protected Task.TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null) {
                return Task.TaskState.STATE_BLOCKED;
            }

            return Task.TaskState.STATE_DONE;
        }

        override public bool HandleStanza(XmlElement stanza)
        {

            Jid f = XmppConstants.JID_EMPTY;
            // An empty JID is passed as the expected sender, so a response IQ from any address is
            // accepted as long as its id equals id_.
            if (!MatchResponseIqFromArbitrary(stanza, f, id_)) 
            	return false;
            this.QueueStanza(stanza);
            // Events are raised here, during stanza dispatch, before ProcessResponse runs.
            Signal(stanza);
            return true;
        }

        private void Signal(XmlElement stanza)
        {
            // Any type other than the result type counts as failure, e.g. type="error".
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                string error = string.Empty;
                // The error text is taken from an error element directly under the stanza in the
                // bet namespace. If there is none, the event carries an empty string.
                if (stanza.FirstNamed(QN_GET_BET_NOTIFICATIONS_ERROR) != null)
                    error = stanza.FirstNamed(QN_GET_BET_NOTIFICATIONS_ERROR).BodyText();
                fireGetBetNotificationsError(error);
            }
            else if(stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                XmlElement query = stanza.FirstNamed(QN_GET_BET_NOTIFICATIONS_QUERY);

                // A result with no query child raises no event at all.
                if (query != null)
                {
                    XmlElement notificationTag = query.FirstNamed(QN_GET_BET_NOTIFICATIONS_NOTIFICATIONSTAG);
                    // With no notifications element, match is null, the loop is skipped, and
                    // success still fires with an empty match list.
                    XmlElement match = (notificationTag == null ? null : notificationTag.FirstNamed(QN_GET_BET_NOTIFICATIONS_MATCH));
                    BetNotificationStruct betnotification = new BetNotificationStruct();
                    while (match != null)
                    {
                        MatchStruct newMatch = new MatchStruct();
                        XmlElement matchName = match.FirstNamed(QN_GET_BET_NOTIFICATIONS_MATCH_NAME);
                        // Missing child elements become empty strings, and amounts and status stay
                        // as unparsed text.
                        newMatch.matchName = (matchName == null ? string.Empty : matchName.BodyText());                        
                        XmlElement matchId = match.FirstNamed(QN_GET_BET_NOTIFICATIONS_MATCH_ID);
                        newMatch.matchId = (matchId == null ? string.Empty : matchId.BodyText());
                        XmlElement betSummary = match.FirstNamed(QN_GET_BET_NOTIFICATIONS_BET_SUMMARY);
                        while (betSummary != null)
                        {
                            MatchSummryStruct newBetSummary = new MatchSummryStruct();
                            XmlElement teamName = betSummary.FirstNamed(QN_GET_BET_NOTIFICATIONS_TEAM_NAME);
                            newBetSummary.teamName = (teamName == null ? string.Empty : teamName.BodyText());
                            XmlElement totalBetAmt = betSummary.FirstNamed(QN_GET_BET_NOTIFICATIONS_TOTAL_BET_AMOUNT);
                            newBetSummary.totalBetAmt = (totalBetAmt == null ? string.Empty : totalBetAmt.BodyText());
                            XmlElement totalWonAmt = betSummary.FirstNamed(QN_GET_BET_NOTIFICATIONS_TOTAL_BET_AMOUNT_WON);
                            newBetSummary.totalWonAmt = (totalWonAmt == null?string.Empty : totalWonAmt.BodyText());
                            XmlElement betStatus = betSummary.FirstNamed(QN_GET_BET_NOTIFICATIONS_BET_STATUS);
                            newBetSummary.betStatus = (betStatus == null ? string.Empty : betStatus.BodyText());
                            newMatch.TeamsBetSummary.Add(newBetSummary);
                            // NextNamed moves to the next sibling with the same name, so every
                            // bet_summary under this match is added in document order.
                            betSummary = betSummary.NextNamed(QN_GET_BET_NOTIFICATIONS_BET_SUMMARY);
                        }
                        betnotification.bettingMatchList.Add(newMatch);
                        match = match.NextNamed(QN_GET_BET_NOTIFICATIONS_MATCH);
                    }

                    fireGetBetNotificationsSuccess(betnotification);
                }
            }
        }

        private void fireGetBetNotificationsSuccess(BetNotificationStruct betNotification)
        {
            // Reading the delegate into a local first means a handler removed between the null
            // check and the call cannot leave a null invocation.
            EventHandler<GenericEventArgs1<BetNotificationStruct>> b = OnGetBetNotificationsSuccess;
            if (b != null)
                b(this, new GenericEventArgs1<BetNotificationStruct>(betNotification));
        }

        private void fireGetBetNotificationsError(string error)
        {
            EventHandler<GenericEventArgs1<string>> ge = OnGetBetNotificationsError;
            if (ge != null)
                ge(this, new GenericEventArgs1<string>(error));

        }

    }
}
