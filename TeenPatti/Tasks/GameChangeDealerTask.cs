/*
 * Asks a table to change its dealer with a one-shot IQ get and reports the outcome through two
 * events. ChangeDealer must run while the task is still in STATE_INIT; it stores the table and buy
 * value and builds the request, which ProcessStart sends. HandleStanza takes the reply matched by
 * id and parses it. It raises OnChangeDealerSuccess with the cost or OnChangeDealerError with the
 * error text, and ProcessResponse then ends the task. If no reply arrives within 30 seconds,
 * OnTimeout raises the error event instead.
 */
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace TeenPatti.Tasks
{
	public class GameChangeDealerTask : XmppTask {

		protected static readonly string NS_MELVIZO_CHANGE_DEALER =
			"game:iq:changedealer";

		protected static readonly QName QN_MELVIZO_CHANGE_DEALER_QUERY =
			new QName(true, NS_MELVIZO_CHANGE_DEALER, "query");

		protected static readonly QName QN_MELVIZO_CHANGE_DEALER_ERROR =
			new QName(true, NS_MELVIZO_CHANGE_DEALER, "error");

		protected static readonly QName QN_MELVIZO_CHANGE_DEALER_COST =
			new QName(true, NS_MELVIZO_CHANGE_DEALER, "cost");

		protected static readonly QName QN_MELVIZO_CHANGE_DEALER_INDEX =
			new QName(true, NS_MELVIZO_CHANGE_DEALER, "index");

		/// <summary>
		/// Static, so ids are unique across all instances of this task: the first request gets
		/// GameChangeDealerTask0, the next GameChangeDealerTask1.
		/// </summary>
		protected static int nextId_ = 0;

		public event System.EventHandler<GenericEventArgs2<string, string>> OnChangeDealerSuccess;

		public event System.EventHandler<GenericEventArgs3<string, string, string>> OnChangeDealerError;

		private string id_;
		private XmlElement stanza_;
		/// <summary>
		/// Not sent in the request; it is kept only to be handed back to error handlers.
		/// </summary>
		private string buyValue_;
		private string tableId_;

		public GameChangeDealerTask(Task parent)
			: base(parent, HandlerLevel.HL_SINGLE)
		{
			set_timeout_seconds(30);
		}

		public override void Destructor()
		{
			base.Destructor();
			// Clearing the events drops the references to subscribers, so no handler runs after
			// teardown.
			OnChangeDealerSuccess = null;
			OnChangeDealerError = null;
		}

		public XmppReturnStatus ChangeDealer(string tableId, string buyValue, int index)
		{
			if (GetState() != TaskState.STATE_INIT)
			{
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}
			this.buyValue_ = buyValue;
			this.tableId_ = tableId;
			this.id_ = NextId();
			XmlElement iq = MakeIq(XmppConstants.STR_GET, new Jid(tableId), id_);
			XmlElement query = new XmlElement(QN_MELVIZO_CHANGE_DEALER_QUERY, true);
			// An index of 0 or below omits the index element, while 3 adds <index>3</index> inside
			// query.
			if(index > 0) {
				XmlElement indexElem = new XmlElement(QN_MELVIZO_CHANGE_DEALER_INDEX, true);
				indexElem.AddText(index.ToString());
				query.AddElement(indexElem);
			}
			iq.AddElement(query);

			this.stanza_ = iq;
			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		protected override TaskState OnTimeout()
		{
			// Uses tableId_ exactly as it was passed to ChangeDealer, whereas reply-based errors
			// use the bare JID of the sender.
			FireChangeDealerError (tableId_, buyValue_, "Task timeout!!");
			return base.OnTimeout ();
		}
			
		protected string NextId()
		{
			return "GameChangeDealerTask" + nextId_++;
		}

		protected override TaskState ProcessStart()
		{
			if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
			{
				return TaskState.STATE_ERROR;
			}
			return TaskState.STATE_RESPONSE;
		}

		protected override TaskState ProcessResponse()
		{

			// The events were already raised in HandleStanza; this only drains the reply so the
			// task can end.
			XmlElement stanza = NextStanza();
			if (stanza == null)
				return TaskState.STATE_BLOCKED;

			return TaskState.STATE_DONE;
		}

		public override bool HandleStanza(XmlElement stanza)
		{

			Jid room = XmppConstants.JID_EMPTY;

			// Only a reply whose id equals id_ is consumed; for any other stanza this returns
			// false.
			if (!MatchResponseIqFromArbitrary(stanza, room, id_))
				return false;

			QueueStanza(stanza);
			ParseResponse(stanza);
			return true;
		}

		protected void ParseResponse(XmlElement stanza)
		{


			Jid room = new Jid(stanza.Attr(XmppConstants.QN_FROM));

			string tableId = room.BareJid.Str();

			// Any type other than result is treated as a failure. The error text comes from a
			// namespaced error child directly under the IQ and is empty when that child is absent.
			if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
			{

				string error = string.Empty;
				XmlElement errorElem = stanza.FirstNamed(QN_MELVIZO_CHANGE_DEALER_ERROR);
				if(errorElem != null)
					error = errorElem.BodyText();
				FireChangeDealerError (tableId, buyValue_, error);

			}
			else
			{

				XmlElement dealerQuery = stanza.FirstNamed(QN_MELVIZO_CHANGE_DEALER_QUERY);
				// A result without the query element raises neither event, though the task still
				// finishes.
				if(dealerQuery != null) {

					// The cost defaults to "0" when the reply carries no cost element.
					string cost = "0";
					XmlElement costElem = dealerQuery.FirstNamed(QN_MELVIZO_CHANGE_DEALER_COST);
					if(costElem != null)
						cost = costElem.BodyText();

					FireChangeDealerSuccess(tableId, cost);

				}
			}
		}

		protected virtual void FireChangeDealerSuccess(string tableid, string cost) {

			var handler = OnChangeDealerSuccess;
			if(handler != null)
				handler(this, new GenericEventArgs2<string, string>(tableid, cost));

		}

		protected virtual void FireChangeDealerError(string tableid, string buyValue_, string error) {

			var handler = OnChangeDealerError;
			if(handler != null)
				handler(this, new GenericEventArgs3<string, string, string>(tableid, buyValue_, error));
		}
	}
}
