/*
 * Four XMPP tasks for a card-game client. Two listeners accept iq stanzas that the server pushes
 * to the client: a winner broadcast and a dealer-tip broadcast. Each listener parses its stanza
 * into a struct, raises an event, and later acknowledges the stanza with an iq result. The other
 * two tasks each send one request, a theme purchase or a dealer tip, to the table's JID. Their
 * setup method builds the stanza while the task is still in STATE_INIT, ProcessStart sends it, and
 * HandleStanza matches the reply by id and raises a success or error event. Each request class
 * keeps its own static counter for ids.
 */
using System;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMLLite;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    /// <summary>
    /// Long-lived listener for winner broadcasts. It matches at HL_TYPE level and never reaches a
    /// done state on its own, so it keeps handling every matching stanza for as long as it runs.
    /// </summary>
    public class TeenPattiWinnerListenerTask : XmppTask
    {
        public TeenPattiWinnerListenerTask(libjingleCSharp.Source.talk_base.Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }

        /// <summary>
        /// Raised synchronously from inside HandleStanza, once for each matched stanza that has a
        /// query element, so subscribers see the result before the acknowledgment goes out.
        /// </summary>
        public event EventHandler<GenericEventArgs1<TeenPattiResultStruct>> OnWinnerReceived;

        /// <summary>
        /// Every child name below uses this namespace. The QName lookups in ParseResponse therefore
        /// find only elements in this namespace.
        /// </summary>
        protected static readonly string NS_MELVIZO_WINNER = "teenpatti:iq:broadcast:winner";
        protected static readonly QName QN_MELVIZO_WINNER_QUERY = new QName(true, NS_MELVIZO_WINNER, "query");
        protected static readonly QName QN_MELVIZO_WINNER_SEAT = new QName(true, NS_MELVIZO_WINNER, "seat");
        protected static readonly QName QN_MELVIZO_WINNER_PLAYER = new QName(true, NS_MELVIZO_WINNER, "player");
        protected static readonly QName QN_MELVIZO_WINNER_INDEX = new QName(true, NS_MELVIZO_WINNER, "index");
        protected static readonly QName QN_MELVIZO_WINNER_AMOUNT = new QName(true, NS_MELVIZO_WINNER, "winamount");
        protected static readonly QName QN_MELVIZO_WINNER_TEXT = new QName(true, NS_MELVIZO_WINNER, "text");
        protected static readonly QName QN_MELVIZO_WINNER_CARD = new QName(true, NS_MELVIZO_WINNER, "card");
        protected static readonly QName QN_MELVIZO_WINNER_ROUNDSWON = new QName(true, NS_MELVIZO_WINNER, "roundswon");
        protected static readonly QName QN_MELVIZO_WINNER_ISWINNER = new QName(true, NS_MELVIZO_WINNER, "winner");
        protected static readonly QName QN_MELVIZO_WINNER_OLD_CARD = new QName(true, NS_MELVIZO_WINNER, "oldcard");

        /// <summary>
        /// Unlike the per-seat names above, these three are looked up directly under the query and
        /// apply to the whole result.
        /// </summary>
        protected static readonly QName QN_MELVIZO_WINNER_TIMEOUT = new QName(true, NS_MELVIZO_WINNER, "timeout");
        protected static readonly QName QN_MELVIZO_WINNER_FORCED_SHOW = new QName(true, NS_MELVIZO_WINNER, "forcedshow");
        protected static readonly QName QN_MELVIZO_WINNER_DISPLAY_WINNER = new QName(true, NS_MELVIZO_WINNER, "displaywinner");
        /// <summary>
        /// Looked up inside each seat, not on the query, and parsed as an integer.
        /// </summary>
        protected static readonly QName QN_MELVIZO_WINNER_DISPLAY_DEALER_REFUND = new QName(true, NS_MELVIZO_WINNER, "dealer_refund");

        /// <summary>
        /// Takes one queued stanza per run and acknowledges it. Returning STATE_START keeps the
        /// task in its start state so it can service the next stanza. When the queue is empty it
        /// blocks until HandleStanza queues another.
        /// </summary>
        protected override Task.TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }
            SendResponseToServer(stanza);
            return Task.TaskState.STATE_START;

        }

        /// <summary>
        /// Builds a result iq from the received set and sends it. The status returned by SendStanza
        /// is not checked here.
        /// </summary>
        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement resp = MakeIqResult(stanza);
            SendStanza(resp);
        }

        /// <summary>
        /// Claims only iq set stanzas that carry the winner query; returning false leaves all other
        /// stanzas to other handlers. The stanza is queued so ProcessStart can reply later, but it
        /// is parsed right away.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            if (MatchRequestIq(stanza, XmppConstants.STR_SET,
                QN_MELVIZO_WINNER_QUERY))
            {
                QueueStanza(stanza);
                ParseResponse(stanza);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The table id is the sender's bare JID, which is the from attribute with the resource
        /// part removed. Each seat element becomes one player entry, in document order.
        /// </summary>
        protected virtual void ParseResponse(XmlElement stanza)
        {
            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            string tableId = from.BareJid.Str();
            XmlElement query = stanza.FirstNamed(QN_MELVIZO_WINNER_QUERY);
            if (query != null)
            {
                TeenPattiResultStruct result = new TeenPattiResultStruct();
                result.m_tableId = tableId;                
                XmlElement seat = query.FirstNamed(QN_MELVIZO_WINNER_SEAT);
                // Walks the seat siblings one by one. A query with no seats still fires the event,
                // with an empty player list.
                while (seat != null)
                {                                        
                    TeenPattiPlayerStruct ps = new TeenPattiPlayerStruct();
                    XmlElement player = seat.FirstNamed(QN_MELVIZO_WINNER_PLAYER);
                    if (player != null)
                    {
                        ps.m_playerId = player.BodyText();
                    }
                    XmlElement index = seat.FirstNamed(QN_MELVIZO_WINNER_INDEX);
                    if (index != null)
                    {
                        // Convert.ToInt32 throws FormatException on non-numeric text, and the
                        // exception leaves HandleStanza before the event fires. If the element is
                        // absent, the struct keeps its default index.
                        ps.m_playerIndex = Convert.ToInt32(index.BodyText());
                    }
                    XmlElement winAmount = seat.FirstNamed(QN_MELVIZO_WINNER_AMOUNT);
                    if (winAmount != null)
                    {
                        // The win amount and rounds won are stored as raw text with no numeric
                        // parsing.
                        ps.m_winAmount = winAmount.BodyText();
                    }
                    XmlElement dealerRefund = seat.FirstNamed(QN_MELVIZO_WINNER_DISPLAY_DEALER_REFUND);
                    if (dealerRefund != null)
                    {
                        ps.m_dealerRefund = Convert.ToInt32(dealerRefund.BodyText());
                    }
                    XmlElement winReason = seat.FirstNamed(QN_MELVIZO_WINNER_TEXT);
                    if (winReason != null)
                    {
                        ps.m_winReason = winReason.BodyText();
                    }
                    XmlElement roundsWon = seat.FirstNamed(QN_MELVIZO_WINNER_ROUNDSWON);
                    if (roundsWon != null)
                    {
                        ps.m_roundsWon = roundsWon.BodyText();
                    }
                    // Only the presence of this element matters; its body text is ignored.
                    XmlElement wn = seat.FirstNamed(QN_MELVIZO_WINNER_ISWINNER);
                    if (wn != null)
                    {
                        ps.isWinner = true;
                    }
                    XmlElement card = seat.FirstNamed(QN_MELVIZO_WINNER_CARD);
                    // Collects every card element in the seat in order, so three card children
                    // give a three-item list.
                    while (card != null)
                    {
                        string crd = card.BodyText();
                        ps.m_cards.Add(crd);
                        card = card.NextNamed(QN_MELVIZO_WINNER_CARD);
                    }
                    // The old cards are collected in the same way into a separate list.
                    XmlElement oc = seat.FirstNamed(QN_MELVIZO_WINNER_OLD_CARD);
                    while (oc != null)
                    {
                        string crd = oc.BodyText();
                        ps.oldCards.Add(crd);
                        oc = oc.NextNamed(QN_MELVIZO_WINNER_OLD_CARD);
                    }
                    result.m_players.Add(ps);
                    seat = seat.NextNamed(QN_MELVIZO_WINNER_SEAT);
                }

                // This default lives only in the local variable. If the timeout element is absent,
                // m_timeout keeps the struct's default.
                string timeout = "0";
                XmlElement timeoutElem = query.FirstNamed(QN_MELVIZO_WINNER_TIMEOUT);
                if (timeoutElem != null)
                {
                    timeout = timeoutElem.BodyText();
                    // Adds the received value to TimeParser.getCurrentTime, turning a relative
                    // value into an absolute deadline in that clock's units. For example, 10
                    // received at current time 1000 stores 1010. Non-numeric text throws
                    // FormatException.
                    result.m_timeout = (Convert.ToInt64(timeout)) + Helpers.TimeParser.getCurrentTime();
                }

                // The forced-show and display-winner flags are set by element presence alone,
                // never by content.
                XmlElement forcedShow = query.FirstNamed(QN_MELVIZO_WINNER_FORCED_SHOW);
                if (forcedShow != null)
                {
                    result.m_isForcedShow = true;
                }

                XmlElement displayWinner = query.FirstNamed(QN_MELVIZO_WINNER_DISPLAY_WINNER);
                if (displayWinner != null)
                {
                    result.m_displayResult = true;
                }

                FireWinnerReceived(result);
            }
        }

        /// <summary>
        /// Copies the delegate to a local first, so an unsubscribe between the null check and the
        /// call cannot turn the call into a null invocation.
        /// </summary>
        protected virtual void FireWinnerReceived(TeenPattiResultStruct result)
        {
            EventHandler<GenericEventArgs1<TeenPattiResultStruct>> oh = OnWinnerReceived;
            if (oh != null)
            {
                oh(this, new GenericEventArgs1<TeenPattiResultStruct>(result));
            }
        }

        
    }

    /// <summary>
    /// One-shot request that asks the table to buy a theme. It matches at HL_SINGLE level and gives
    /// up after a 30-second timeout.
    /// </summary>
    public class ThemePurchaseTask : XmppTask
    {
        public ThemePurchaseTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }

        public event EventHandler<GenericEventArgs4<int, string, string, string>> OnBuyThemeSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnBuyThemeError;

        /// <summary>
        /// Detaches every subscriber after base teardown, so a disposed task no longer holds
        /// references to listeners.
        /// </summary>
        override public void Destructor()
        {
            base.Destructor();
            OnBuyThemeSuccess = null;
            OnBuyThemeError = null;
        }

        /// <summary>
        /// Sets up the namespace names once per type. The id counter starts at zero and is shared
        /// by all instances.
        /// </summary>
        static ThemePurchaseTask()
        {
            NS_MELVIZO_BUY_THEME = "game:iq:purchasetheme";
            QN_MELVIZO_BUY_THEME_QUERY = new QName(true, NS_MELVIZO_BUY_THEME, "query");
            QN_MELVIZO_BUY_THEME_INDEX = new QName(true, NS_MELVIZO_BUY_THEME, "index");
            QN_MELVIZO_BUY_THEME_URL = new QName(true, NS_MELVIZO_BUY_THEME, "url");
            QN_MELVIZO_BUY_THEME_COST = new QName(true, NS_MELVIZO_BUY_THEME, "cost");
            QN_MELVIZO_BUY_THEME_HASH = new QName(true, NS_MELVIZO_BUY_THEME, "hash");
            QN_MELVIZO_BUY_THEME_ERROR = new QName(true, NS_MELVIZO_BUY_THEME, "error");
            nextId_ = 0;
        }

        protected static readonly string NS_MELVIZO_BUY_THEME;
        protected static readonly QName QN_MELVIZO_BUY_THEME_QUERY;
        protected static readonly QName QN_MELVIZO_BUY_THEME_INDEX;
        protected static readonly QName QN_MELVIZO_BUY_THEME_URL;
        protected static readonly QName QN_MELVIZO_BUY_THEME_COST;
        protected static readonly QName QN_MELVIZO_BUY_THEME_HASH;
        protected static readonly QName QN_MELVIZO_BUY_THEME_ERROR;
        /// <summary>
        /// Per-type counter that makes stanza ids unique within this class. Incremented in nextId.
        /// </summary>
        protected static int nextId_;
        private string id_;
        private XmlElement stanza_;

        /// <summary>
        /// Must be called while the task is still in STATE_INIT. It returns BADSTATE in that state
        /// too when tableId is null or themeIndex is below 1, so an index of 0 is rejected. It only
        /// builds and stores the iq set addressed to the table; ProcessStart sends it later. Index
        /// 3 produces an index element whose body text is "3".
        /// </summary>
        public XmppReturnStatus PurchaseTheme(string tableId, int themeIndex)
        {
            if (GetState() != TaskState.STATE_INIT || tableId == null || themeIndex < 1)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            id_ = nextId();
            XmlElement stanza = MakeIq(XmppConstants.STR_SET, new Jid(tableId), id_);
            XmlElement query = new XmlElement(QN_MELVIZO_BUY_THEME_QUERY, true);
            stanza.AddElement(query);

            XmlElement index = new XmlElement(QN_MELVIZO_BUY_THEME_INDEX);
            index.SetBodyText(themeIndex.ToString());
            query.AddElement(index);

            stanza_ = stanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Accepts only the response iq whose id equals id_, from any sender, because the JID
        /// passed is empty. Parsing, and so the event, happens here before ProcessResponse sees the
        /// queued copy.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            Jid jid = XmppConstants.JID_EMPTY;
            if (!MatchResponseIqFromArbitrary(stanza, jid, id_))
            {
                return false;
            }

            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        /// <summary>
        /// Reports a timeout through the error event with a fixed message before the base class
        /// handles the state change.
        /// </summary>
        protected override Task.TaskState OnTimeout()
        {
            fireBuyThemeErrorEvent("Task timeout. Try after some time.");
            return base.OnTimeout();
        }

        /// <summary>
        /// Sends the stanza built by PurchaseTheme. A nonzero send status ends the task in
        /// STATE_ERROR; otherwise the task waits for the reply in STATE_RESPONSE.
        /// </summary>
        protected override Task.TaskState ProcessStart()
        {
            if (SendStanza(this.stanza_) != 0)
            {
                return Task.TaskState.STATE_ERROR;
            }
            return Task.TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// Finishes as soon as any matched reply is queued. Its content has already been handled in
        /// HandleStanza.
        /// </summary>
        protected override Task.TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }
            return Task.TaskState.STATE_DONE;
        }

        /// <summary>
        /// Class-name prefix plus the post-incremented counter. With the counter at 0 this returns
        /// "ThemePurchaseTask0" and leaves the counter at 1.
        /// </summary>
        protected virtual string nextId()
        {
            var sb = new StringBuilder("ThemePurchaseTask");
            sb.Append(nextId_++);
            return sb.ToString();
        }

        /// <summary>
        /// Any reply whose type is not result, an error for example, fires the error event. The
        /// message is the error element's text from this namespace, or the default string when that
        /// element is missing.
        /// </summary>
        protected virtual void ParseResponse(XmlElement stanza)
        {
            if (stanza == null)
            {
                return;
            }
            XmlElement query = stanza.FirstNamed(QN_MELVIZO_BUY_THEME_QUERY);
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                var serverError = "Error in purchasing Theme.";
                XmlElement element = stanza.FirstNamed(QN_MELVIZO_BUY_THEME_ERROR);
                if (element != null)
                {
                    serverError = element.BodyText();
                }
                fireBuyThemeErrorEvent(serverError);
                return;
            }

            // These defaults reach subscribers unchanged whenever the result lacks a query or a
            // child element. A bare result iq therefore reports success with index 0 and null url,
            // cost and hash.
            string themeUrl = null;
            string themeCost = null;
            string themeHash = null;
            int themeIndex = 0;

            if (query != null)
            {

                //perform parsing
                XmlElement indexElem = query.FirstNamed(QN_MELVIZO_BUY_THEME_INDEX);
                XmlElement urlElem = query.FirstNamed(QN_MELVIZO_BUY_THEME_URL);
                XmlElement costElem = query.FirstNamed(QN_MELVIZO_BUY_THEME_COST);
                XmlElement hashElem = query.FirstNamed(QN_MELVIZO_BUY_THEME_HASH);

                if (indexElem != null)
                {
                    // Non-numeric index text throws FormatException, and no event fires for that
                    // reply.
                    themeIndex = Convert.ToInt32(indexElem.BodyText());
                }

                if (urlElem != null)
                {
                    themeUrl = urlElem.BodyText();
                }

                if (costElem != null)
                {
                    themeCost = costElem.BodyText();
                }

                if (hashElem != null)
                {
                    themeHash = hashElem.BodyText();
                }
            }
            // Fires on every result-type reply, whether or not the fields were found.
            fireBuyThemeSuccessEvent(themeIndex, themeUrl, themeCost, themeHash);
            return;

        }

        /// <summary>
        /// Snapshot-then-invoke, as in the other fire helpers, so removing the last handler
        /// concurrently cannot cause a null call.
        /// </summary>
        protected void fireBuyThemeSuccessEvent(int themeIndex, string themeUrl, string themeCost, string themeHash)
        {
            EventHandler<GenericEventArgs4<int, string,string, string>> oh = OnBuyThemeSuccess;
            if (oh != null)
            {
                oh(this, new GenericEventArgs4<int, string,string, string>(themeIndex, themeUrl, themeCost, themeHash));
            }
        }

        protected void fireBuyThemeErrorEvent(string error)
        {
            EventHandler<GenericEventArgs1<string>> oh = OnBuyThemeError;
            if (oh != null)
            {
                oh(this, new GenericEventArgs1<string>(error));
            }
        }
    }

    /// <summary>
    /// Long-lived listener for dealer-tip broadcasts. Unlike the winner listener it checks only
    /// that the stanza is an iq carrying the tip query, without checking the iq type.
    /// </summary>
    public class TipDealerListenerTask : XmppTask
    {
        public TipDealerListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }

        /// <summary>
        /// Raised synchronously from HandleStanza, once per matched iq, before ProcessStart sends
        /// the acknowledgment.
        /// </summary>
        public event EventHandler<GenericEventArgs1<GameDealerInfo>> OnTipDealerReceived;

        protected static readonly string NS_MELVIZO_TIP_DEALER = "game:iq:broadcast:tip";
        protected static readonly QName NS_MELVIZO_TIP_DEALER_QUERY = new QName(true, NS_MELVIZO_TIP_DEALER, "query");
        protected static readonly QName QN_MELVIZO_TIP_DEALER_TIP = new QName(true, NS_MELVIZO_TIP_DEALER, "tip");
        protected static readonly QName QN_MELVIZO_TIP_DEALER_PLAYER_ID = new QName(true, NS_MELVIZO_TIP_DEALER, "playerid");
        protected static readonly QName QN_MELVIZO_TIP_DEALER_PLAYER_NAME = new QName(true, NS_MELVIZO_TIP_DEALER, "name");

        /// <summary>
        /// Same loop as the winner listener: acknowledge one queued stanza per run, stay in
        /// STATE_START, and block when the queue is empty.
        /// </summary>
        protected override Task.TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }
            SendResponseToServer(stanza);
            return Task.TaskState.STATE_START;

        }

        /// <summary>
        /// Sends a result iq for the received stanza. The send status is ignored.
        /// </summary>
        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement resp = MakeIqResult(stanza);
            SendStanza(resp);
        }

        /// <summary>
        /// A null stanza is refused here. Anything else must be an iq that contains the tip query,
        /// or it is left for other handlers.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza == null)
            {
                return false;
            }
            XmlElement query = stanza.FirstNamed(NS_MELVIZO_TIP_DEALER_QUERY);
            if (!(stanza.Name().Equals(XmppConstants.QN_IQ)) || query == null)
                return false;
            QueueStanza(stanza);
            // As in the winner listener, the table id is the sender's JID with its resource part
            // removed.
            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            string tableId = from.BareJid.Str();
            if (query != null)
            {
                GameDealerInfo gds = new GameDealerInfo();
                gds.m_tableId = tableId;

                // The tip value, player id and name are copied as raw text. Any missing element
                // leaves the matching field at its default, and the event still fires.
                XmlElement tip = query.FirstNamed(QN_MELVIZO_TIP_DEALER_TIP);
                if (tip != null)
                {
                    gds.m_tipValue = tip.BodyText();
                }

                XmlElement tipPlayerId = query.FirstNamed(QN_MELVIZO_TIP_DEALER_PLAYER_ID);
                if (tipPlayerId != null)
                {
                    gds.m_playerid = tipPlayerId.BodyText();
                }

                XmlElement tipPlayerName = query.FirstNamed(QN_MELVIZO_TIP_DEALER_PLAYER_NAME);
                if (tipPlayerName != null)
                {
                    gds.m_playerName = tipPlayerName.BodyText();
                }

                FireTipDealerReceived(gds);
            }
            return true;
        }

        protected virtual void FireTipDealerReceived(GameDealerInfo gds)
        {
            EventHandler<GenericEventArgs1<GameDealerInfo>> oh = OnTipDealerReceived;
            if (oh != null)
            {
                oh(this, new GenericEventArgs1<GameDealerInfo>(gds));
            }
        }
    }

    /// <summary>
    /// One-shot request that tips the dealer at a table. It matches at HL_SINGLE level and times
    /// out after 30 seconds.
    /// </summary>
    public class TipDealerTask : XmppTask
    {
        public TipDealerTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }

        public event EventHandler<GenericEventArgs1<GameDealerInfo>> OnTipDealerSuccess;
        public event EventHandler<GenericEventArgs1<GameDealerInfo>> OnTipDealerError;

        /// <summary>
        /// Clears both events after base teardown, so the task stops referencing its subscribers.
        /// </summary>
        override public void Destructor()
        {
            base.Destructor();
            OnTipDealerSuccess = null;
            OnTipDealerError = null;
        }

        /// <summary>
        /// Sets up the names and the per-type id counter used by NextId.
        /// </summary>
        static TipDealerTask()
        {
            NS_MELVIZO_TIP_DEALER = "game:iq:tipdealer";
            QN_MELVIZO_TIP_DEALER_QUERY = new QName(true, NS_MELVIZO_TIP_DEALER, "query");
            QN_MELVIZO_TIP_DEALER_ERROR = new QName(true, NS_MELVIZO_TIP_DEALER, "error");
            QN_MELVIZO_TIP_DEALER_TIP = new QName(true, NS_MELVIZO_TIP_DEALER, "tip");
            next_id = 0;
            next_id = 0;
        }

        protected static readonly string NS_MELVIZO_TIP_DEALER;
        protected static readonly QName QN_MELVIZO_TIP_DEALER_QUERY;
        protected static readonly QName QN_MELVIZO_TIP_DEALER_ERROR;
        protected static readonly QName QN_MELVIZO_TIP_DEALER_TIP;
        protected static int next_id;
        private string id_;
        private XmlElement stanza_;
        /// <summary>
        /// The requested amount and table are kept because the timeout and reply handlers report
        /// them back, and the server's reply is never read for these values.
        /// </summary>
        private string tipAmount_;
        private string tableID_;

        /// <summary>
        /// On timeout, reports an error carrying the requested table and amount, then lets the base
        /// class finish the state change.
        /// </summary>
        protected override Task.TaskState OnTimeout()
        {
            string error = "Task timeout!!";
            GameDealerInfo result = new GameDealerInfo();
            result.m_tableId = tableID_;
            result.m_error = error;
            result.m_tipValue = tipAmount_;
            FireTipDealerError(result);
            return base.OnTimeout();
        }

        /// <summary>
        /// Builds an iq set to the table whose query holds one tip element with the amount text.
        /// Apart from requiring STATE_INIT it does no checks, so a null table or amount is passed
        /// straight on. The stanza is sent later by ProcessStart.
        /// </summary>
        public  XmppReturnStatus TipDealer(string tableId, string tipAmount)
        {
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            tipAmount_ = tipAmount;
            tableID_ = tableId;
            id_ = NextId();
            XmlElement stanza = MakeIq(XmppConstants.STR_SET, new Jid(tableId), id_);
            XmlElement query = new XmlElement(QN_MELVIZO_TIP_DEALER_QUERY, true);
            XmlElement tip = new XmlElement(QN_MELVIZO_TIP_DEALER_TIP, true);
            tip.SetBodyText(tipAmount);
            query.AddElement(tip);

            stanza.AddElement(query);
            stanza_ = stanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Prefix plus the post-incremented counter: "TipDealerTask0" first, then "TipDealerTask1".
        /// </summary>
        protected virtual string NextId()
        {
            return "TipDealerTask" + (next_id++);
        }

        /// <summary>
        /// A nonzero send status ends in STATE_ERROR; otherwise the task waits in STATE_RESPONSE
        /// for the matching reply.
        /// </summary>
        protected override Task.TaskState ProcessStart()
        {
            if (SendStanza(stanza_) != 0)
            {
                return Task.TaskState.STATE_ERROR;
            }
            return Task.TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// Completes once the reply is queued; HandleStanza has already raised the event.
        /// </summary>
        protected override Task.TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }
            return Task.TaskState.STATE_DONE;
        }

        /// <summary>
        /// Matches only the reply carrying this task's id, from any sender. It queues the reply for
        /// ProcessResponse and parses it at once.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            Jid jid = XmppConstants.JID_EMPTY;
            if (!MatchResponseIqFromArbitrary(stanza, jid, id_))
            {
                return false;
            }
            QueueStanza(stanza);

            ParseResponse(stanza);
            return true;
        }

        /// <summary>
        /// A non-result reply fires the error event with the reply sender's bare JID and the
        /// requested amount. None of the server's error content is read. A result reply fires
        /// success only if it contains the tip query; a result without one fires no event, although
        /// the task still completes.
        /// </summary>
        protected void ParseResponse(XmlElement stanza)
        {
            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            string tableId = from.BareJid.Str();
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                string err = string.Empty;
                GameDealerInfo result = new GameDealerInfo();
                result.m_tableId = tableId;
                result.m_error = err;
                result.m_tipValue = tipAmount_;
                FireTipDealerError(result);
                return;
            }
            else
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_TIP_DEALER_QUERY);
                if (query != null)
                {
                    GameDealerInfo result = new GameDealerInfo();
                    result.m_tableId = tableId;
                    result.m_tipValue = tipAmount_;
                    FireTipDealerSuccess(result);
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Shared by the timeout path and the non-result reply path, so subscribers get a
        /// GameDealerInfo in both cases.
        /// </summary>
        protected virtual void FireTipDealerError(GameDealerInfo gds)
        {
            EventHandler<GenericEventArgs1<GameDealerInfo>> oh = OnTipDealerError;
            if (oh != null)
            {
                oh(this, new GenericEventArgs1<GameDealerInfo>(gds));
            }
        }

        /// <summary>
        /// Called only from ParseResponse for a result reply that contains the query element.
        /// </summary>
        protected virtual void FireTipDealerSuccess(GameDealerInfo gds)
        {
            EventHandler<GenericEventArgs1<GameDealerInfo>> oh = OnTipDealerSuccess;
            if (oh != null)
            {
                oh(this, new GenericEventArgs1<GameDealerInfo>(gds));
            }
        }
    }
}
