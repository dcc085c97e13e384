/*
 * Downloads a list of store items with one XMPP "get" query and delivers it as a
 * GameDealerStoreStruct through a success event, or as a message through an error event.
 * getDealerStoreItems must be called in the init state; it stores the request and the caller's
 * hash. ProcessStart sends the request. HandleStanza matches the reply by id, parses it right away
 * and fires the events. ProcessResponse only consumes the queued reply so the task can finish.
 * Items are filtered so that each image URL appears at most once.
 */
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using System;
using TeenPatti.Structs;
using UnityEngine;

namespace TeenPatti.Tasks {

	public class GetDealerStoreItemsTask : XmppTask {

		#region Events
		public event EventHandler<TalkEventArgs.GenericEventArgs1<GameDealerStoreStruct>> OnDealerStoreItemsRetrieveSuccess;
		public event EventHandler<TalkEventArgs.GenericEventArgs1<string>> OnDealerStoreItemsRetrieveError;
		#endregion

		#region Attributes/Constants
		protected static readonly string NS_DEALER_ITEMS = "game:iq:dealersitems";
		protected static readonly QName QN_DEALER_ITEMS_QUERY = new QName(true, NS_DEALER_ITEMS, "query");
		protected static readonly QName QN_DEALER_ITEMS_ITEMSCOUNT = new QName(true, NS_DEALER_ITEMS, "rowcount");
		protected static readonly QName QN_DEALER_ITEMS_IMAGEURL = new QName(true, NS_DEALER_ITEMS, "url2");
		protected static readonly QName QN_DEALER_ITEMS_ITEM = new QName(true, NS_DEALER_ITEMS, "dealeritem");
		protected static readonly QName QN_DEALER_ITEMS_ITEM_NAME = new QName(true, NS_DEALER_ITEMS, "name");
		protected static readonly QName QN_DEALER_ITEMS_ITEM_COST = new QName(true, NS_DEALER_ITEMS, "cost");
		protected static readonly QName QN_DEALER_ITEMS_ITEM_TIPS = new QName(true, NS_DEALER_ITEMS, "tips");
		protected static readonly QName QN_DEALER_ITEMS_ITEM_INDEX = new QName(true, NS_DEALER_ITEMS, "index");
		protected static readonly QName QN_DEALER_ITEMS_ITEM_IMAGE_URL = new QName(true, NS_DEALER_ITEMS, "image_url");
		protected static readonly QName QN_DEALER_ITEMS_ITEM_IMAGE_URL_UNITY5 = new QName(true, NS_DEALER_ITEMS, "image_url_unity5");
		private static int nextId_ = 0;
		private string id_;
		private XmlElement stanza_;
		/// <summary>
		/// The hash is not sent to the server. It is only copied into the result's m_hash, so the
		/// caller can tag the list with the hash it was fetched for.
		/// </summary>
		private string dealerHash_;
		#endregion

		#region Constructor
		public GetDealerStoreItemsTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE) {
			set_timeout_seconds(30);
		}
		#endregion

