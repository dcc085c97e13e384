/*
 * Listens for IQ pushes that carry the player-cards query and collects the card texts, in order,
 * into a SixCardInfo tagged with the sender's bare JID. It raises OnPlayerCardReceived with that
 * info, and ProcessStart then acknowledges the stanza. Parsing happens inside HandleStanza, so the
 * event fires before the IQ result is sent. The task returns to its start state after each
 * acknowledgement so it keeps serving later pushes.
 */
using System;
using System.Linq;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class TeenPattiSixCardsListenerTask : XmppTask
    {
		public event EventHandler<GenericEventArgs1<SixCardInfo>> OnPlayerCardReceived;
		
        public TeenPattiSixCardsListenerTask(Task parent) : base(parent, HandlerLevel.HL_TYPE)
        {
        }

        /// <summary>
        /// Blocks until a claimed stanza is queued, then acknowledges it and loops back to
        /// STATE_START rather than finishing.
        /// </summary>
        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }

            SendResponseToServer(stanza);

            return TaskState.STATE_START;
        }

        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement result = MakeIqResult(stanza);
            SendStanza(result);
        }
        
        protected static readonly string NS_MELVIZO_SIX_CARDS = "teenpatti:iq:player_cards";
        protected static readonly QName QN_MELVIZO_SIX_CARDS_QUERY = new QName(true, NS_MELVIZO_SIX_CARDS, "query");
        protected static readonly QName QN_MELVIZO_SIX_CARDS_CARDS = new QName(true, NS_MELVIZO_SIX_CARDS, "cards");
        protected static readonly QName QN_MELVIZO_SIX_CARDS_CARD = new QName(true, NS_MELVIZO_SIX_CARDS, "card");
		/// <summary>
		/// Claims only iq stanzas that contain the query, and returns false for null or other
		/// stanzas. Cards must be nested as query, then cards, then card. A query without a cards
		/// element still raises the event, with an empty card list.
		/// </summary>
		public override bool HandleStanza(XmlElement stanza)
        {
			if (stanza != null) {
				
				Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
				XmlElement query = stanza.FirstNamed(QN_MELVIZO_SIX_CARDS_QUERY);
				if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
				{
					return false;
				}
				
				QueueStanza(stanza);
				
				if(query!=null)
				{
					SixCardInfo cardInfo = new SixCardInfo();
					// The bare JID drops any resource, so a push from table@host/res is reported
					// for table@host.
					cardInfo.tableId = from.BareJid.Str();
					
					XmlElement cards = query.FirstNamed(QN_MELVIZO_SIX_CARDS_CARDS);
					if(cards!=null)
					{
						XmlElement card = cards.FirstNamed(QN_MELVIZO_SIX_CARDS_CARD);
						while(card!=null)
						{
							string p4 = card.BodyText();
							cardInfo.cardlist.Add(p4);
							// Walks the sibling card elements in order, so the list keeps the
							// server's card order.
							card = card.NextNamed(QN_MELVIZO_SIX_CARDS_CARD);
						}
					}
					
					FirePlayerCardReceived(cardInfo);
				}
				return true;
			}
			return false;
		}
		
        protected virtual void FirePlayerCardReceived(SixCardInfo sixCardInfo)
        {
			EventHandler<GenericEventArgs1<SixCardInfo>> handler = OnPlayerCardReceived;
			if(handler!=null){
				handler(this, new GenericEventArgs1<SixCardInfo>(sixCardInfo));
			}
        }
    }
}
