/*
 * Listens for iq stanzas pushed by the server that carry the hand query. Each one is turned into a
 * HandCardsInfoStruct, announced through OnTeenPattiHandCardsReceived, and then acknowledged.
 * HandleStanza parses the stanza and fires the event as soon as it arrives, and also queues it.
 * ProcessStart later drains the queue, sending an iq result for each stanza, and keeps the task
 * running so it can handle the next deal.
 */
using System;

using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;

using TeenPatti;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
	/// <summary>
	/// This handler task receives response for client request for hand cards 
	/// </summary>
    public class HandCardsReceivedListenerTask : XmppTask
    {        
        protected static readonly string NS_MELVIZO_HANDCARDS = "teenpatti:iq:hand";        
        protected static readonly QName QN_MELVIZO_HANDCARDS_QUERY = new QName(true, NS_MELVIZO_HANDCARDS, "query");
        protected static readonly QName QN_MELVIZO_HANDCARDS_WILDCARD = new QName(true, NS_MELVIZO_HANDCARDS, "wildcard");
        protected static readonly QName QN_MELVIZO_HANDCARDS_FLOORCARD = new QName(true, NS_MELVIZO_HANDCARDS, "floorcard");
        protected static readonly QName QN_MELVIZO_HANDCARDS_CARD = new QName(true, NS_MELVIZO_HANDCARDS, "card");
		
		public event EventHandler<GenericEventArgs1<HandCardsInfoStruct>> OnTeenPattiHandCardsReceived;

        /// <summary>
        /// No timeout is set here, unlike the request tasks, because this task waits for stanzas
        /// that the server sends on its own.
        /// </summary>
        public HandCardsReceivedListenerTask(Task parent) : base(parent, HandlerLevel.HL_TYPE)
        {
        }

        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null) 
            {
                return TaskState.STATE_BLOCKED;
            }
            SendResponseToServer(stanza);
            // Returning STATE_START instead of done runs ProcessStart again, so every queued
            // stanza gets an acknowledgment before the task blocks for the next one.
            return TaskState.STATE_START;
        }
        protected void SendResponseToServer(XmlElement stanza) 
        {
            XmlElement result = MakeIqResult(stanza);
            // The reply carries the pushed stanza's id so the server can match the acknowledgment
            // to its own message.
            result.SetAttr(XmppConstants.QN_ID, stanza.Attr(XmppConstants.QN_ID));
                        
            SendStanza(result);           
        }
        public override bool HandleStanza(XmlElement stanza) 
        {            
            if (stanza != null)
            {                
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_HANDCARDS_QUERY);
            
                // Only iq stanzas with a query child in the hand namespace are claimed; anything
                // else returns false so other handlers can take it.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                {
                    return false;
                }
                QueueStanza(stanza);
                String roomId;
                Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                if (query != null) 
                {    			
                    // The table id is the sender's bare JID, so a sender of table@host/resource
                    // becomes table@host.
                    roomId = from.BareJid.Str();	                
                    HandCardsInfoStruct item = new HandCardsInfoStruct();
                    item.m_tableId = roomId;
                    XmlElement wildCardEle = query.FirstNamed(QN_MELVIZO_HANDCARDS_WILDCARD);
                    // The wildcard and floor card stay unset when their elements are absent.
                    if (wildCardEle != null)
                    {
                        item.m_wildcard = wildCardEle.BodyText();
                    }
                    XmlElement floorCardEle = query.FirstNamed(QN_MELVIZO_HANDCARDS_FLOORCARD);
		            if (floorCardEle != null)
                    {
                       item.m_floorcard = floorCardEle.BodyText();
                    }                   
                    XmlElement cardEle = query.FirstNamed(QN_MELVIZO_HANDCARDS_CARD);
	                // Each card child is added in document order; three card elements give three
	                // entries in m_cards.
	                while (cardEle != null) 
                    {
                        string card = cardEle.BodyText();                       
                        item.m_cards.Add(card);
                        cardEle = cardEle.NextNamed(QN_MELVIZO_HANDCARDS_CARD);
	                }                   
                    // The event fires here, before ProcessStart sends the acknowledgment, so
                    // listeners see the cards first.
                    FireTeenPattiHandCardsReceived(item);
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        private void FireTeenPattiHandCardsReceived(HandCardsInfoStruct item) 
        {
			EventHandler<GenericEventArgs1<HandCardsInfoStruct>> temporaryWaiter = OnTeenPattiHandCardsReceived;
			if (temporaryWaiter != null)
			{				
				temporaryWaiter(this, new GenericEventArgs1<HandCardsInfoStruct>(item));
			}
        }
    }
}
