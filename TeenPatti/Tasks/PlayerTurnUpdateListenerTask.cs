/*
 * Listens for server-pushed IQ stanzas that announce whose turn it is at a Teen Patti table,
 * acknowledges each one and publishes the parsed turn details as an event. HandleStanza claims
 * matching stanzas, queues them for acknowledgement and parses their child elements into a
 * TeenPattiPlayerTurnStruct that goes to OnPlayerTurnUpdateReceived subscribers. ProcessStart then
 * drains that queue, answering every queued stanza with an IQ result. The queue is the only state
 * the two paths share.
 */
using System;
using TeenPatti.Structs;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Helpers;

namespace TeenPatti.Tasks
{
    public class PlayerTurnUpdateListenerTask : XmppTask
    {
        #region Events

        /// <summary>
        /// Raised once per accepted turn-update stanza, synchronously inside HandleStanza, with the
        /// fully parsed struct.
        /// </summary>
        public event EventHandler<GenericEventArgs1<TeenPattiPlayerTurnStruct>> OnPlayerTurnUpdateReceived;

        #endregion Events

        #region Xmpp Specifics

        /// <summary>
        /// Every QName below lives in this namespace, so the query and its children only match when
        /// they carry it.
        /// </summary>
        protected static readonly string NS_MELVIZO_PLAYER_TURN_UPDATE = "teenpatti:iq:broadcast:turnupdate";
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_QUERY = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "query");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_PLAYER = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "player");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_INDEX = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "playerindex");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_TIMEOUT = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "timeout");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_CHAALMIN = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "chaalmin");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_CHAALMAX = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "chaalmax");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_CHAALINC = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "chaalinc");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_SHOW = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "show");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_PREVIOUS_PLAYER = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "previousplayer");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_SIDE_SHOW = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "sideshow");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_NEED_CHIPS = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "needchips");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_GET_CHIPS = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "getchips");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_BET_SHOW = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "betshow");
        protected static readonly QName QN_MELVIZO_PLAYER_TURN_UPDATE_DEALER_MONEY = new QName(true, NS_MELVIZO_PLAYER_TURN_UPDATE, "dealermoney");

        #endregion

        public PlayerTurnUpdateListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }

        /// <summary>
        /// Each run answers at most one queued stanza. Returning STATE_START makes the task run
        /// again at once to drain any further stanzas, and STATE_BLOCKED parks it until
        /// HandleStanza queues another.
        /// </summary>
        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }
            SendResponseToServer(stanza);
            return TaskState.STATE_START;
        }

        /// <summary>
        /// Builds the IQ result from the incoming stanza so the server sees the broadcast
        /// acknowledged.
        /// </summary>
        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement response = MakeIqResult(stanza);
            SendStanza(response);
        }
        /// <summary>
        /// Returning true claims the stanza so no other handler processes it. Only iq stanzas with
        /// a query child in the turn-update namespace are claimed, and anything else returns false.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement pingStanza = stanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_QUERY);
                if (stanza.Name().Equals(XmppConstants.QN_IQ) && (pingStanza != null))
                {
                    // Queued before parsing so the acknowledgement is pending even if a later
                    // Convert call throws.
                    QueueStanza(stanza);
                    Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));

                    TeenPattiPlayerTurnStruct strt = new TeenPattiPlayerTurnStruct();
                    // Starts at NO_CHIPS so a turn without needchips or getchips reports that
                    // state.
                    strt.m_chipsState = ChipsState.NO_CHIPS;

                    if (pingStanza != null)
                    {
                        // The sending table is identified by its bare JID, so a resource on the
                        // sender address does not change the table id.
                        strt.m_tableId = from.BareJid.Str();
                        XmlElement playerE = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_PLAYER);
                        if (playerE != null)
                        {
                            strt.m_player = playerE.BodyText();
                        }
                        XmlElement indexE = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_INDEX);
                        if (indexE != null)
                        {
                            strt.m_index = indexE.BodyText();
                        }
                        XmlElement timeoutE = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_TIMEOUT);
                        if (timeoutE != null)
                        {
                            // An empty timeout element is skipped and leaves both times at their
                            // defaults. Example: a current time of 1000 and timeout "30" give an
                            // end time of 1030, in whatever unit TimeParser.getCurrentTime
                            // returns.
                            if (timeoutE.BodyText().Length > 0)
                            {
                                String timeoutStr = timeoutE.BodyText();
                                strt.m_timeoutStartTime = TimeParser.getCurrentTime();
                                strt.m_timeoutEndTime = strt.m_timeoutStartTime + System.Convert.ToInt64(timeoutStr);
                            }
                        }
                        XmlElement chaalminE = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_CHAALMIN);
                        if (chaalminE != null)
                        {
                            // Unlike the timeout, the chaal values are not checked for empty text,
                            // and Convert.ToInt32 throws FormatException on empty or non-numeric
                            // text.
                            strt.m_minChaal = System.Convert.ToInt32(chaalminE.BodyText());
                        }
                        XmlElement chaalmaxE = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_CHAALMAX);
                        if (chaalmaxE != null)
                        {
                            strt.m_maxChaal = System.Convert.ToInt32(chaalmaxE.BodyText());
                        }
                        XmlElement chaalincE = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_CHAALINC);
                        if (chaalincE != null)
                        {
                            strt.m_incChaal = System.Convert.ToInt32(chaalincE.BodyText());
                        }
                        // The button state is overwritten in the order show, sideshow, betshow, so
                        // the last present element wins. Example: a query with both show and
                        // betshow yields BET_SHOW_BUTTON.
                        strt.m_showSideShowState = ShowSideShowState.NO_BUTTON;
                        XmlElement showE = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_SHOW);
                        if (showE != null)
                        {
                            strt.m_showSideShowState = ShowSideShowState.SHOW_BUTTON;
                        }
                        XmlElement previousPlayerE = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_PREVIOUS_PLAYER);
                        if (previousPlayerE != null)
                        {
                            strt.m_previousPlayer = previousPlayerE.BodyText();
                        }
                        XmlElement sideShowE = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_SIDE_SHOW);
                        if (sideShowE != null)
                        {
                            strt.m_showSideShowState = ShowSideShowState.SIDESHOW_BUTTON;
                        }
                        XmlElement betShowE = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_BET_SHOW);
                        if (betShowE != null)
                        {
                            strt.m_showSideShowState = ShowSideShowState.BET_SHOW_BUTTON;
                        }
                        XmlElement dealerMoneyE = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_DEALER_MONEY);
                        if (dealerMoneyE != null)
                        {
                            // An absent dealermoney element leaves m_dealerMoney at its default.
                            strt.m_dealerMoney = System.Convert.ToInt32(dealerMoneyE.BodyText());
                        }

                        // needchips and getchips share m_chipsState and m_chipsInfo. getchips is
                        // read second, so when both are present GET_CHIPS and its text win.
                        XmlElement tableChips = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_NEED_CHIPS);
                        if (tableChips != null)
                        {
                            strt.m_chipsState = ChipsState.NEED_CHIPS;
                            strt.m_chipsInfo = tableChips.BodyText();
                        }
                        XmlElement playerChips = pingStanza.FirstNamed(QN_MELVIZO_PLAYER_TURN_UPDATE_GET_CHIPS);
                        if (playerChips != null)
                        {
                            strt.m_chipsState = ChipsState.GET_CHIPS;
                            strt.m_chipsInfo = playerChips.BodyText();
                        }

                        FirePlayerTurnUpdateReceived(strt);
                    }
                    // The stanza is claimed once it matches, whatever the parse produced.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Virtual so subclasses can intercept or extend how turn updates are published.
        /// </summary>
        protected virtual void FirePlayerTurnUpdateReceived(TeenPattiPlayerTurnStruct strt)
        {
            // Copying the delegate to a local keeps the null check and the call on the same value,
            // even if a handler unsubscribes in between.
            EventHandler<GenericEventArgs1<TeenPattiPlayerTurnStruct>> t = OnPlayerTurnUpdateReceived;
            if (t != null)
            {
                t(this, new GenericEventArgs1<TeenPattiPlayerTurnStruct>(strt));
            }
        }
    }
}
