/*
 * An XMPP task that asks the table to show the player's cards and reports only whether the request
 * succeeded. seeMyCards, called while the task is in its initial state, builds an iq set with an
 * empty query addressed to the table, and ProcessStart sends it. HandleStanza matches the response
 * by its generated id, fires the success or error event at once, and queues the response so
 * ProcessResponse can end the task.
 */
using System;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMPP;

namespace TeenPatti.Tasks
{
	/// <summary>
	/// Asks the table to show the player his cards; the cards come with the
	/// teenpatti:iq:broadcast:see push (TeenPattiCardsSeenListenerTask).
	/// </summary>
	public class SeeMyCardsTask : XmppTask
	{
		public event EventHandler<GenericEventArgs1<String>> OnSeeMyCardsSuccess;
		public event EventHandler<GenericEventArgs2<String, String>> OnSeeMyCardsError;

		public SeeMyCardsTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE) {
			// Gives the table 30 seconds to answer.
			set_timeout_seconds(30);
		}

		public override void Destructor()
		{
			base.Destructor();

			// Clearing the handlers drops the task's references to its subscribers, so nothing
			// fires into them after destruction.
			OnSeeMyCardsSuccess = null;
			OnSeeMyCardsError = null;
		}

		protected static readonly string NS_MELVIZO_SEE_CARDS_SET = "teenpatti:iq:see";
		protected static readonly QName QN_MELVIZO_SEE_CARDS_QUERY = new QName(true, NS_MELVIZO_SEE_CARDS_SET, "query");
		protected static readonly QName QN_MELVIZO_SEE_CARDS_ERROR = new QName(true, NS_MELVIZO_SEE_CARDS_SET, "error");

		public XmppReturnStatus seeMyCards(String tableId)
		{
			// The request can be built only before the task has left STATE_INIT; a second call
			// before then replaces it under a new id.
			if (GetState() != Task.TaskState.STATE_INIT) {
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}

			id_ = NextId();

			XmlElement stanza = MakeIq(XmppConstants.STR_SET, new Jid(tableId), id_);
			// The request carries nothing besides the empty query element.
			stanza.AddElement(new XmlElement(QN_MELVIZO_SEE_CARDS_QUERY, true));

			stanza_ = stanza;
			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		/// <summary>
		/// A static counter shared by all instances gives the ids SeeMyCardsTask0, SeeMyCardsTask1,
		/// and so on.
		/// </summary>
		protected static int next_id = 0;

		protected virtual string NextId()
		{
			return "SeeMyCardsTask" + next_id++;
		}

		protected override TaskState ProcessStart()
		{
			// A failed send ends the task in error and fires neither event.
			if (XmppReturnStatus.XMPP_RETURN_OK != SendStanza(stanza_)) {
				return TaskState.STATE_ERROR;
			}
			return TaskState.STATE_RESPONSE;
		}

		protected override TaskState ProcessResponse()
		{
			// No reply is queued until HandleStanza matches one, and until then the task stays
			// blocked.
			XmlElement stanza = NextStanza();
			if (stanza == null) {
				return Task.TaskState.STATE_BLOCKED;
			}
			return Task.TaskState.STATE_DONE;
		}

		public override bool HandleStanza(XmlElement stanza)
		{
			// An empty expected sender lets the reply come from any address; only the id must
			// match.
			Jid valid_from = XmppConstants.JID_EMPTY;
			if (!MatchResponseIqFromArbitrary(stanza, valid_from, id_)) {
				return false;
			}
			QueueStanza(stanza);
			ParseResponse(stanza);
			return true;
		}

		protected virtual void ParseResponse(XmlElement stanza)
		{
			Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
			// The bare JID drops any resource, so handlers get the table id without it.
			String tableId = from.BareJid.Str();

			if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) {
				// error starts null here, so error handlers get null when the reply carries no
				// error element.
				String error = null;
				XmlElement query = stanza.FirstNamed(QN_MELVIZO_SEE_CARDS_QUERY);
				XmlElement errorElement = (query != null) ? query.FirstNamed(QN_MELVIZO_SEE_CARDS_ERROR) : null;
				if (errorElement != null) {
					error = errorElement.BodyText();
				}
				FireSeeMyCardsError(tableId, error);
			} else {
				FireSeeMyCardsSuccess(tableId);
			}
		}

		protected virtual void FireSeeMyCardsSuccess(String tableId)
		{
			EventHandler<GenericEventArgs1<String>> handler = OnSeeMyCardsSuccess;
			if (handler != null) {
				handler(this, new GenericEventArgs1<String>(tableId));
			}
		}

		protected virtual void FireSeeMyCardsError(String tableId, String error)
		{
			EventHandler<GenericEventArgs2<String, String>> handler = OnSeeMyCardsError;
			if (handler != null) {
				handler(this, new GenericEventArgs2<String, String>(tableId, error));
			}
		}

		private string id_;
		private XmlElement stanza_;
	}
}
