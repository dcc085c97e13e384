/*
 * Requests the bet history for one match from the server as an XMPP iq get and reports the parsed
 * reply through events. The caller must build the request with getBetHistory while the task is
 * still in its initial state, then start the task, and ProcessStart sends the stored stanza. When
 * the matching reply arrives, HandleStanza queues it and parses it at once in Signal, which raises
 * the success or error event. ProcessResponse then only takes the queued stanza and ends the task.
 * A timeout ends the task without raising either event.
 */
using System;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using QName = libjingleCSharp.Source.XMLLite.QName;
using TalkEventArgsDef = libjingleCSharp.Source.talk_base.TalkEventArgs;
using System.Collections.Generic;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class GetBetHistoryTask : XmppTask
    {
        // getbethistory task success callback
        public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<List<BetHistoryInfoStruct>>> OnGetBetHistorySuccess;

        // getbethistory task error callback
        public event EventHandler<TalkEventArgsDef.GenericEventArgs1<string>> OnGetBetHistoryError;


        /// <summary>
        /// Every element name below is qualified with this namespace, so children in any other
        /// namespace are not found by FirstNamed and their fields stay unset.
        /// </summary>
        private static readonly string NS_GET_BET_HISTORY = "bet:iq:getbethistory";

        /// <summary>
        /// The query element wraps match_id in the request and the bets list in the reply, while
        /// error is looked up directly under the iq stanza, not under query.
        /// </summary>
        private static readonly QName QN_GET_BET_HISTORY_QUERY = new QName(true, NS_GET_BET_HISTORY, "query");
        private static readonly QName QN_GET_BET_HISTORY_ERROR = new QName(true, NS_GET_BET_HISTORY, "error");
        private static readonly QName QN_GET_BET_HISTORY_MATCH_ID = new QName(true, NS_GET_BET_HISTORY, "match_id");
        private static readonly QName QN_GET_BET_HISTORY_BETS = new QName(true, NS_GET_BET_HISTORY, "bets");
        /// <summary>
        /// Each bet_summary is one record, whose team_id, bet_count, total_bet_amt and
        /// total_bet_amt_won children are read in Signal.
        /// </summary>
        private static readonly QName QN_GET_BET_HISTORY_BET_SUMMARY = new QName(true, NS_GET_BET_HISTORY, "bet_summary");
        private static readonly QName QN_GET_BET_HISTORY_TEAM_ID = new QName(true, NS_GET_BET_HISTORY, "team_id");
        private static readonly QName QN_GET_BET_HISTORY_BET_COUNT = new QName(true, NS_GET_BET_HISTORY, "bet_count");
        private static readonly QName QN_GET_BET_HISTORY_TOTAL_BET_AMOUNT = new QName(true, NS_GET_BET_HISTORY, "total_bet_amt");
        private static readonly QName QN_GET_BET_HISTORY_TOTAL_BET_AMOUNT_WON = new QName(true, NS_GET_BET_HISTORY, "total_bet_amt_won");
        

        /// <summary>
        /// Holds the iq that getBetHistory builds and ProcessStart sends; id_ keeps its id so that
        /// HandleStanza can pick out the matching reply.
        /// </summary>
        private XmlElement stanza_;
        private String id_;
        /// <summary>
        /// Static, so the counter is shared by all instances and every request in the process gets
        /// a distinct id suffix.
        /// </summary>
        private static int next_id = 0;


        public GetBetHistoryTask(libjingleCSharp.Source.talk_base.Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }


        protected override libjingleCSharp.Source.talk_base.Task.TaskState OnTimeout()
        {
            // Ending as done rather than in error means a timeout raises neither
            // OnGetBetHistorySuccess nor OnGetBetHistoryError, so listeners hear nothing.
            return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_DONE;
        }

        public XmppReturnStatus getBetHistory(String matchId, Jid server)
        {
            // Only a task that has not started may build its request; once it is running, the
            // stored stanza and id_ stay unchanged.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            // The id is taken before MakeIq so that the same value is written into the iq and kept
            // for matching the reply.
            id_ = NextId();
            XmlElement outStanza = MakeIq("get", server, id_);
            XmlElement queryElement = new XmlElement(QN_GET_BET_HISTORY_QUERY, true);

            XmlElement matchIdElement = new XmlElement(QN_GET_BET_HISTORY_MATCH_ID, true);
            matchIdElement.SetBodyText(matchId);
            queryElement.AddElement(matchIdElement);

            outStanza.AddElement(queryElement);
            stanza_ = outStanza;
            return XmppReturnStatus.XMPP_RETURN_OK;

        }

        /// <summary>
        /// Builds ids such as GetBetHistoryTask0, then GetBetHistoryTask1 on the next call, by
        /// appending the post-incremented shared counter.
        /// </summary>
        protected String NextId()
        {
            StringBuilder sb = new StringBuilder("GetBetHistoryTask");
            sb.Append(next_id++);
            return sb.ToString();
        }

        protected override libjingleCSharp.Source.talk_base.Task.TaskState ProcessStart()
        {
            // A failed send ends the task in error without raising any event.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_ERROR;
            }

            return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_RESPONSE;

        }

        protected override libjingleCSharp.Source.talk_base.Task.TaskState ProcessResponse()
        {
            // By the time this runs, HandleStanza has already raised the event; blocking until a
            // stanza is queued keeps the task alive until the reply arrives.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_BLOCKED;
            }
            return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_DONE;

        }
        public override bool HandleStanza(XmlElement stanza)
        {
            Jid jid = XmppConstants.JID_EMPTY;
            // Returning false leaves stanzas that are not the response to id_ for other handlers.
            if (!MatchResponseIqFromArbitrary(stanza, jid, id_))
            {
                return false;
            }
            // Queuing wakes ProcessResponse to finish the task, while Signal reports the content
            // immediately, inside the stanza-handling call.
            QueueStanza(stanza);
            Signal(stanza);
            return true;
        }

        private void Signal(XmlElement stanza)
        {
            // Any type other than result is reported as a failure, and the error text stays empty
            // when the stanza has no bet error child.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                String errorString = String.Empty;
                if (stanza.FirstNamed(QN_GET_BET_HISTORY_ERROR) != null)
                {
                    errorString = stanza.FirstNamed(QN_GET_BET_HISTORY_ERROR).BodyText();
                }
                fireGetBetHistoryError(errorString);
            }
            else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                XmlElement queryElement = stanza.FirstNamed(QN_GET_BET_HISTORY_QUERY);

                // A result with no query element raises no event at all.
                if (queryElement != null)
                {
                    XmlElement betsElement = queryElement.FirstNamed(QN_GET_BET_HISTORY_BETS);
                    // If bets is missing, betSummaryElement is null, so the loop is skipped and an
                    // empty list is still reported as success.
                    XmlElement betSummaryElement = betsElement != null ? betsElement.FirstNamed(QN_GET_BET_HISTORY_BET_SUMMARY) : null;

                    List<BetHistoryInfoStruct> list = new List<BetHistoryInfoStruct>();
                    while (betSummaryElement != null)
                    {
                        // Fields whose child element is absent keep the struct's default value,
                        // and every value is copied as raw body text, with no numeric parsing.
                        BetHistoryInfoStruct bhis = new BetHistoryInfoStruct();

                        XmlElement teamIdElement = betSummaryElement.FirstNamed(QN_GET_BET_HISTORY_TEAM_ID);
                        if (teamIdElement != null)
                        {
                            bhis.mTeamId = teamIdElement.BodyText();
                        }
                        
                        XmlElement betCountElement = betSummaryElement.FirstNamed(QN_GET_BET_HISTORY_BET_COUNT);
                        if (betCountElement != null)
                        {
                            bhis.mBetCount = betCountElement.BodyText();
                        }
                        
                        XmlElement totalBetAmountElement = betSummaryElement.FirstNamed(QN_GET_BET_HISTORY_TOTAL_BET_AMOUNT);
                        if (totalBetAmountElement != null)
                        {
                            bhis.mTotalBetAmount = totalBetAmountElement.BodyText();
                        }

                        XmlElement totalBetAmountWonElement = betSummaryElement.FirstNamed(QN_GET_BET_HISTORY_TOTAL_BET_AMOUNT_WON);
                        if (totalBetAmountWonElement != null)
                        {
                            bhis.mTotalBetWonAmount = totalBetAmountWonElement.BodyText();
                        }

                        list.Add(bhis);

                        // NextNamed moves to the next sibling with the same name, so a reply with
                        // three bet_summary elements produces a three-item list in document order.
                        betSummaryElement = betSummaryElement.NextNamed(QN_GET_BET_HISTORY_BET_SUMMARY);
                    }

                    fireGetBetHistorySuccess(list);
                }
            }
        }

        private void fireGetBetHistorySuccess(List<BetHistoryInfoStruct> betHistoryList)
        {
            // Copying the delegate first keeps the null check and the call on the same handler
            // list.
            EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<List<BetHistoryInfoStruct>>> lOnGetBetHistorySuccess = OnGetBetHistorySuccess;

            if (lOnGetBetHistorySuccess != null)
            {
                lOnGetBetHistorySuccess(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<List<BetHistoryInfoStruct>>(betHistoryList));
            }
        }

        private void fireGetBetHistoryError(string error)
        {
            EventHandler<TalkEventArgsDef.GenericEventArgs1<string>> lOnGetBetHistoryError = OnGetBetHistoryError;

            if (lOnGetBetHistoryError != null)
            {
                lOnGetBetHistoryError(this, new TalkEventArgsDef.GenericEventArgs1<string>(error));
            }
        }
    }
}
