/*
 * Receives the card-distribution IQ push for a table and republishes it as a DistributeCards
 * object. HandleStanza accepts iqs carrying a cards query. It fills the object with the sender's
 * bare JID as tableId, the cardscount text and every playerid in document order, then raises
 * OnDistributeCardsReceived at once. ProcessStart separately drains the queued stanzas and answers
 * each with an IQ result.
 */
using System;
using System.Linq;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class TeenPattiDistributeCardsListenerTask : XmppTask
    {
        public TeenPattiDistributeCardsListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }
        
        protected static readonly string NS_MELVIZO_DISTRIBUTE_CARDS = "teenpatti:iq:broadcast:cards";
        
        
        protected static readonly QName QN_MELVIZO_DISTRIBUTE_CARDS_QUERY = new QName(true,NS_MELVIZO_DISTRIBUTE_CARDS, "query");
        protected static readonly QName QN_MELVIZO_DISTRIBUTE_CARDS_COUNT = new QName(true, NS_MELVIZO_DISTRIBUTE_CARDS, "cardscount");
        protected static readonly QName QN_MELVIZO_DISTRIBUTE_CARDS_PLAYERID = new QName(true, NS_MELVIZO_DISTRIBUTE_CARDS, "playerid");
        
        /// <summary>
        /// Carries one argument, the filled DistributeCards. Subscribers receive the same instance
        /// that HandleStanza built.
        /// </summary>
        public event EventHandler<GenericEventArgs1<DistributeCards>> OnDistributeCardsReceived;

        /// <summary>
        /// Acknowledges one queued distribution per run, and blocks until QueueStanza supplies
        /// another.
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
        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement response = MakeIqResult(stanza);
            SendStanza(response);
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement distributeCards = stanza.FirstNamed(QN_MELVIZO_DISTRIBUTE_CARDS_QUERY); 
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || distributeCards == null)
                {
                    return false;
                }
                // Created only after the filter passes, so declined stanzas allocate nothing.
                DistributeCards DC = new DistributeCards();
                // Queued so ProcessStart sends the acknowledgement after the event has already
                // been raised below.
                QueueStanza(stanza);
                Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                
                DC.tableId = from.BareJid.Str();

                if (distributeCards != null)
                {
                    XmlElement cardsCountEle = distributeCards.FirstNamed(QN_MELVIZO_DISTRIBUTE_CARDS_COUNT);
                    if (cardsCountEle != null)
                    {
                        // The card count is kept as raw text. It stays at the DistributeCards
                        // default when the element is missing.
                        DC.cardsCount = cardsCountEle.BodyText();
                    }

                    XmlElement playerIdEle = distributeCards.FirstNamed(QN_MELVIZO_DISTRIBUTE_CARDS_PLAYERID);
                    
                    // Walks the sibling playerid elements with NextNamed and appends each text to
                    // DC.playerID. For example, two playerid children add two entries in their
                    // order.
                    while(playerIdEle != null )
                    {
                        DC.playerID.Add(playerIdEle.BodyText());
                        playerIdEle = playerIdEle.NextNamed(QN_MELVIZO_DISTRIBUTE_CARDS_PLAYERID);
                    }

                    FireDistributeCardsReceived(DC);
                }

                return true;
            }

            return false;
        }

        protected virtual void FireDistributeCardsReceived(DistributeCards DC)
        {
            // Copied to a local first so a handler removed between the null test and the call
            // cannot cause a NullReferenceException.
            EventHandler<GenericEventArgs1<DistributeCards>> handler = OnDistributeCardsReceived;
            if (handler != null)
            {
                handler(this , new GenericEventArgs1<DistributeCards>(DC));
            }
        }

    }
}
