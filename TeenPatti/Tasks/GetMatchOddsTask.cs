/*
 * Asks a game server for the current odds of one match as a single XMPP IQ get and turns the reply
 * into a MatchOddsStruct. getMatchOdds must be called while the task is in its initial state; it
 * builds the request that ProcessStart sends before the task waits. HandleStanza queues a matching
 * reply and parses it straight away in Signal, raising OnGetMatchOddsSuccess or
 * OnGetMatchOddsError. ProcessResponse then ends the task. Unlike GetMatchInfoTask, running out of
 * the 30-second timeout here raises the error event.
 */
using libjingleCSharp.Source.XMPP;
using System;
using System.Linq;
using TeenPatti.Structs;
using System.Text;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.talk_base;

namespace TeenPatti.Tasks
{
    public class GetMatchOddsTask : XmppTask
    {
        #region Constructors
        public GetMatchOddsTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
        {
            this.set_timeout_seconds(30);
        }
        #endregion // Constructors

        #region Constants
        /// <summary>
        /// This namespace is separate from the match-info one, and reply elements must use it to be
        /// found.
        /// </summary>
        private static readonly String NS_GET_MATCH_ODDS = "bet:iq:getmatchOdds";
        private static readonly QName QN_GET_MATCH_ODDS_QUERY = new QName(true, NS_GET_MATCH_ODDS, "query");
        private static readonly QName QN_GET_MATCH_ODDS_ERROR = new QName(true, NS_GET_MATCH_ODDS, "error");
        private static readonly QName QN_GET_MATCH_ODDS_MATCH = new QName(true, NS_GET_MATCH_ODDS, "match");
        private static readonly QName QN_GET_MATCH_ODDS_MATCH_ID = new QName(true, NS_GET_MATCH_ODDS, "match_id");
        private static readonly QName QN_GET_MATCH_ODDS_TEAMS = new QName(true, NS_GET_MATCH_ODDS, "teams");
        private static readonly QName QN_GET_MATCH_ODDS_TEAM = new QName(true, NS_GET_MATCH_ODDS, "team");
        private static readonly QName QN_GET_MATCH_ODDS_TEAM_ID = new QName(true, NS_GET_MATCH_ODDS, "team_id");
        private static readonly QName QN_GET_MATCH_ODDS_TEAM_ODDS = new QName(true, NS_GET_MATCH_ODDS, "team_odds");
        private static readonly QName QN_GET_MATCH_ODDS_ODDS_TIMEOUT = new QName(true, NS_GET_MATCH_ODDS, "odds_timeout");
        private static readonly QName QN_GET_MATCH_ODDS_MATCH_STATUS = new QName(true, NS_GET_MATCH_ODDS, "match_status");
        private static readonly QName QN_GET_MATCH_ODDS_BETTING_ALLOWED = new QName(true, NS_GET_MATCH_ODDS, "betting_allowed");
        private static readonly QName QN_GET_MATCH_ODDS_BETTING_NOT_ALLOWED_MSG = new QName(true, NS_GET_MATCH_ODDS, "betting_notallowed_msg");
        #endregion // Constants

        #region Class Fields
        /// <summary>
        /// Request built by getMatchOdds and held until ProcessStart sends it.
        /// </summary>
        private XmlElement stanza_;
        private String id_;
        /// <summary>
        /// Static counter shared by every GetMatchOddsTask, separate from GetMatchInfoTask's own
        /// counter.
        /// </summary>
        private static int next_id = 0;
        #endregion // ClassFields

        #region Class Methods
        /// <summary>
        /// Listeners get an error event with this fixed message before the task ends. The message
        /// text is the only way to tell a timeout from a server error.
        /// </summary>
        protected override Task.TaskState OnTimeout()
        {
            fireGetMatchOddsError("GetMatchOdds task timeout.");
            return Task.TaskState.STATE_DONE;
        }

