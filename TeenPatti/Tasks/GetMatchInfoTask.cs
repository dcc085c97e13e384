/*
 * Fetches one match's details from a game server as a single XMPP IQ get and turns the reply into
 * a MatchInfoStruct. The caller first calls requestMatchInfo while the task is still in its
 * initial state; this builds and stores the request. ProcessStart then sends it and the task waits
 * in the response state. When a matching reply arrives, HandleStanza queues it and parses it at
 * once through Signal, which raises OnGetMatchInfoSuccess or OnGetMatchInfoError. ProcessResponse
 * then takes the queued stanza and ends the task. If the 30-second timeout runs out, the task ends
 * without raising either event.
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
    public class GetMatchInfoTask : XmppTask
    {
        #region Constructors
        /// <summary>
        /// Allows 30 seconds for a reply, after which OnTimeout decides the final state.
        /// </summary>
        public GetMatchInfoTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
        {
            this.set_timeout_seconds(30);
        }
        #endregion // Constructors

        #region Constants
        /// <summary>
        /// Every element name below is in this one namespace, so the request's query and each
        /// element read from the reply must carry it. A reply in another namespace matches none of
        /// them and leaves every field at its default.
        /// </summary>
        private static readonly String NS_GET_MATCH_INFO = "bet:iq:getmatchInfo";
        private static readonly QName QN_GET_MATCH_INFO_QUERY = new QName(true, NS_GET_MATCH_INFO, "query");
        private static readonly QName QN_GET_MATCH_INFO_ERROR = new QName(true, NS_GET_MATCH_INFO, "error");        
        private static readonly QName QN_GET_MATCH_INFO_MATCH = new QName(true, NS_GET_MATCH_INFO, "match");
        private static readonly QName QN_GET_MATCH_INFO_MATCH_ID = new QName(true, NS_GET_MATCH_INFO, "match_id");
        private static readonly QName QN_GET_MATCH_INFO_MATCH_NAME = new QName(true, NS_GET_MATCH_INFO, "name");
        private static readonly QName QN_GET_MATCH_INFO_BET_DATA = new QName(true, NS_GET_MATCH_INFO, "bet_data");
        private static readonly QName QN_GET_MATCH_INFO_MIN_BET = new QName(true, NS_GET_MATCH_INFO, "min_bet");
        private static readonly QName QN_GET_MATCH_INFO_MAX_BET = new QName(true, NS_GET_MATCH_INFO, "max_bet");
        private static readonly QName QN_GET_MATCH_INFO_DEFAULT_BET = new QName(true, NS_GET_MATCH_INFO, "default_bet");
        private static readonly QName QN_GET_MATCH_INFO_SUPER_BET = new QName(true, NS_GET_MATCH_INFO, "super_bet");
        private static readonly QName QN_GET_MATCH_INFO_BET_STEP = new QName(true, NS_GET_MATCH_INFO, "bet_step");
        private static readonly QName QN_GET_MATCH_INFO_TEAMS = new QName(true, NS_GET_MATCH_INFO, "teams");
        private static readonly QName QN_GET_MATCH_INFO_TEAM = new QName(true, NS_GET_MATCH_INFO, "team");
        private static readonly QName QN_GET_MATCH_INFO_TEAM_ID = new QName(true, NS_GET_MATCH_INFO, "team_id");
        private static readonly QName QN_GET_MATCH_INFO_TEAM_NAME = new QName(true, NS_GET_MATCH_INFO, "team_name");
        /// <summary>
        /// The element read is team_flag, even though the constant's name ends in URL.
        /// </summary>
        private static readonly QName QN_GET_MATCH_INFO_TEAM_FLAG_URL = new QName(true, NS_GET_MATCH_INFO, "team_flag");
        /// <summary>
        /// This name is looked up inside bet_data, not directly under match.
        /// </summary>
        private static readonly QName QN_GET_MATCH_INFO_ODDS_TIMEOUT = new QName(true, NS_GET_MATCH_INFO, "odds_timeout");
        private static readonly QName QN_GET_MATCH_INFO_MATCHINFO = new QName(true, NS_GET_MATCH_INFO, "match_info");
        private static readonly QName QN_GET_MATCH_INFO_PLACE = new QName(true, NS_GET_MATCH_INFO, "place");
        private static readonly QName QN_GET_MATCH_INFO_VENUE_COUNTRY = new QName(true, NS_GET_MATCH_INFO, "venue_country");
        /// <summary>
        /// startTime and endTime are camel-cased, unlike the other names, and must match the wire
        /// exactly as written.
        /// </summary>
        private static readonly QName QN_GET_MATCH_INFO_START_TIME = new QName(true, NS_GET_MATCH_INFO, "startTime");
        private static readonly QName QN_GET_MATCH_INFO_MATCH_STATUS = new QName(true, NS_GET_MATCH_INFO, "match_status");
        private static readonly QName QN_GET_MATCH_INFO_TEAM_ODDS = new QName(true, NS_GET_MATCH_INFO, "team_odds");
        private static readonly QName QN_GET_MATCH_INFO_TEAM_BET_COUNT = new QName(true, NS_GET_MATCH_INFO, "team_bet_count");
        private static readonly QName QN_GET_MATCH_INFO_END_TIME = new QName(true, NS_GET_MATCH_INFO, "endTime");
        private static readonly QName QN_GET_MATCH_INFO_BETTING_ALLOWED = new QName(true, NS_GET_MATCH_INFO, "betting_allowed");
        private static readonly QName QN_GET_MATCH_INFO_BETTING_NOT_ALLOWED_MSG = new QName(true, NS_GET_MATCH_INFO, "betting_notallowed_msg");
        #endregion // Constants

        #region Class Fields
        /// <summary>
        /// Request built by requestMatchInfo and held until ProcessStart sends it.
        /// </summary>
        private XmlElement stanza_;
        /// <summary>
        /// Id of the outgoing request, checked by HandleStanza against each incoming stanza.
        /// </summary>
        private String id_;
        /// <summary>
        /// Static, so this one counter is shared by every GetMatchInfoTask and ids stay distinct
        /// across instances.
        /// </summary>
        private static int next_id = 0;
        #endregion // ClassFields

        #region Class Methods
        /// <summary>
        /// Ends the task quietly: no error event is raised, so a listener waiting on either event
        /// hears nothing if no reply comes.
        /// </summary>
        protected override Task.TaskState OnTimeout()
        {
            return Task.TaskState.STATE_DONE;
        }

        /// <summary>
        /// Builds the IQ get for matchId addressed to jidGameServer but does not send it. It
        /// returns XMPP_RETURN_BADSTATE once the task has left its initial state, so each task
        /// instance carries one request.
        /// </summary>
        public XmppReturnStatus requestMatchInfo(String matchId, Jid jidGameServer)
        {
            if (GetState() != Task.TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            // The id is fixed before the stanza is built because both MakeIq and the later reply
            // matching in HandleStanza use it.
            id_ = NextId();
            // make sure we don't have same id in handlers list
            XmlElement stanza = MakeIq(XmppConstants.STR_GET,
                                       jidGameServer,
                                       id_);
            // The query holds a single match_id child whose text is the requested id.
            XmlElement get = new XmlElement(QN_GET_MATCH_INFO_QUERY, true);
            XmlElement matchIdEle = new XmlElement(QN_GET_MATCH_INFO_MATCH_ID, true);
            matchIdEle.SetBodyText(matchId);
            get.AddElement(matchIdEle);
            stanza.AddElement(get);

            stanza_ = stanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Appends the counter to the class name, so the first call gives GetMatchInfoTask0 and the
        /// next GetMatchInfoTask1. The post-increment uses the value read before the counter grows.
        /// </summary>
        protected String NextId()
        {
            System.Text.StringBuilder builder = new StringBuilder("GetMatchInfoTask");
            builder.Append(next_id++);
            return builder.ToString();
        }

        //************************************************
        // XmppTask implementation
        //************************************************

        protected override Task.TaskState ProcessStart()
        {
            // Sends the stored request; if sending fails, the task goes to the error state instead
            // of waiting for a reply.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return Task.TaskState.STATE_ERROR;
            }
            return Task.TaskState.STATE_RESPONSE;
        }

        protected override Task.TaskState ProcessResponse()
        {
            // Takes the stanza queued by HandleStanza. Parsing and events have already happened
            // there, so this only decides whether to keep waiting or finish.
            XmlElement stanza = this.NextStanza();
            // No reply queued yet, so the task stays blocked until one arrives.
            if (stanza == null)
                return Task.TaskState.STATE_BLOCKED;

            return Task.TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            // The empty JID is handed to MatchResponseIqFromArbitrary as the expected sender, and
            // that call decides together with id_ whether the stanza is the reply.
            Jid jidGameServer = XmppConstants.JID_EMPTY;
            if (!MatchResponseIqFromArbitrary(stanza, jidGameServer, id_))
            {
                // Stanzas that don't match are declined and never parsed.
                return false;
            }
            // Queueing first lets ProcessResponse finish the task later. Signal then parses the
            // same stanza and raises its event synchronously within this call.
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
            // Any type other than result counts as failure. The message is the text of an error
            // child in this namespace, or an empty string when there is none.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                String error = String.Empty;
                if (stanza.FirstNamed(QN_GET_MATCH_INFO_ERROR) != null)
                {
                    error = stanza.FirstNamed(QN_GET_MATCH_INFO_ERROR).BodyText();
                }
                fireGetMatchInfoError(error);
            }
            else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                // A result without a query element raises no event at all.
                XmlElement get_match = stanza.FirstNamed(QN_GET_MATCH_INFO_QUERY);
                if (get_match != null)
                {
                    // Fields whose elements are missing keep the struct's defaults. A query that
                    // lacks a match element still raises success, carrying this unfilled struct.
                    MatchInfoStruct matchInfo = new MatchInfoStruct();
                    XmlElement match = get_match.FirstNamed(QN_GET_MATCH_INFO_MATCH);
                    if (match != null)
                    {
                        XmlElement matchId = match.FirstNamed(QN_GET_MATCH_INFO_MATCH_ID);
                        if (matchId != null)
                        {
                            matchInfo.m_matchInfo.matchId = matchId.BodyText();
                        }
                        XmlElement matchName = match.FirstNamed(QN_GET_MATCH_INFO_MATCH_NAME);
                        if (matchName != null)
                        {
                            matchInfo.m_matchInfo.matchName = matchName.BodyText();
                        }
                        XmlElement betData = match.FirstNamed(QN_GET_MATCH_INFO_BET_DATA);
                        if (betData != null)
                        {
                            XmlElement minBet = betData.FirstNamed(QN_GET_MATCH_INFO_MIN_BET);
                            if (minBet != null)
                            {
                                // float.Parse follows the current culture and throws on text that
                                // isn't a number. That ends Signal before any event is raised; the
                                // Convert calls below behave the same for integers.
                                matchInfo.m_betData.m_minBetPercent = float.Parse(minBet.BodyText());
                            }
                            XmlElement maxBet = betData.FirstNamed(QN_GET_MATCH_INFO_MAX_BET);
                            if (maxBet != null)
                            {
                                matchInfo.m_betData.m_maxBetPercent = float.Parse(maxBet.BodyText());
                            }
                            XmlElement defaultStep = betData.FirstNamed(QN_GET_MATCH_INFO_DEFAULT_BET);
                            if (defaultStep != null)
                            {
                                // The default_bet element fills m_defaultStep.
                                matchInfo.m_betData.m_defaultStep = Convert.ToInt32(defaultStep.BodyText());
                            }
                            XmlElement superBet = betData.FirstNamed(QN_GET_MATCH_INFO_SUPER_BET);
                            if (superBet != null)
                            {
                                // Super bet is read as a 64-bit value, unlike the 32-bit step and
                                // timeout fields.
                                matchInfo.m_betData.m_superBet = Convert.ToInt64(superBet.BodyText());
                            }
                            XmlElement betSteps = betData.FirstNamed(QN_GET_MATCH_INFO_BET_STEP);
                            if (betSteps != null)
                            {
                                matchInfo.m_betData.m_betSteps = Convert.ToInt32(betSteps.BodyText());
                            }
                            XmlElement oddsTimeout = betData.FirstNamed(QN_GET_MATCH_INFO_ODDS_TIMEOUT);
                            if (oddsTimeout != null)
                            {
                                matchInfo.m_betData.m_oddsTimeout = Convert.ToInt32(oddsTimeout.BodyText());
                            }
                        }
                        XmlElement teams = match.FirstNamed(QN_GET_MATCH_INFO_TEAMS);
                        if (teams != null)
                        {
                            XmlElement teamEle = teams.FirstNamed(QN_GET_MATCH_INFO_TEAM);
                            // Walks each team element in document order: FirstNamed finds the
                            // first, NextNamed the next, until none is left. Each element becomes
                            // one m_teams entry, so two team elements give a list of two.
                            while (teamEle != null)
                            {
                                TeamStruct team = new TeamStruct();
                                XmlElement teamId = teamEle.FirstNamed(QN_GET_MATCH_INFO_TEAM_ID);
                                if (teamId != null)
                                {
                                    team.m_teamId = teamId.BodyText();
                                }
                                XmlElement teamName = teamEle.FirstNamed(QN_GET_MATCH_INFO_TEAM_NAME);
                                if (teamName != null)
                                {
                                    team.m_teamName = teamName.BodyText();
                                }
                                XmlElement teamFlagUrl = teamEle.FirstNamed(QN_GET_MATCH_INFO_TEAM_FLAG_URL);
                                if (teamFlagUrl != null)
                                {
                                    team.m_teamFlagUrl = teamFlagUrl.BodyText();
                                }
                                XmlElement teamOdds = teamEle.FirstNamed(QN_GET_MATCH_INFO_TEAM_ODDS);
                                if (teamOdds != null)
                                {
                                    // Odds are stored as the raw text, not parsed as numbers.
                                    team.m_teamOdds = teamOdds.BodyText();
                                }
                                XmlElement teamBetCount = teamEle.FirstNamed(QN_GET_MATCH_INFO_TEAM_BET_COUNT);
                                if (teamBetCount != null)
                                {
                                    // Bet count is the only team field converted to a number, so
                                    // non-numeric text here throws.
                                    team.m_teamBetCount = Convert.ToInt32(teamBetCount.BodyText());
                                }
                                matchInfo.m_teams.Add(team);
                                teamEle = teamEle.NextNamed(QN_GET_MATCH_INFO_TEAM);
                            }
                        }
                        XmlElement matchInfoEle = match.FirstNamed(QN_GET_MATCH_INFO_MATCHINFO);
                        if (matchInfoEle != null)
                        {
                            XmlElement place = matchInfoEle.FirstNamed(QN_GET_MATCH_INFO_PLACE);
                            if (place != null)
                            {
                                matchInfo.m_matchDetails.m_place = place.BodyText();
                            }
                            XmlElement venueCountry = matchInfoEle.FirstNamed(QN_GET_MATCH_INFO_VENUE_COUNTRY);
                            if (venueCountry != null)
                            {
                                matchInfo.m_matchDetails.m_venueCountry = venueCountry.BodyText();
                            }
                            XmlElement startTime = matchInfoEle.FirstNamed(QN_GET_MATCH_INFO_START_TIME);
                            if (startTime != null)
                            {
                                // The value is multiplied by 1000, so a body of 1700 is stored as
                                // 1700000; endTime below is scaled the same way.
                                matchInfo.m_matchDetails.m_startTime = Convert.ToInt64(startTime.BodyText()) * 1000;
                            }
                            XmlElement endTime = matchInfoEle.FirstNamed(QN_GET_MATCH_INFO_END_TIME);
                            if (endTime != null)
                            {
                                matchInfo.m_matchDetails.m_endTime = Convert.ToInt64(endTime.BodyText()) * 1000;
                            }
                            XmlElement status = matchInfoEle.FirstNamed(QN_GET_MATCH_INFO_MATCH_STATUS);
                            if (status != null)
                            {
                                matchInfo.m_matchDetails.matchStatus = status.BodyText();
                            }
                            XmlElement bettingAllowed = matchInfoEle.FirstNamed(QN_GET_MATCH_INFO_BETTING_ALLOWED);
                            // Lower-casing makes the check ignore case: True or TRUE give true,
                            // while any other text or a missing element gives false.
                            matchInfo.m_matchDetails.bettingAllowed = (bettingAllowed != null) ? bettingAllowed.BodyText().ToLower().Equals("true") : false;
                            XmlElement bettingNotAllowedMsg = matchInfoEle.FirstNamed(QN_GET_MATCH_INFO_BETTING_NOT_ALLOWED_MSG);
                            // An absent message element leaves an empty string rather than null.
                            matchInfo.m_matchDetails.bettingNotAllowedMsg = (bettingNotAllowedMsg != null) ? bettingNotAllowedMsg.BodyText() : string.Empty;
                        }
                    }
                    // Success is raised only on this path, after all parsing has finished.
                    fireGetMatchInfoSuccess(matchInfo);
                }
            }
        }
        /// <summary>
        /// The handler is copied to a local before the null check, so the check and the call see
        /// the same subscriber list.
        /// </summary>
        private void fireGetMatchInfoSuccess(MatchInfoStruct mis)
        {
            EventHandler<GenericEventArgs1<MatchInfoStruct>> tempEvt = OnGetMatchInfoSuccess;
            if (null != tempEvt)
            {
                tempEvt(this, new GenericEventArgs1<MatchInfoStruct>(mis));
            }
        }

        /// <summary>
        /// Same pattern as fireGetMatchInfoSuccess, but carrying only the message text.
        /// </summary>
        private void fireGetMatchInfoError(String error)
        {
            EventHandler<GenericEventArgs1<string>> tempEvt = OnGetMatchInfoError;
            if (null != tempEvt)
            {
                tempEvt(this, new GenericEventArgs1<string>(error));
            }
        }
        #endregion // Private Methods

        #region Events
        /// <summary>
        /// Raised from inside HandleStanza while the reply is being handled, before ProcessResponse
        /// ends the task.
        /// </summary>
        public event EventHandler<GenericEventArgs1<MatchInfoStruct>> OnGetMatchInfoSuccess;
        public event EventHandler<GenericEventArgs1<String>> OnGetMatchInfoError;
        #endregion // Events
    }
}
