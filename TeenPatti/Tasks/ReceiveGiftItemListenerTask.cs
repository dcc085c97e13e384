/*
 * Listens for iq set stanzas carrying a query in the game:iq:recvgift namespace. It reports a
 * received gift through OnRecvGiftItemSuccess with sender id, recipient id, gift index and total
 * cost. HandleStanza queues and parses a match at once, so the event fires before ProcessStart
 * answers it with an iq result.
 */
using System;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace TeenPatti.Tasks {
	public class ReceiveGiftItemListenerTask : XmppTask {
		protected static readonly string NS_HEARTS_RECV_GIFT = "game:iq:recvgift";
		protected static readonly QName QN_HEARTS_RECV_GIFT_QUERY = new QName (true, NS_HEARTS_RECV_GIFT, "query");
		protected static readonly QName QN_HEARTS_RECV_GIFT_FROMID = new QName (true, NS_HEARTS_RECV_GIFT, "from_id");
		protected static readonly QName QN_HEARTS_RECV_GIFT_TOID = new QName (true, NS_HEARTS_RECV_GIFT, "to_id");
		protected static readonly QName QN_HEARTS_RECV_GIFT_INDEX = new QName (true, NS_HEARTS_RECV_GIFT, "index");
		protected static readonly QName QN_HEARTS_RECV_GIFT_PURCHASE_COST = new QName (true, NS_HEARTS_RECV_GIFT, "total_cost");
		
		public ReceiveGiftItemListenerTask (Task parent):base (parent, HandlerLevel.HL_TYPE)
		{
		}
		
		/// <summary>
		/// HandleStanza - Implemented here.
		/// </summary>
		/// <param name="stanza">
		/// A <see cref="XmlElement"/>
		/// </param>
		/// <returns>
		/// A <see cref="System.Boolean"/>
		/// </returns>
		public override bool HandleStanza (XmlElement stanza)
		{
			// MatchRequestIq checks the set type and gift query in one call; anything else returns
			// false for other handlers.
			if (null == stanza || !MatchRequestIq (stanza, XmppConstants.STR_SET, QN_HEARTS_RECV_GIFT_QUERY)) {
				return false;
			}
			
			// Queued first, so the stanza is acknowledged even when parsing fires no event.
			QueueStanza (stanza);
			ParseResponse (stanza);
			return true;
		}
		
		/// <summary>
		/// Sends a result iq.
		/// </summary>
		/// <param name="stanza">
		/// A <see cref="XmlElement"/>
		/// </param>
		protected void sendResponse (XmlElement stanza)
		{
			if (null == stanza) {
				return;
			}
			
			XmlElement iq = MakeIqResult (stanza);
			
			SendStanza (iq);
			
		}
		
		
		protected override TaskState ProcessStart ()
		{
			
			XmlElement currentStanza = NextStanza ();
			if (currentStanza == null) {
				return TaskState.STATE_BLOCKED;
			}
			
			sendResponse (currentStanza);
			
			return TaskState.STATE_START;
		}
		
		/// <summary>
		/// Takes one queued stanza without replying and finishes with STATE_DONE; an empty queue
		/// blocks instead.
		/// </summary>
		protected override TaskState ProcessResponse ()
		{
			XmlElement currentStanza = NextStanza ();
			if (currentStanza == null) {
				return TaskState.STATE_BLOCKED;
			}
			return TaskState.STATE_DONE;
		}


		protected void ParseResponse (XmlElement stanza) {
			if (null == stanza) {
				return;
			}
			
			string temp = stanza.Attr (XmppConstants.QN_TYPE);
			
			if (null == temp || !temp.Equals (XmppConstants.STR_SET)) {
				return;
			}
			
			if (null != temp) {
				// -1 never reaches the event, because firing happens only after a successful
				// conversion.
				int giftIndex = -1;
				string fromId = null;
				string toId = null;
				string buyVal = null;
				XmlElement query = stanza.FirstNamed (QN_HEARTS_RECV_GIFT_QUERY);
				
				if (null == query) {
					return;
				}
				
				// from_id, to_id and total_cost are optional and reach the event as null when
				// absent.
				XmlElement fromIdE = query.FirstNamed (QN_HEARTS_RECV_GIFT_FROMID);
				if (null != fromIdE) {
					fromId = fromIdE.BodyText ();
				}
				
				XmlElement toIdE = query.FirstNamed (QN_HEARTS_RECV_GIFT_TOID);
				if (null != toIdE) {
					toId = toIdE.BodyText ();
				}
				
				
				XmlElement giftCostE = query.FirstNamed (QN_HEARTS_RECV_GIFT_PURCHASE_COST);
				if (null != giftCostE) {
					buyVal = giftCostE.BodyText ();
				}
				
				XmlElement giftIndexE = query.FirstNamed (QN_HEARTS_RECV_GIFT_INDEX);
				if (null != giftIndexE) {
					// "3" fires with giftIndex 3. Text like "abc" throws FormatException, which is
					// swallowed, so no event fires; a FormatException thrown by a subscriber is
					// swallowed too. Overflowing text throws OverflowException, which is not
					// caught.
					try {
						giftIndex = Convert.ToInt32 (giftIndexE.BodyText ());
						fireRecvGiftSuccessEvent (fromId, toId, giftIndex, buyVal);
					} catch (FormatException) {
					}
				}
			}
		}
		protected void fireRecvGiftSuccessEvent (string fromId, string toId, int giftIndex, string buyVal) {
			EventHandler<GenericEventArgs4<string,string, int, string>> handler = OnRecvGiftItemSuccess;
			if (handler != null) {
				handler (this, new GenericEventArgs4<string,string, int, string> (fromId, toId, giftIndex, buyVal));
			}
		}
		
		public event EventHandler<GenericEventArgs4<string,string,int, string>> OnRecvGiftItemSuccess;
	}
}
