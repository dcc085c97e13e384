/*
 * Asks a game server for cricket poker game settings and turns the reply into a CricketInfoStruct.
 * GetCrickPokerGame builds an iq "get" with an empty query and stores it, and ProcessStart sends
 * it once the task runs. HandleStanza takes the reply that carries the stored id, queues it so
 * ProcessResponse can end the task, and parses it straight away. Parsing fills the free-game
 * flags, diamond counts, limits, pay-table rows and deduction rows. It then raises the success
 * event, or the error event on an error reply or a timeout.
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

namespace TeenPatti.Tasks
{
    public class GetCrickPokerGameInfo : XmppTask
    {
        #region Private Variables
        /// <summary>
        /// Every element name in this class is built in this one namespace, for the request query
        /// and for every child read from the reply.
        /// </summary>
        protected static readonly string NS_MELVIZO_CRICKET_GAME_INFO = "game:iq:cricpokergameinfo";
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_QUERY = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "query");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_ERROR = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "error");

        //payTable
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_HAND_PARENT = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "hands");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_HAND = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "hand");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_CARDS = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "hand_combination");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_WIN_FACTOR = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "m_factor");

        //Current Info
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_TIME_FREE_GAME = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "free_game_time");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_FREE_GAME_AVAIALABLE = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "free_game_available");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_DIAMONDS_NEXT_GAME = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "cric_bet_diamonds");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_TOTAL_DIAMONDS = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "total_diamonds");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_MAX_WIN_AMOUNT = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "max_pot_value");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_TOTAL_OVERS = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "total_overs");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_TOTAL_WICKETS = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "max_wickets");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_MAX_BALLS = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "max_balls");
        
        /// <summary>
        /// Each "overs" element is one deduction row, read as repeated siblings like the "hands"
        /// rows.
        /// </summary>
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "overs");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS_MAX_BALLS = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "max_ball");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS_MIN_BALLS = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "min_ball");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS_DESCRIPTION = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "description");
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS_BASE_VALUE = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "base_value");
        /// <summary>
        /// Same local name as the pay-table multiplier. Inside "overs" it is parsed as a long,
        /// while inside "hands" it is kept as text, so "1.5" survives in a pay-table row but
        /// becomes 0 here.
        /// </summary>
        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS_VALUE = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "m_factor");


        protected static readonly QName QN_MELVIZO_CRICKET_GAME_INFO_HAND_ID = new QName(true, NS_MELVIZO_CRICKET_GAME_INFO, "id");
        /// <summary>
        /// Static, so one counter serves every instance of this class: the first request gets id
        /// "GetCricketInfo0", the next "GetCricketInfo1", and so on.
        /// </summary>
        protected static int next_id = 0;

        /// <summary>
        /// Set by GetCrickPokerGame and compared against the reply id in HandleStanza.
        /// </summary>
        private string id_;
        /// <summary>
        /// The built request, held until ProcessStart sends it.
        /// </summary>
        XmlElement stanza_;

        #endregion

        #region Event
        public event EventHandler<GenericEventArgs1<CricketInfoStruct>> OnGetCrickPokerGameInfoSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnGetCrickPokerGameInfoError;
        #endregion

        #region Methods
        /// <summary>
        /// After 30 seconds without a reply, OnTimeout reports the failure through the error event.
        /// </summary>
        public GetCrickPokerGameInfo(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }

        /// <summary>
        /// Drops all subscribers after the base teardown so this task keeps no handler objects
        /// alive.
        /// </summary>
        public override void Destructor()
        {
            base.Destructor();
            OnGetCrickPokerGameInfoSuccess = null;
            OnGetCrickPokerGameInfoError = null;
        }

        protected override Task.TaskState OnTimeout()
        {
            // Subscribers hear about the timeout before the base class picks the next task state.
            FireGetCrickPokerGameInfoError("Task timeout, try after some time.");
            return base.OnTimeout();
        }

        /// <summary>
        /// Only builds the request; nothing is sent until the task runs ProcessStart. Once the task
        /// has left STATE_INIT, it returns BADSTATE and leaves id_ and stanza_ unchanged.
        /// </summary>
        public XmppReturnStatus GetCrickPokerGame(Jid server)
        {
            if (GetState() != Task.TaskState.STATE_INIT)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            id_ = NextId();
            XmlElement iq = MakeIq(XmppConstants.STR_GET, server, id_);
            XmlElement query = new XmlElement(QN_MELVIZO_CRICKET_GAME_INFO_QUERY, true);
            iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public string NextId()
        {
            StringBuilder sb = new StringBuilder("GetCricketInfo");
            sb.Append(next_id++);
            return sb.ToString();
        }

        /// <summary>
        /// Relies on GetCrickPokerGame having stored stanza_ first; a failed send ends the task in
        /// STATE_ERROR.
        /// </summary>
        protected override Task.TaskState ProcessStart()
        {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
                return Task.TaskState.STATE_ERROR;

            return Task.TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// HandleStanza has already parsed the reply and raised the events, so this step only waits
        /// for the queued stanza and then finishes.
        /// </summary>
        protected override Task.TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return Task.TaskState.STATE_BLOCKED;
            return Task.TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            Jid from = XmppConstants.JID_EMPTY;
            // Matching uses id_ with an empty sender Jid; a stanza that does not match returns
            // false and is left to other handlers.
            if (!MatchResponseIqFromArbitrary(stanza, from, id_))
                return false;

            // Queued before parsing so ProcessResponse can wake and finish; the result events fire
            // during this call.
            QueueStanza(stanza);

            ParseResponse(stanza);
            return true;
        }

        protected void ParseResponse(XmlElement stanza)
        {
            Jid sender = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            
            // Any type other than "result" is treated as an error reply.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                string error_string="";
                XmlElement error = stanza.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_ERROR);
                // The server's own error text wins; the fixed message is used only when no "error"
                // child is present.
                if (error != null)
                    error_string = error.BodyText();
                else
                    error_string = "Error occured while retrieving cricket info";
                FireGetCrickPokerGameInfoError(error_string);
            }
            else
            {
                XmlElement result = stanza.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_QUERY);                
                CricketInfoStruct cricInfo = new CricketInfoStruct();
                // If the reply has no query child, the success event still fires, carrying a
                // freshly constructed struct.
                if (result != null)
                {
                    XmlElement free_game_available = result.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_FREE_GAME_AVAIALABLE);
                    // In each read below, a missing element leaves the field as constructed, and
                    // unparseable text makes TryParse set it to 0 or false.
                    if (free_game_available != null)
                        bool.TryParse(free_game_available.BodyText(), out cricInfo.isCurrentlyFree);

                    XmlElement time_free_game = result.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_TIME_FREE_GAME);
                    if (time_free_game != null)
                        long.TryParse(time_free_game.BodyText(), out cricInfo.timeForNextGame);

                    XmlElement cricket_diamonds = result.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_DIAMONDS_NEXT_GAME);
                    if (cricket_diamonds != null)
                        long.TryParse(cricket_diamonds.BodyText(), out cricInfo.diamondForNextGame);

                    XmlElement total_diamonds = result.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_TOTAL_DIAMONDS);
                    if (total_diamonds != null)
                        long.TryParse(total_diamonds.BodyText(), out cricInfo.totalDiamonds);

                    XmlElement total_balls = result.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_MAX_BALLS);
                    if (total_balls != null)
                        int.TryParse(total_balls.BodyText(), out cricInfo.totalBalls);

                    XmlElement total_wickets = result.FirstNamed(QN_MELVIZO_CRICKET_GAME_TOTAL_WICKETS);
                    if (total_wickets != null)
                        int.TryParse(total_wickets.BodyText(), out cricInfo.totalWickets);

                    XmlElement total_win_amount = result.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_MAX_WIN_AMOUNT);
                    if (total_win_amount != null)
                        long.TryParse(total_win_amount.BodyText(), out cricInfo.maxWinAmount);


                    XmlElement hand_parent = result.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_HAND_PARENT);
                    if (hand_parent != null)
                    {
                        // NextNamed moves to the next sibling "hands" element, so each one adds
                        // exactly one PayTableStruct; the loop stops when no sibling is left.
                        while (hand_parent != null)
                        {
                            
                            PayTableStruct struc = new PayTableStruct();
                            XmlElement hand_name = hand_parent.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_HAND);
                            if (hand_name != null)
                                struc.name = hand_name.BodyText();

                            XmlElement factor = hand_parent.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_WIN_FACTOR);
                            if (factor != null)
                                struc.factor = factor.BodyText();

                            XmlElement card = hand_parent.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_CARDS);
                            // parseCardIndex is called even when "hand_combination" is absent, in
                            // that case with an empty string.
                            String cardPoints = string.Empty;
                            if (card != null)
                            {
                                cardPoints = card.BodyText();
                            }
                            struc.parseCardIndex(cardPoints);

                            XmlElement payTableIndex = hand_parent.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_HAND_ID);
                            if (payTableIndex != null)
                            {
                                // The row's "id" becomes payTableIndex, the number the win request
                                // later sends back as "index".
                                int.TryParse(payTableIndex.BodyText(), out struc.payTableIndex);
                            }

                            cricInfo.payTableStruct.Add(struc);
                            hand_parent = hand_parent.NextNamed(QN_MELVIZO_CRICKET_GAME_INFO_HAND_PARENT);

                        }
                    }

                    XmlElement overs = result.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS);
                    if (overs != null)
                    {
                        // Same sibling walk for deductions: one DeductionAmountStruct per "overs"
                        // element, in document order.
                        while(overs != null)
                        {
                            DeductionAmountStruct deductionAmountStruct = new DeductionAmountStruct();
                            XmlElement minBallsRemaining = overs.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS_MIN_BALLS);
                            if (minBallsRemaining != null)
                                int.TryParse(minBallsRemaining.BodyText(), out deductionAmountStruct.minBallsRemaining);

                            XmlElement maxBallsRemaining = overs.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS_MAX_BALLS);
                            if (maxBallsRemaining != null)
                                int.TryParse(maxBallsRemaining.BodyText(), out deductionAmountStruct.maxBallsRemaining);

                            XmlElement baseValue = overs.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS_BASE_VALUE);
                            if (baseValue != null)
                                long.TryParse(baseValue.BodyText(), out deductionAmountStruct.baseValue);

                            XmlElement deductionName = overs.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS_DESCRIPTION);
                            if (deductionName != null)
                                deductionAmountStruct.deduciton_name = deductionName.BodyText();


                            XmlElement amount = overs.FirstNamed(QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS_VALUE);
                            if (amount != null)
                                long.TryParse(amount.BodyText(), out deductionAmountStruct.amount);

                            cricInfo.deductionAmountStruct.Add(deductionAmountStruct);
                            
                            overs = overs.NextNamed(QN_MELVIZO_CRICKET_GAME_INFO_DEDUCTIONS);
                        }
                    }
                }
                // Raised for every "result" reply, whether or not any of the fields above were
                // present.
                FireGetLeaderBoardSuccess(cricInfo);
            }

        }

        protected virtual void FireGetLeaderBoardSuccess(CricketInfoStruct crickInfo)
        {
            // Copying the delegate first keeps a handler removed between the null check and the
            // call from causing a null invocation.
            var eh = OnGetCrickPokerGameInfoSuccess;
            if (eh != null)
                eh(this, new GenericEventArgs1<CricketInfoStruct>(crickInfo));
        }

        /// <summary>
        /// Used by both the error reply path and the timeout path.
        /// </summary>
        protected virtual void FireGetCrickPokerGameInfoError(String error)
        {
            var eh = OnGetCrickPokerGameInfoError;
            if (eh != null)
                eh(this, new GenericEventArgs1<string>(error));
        }
        #endregion
    }
}
