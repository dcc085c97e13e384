/*
 * Turns winners queries from a table into a MoneyDistributionStruct and raises
 * OnMoneyDistributionReceived with it, while also answering each query with an IQ result.
 * HandleStanza accepts only IQ stanzas that contain the query child, queues them, and parses
 * seats, cards, hand info, kickers and rake before firing the event. ProcessStart later takes the
 * queued stanzas one at a time and sends the reply, blocking while the queue is empty. The table
 * id is the bare form of the sender's JID.
 */
using TeenPatti.Structs;

using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;
using System;
using libjingleCSharp.Interfaces.XMLLite;

namespace TeenPatti.Tasks
{
    public class MoneyDistributionListenerTask : XmppTask
    {
		public MoneyDistributionListenerTask(Task parent) :base(parent, HandlerLevel.HL_TYPE)
		{

		}

		protected static readonly string NS_MELVIZO_MONEYDISTRIBUTION = "teenpatti:iq:winners";
		protected static readonly QName QN_MELVIZO_MONEYDISTRIBUTION_QUERY = new QName(true, NS_MELVIZO_MONEYDISTRIBUTION , "query");
		protected static readonly QName QN_MELVIZO_MONEYDISTRIBUTION_SEAT = new QName(true, NS_MELVIZO_MONEYDISTRIBUTION , "seat");
		protected static readonly QName QN_MELVIZO_MONEYDISTRIBUTION_INDEX = new QName(true, "" , "index");
		protected static readonly QName QN_MELVIZO_MONEYDISTRIBUTION_AMOUNT = new QName(true, NS_MELVIZO_MONEYDISTRIBUTION , "amount");
		protected static readonly QName QN_MELVIZO_MONEYDISTRIBUTION_CARD = new QName(true, NS_MELVIZO_MONEYDISTRIBUTION , "card");
		protected static readonly QName QN_MELVIZO_MONEYDISTRIBUTION_INFO = new QName(true, NS_MELVIZO_MONEYDISTRIBUTION , "info");
		/// <summary>
		/// The hand name is read as an attribute of the info element, so it has an empty namespace,
		/// unlike the child element names.
		/// </summary>
		protected static readonly QName QN_MELVIZO_MONEYDISTRIBUTION_HAND = new QName(true, "" , "hand");
		protected static readonly QName QN_MELVIZO_MONEYDISTRIBUTION_KICKER = new QName(true, NS_MELVIZO_MONEYDISTRIBUTION , "kicker");
		protected static readonly QName QN_MELVIZO_MONEYDISTRIBUTION_RAKE = new QName(true, NS_MELVIZO_MONEYDISTRIBUTION , "rake");
		
		public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<TeenPatti.Structs.MoneyDistributionStruct>> OnMoneyDistributionReceived;

		/// State processors.
		protected override Task.TaskState ProcessStart()
		{
			XmlElement stanza = NextStanza();
			if (null == stanza)
			{
				// Blocking parks the task until another stanza is queued.
				return Task.TaskState.STATE_BLOCKED;
			}
			SendResponseToServer(stanza);
			// Staying in the start state makes the next run take the next queued stanza, so
			// several pending queries each get a reply.
			return Task.TaskState.STATE_START;
		}

		public void SendResponseToServer(XmlElement stanza)
		{
			// The result reply is built from the incoming stanza, so it answers that particular
			// query.
			XmlElement reply = MakeIqResult(stanza);
			SendStanza(reply);
		}

		public override bool HandleStanza(XmlElement stanza)
		{
			if (null != stanza)
			{
				XmlElement query = stanza.FirstNamed(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_QUERY);
				// Returning false for anything else leaves the stanza for other handlers.
				if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
				{
					return false;
				}
				// The stanza is queued before parsing, so a reply is sent whatever the payload
				// holds.
				QueueStanza(stanza);
				Jid jid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
				string tableId;
				MoneyDistributionStruct moneyInfo = new MoneyDistributionStruct();

				if (query != null)
				{
					// Dropping the resource means a sender "t1@host/x" gives the table id
					// "t1@host".
					tableId = jid.BareJid.Str();
					moneyInfo.m_tableId = tableId;
					
					XmlElement seat = query.FirstNamed(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_SEAT);
					while (seat != null)
					{
						WinningPlayersStruct seater = new WinningPlayersStruct();
						XmlElement amount = seat.FirstNamed(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_AMOUNT);
						if (amount != null)
						{
							// Amounts are kept as raw body text with no numeric parsing. A seat
							// without an amount keeps the default value of m_wonamount.
							seater.m_wonamount = amount.BodyText();
						}
						XmlElement card = seat.FirstNamed(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_CARD);
						while(card != null)
						{
							string cardId = card.BodyText();
							seater.m_cards.Add(cardId);
							card = card.NextNamed(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_CARD);
						}

						// Cards under info go to the winning-info list rather than m_cards,
						// because the lookup here starts from info's children, not the seat's.
						XmlElement info = seat.FirstNamed(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_INFO);
						if (info != null)
						{
							if (info.HasAttr(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_HAND))
							{
								seater.m_winningInfoStruct.m_handInfo = info.Attr(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_HAND);
							}
							XmlElement winningcard = info.FirstNamed(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_CARD);
							while(winningcard != null)
							{
								string cardId = winningcard.BodyText();
								seater.m_winningInfoStruct.m_cards.Add(cardId);
								winningcard = winningcard.NextNamed(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_CARD);
							}
							XmlElement kicker = info.FirstNamed(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_KICKER);
							while(kicker != null)
							{
								string kickerId = kicker.BodyText();
								seater.m_winningInfoStruct.m_kickers.Add(kickerId);
								kicker = kicker.NextNamed(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_KICKER);
							}
						}

						// Each seat element adds one entry, even an empty one, so m_seats holds
						// one entry per seat element, in document order.
						moneyInfo.m_seats.Add(seater);
					
						seat = seat.NextNamed(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_SEAT);
					}
					
					XmlElement tableRake = query.FirstNamed(MoneyDistributionListenerTask.QN_MELVIZO_MONEYDISTRIBUTION_RAKE);
					
					if (tableRake != null)
					{
						moneyInfo.m_rake = tableRake.BodyText();
					}
					
					
					// The event fires synchronously, inside HandleStanza, before ProcessStart
					// sends the reply.
					FireMoneyDistributionReceived(moneyInfo);
				}

				// Returning true claims the stanza for this task.
				return true;
			}
			return false;
		}


		protected virtual void FireMoneyDistributionReceived(MoneyDistributionStruct moneyInfo)
		{
			// Copying the delegate first means a handler removed after the null check cannot leave
			// a null to invoke.
			EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<MoneyDistributionStruct>> handler = OnMoneyDistributionReceived;
			if (handler != null)
				handler(this,new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<MoneyDistributionStruct>(moneyInfo));
		}
    }
}
