/*
 * Listens for turn broadcasts that the server sends to a table as iq stanzas in the
 * teenpatti:iq:broadcast:turn namespace. For each broadcast it parses the query into a
 * TeenPattiPlayerTurnStruct and raises OnPlayerTurnReceived. HandleStanza does the parsing and
 * queues the stanza. ProcessStart later takes each queued stanza and sends an iq result back for
 * it. So subscribers see the turn before the server gets its acknowledgement, and the task keeps
 * running for as long as turns keep arriving.
 */
using System;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMLLite;
using TeenPatti.Structs;
using TeenPatti.Helpers;

namespace TeenPatti.Tasks
{
    public class PlayerTurnListenerTask : XmppTask
    {
        #region Constructor(s)
        /// <summary>
        /// HL_TYPE registers it for a kind of stanza rather than a single reply id, so one instance
        /// receives every turn broadcast.
        /// </summary>
        public PlayerTurnListenerTask(Task parent) :
            base (parent, HandlerLevel.HL_TYPE) { }
        #endregion

        #region Common Namespaces.
        protected static readonly string NS_MELVIZO_PLAYERTURN = "teenpatti:iq:broadcast:turn";
        #endregion

        #region Common QNames
        protected static readonly QName QN_MELVIZO_PLAYERTURN_QUERY = new QName(true, NS_MELVIZO_PLAYERTURN, "query");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_PLAYER = new QName(true, NS_MELVIZO_PLAYERTURN, "player");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_INDEX = new QName(true, NS_MELVIZO_PLAYERTURN, "playerindex");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_TIMEOUT     = new QName(true, NS_MELVIZO_PLAYERTURN, "timeout");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_MOVECOUNT   = new QName(true, NS_MELVIZO_PLAYERTURN, "movecount");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_CHAALMIN    = new QName(true, NS_MELVIZO_PLAYERTURN, "chaalmin");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_CHAALMAX    = new QName(true, NS_MELVIZO_PLAYERTURN, "chaalmax");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_CHAALINC    = new QName(true, NS_MELVIZO_PLAYERTURN, "chaalinc");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_SHOW        = new QName(true, NS_MELVIZO_PLAYERTURN, "show");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_PREVIOUS_PLAYER = new QName(true, NS_MELVIZO_PLAYERTURN, "previousplayer");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_SIDE_SHOW   = new QName(true, NS_MELVIZO_PLAYERTURN, "sideshow");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_NEED_CHIPS  = new QName(true, NS_MELVIZO_PLAYERTURN, "needchips");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_GET_CHIPS  = new QName(true, NS_MELVIZO_PLAYERTURN, "getchips");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_MSG         = new QName(true, NS_MELVIZO_PLAYERTURN, "message");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_MSGSTR      = new QName(true, NS_MELVIZO_PLAYERTURN, "messagestr");

        protected static readonly QName QN_MELVIZO_PLAYER_TURN_SHOW_NOT_YOUR_TURN_MESSAGE = new QName(true, NS_MELVIZO_PLAYERTURN, "show_not_your_turn_message");
        protected static readonly QName QN_MELVIZO_PLAYERTURN_DEFAULT_MSG = new QName(true, NS_MELVIZO_PLAYERTURN, "default");
        // [START] added to support forced bet/show
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_FORCED_BET_SHOW = new QName(true, NS_MELVIZO_PLAYERTURN, "betshow");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_DEALER_MONEY = new QName(true, NS_MELVIZO_PLAYERTURN, "dealermoney");
        // [END] added to support forced bet/show

        //Added for diamond
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_DIAMOND_DIAMONDS = new QName(true, NS_MELVIZO_PLAYERTURN, "diamonds");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_DIAMOND_VALUE = new QName(true, NS_MELVIZO_PLAYERTURN, "value");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_DIAMOND_STEP_VALUE = new QName(true, NS_MELVIZO_PLAYERTURN, "step_value");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_DIAMOND_MAX_VALUE = new QName(true, NS_MELVIZO_PLAYERTURN, "max_value");
        //END
        #endregion

        #region Events
        public event EventHandler<GenericEventArgs1<TeenPattiPlayerTurnStruct>> OnPlayerTurnReceived;
        #endregion