		#region Override methods
		/// <summary>
		/// The query element has no children, so every request is the same apart from its id.
		/// </summary>
		public XmppReturnStatus getDealerStoreItems(string server, string dealerHash) {
			if (this.GetState() != TaskState.STATE_INIT) {
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}

			this.dealerHash_ = dealerHash;
			this.id_ = this.NextId();
			XmlElement iq = MakeIq("get", new Jid(server), this.id_);
			XmlElement questStanza = new XmlElement(QN_DEALER_ITEMS_QUERY, true);
			iq.AddElement(questStanza);
			this.stanza_ = iq;

			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		public override void Destructor() {
			base.Destructor();
			this.OnDealerStoreItemsRetrieveSuccess = null;
			this.OnDealerStoreItemsRetrieveError = null;
		}

		/// <summary>
		/// Reports the timeout through the error event before the base class picks the next state.
		/// </summary>
		protected override Task.TaskState OnTimeout() {
			this.FireGetDealerStoreItemsError("Task timeout!!");
			return base.OnTimeout();
		}
		#endregion

		#region private methods
		protected string NextId() {
			return "GetDealerStoreItemsTask" + nextId_++;
		}

		protected override Task.TaskState ProcessStart() {
			if (this.SendStanza(this.stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
				return Task.TaskState.STATE_ERROR;
			}
			return Task.TaskState.STATE_RESPONSE;
		}

		/// <summary>
		/// Stays blocked until HandleStanza queues the matched reply; by then the success or error
		/// event has already fired.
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
			// Only a reply carrying this task's id is claimed; any other stanza is left for other
			// handlers.
			if (!MatchResponseIqFromArbitrary(stanza, from, this.id_)) {
				return false;
			}
			this.QueueStanza(stanza);
			this.ParseResponse(stanza);
			return true;
		}

		protected void ParseResponse(XmlElement stanza) {
			// Any reply type other than result gets a fixed message; the server's error content is
			// not read.
			if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) {
				this.FireGetDealerStoreItemsError("Dealer store retrieve error!!");
			} else {
				GameDealerStoreStruct dealersStore = new GameDealerStoreStruct();
				dealersStore.m_hash = this.dealerHash_;
				XmlElement queryElem = stanza.FirstNamed(QN_DEALER_ITEMS_QUERY);
				// rowcount fills m_iconsPerRow. Text that is not an integer makes Convert.ToInt32
				// throw out of ParseResponse, and no event fires.
				XmlElement childElem = queryElem.FirstNamed(QN_DEALER_ITEMS_ITEMSCOUNT);
				if (childElem != null) {
					dealersStore.m_iconsPerRow = Convert.ToInt32(childElem.BodyText());
				}

				childElem = queryElem.FirstNamed(QN_DEALER_ITEMS_IMAGEURL);
				if (childElem != null) {
					dealersStore.m_imageUrl = childElem.BodyText();
				}

				// Walks the sibling dealeritem elements in document order with NextNamed until
				// there are none left.
				childElem = queryElem.FirstNamed(QN_DEALER_ITEMS_ITEM);
				while (childElem != null) {
					DealerStruct dealerInfo = new DealerStruct();

					// Only image_url_unity5 is read as the item's image URL.
					XmlElement childElem2 = childElem.FirstNamed(QN_DEALER_ITEMS_ITEM_IMAGE_URL_UNITY5);
					if (childElem2 != null) {
						string imageUrl = childElem2.BodyText();
						dealerInfo.ImageUrl = imageUrl;
					}

					childElem2 = childElem.FirstNamed(QN_DEALER_ITEMS_ITEM_NAME);
					if (childElem2 != null) {
						dealerInfo.m_dealerName = childElem2.BodyText();
					}

					childElem2 = childElem.FirstNamed(QN_DEALER_ITEMS_ITEM_COST);
					if (childElem2 != null) {
						dealerInfo.m_buyVal = childElem2.BodyText();
					}

					childElem2 = childElem.FirstNamed(QN_DEALER_ITEMS_ITEM_INDEX);
					if (childElem2 != null) {
						// index is parsed as a 32-bit integer and tips as a 64-bit integer; cost
						// stays as raw text.
						dealerInfo.m_index = Convert.ToInt32(childElem2.BodyText());
					}

					childElem2 = childElem.FirstNamed(QN_DEALER_ITEMS_ITEM_TIPS);
					if (childElem2 != null) {
						dealerInfo.m_totalTips = Convert.ToInt64(childElem2.BodyText());
					}

					// An item is kept only if it has a non-null ImageUrl and that URL has not been
					// seen yet. Example: items with URLs a, b, a give a list of the first two, and
					// the map holds a and b with their names.
					if (dealerInfo.ImageUrl != null) {
						if (!dealersStore.urlNameMap.ContainsKey(dealerInfo.ImageUrl)) {
							dealersStore.urlNameMap.Add(dealerInfo.ImageUrl, dealerInfo.DealerName);
							dealersStore.dealersList.Add(dealerInfo);
						}
					}

					childElem = childElem.NextNamed(QN_DEALER_ITEMS_ITEM);
				}
				// Success fires even when no item survives, in which case the store has an empty
				// list.
				FireGetDealerStoreItemsSuccess(dealersStore);
			}
		}

		protected virtual void FireGetDealerStoreItemsError(string error) {
			if (this.OnDealerStoreItemsRetrieveError != null) {
				this.OnDealerStoreItemsRetrieveError(this, new TalkEventArgs.GenericEventArgs1<string>(error));
			}
		}

		protected virtual void FireGetDealerStoreItemsSuccess(GameDealerStoreStruct dealersStore) {
			if (this.OnDealerStoreItemsRetrieveSuccess != null) {
				this.OnDealerStoreItemsRetrieveSuccess(this, new TalkEventArgs.GenericEventArgs1<GameDealerStoreStruct>(dealersStore));
			}
		}
		#endregion
	}
}