        /// <summary>
        /// Same contract as requestMatchInfo: it builds and stores the request for matchId
        /// addressed to server. It returns XMPP_RETURN_BADSTATE once the task has left its initial
        /// state.
        /// </summary>
        public XmppReturnStatus getMatchOdds(String matchId, Jid server)
        {
            if (GetState() != Task.TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            id_ = NextId();
            // make sure we dont have same id in handlers list
            XmlElement stanza = MakeIq(XmppConstants.STR_GET,
                                       server,
                                       id_);
            XmlElement get = new XmlElement(QN_GET_MATCH_ODDS_QUERY, true);
            XmlElement matchIdEle = new XmlElement(QN_GET_MATCH_ODDS_MATCH_ID);
            matchIdEle.SetBodyText(matchId);
            get.AddElement(matchIdEle);
            stanza.AddElement(get);

            stanza_ = stanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Ids run GetMatchOddsTask0, GetMatchOddsTask1 and so on, one per request across all
        /// instances.
        /// </summary>
        protected String NextId()
        {
            System.Text.StringBuilder builder = new StringBuilder("GetMatchOddsTask");
            builder.Append(next_id++);
            return builder.ToString();
        }

        //************************************************
        // XmppTask implementation
        //************************************************

        protected override Task.TaskState ProcessStart()
        {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return Task.TaskState.STATE_ERROR;
            }
            return Task.TaskState.STATE_RESPONSE;
        }

        protected override Task.TaskState ProcessResponse()
        {
            // Parsing already happened in HandleStanza; here a queued stanza just ends the task,
            // and none keeps it blocked.
            XmlElement stanza = this.NextStanza();
            if (stanza == null)
                return Task.TaskState.STATE_BLOCKED;

            return Task.TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            // The empty JID is passed as the expected sender, and the match is decided in
            // MatchResponseIqFromArbitrary together with id_.
            Jid jidGameServer = XmppConstants.JID_EMPTY;
            if (!MatchResponseIqFromArbitrary(stanza, jidGameServer, id_))
            {
                return false;
            }
            // Queued for ProcessResponse first, then parsed and signalled synchronously within
            // this call.
            QueueStanza(stanza);
            Signal(stanza);
            return true;
        }
        #endregion // Class Methods

        #region Private Methods
        /**
         * Local helper method.
         */
        private void Signal(XmlElement stanza)
        {
            // Any non-result type raises the error event, with the error child's text or an empty
            // string.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                String error = String.Empty;
                if (stanza.FirstNamed(QN_GET_MATCH_ODDS_ERROR) != null)
                {
                    error = stanza.FirstNamed(QN_GET_MATCH_ODDS_ERROR).BodyText();
                }
                fireGetMatchOddsError(error);
            }
            else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                XmlElement get_match = stanza.FirstNamed(QN_GET_MATCH_ODDS_QUERY);
                if (get_match != null)
                {
                    // Success is raised only when query holds a match element. A result without
                    // one raises no event.
                    MatchOddsStruct matchOdds = new MatchOddsStruct();
                    XmlElement match = get_match.FirstNamed(QN_GET_MATCH_ODDS_MATCH);
                    if (match != null)
                    {
                        XmlElement matchId = match.FirstNamed(QN_GET_MATCH_ODDS_MATCH_ID);
                        // Missing text elements become empty strings here.
                        matchOdds.matchId = (matchId != null) ? matchId.BodyText() : String.Empty;
                        XmlElement oddsTimeout = match.FirstNamed(QN_GET_MATCH_ODDS_ODDS_TIMEOUT);
                        // Convert.ToInt32 throws on text that isn't a whole number, which ends
                        // Signal before any event is raised.
                        matchOdds.oddsTimeout = Convert.ToInt32(oddsTimeout.BodyText());
                        XmlElement status = match.FirstNamed(QN_GET_MATCH_ODDS_MATCH_STATUS);
                        matchOdds.matchStatus = (status != null) ? status.BodyText() : String.Empty;
                        XmlElement bettingAllowed = match.FirstNamed(QN_GET_MATCH_ODDS_BETTING_ALLOWED);
                        // Case is ignored: True or TRUE give true, while any other text or a
                        // missing element gives false.
                        matchOdds.bettingAllowed = (bettingAllowed != null) ? bettingAllowed.BodyText().ToLower().Equals("true") : false;
                        XmlElement bettingNotAllowedMsg = match.FirstNamed(QN_GET_MATCH_ODDS_BETTING_NOT_ALLOWED_MSG);
                        matchOdds.bettingNotAllowedMsg = (bettingNotAllowedMsg != null) ? bettingNotAllowedMsg.BodyText() : String.Empty;
                        XmlElement teams = match.FirstNamed(QN_GET_MATCH_ODDS_TEAMS);
                        XmlElement teamEle = teams.FirstNamed(QN_GET_MATCH_ODDS_TEAM);
                        // Each team element becomes one entry, in document order. Only team_id and
                        // team_odds are read, so the other TeamStruct fields keep their defaults.
                        while (teamEle != null)
                        {
                            TeamStruct team = new TeamStruct();
                            XmlElement teamId = teamEle.FirstNamed(QN_GET_MATCH_ODDS_TEAM_ID);
                            XmlElement teamOdds = teamEle.FirstNamed(QN_GET_MATCH_ODDS_TEAM_ODDS);
                            team.m_teamId = (teamId != null) ? teamId.BodyText() : String.Empty;
                            // Odds stay as the raw text from the reply.
                            team.m_teamOdds = teamOdds.BodyText();
                            matchOdds.teams.Add(team);
                            teamEle = teamEle.NextNamed(QN_GET_MATCH_ODDS_TEAM);
                        }
                        fireGetMatchOddsSuccess(matchOdds);
                    }
                }
            }
        }
        /// <summary>
        /// The handler is copied to a local before the null check, so the check and the call see
        /// the same subscriber list.
        /// </summary>
        private void fireGetMatchOddsSuccess(MatchOddsStruct mos)
        {
            EventHandler<GenericEventArgs1<MatchOddsStruct>> tempEvt = OnGetMatchOddsSuccess;
            if (null != tempEvt)
            {
                tempEvt(this, new GenericEventArgs1<MatchOddsStruct>(mos));
            }
        }

        /// <summary>
        /// Used both for server errors and for the timeout message.
        /// </summary>
        private void fireGetMatchOddsError(String error)
        {
            EventHandler<GenericEventArgs1<string>> tempEvt = OnGetMatchOddsError;
            if (null != tempEvt)
            {
                tempEvt(this, new GenericEventArgs1<string>(error));
            }
        }
        #endregion // Private Methods

        #region Events
        /// <summary>
        /// Raised from inside HandleStanza, before ProcessResponse ends the task.
        /// </summary>
        public event EventHandler<GenericEventArgs1<MatchOddsStruct>> OnGetMatchOddsSuccess;
        public event EventHandler<GenericEventArgs1<String>> OnGetMatchOddsError;
        #endregion // Events
    }
}
