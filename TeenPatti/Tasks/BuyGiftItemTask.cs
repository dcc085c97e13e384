/*
 * Builds an IQ "set" request to buy a gift for one or more recipients at a table, sends it when
 * the task starts, and reports the outcome through overridable hooks. BuyGiftItem must be called
 * while the task is still in its initial state; it only builds and stores the request, and
 * ProcessStart sends it. HandleStanza accepts the reply whose id matches and queues it so
 * ProcessResponse can finish the task. ParseResponse then picks the success or error hook, and a
 * timeout fires the error hook.
 */
using System;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using TeenPatti.Structs;
namespace TeenPatti.Tasks
{
	public class BuyGiftItemTask : XmppTask
	{
		protected static readonly string NS_MELVIZO_BUY_GIFT = "game:iq:giftbuy";
		protected static readonly QName QN_MELVIZO_BUY_GIFT_QUERY = new QName(true, NS_MELVIZO_BUY_GIFT, "query");
		protected static readonly QName QN_MELVIZO_BUY_GIFT_TABLEID = new QName(true, NS_MELVIZO_BUY_GIFT, "table_id");
		protected static readonly QName QN_MELVIZO_BUY_GIFT_TOID = new QName(true, NS_MELVIZO_BUY_GIFT, "friend_id");
		protected static readonly QName QN_MELVIZO_BUY_GIFT_INDEX = new QName(true, NS_MELVIZO_BUY_GIFT, "index");
		protected static readonly QName QN_MELVIZO_BUY_GIFT_COST = new QName(true, NS_MELVIZO_BUY_GIFT, "cost");

		public BuyGiftItemTask(Task parent)
			: base(parent, HandlerLevel.HL_SINGLE)
		{
			// The reply must arrive within 30 seconds; otherwise OnTimeout fires the error hook.
			this.set_timeout_seconds(30);
		}

		public XmppReturnStatus BuyGiftItem(Jid server, SendGiftInfo sendGiftInfo)
		{
			// Any state other than initial, or a null argument, returns BADSTATE and builds
			// nothing.
			if (GetState() != Task.TaskState.STATE_INIT || server == null || sendGiftInfo == null)
			{
				return libjingleCSharp.Source.XMPP.XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}

			// HandleStanza matches the reply against this id, so it must be set before the request
			// is stored.
			id_ = NextId();
			libjingleCSharp.Interfaces.XMLLite.XmlElement stanza = MakeIq(XmppConstants.STR_SET, server, id_);

			XmlElement buyGiftQuery = new XmlElement(QN_MELVIZO_BUY_GIFT_QUERY, true);
			stanza.AddElement(buyGiftQuery);

			XmlElement tableIdElem = new XmlElement(QN_MELVIZO_BUY_GIFT_TABLEID);
			tableIdElem.SetBodyText(sendGiftInfo.getTableId());
			buyGiftQuery.AddElement(tableIdElem);

			// Drains the recipient list: each id is removed from the front and written as its own
			// friend_id element. For example, ["a","b"] gives two friend_id elements in that order
			// and leaves the list empty, so reusing the same SendGiftInfo sends no recipients.
			while(sendGiftInfo.getToIds().Count > 0)
			{
				string toId = sendGiftInfo.getToIds().ElementAt(0);
				sendGiftInfo.getToIds().RemoveAt(0);

				XmlElement toIdElem = new XmlElement(QN_MELVIZO_BUY_GIFT_TOID);
				toIdElem.SetBodyText(toId);
				buyGiftQuery.AddElement(toIdElem);
			}

			XmlElement giftIndexElem = new XmlElement(QN_MELVIZO_BUY_GIFT_INDEX);
			giftIndexElem.SetBodyText(sendGiftInfo.getGiftIndex());
			buyGiftQuery.AddElement(giftIndexElem);

			XmlElement giftCostElem = new XmlElement(QN_MELVIZO_BUY_GIFT_COST);
			giftCostElem.SetBodyText(sendGiftInfo.getGiftCost());
			buyGiftQuery.AddElement(giftCostElem);

			// Stored rather than sent; ProcessStart sends it.
			stanza_ = stanza;
			return libjingleCSharp.Source.XMPP.XmppReturnStatus.XMPP_RETURN_OK;
		}

		public override bool HandleStanza(libjingleCSharp.Interfaces.XMLLite.XmlElement stanza)
		{
			// An empty JID lets the reply come from any sender, so only the id has to match.
			Jid server = libjingleCSharp.Source.XMPP.XmppConstants.JID_EMPTY;
			if (!this.MatchResponseIqFromArbitrary(stanza, server, id_))
			{
				return false;
			}

			// Queued so ProcessResponse can move the task to done; ParseResponse fires the hook
			// right away.
			this.QueueStanza(stanza);
			this.ParseResponse(stanza);

			return true;
		}

		protected override Task.TaskState OnTimeout()
		{
			fireBuyGiftErrorEvent();
			return base.OnTimeout();
		}

		protected override Task.TaskState ProcessStart()
		{
			if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
			{
				return Task.TaskState.STATE_ERROR;
			}

			return Task.TaskState.STATE_RESPONSE;
		}

		protected override Task.TaskState ProcessResponse()
		{
			libjingleCSharp.Interfaces.XMLLite.XmlElement stanza = this.NextStanza();
			if (stanza == null)
			{
				// Stays blocked until HandleStanza queues the reply.
				return Task.TaskState.STATE_BLOCKED;
			}
			return Task.TaskState.STATE_DONE;
		}

		/// <summary>
		/// The static counter is shared by every instance, so ids are "BuyGiftItemTask0", then
		/// "BuyGiftItemTask1", and so on.
		/// </summary>
		protected string NextId()
		{
			StringBuilder str = new StringBuilder("BuyGiftItemTask");
			str.Append(nextId_++);
			return str.ToString();
		}

		protected void ParseResponse(libjingleCSharp.Interfaces.XMLLite.XmlElement stanza)
		{
			if (stanza == null)
				return;

			string strType = stanza.Attr(XmppConstants.QN_TYPE);
			// A missing, empty or non-"result" type counts as a failure.
			if (strType == null || strType.Length == 0 || !strType.Equals(XmppConstants.STR_RESULT))
				fireBuyGiftErrorEvent();
			else
				fireBuyGiftSuccessEvent();
		}

		/// <summary>
		/// Both hooks do nothing here; a subclass overrides them to react.
		/// </summary>
		protected virtual void fireBuyGiftSuccessEvent() { }

		protected virtual void fireBuyGiftErrorEvent() { }

		protected static int nextId_ = 0;
		private String id_;
		private XmlElement stanza_;
	}
}
