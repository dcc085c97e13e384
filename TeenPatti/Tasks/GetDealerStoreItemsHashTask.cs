/*
 * Fetches one hash string from an XMPP server with a single "get" query and reports it through a
 * success or error event. The caller must call getDealerStoreItemsHash while the task is still in
 * its init state; that builds the request and keeps it in stanza_. When the task starts,
 * ProcessStart sends that request. HandleStanza picks out the reply by the id kept in id_, parses
 * it at once and raises the events. ProcessResponse then takes the queued reply and ends the task.
 * A 30-second timeout raises the error event instead.
 */
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using System;
using UnityEngine;

namespace TeenPatti.Tasks {

	public class GetDealerStoreItemsHashTask : XmppTask {

		#region Events
		public event EventHandler<TalkEventArgs.GenericEventArgs1<string>> OnDealerStoreHashSuccess;
		public event EventHandler<TalkEventArgs.GenericEventArgs1<string>> OnDealerStoreHashError;
		#endregion

		#region Attributes/Constants
		protected static readonly string NS_DEALER_ITEMS_HASH = "game:iq:dealershash";
		protected static readonly QName NS_DEALER_ITEMS_HASH_QUERY = new QName(true, NS_DEALER_ITEMS_HASH, "query");
		protected static readonly QName NS_DEALER_ITEMS_HASH_DEALERHASH = new QName(true, NS_DEALER_ITEMS_HASH, "hash");
		/// <summary>
		/// Static, so the counter is shared by every instance of this class: the first request id
		/// is "GetDealerStoreItemsHashTask0", the next "GetDealerStoreItemsHashTask1", and so on.
		/// </summary>
		private static int nextId_ = 0;
		private string id_;
		private XmlElement stanza_;
		#endregion

		#region Constructor
		public GetDealerStoreItemsHashTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE) {
			set_timeout_seconds(30);
		}
		#endregion

		#region Override methods
		/// <summary>
		/// Runs the base teardown first, then drops all subscribers so the task no longer holds
		/// references to their handlers.
		/// </summary>
		public override void Destructor() {
			base.Destructor();
			this.OnDealerStoreHashSuccess = null;
			this.OnDealerStoreHashError = null;
		}
		#endregion

		#region public methods
		public XmppReturnStatus getDealerStoreItemsHash(string server) {
			// Once the task has left the init state, a call returns BADSTATE and leaves id_ and
			// stanza_ as they were.
			if (this.GetState() != TaskState.STATE_INIT) {
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}

			this.id_ = this.NextId();
			XmlElement iq = MakeIq("get", new Jid(server), this.id_);
			XmlElement questStanza = new XmlElement(NS_DEALER_ITEMS_HASH_QUERY, true);
			iq.AddElement(questStanza);
			this.stanza_ = iq;

			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		/// <summary>
		/// The error event is raised before the base class decides which state the timeout leads
		/// to.
		/// </summary>
		protected override Task.TaskState OnTimeout() {
			this.FireGetDealerStoreItemsHashError("Task timeout!!");
			return base.OnTimeout();
		}
		#endregion

		#region private methods
		protected string NextId() {
			return "GetDealerStoreItemsHashTask" + nextId_++;
		}

		protected override Task.TaskState ProcessStart() {
			if (this.SendStanza(this.stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
				return Task.TaskState.STATE_ERROR;
			}
			return Task.TaskState.STATE_RESPONSE;
		}

		/// <summary>
		/// Stays blocked until HandleStanza has queued the reply. Parsing already happened there,
		/// so both events fire before the task reaches DONE.
		/// </summary>
		protected override Task.TaskState ProcessResponse() {
			XmlElement stanza = this.NextStanza();
			if (stanza == null) {
				return Task.TaskState.STATE_BLOCKED;
			}
			return Task.TaskState.STATE_DONE;
		}

		public override bool HandleStanza(XmlElement stanza) {
			Jid from = XmppConstants.JID_EMPTY;
			// The reply is matched on id_ alone, from any sender. Returning false leaves every
			// other stanza for other handlers.
			if (!MatchResponseIqFromArbitrary(stanza, from, this.id_)) {
				return false;
			}
			this.QueueStanza(stanza);
			ParseResponse(stanza);
			return true;
		}

		protected void ParseResponse(XmlElement stanza) {
			// Any type other than result, such as "error", is reported with this fixed message;
			// the server's own error details are not passed on.
			if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) {
				this.FireGetDealerStoreItemsHashError("Error in retrieving dealer store hash!!");
			} else {
				// A reply with no hash child still counts as success and delivers an empty string.
				string dealerHash = string.Empty;
				XmlElement queryElem = stanza.FirstNamed(NS_DEALER_ITEMS_HASH_QUERY);
				XmlElement childElem = queryElem.FirstNamed(NS_DEALER_ITEMS_HASH_DEALERHASH);
				if (childElem != null) {
					dealerHash = childElem.BodyText();
				}
				this.FireGetDealerStoreItemsHashSuccess(dealerHash);
			}
		}

		protected virtual void FireGetDealerStoreItemsHashSuccess(string dealerHash) {
			if (this.OnDealerStoreHashSuccess != null) {
				this.OnDealerStoreHashSuccess(this, new TalkEventArgs.GenericEventArgs1<string>(dealerHash));
			}
		}

		protected virtual void FireGetDealerStoreItemsHashError(string error) {
			if (this.OnDealerStoreHashError != null) {
				this.OnDealerStoreHashError(this, new TalkEventArgs.GenericEventArgs1<string>(error));
			}
		}
		#endregion
	}
}
