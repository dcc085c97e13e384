/*
 * Listens for bet broadcasts that a table sends as iq stanzas carrying a query in the
 * teenpatti:iq:broadcast:bet namespace. HandleStanza claims each such stanza and queues it. It
 * then copies the player, bet, last action, dealer money and card values from the query into a
 * TeenPattiBetInfoStruct and raises OnPlayerBetReceived from inside the same call. Separately,
 * ProcessStart takes the queued stanzas one by one and answers each sender with an iq result.
 */
using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;


namespace TeenPatti.Tasks
{
    /// <summary>
    /// Long-lived listener: ProcessStart never reaches a done state, so the task keeps serving
    /// broadcasts for as long as it runs.
    /// </summary>
    public class PlayerBetReceivedListenerTask : XmppTask
    {
        /// <summary>
        /// HL_TYPE registers the task to be offered stanzas by type rather than as the reply to one
        /// request, which is what lets unsolicited broadcasts reach HandleStanza.
        /// </summary>
        public PlayerBetReceivedListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {

        }

        /// <summary>
        /// Every element name below is built in this namespace, so a child in any other namespace
        /// is not found by FirstNamed and leaves its field unset.
        /// </summary>
        protected static readonly string NS_MELVIZO_PLAYERBET_RECEIVED =
          "teenpatti:iq:broadcast:bet";

        protected static readonly QName QN_MELVIZO_PLAYERBET_RECEIVED_QUERY =
          new QName(true, NS_MELVIZO_PLAYERBET_RECEIVED, "query");

        protected static readonly QName QN_MELVIZO_PLAYERBET_RECEIVED_PLAYER =
          new QName(true, NS_MELVIZO_PLAYERBET_RECEIVED, "player");

        protected static readonly QName QN_MELVIZO_PLAYERBET_RECEIVED_BET =
          new QName(true, NS_MELVIZO_PLAYERBET_RECEIVED, "bet");

        protected static readonly QName QN_MELVIZO_PLAYERBET_RECEIVED_LAST_ACTION =
          new QName(true, NS_MELVIZO_PLAYERBET_RECEIVED, "lastaction");

        protected static readonly QName QN_MELVIZO_PLAYERBET_RECEIVED_DEALER_MONEY =
          new QName(true, NS_MELVIZO_PLAYERBET_RECEIVED, "dealermoney");

        protected static readonly QName QN_MELVIZO_PLAYERBET_RECEIVED_CARDS =
          new QName(true, NS_MELVIZO_PLAYERBET_RECEIVED, "cards");

        protected static readonly QName QN_MELVIZO_PLAYERBET_RECEIVED_CARD =
          new QName(true, NS_MELVIZO_PLAYERBET_RECEIVED, "card");

        /// <summary>
        /// Raised synchronously from HandleStanza with the parsed bet; subscribers run before
        /// HandleStanza returns true.
        /// </summary>
        public event EventHandler<GenericEventArgs1<TeenPattiBetInfoStruct>> OnPlayerBetReceived;

        /// <summary>
        /// The result is built from the incoming stanza, so it goes back to that stanza's sender.
        /// </summary>
        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement resultStanza = MakeIqResult(stanza);
            SendStanza(resultStanza);
        }

        /// <summary>
        /// With nothing queued the task blocks until QueueStanza wakes it. After replying it
        /// returns STATE_START rather than done, so the next run takes the next queued broadcast.
        /// For example, two broadcasts queued back to back get two replies over two passes.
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
        /// Returning false leaves the stanza for other handlers; returning true claims it.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_PLAYERBET_RECEIVED_QUERY);
                // Both checks must pass: a non-iq stanza, or an iq without the bet-broadcast
                // query, is not claimed.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                {
                    return false;
                }
                // Queued before parsing, so the reply still goes out through ProcessStart even if
                // parsing below throws.
                QueueStanza(stanza);

                // The table is identified by the sender's bare JID, which drops any resource part
                // of the from address.
                Jid from_jid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                string from_id = from_jid.BareJid.Str();

                TeenPattiBetInfoStruct betInfo = new TeenPattiBetInfoStruct();

                // No element here sets the event type, so every struct raised by this listener
                // carries NO_EVENT.
                betInfo.m_eventType = EVENT_TYPE.NO_EVENT;

                if (query != null)
                {
                    betInfo.m_tableId = from_id;
                    XmlElement playerElement = query.FirstNamed(QN_MELVIZO_PLAYERBET_RECEIVED_PLAYER);
                    if (playerElement != null)
                    {
                        betInfo.m_playerJid = playerElement.BodyText();
                    }
                    XmlElement betElem = query.FirstNamed(QN_MELVIZO_PLAYERBET_RECEIVED_BET);
                    if (betElem != null)
                    {
                        betInfo.m_playedBet = betElem.BodyText();
                    }
                    XmlElement lastActionElem = query.FirstNamed(QN_MELVIZO_PLAYERBET_RECEIVED_LAST_ACTION);
                    if (lastActionElem != null)
                    {
                        betInfo.m_lastAction = lastActionElem.BodyText();
                    }

                    XmlElement dealerMoneyElem = query.FirstNamed(QN_MELVIZO_PLAYERBET_RECEIVED_DEALER_MONEY);
                    if (dealerMoneyElem != null)
                    {
                        // Dealer money must be decimal integer text; a non-numeric body makes
                        // Convert.ToInt32 throw out of HandleStanza before the event fires.
                        betInfo.m_dealerMoney = Convert.ToInt32(dealerMoneyElem.BodyText());
                    }

                    XmlElement cardsElem = query.FirstNamed(QN_MELVIZO_PLAYERBET_RECEIVED_CARDS);
                    if (cardsElem != null)
                    {
                        // Walks every card child in document order, converting each body to an
                        // int. An empty cards element adds nothing, and a non-numeric card throws
                        // as with dealer money.
                        XmlElement cardElem = cardsElem.FirstNamed(QN_MELVIZO_PLAYERBET_RECEIVED_CARD);
                        while (cardElem != null)
                        {
                            int card = Convert.ToInt32(cardElem.BodyText());
                            betInfo.cardData.Add(card);
                            cardElem = cardElem.NextNamed(QN_MELVIZO_PLAYERBET_RECEIVED_CARD);
                        }
                    }
                    // Fields whose elements were absent keep the struct's defaults, so subscribers
                    // must tolerate missing values.
                    FirePlayerBetReceived(betInfo);
                }
                return true;
            }
            return false;
        }

        protected virtual void FirePlayerBetReceived(TeenPattiBetInfoStruct betInfo)
        {
            if (OnPlayerBetReceived != null)
            {
                OnPlayerBetReceived(this,
                        new GenericEventArgs1<TeenPattiBetInfoStruct>(betInfo));
            }
        }
    }
}