        #region PlayerTurnListenerTask Action Handler Methods
        /// <summary>
        /// Acknowledges one queued broadcast per pass and returns to the start state to check for
        /// the next; when the queue is empty it blocks. No path here ends the task.
        /// </summary>
        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            
            if (stanza == null) {
                return TaskState.STATE_BLOCKED;
            }
            // Respond back to the server.
            SendResponseToServer(stanza);
            
            return TaskState.STATE_START;
        }

        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement response = MakeIqResult(stanza);
            SendStanza(response);
        }

        /// <summary>
        /// Accepts only iq stanzas that carry a query in the turn namespace; anything else,
        /// including null, returns false and is left for other handlers. For a broadcast it claims,
        /// it always returns true, even when optional children are missing.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            // Check to see if the stanza is something from the
            // server with the specified XML namespace.
            if (stanza != null)
            {
                XmlElement query = stanza.FirstNamed (QN_MELVIZO_PLAYERTURN_QUERY);
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                {
                    return false;
                }
                QueueStanza(stanza);

                Jid fromJid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                TeenPattiPlayerTurnStruct strt = new TeenPattiPlayerTurnStruct();
                // No chips is the default; needchips or getchips below may override it.
                strt.m_chipsState = ChipsState.NO_CHIPS;

                if (query != null) {
                    // The table id is the bare jid of the sender.
                    strt.m_tableId = fromJid.BareJid.Str();
                    XmlElement player = query.FirstNamed (QN_MELVIZO_PLAYERTURN_PLAYER);
                    if (player != null) {
                        strt.m_player = player.BodyText();
                    }
                    XmlElement playerIndex  = query.FirstNamed (QN_MELVIZO_PLAYERTURN_INDEX);
                    if (playerIndex != null) {
                        strt.m_index = playerIndex.BodyText();
                    }

                    XmlElement timeout      = query.FirstNamed (QN_MELVIZO_PLAYERTURN_TIMEOUT);
                    // An empty timeout leaves both times unset. Otherwise the end time is the
                    // current TimeParser time plus the number given: for example, a start of 1000
                    // and the text "15" give an end of 1015, in whatever unit getCurrentTime
                    // returns.
                    if (timeout != null
                           && timeout.BodyText().Length  != 0) {
                        string timeoutString = timeout.BodyText();
                        strt.m_timeoutStartTime=TimeParser.getCurrentTime();
                        strt.m_timeoutEndTime=strt.m_timeoutStartTime + Convert.ToInt64(timeoutString);
                    }
                    XmlElement movecount    = query.FirstNamed (QN_MELVIZO_PLAYERTURN_MOVECOUNT);
                    if (movecount != null) {
                        strt.m_movecount = movecount.BodyText();
                    }

                    // The chaal values, dealer money and diamond values must be integer text,
                    // since Convert.ToInt32 throws on anything else and the exception leaves
                    // HandleStanza before the event is raised.
                    XmlElement chaalmin     = query.FirstNamed (QN_MELVIZO_PLAYERTURN_CHAALMIN);
                    if (chaalmin != null) {
                        strt.m_minChaal = Convert.ToInt32(chaalmin.BodyText());
                    }
                    XmlElement chaalmax     = query.FirstNamed (QN_MELVIZO_PLAYERTURN_CHAALMAX);
                    if (chaalmax != null) {
                        strt.m_maxChaal = Convert.ToInt32(chaalmax.BodyText());
                    }
                    XmlElement chaalinc     = query.FirstNamed (QN_MELVIZO_PLAYERTURN_CHAALINC);
                    if (chaalinc != null) {
                        strt.m_incChaal = Convert.ToInt32(chaalinc.BodyText());
                    }


                    // The diamond values are read from children of the diamonds element, not of
                    // the query, and the diamonds element's own text is also kept.
                    XmlElement diamonds  = query.FirstNamed(QN_MELVIZO_PLAYER_TURN_DIAMOND_DIAMONDS);
                    if (diamonds != null)
                    {
                        strt.diamonds = diamonds.BodyText();
                        XmlElement value = diamonds.FirstNamed(QN_MELVIZO_PLAYER_TURN_DIAMOND_VALUE);
                        if (value != null)
                        {
                            strt.value = Convert.ToInt32(value.BodyText());
                        }

                        XmlElement step_value = diamonds.FirstNamed(QN_MELVIZO_PLAYER_TURN_DIAMOND_STEP_VALUE);
                        if (step_value != null)
                        {
                            strt.step_value = Convert.ToInt32(step_value.BodyText());
                        }
                        XmlElement max_value = diamonds.FirstNamed(QN_MELVIZO_PLAYER_TURN_DIAMOND_MAX_VALUE);
                        if (max_value != null)
                        {
                            strt.max_value = Convert.ToInt32(max_value.BodyText());
                        }
                    }

                    // The button checks run in order, and each later match overwrites the earlier
                    // one. With both show and sideshow present the result is SIDESHOW_BUTTON, and
                    // betshow overrides both.
                    strt.m_showSideShowState=ShowSideShowState.NO_BUTTON;
                    if (query.FirstNamed (QN_MELVIZO_PLAYERTURN_SHOW) != null) {
                        strt.m_showSideShowState = ShowSideShowState.SHOW_BUTTON;
                    }
                    
                    XmlElement previousPlayer = query.FirstNamed (QN_MELVIZO_PLAYER_TURN_PREVIOUS_PLAYER);

                    if (previousPlayer != null) {
                        strt.m_previousPlayer = previousPlayer.BodyText();
                    }

                    if (query.FirstNamed (QN_MELVIZO_PLAYERTURN_SIDE_SHOW) != null) {
                        strt.m_showSideShowState = ShowSideShowState.SIDESHOW_BUTTON;
                    }
                    if (query.FirstNamed (QN_MELVIZO_PLAYER_TURN_FORCED_BET_SHOW) != null) {
                        strt.m_showSideShowState = ShowSideShowState.BET_SHOW_BUTTON;
                    }
                    XmlElement dealerMoney = query.FirstNamed (QN_MELVIZO_PLAYER_TURN_DEALER_MONEY);
                    if (dealerMoney != null) {
                        strt.m_dealerMoney = Convert.ToInt32(dealerMoney.BodyText());
                    }
                    XmlElement chipsElement = query.FirstNamed (QN_MELVIZO_PLAYERTURN_NEED_CHIPS);
                    if (chipsElement != null) {
                        strt.m_chipsState = ChipsState.NEED_CHIPS;
                        strt.m_chipsInfo = chipsElement.BodyText();
                    }
                    // Checked after needchips, so when both are present GET_CHIPS wins and its
                    // text replaces the chips info.
                    XmlElement getClipsElement = query.FirstNamed (QN_MELVIZO_PLAYERTURN_GET_CHIPS);
                    if (getClipsElement != null) {
                        strt.m_chipsState = ChipsState.GET_CHIPS;
                        strt.m_chipsInfo = getClipsElement.BodyText();
                    }
                    XmlElement message = query.FirstNamed (QN_MELVIZO_PLAYERTURN_MSG);
                    if(message != null)
                    {
                        // The footer text and default flag are read only when
                        // show_not_your_turn_message is present; otherwise both keep their struct
                        // defaults.
                        XmlElement notYourTurnMessage = message.FirstNamed (QN_MELVIZO_PLAYER_TURN_SHOW_NOT_YOUR_TURN_MESSAGE);
                        if(notYourTurnMessage != null)
                        {
                            XmlElement footerMsg = message.FirstNamed (QN_MELVIZO_PLAYERTURN_MSGSTR);
                            XmlElement defaultMsg = message.FirstNamed (QN_MELVIZO_PLAYERTURN_DEFAULT_MSG);
                            if(footerMsg != null) strt.footerMsg = footerMsg.BodyText();
                            // True whenever a default child is present, whether or not messagestr
                            // was given.
                            strt.isMsgDefault = !(defaultMsg == null);
                        }
                    }
                    // Raised before ProcessStart sends the acknowledgement for this stanza.
                    FirePlayerTurnReceived(strt);
                }
                return true;
            }
            return false;
        }
        #endregion

        #region PlayerTurnListenerTask Processing Completion Methods
        protected virtual void FirePlayerTurnReceived(TeenPattiPlayerTurnStruct strt)
        {
            // Copies the delegate to a local before the null check, so an unsubscribe in between
            // cannot cause a null call.
            EventHandler<GenericEventArgs1<TeenPattiPlayerTurnStruct>> handler =
                OnPlayerTurnReceived;

            if (handler != null) {
                handler(this, new GenericEventArgs1<TeenPattiPlayerTurnStruct>(strt));
            }
        }
        #endregion
    }
}
