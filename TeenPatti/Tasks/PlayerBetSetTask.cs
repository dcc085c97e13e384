/*
 * Sends one bet to a table and reports how the table answered. A caller creates the task, calls
 * setBet while it is still in STATE_INIT to build the iq set, then starts it. ProcessStart sends
 * the stored stanza, and ProcessResponse waits for the reply. HandleStanza picks out the reply by
 * its id and parses it straight away. A reply whose type is not result raises OnPlayerBetSetError;
 * a result that carries the query raises OnPlayerBetSetSuccess along with the raise flag given to
 * setBet.
 */
using System;
using System.Text;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMPP;
using System.Collections.Generic;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class PlayerBetSetTask : XmppTask
    {
        /// <summary>
        /// Both the outgoing query and the reply are read in this namespace, so a reply using
        /// another namespace fires no success event.
        /// </summary>
        protected static readonly string NS_MELVIZO_PLAYERBET_SET =
            "teenpatti:iq:bet";

        protected static readonly QName QN_MELVIZO_PLAYERBET_SET_QUERY =
          new QName(true, NS_MELVIZO_PLAYERBET_SET, "query");

        protected static readonly QName QN_MELVIZO_PLAYERBET_SET_BET =
          new QName(true, NS_MELVIZO_PLAYERBET_SET, "bet");

        protected static readonly QName QN_MELVIZO_PLAYERBET_SET_CARDS =
          new QName(true, NS_MELVIZO_PLAYERBET_SET, "cards");

        protected static readonly QName QN_MELVIZO_PLAYERBET_SET_CARD =
          new QName(true, NS_MELVIZO_PLAYERBET_SET, "card");

        protected static readonly QName QN_MELVIZO_PLAYERBET_SET_BET_ERROR =
          new QName(true, NS_MELVIZO_PLAYERBET_SET, "error");

        /// <summary>
        /// Static, so ids are unique across all instances of this class in the process, not per
        /// task.
        /// </summary>
        protected static int next_id_ = 0;
        private string id_;
        private XmlElement stanza_;
        /// <summary>
        /// The bool is the isRaised value the caller passed to setBet, echoed back unchanged; it is
        /// not read from the reply.
        /// </summary>
        public event EventHandler<GenericEventArgs2<BetInfo, bool>> OnPlayerBetSetSuccess;
        public event EventHandler<GenericEventArgs1<BetInfo>> OnPlayerBetSetError;

        /// <summary>
        /// Held only so the success event can report it; setBet overwrites it.
        /// </summary>
        private bool isRaised_;
        public PlayerBetSetTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
        {
            // A request that gets no matching reply within 30 seconds goes through OnTimeout
            // instead of ProcessResponse.
            set_timeout_seconds(30);
            isRaised_ = false;
        }

        /// <summary>
        /// Events are cleared after base teardown so the Fire methods, which check for null, no
        /// longer reach any subscriber.
        /// </summary>
        public override void Destructor()
        {
            base.Destructor();
            OnPlayerBetSetSuccess = null;
            OnPlayerBetSetError = null;
        }

        /// <summary>
        /// Only builds and stores the stanza; nothing is sent until the task is started. A second
        /// call after the task has left STATE_INIT returns XMPP_RETURN_BADSTATE and leaves the
        /// earlier stanza unchanged.
        /// </summary>
        public XmppReturnStatus setBet(string tableId, string bet, bool isRaised, List<string> cards = null)
        {
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            isRaised_ = isRaised;
            // The id is stored because HandleStanza matches the reply by it; building a second
            // request would replace it.
            id_ = NextId();
            XmlElement iqStanza = MakeIq("set", new Jid(tableId), id_);
            XmlElement query = new XmlElement(QN_MELVIZO_PLAYERBET_SET_QUERY,true);
            XmlElement betElement = new XmlElement(QN_MELVIZO_PLAYERBET_SET_BET);
            XmlElement cardsElement = new XmlElement(QN_MELVIZO_PLAYERBET_SET_CARDS);
            // Null or empty cards still produce an empty cards element, since the element is added
            // to the query either way.
            if (cards != null && cards.Count > 0)
            {
                foreach (var card in cards)
                {
                    XmlElement cardElement = new XmlElement(QN_MELVIZO_PLAYERBET_SET_CARD);
                    cardElement.AddText(card);
                    cardsElement.AddElement(cardElement);
                }
            }
            // The query holds cards first, then bet. Each card string goes in as a separate card
            // element, in list order.
            query.AddElement(cardsElement);
            betElement.AddText(bet);
            query.AddElement(betElement);
            iqStanza.AddElement(query);
            stanza_ = iqStanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Appends the counter's value before the increment, so the first id is PlayerBetSetTask0
        /// and the next is PlayerBetSetTask1.
        /// </summary>
        protected string NextId()
        {
            StringBuilder nextId = new StringBuilder("PlayerBetSetTask");
            nextId.Append(next_id_++);
            return nextId.ToString();
        }

        /// <summary>
        /// Adds nothing to the base timeout handling.
        /// </summary>
        protected override Task.TaskState OnTimeout()
        {
            return base.OnTimeout();
        }

        /// <summary>
        /// Sends the stanza built by setBet; a failed send ends the task in STATE_ERROR without
        /// waiting.
        /// </summary>
        protected override Task.TaskState ProcessStart()
        {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return Task.TaskState.STATE_ERROR;
            }
            return Task.TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// The reply was already parsed and its events fired in HandleStanza; this step only waits
        /// for it to be queued and then ends the task.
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


        public override bool HandleStanza(XmlElement stanza)
        {
            Jid arbitraryJid = XmppConstants.JID_EMPTY;
            // Only a stanza that the base matcher pairs with id_ is claimed. The empty JID is
            // passed instead of a specific table address, and every other stanza is left for other
            // handlers.
            if (!MatchResponseIqFromArbitrary(stanza, arbitraryJid, id_))
            {
                return false;
            }

            // Queued before parsing so ProcessResponse can finish the task; the events themselves
            // fire from ParseResponse within this call.
            QueueStanza(stanza);
            ParseResponse(stanza);

            return true;
        }

        /// <summary>
        /// Any type other than result, such as error, takes the error branch. That branch reports
        /// the table, the echoed bet if present and the text of an error element found directly
        /// under the stanza.
        /// </summary>
        protected void ParseResponse(XmlElement stanza)
        {
            Jid from_jid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                BetInfo betInfo = new BetInfo();
                betInfo.tableId = from_jid.BareJid.Str();
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_PLAYERBET_SET_QUERY);
                if (query != null)
                {
                    XmlElement betElem = query.FirstNamed(QN_MELVIZO_PLAYERBET_SET_BET);
                    if (betElem != null)
                    {
                        betInfo.bet = betElem.BodyText();
                    }
                }
                XmlElement errorElem = stanza.FirstNamed(QN_MELVIZO_PLAYERBET_SET_BET_ERROR);
                if (errorElem != null)
                {
                    betInfo.error = errorElem.BodyText();
                }
                FirePlayerBetSetError(betInfo);
            }      
            else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                // A result without the query element raises neither event, so the caller hears
                // nothing even though the task completes.
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_PLAYERBET_SET_QUERY);
                if (query != null)
                {
                    BetInfo betInfo = new BetInfo();
                    betInfo.tableId = from_jid.BareJid.Str();
                    XmlElement betElem = query.FirstNamed(QN_MELVIZO_PLAYERBET_SET_BET);
                    if (betElem != null)
                    {
                        betInfo.bet = betElem.BodyText();
                    }
                    XmlElement cardsElem = query.FirstNamed(QN_MELVIZO_PLAYERBET_SET_CARDS);
                    if (cardsElem != null)
                    {   
                        XmlElement cardElem = cardsElem.FirstNamed(QN_MELVIZO_PLAYERBET_SET_CARD);
                        while (cardElem != null)
                        {
                            // Cards are kept as text here, unlike the broadcast listener, so
                            // non-numeric values cannot fail.
                            string card = cardElem.BodyText();
                            betInfo.cardlist.Add(card);
                            cardElem = cardElem.NextNamed(QN_MELVIZO_PLAYERBET_SET_CARD);
                        }
                    }
                    FirePlayerBetSetSuccess(betInfo, isRaised_);
                }
            }
        }

        protected virtual void FirePlayerBetSetSuccess(BetInfo betInfo, bool isRaised)
        {
            if (OnPlayerBetSetSuccess != null)
            {
                OnPlayerBetSetSuccess(this,
                        new GenericEventArgs2<BetInfo, bool>(betInfo, isRaised));
            }
        }

        protected virtual void FirePlayerBetSetError(BetInfo betInfo)
        {
            if (OnPlayerBetSetError != null)
            {
                OnPlayerBetSetError(this,
                        new GenericEventArgs1<BetInfo>(betInfo));
            }
        }
    }
}
