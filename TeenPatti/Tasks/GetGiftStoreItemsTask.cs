/*
 * Requests the virtual gift store catalogue from an XMPP server with one IQ get and turns the
 * reply into a VirtualGiftsStore. A caller calls getGiftsStoreItems while the task is in its
 * initial state, passing a hash that is stored and echoed back in the success event rather than
 * sent. ProcessStart sends the prepared stanza, and HandleStanza claims, queues and immediately
 * parses the matching reply, after which ProcessResponse finishes the task. A non-result reply or
 * a timeout raises OnGetGiftsItemsError, which carries no details.
 */
namespace TeenPatti.Tasks {
    using System;
    using System.Text;

    using libjingleCSharp.Source.XMLLite;
    using libjingleCSharp.Source.XMPP;
    using libjingleCSharp.Source.talk_base;
    using libjingleCSharp.Source.talk_base.TalkEventArgs;
    using libjingleCSharp.Interfaces.XMLLite;
    using TeenPatti.Structs;

    public class GetGiftStoreItemsTask : XmppTask {

        /// <summary>
        /// Arguments are the parsed store and the giftsHash that was passed to getGiftsStoreItems.
        /// </summary>
        public  event EventHandler<GenericEventArgs2<VirtualGiftsStore, string>> OnGetGiftsItemsSuccess = null;
        public  event EventHandler OnGetGiftsItemsError = null;

        protected  static readonly string NS_GIFTS_ITEMS = @"game:iq:giftitems";

        protected  static readonly QName QN_GIFTS_ITEMS_QUERY = new QName(true, NS_GIFTS_ITEMS, "query");

        ///"the total num of gifts "
        protected  static readonly QName QN_GIFTS_ITEMS_ITEMSCOUNT = new QName(true, NS_GIFTS_ITEMS, "count");

        ///base url of the gift images
        protected  static readonly QName QN_GIFTS_ITEMS_IMAGEURL = new QName(true, NS_GIFTS_ITEMS, "url");

        ///3D URL
        protected  static readonly QName QN_GIFTS_ITEMS_IMAGE3DURL = new QName(true, NS_GIFTS_ITEMS, "live_url");

        ///The gift icons will be ordered by this parameter. 
        protected  static readonly QName QN_GIFTS_ITEMS_CATEGORY = new QName(true, NS_GIFTS_ITEMS, "category");

        /// <summary>
        /// Attribute name with an empty namespace, since an unprefixed XML attribute does not take
        /// on its element's namespace.
        /// </summary>
        protected  static readonly QName QN_GIFTS_ITEMS_CATEGORY_TYPE = new QName(true, string.Empty, "ctype");

        protected  static readonly QName QN_GIFTS_ITEMS_CATEGORY_ITEM = new QName(true, NS_GIFTS_ITEMS, "giftitem");

        protected  static readonly QName QN_GIFTS_ITEMS_ITEM_NAME = new QName(true, NS_GIFTS_ITEMS, "name");

        protected  static readonly QName QN_GIFTS_ITEMS_ITEM_COST = new QName(true, NS_GIFTS_ITEMS, "cost");

        ///Every gift has an index associated with it. 
        protected  static readonly QName QN_GIFTS_ITEMS_ITEM_INDEX = new QName(true, NS_GIFTS_ITEMS, "index");

        /**
         * next id number to insert into the stanza id
         */

        protected  static int nextId_ = 0;

        /// <summary>
        /// Id of the outgoing IQ; HandleStanza uses it to match the reply.
        /// </summary>
        private String id_;

        private XmlElement stanza_;

        /// <summary>
        /// Kept only to be handed back with the success event; the request itself does not include
        /// it.
        /// </summary>
        private string giftsHash_;

        /// <summary>
        /// Uses the HL_SINGLE handler level and a 30-second reply timeout.
        /// </summary>
        public GetGiftStoreItemsTask(Task parent) : 
                base(parent, HandlerLevel.HL_SINGLE) {
            set_timeout_seconds(30);
        }

        public override void Destructor() {
            base.Destructor();
            OnGetGiftsItemsSuccess = null;
            OnGetGiftsItemsError = null;
        }

        /// <summary>
        /// Prepares the request but does not send it; returns XMPP_RETURN_BADSTATE once the task
        /// has left STATE_INIT.
        /// </summary>
        public XmppReturnStatus getGiftsStoreItems(
                Jid server, string giftsHash) {
            if (GetState() != TaskState.STATE_INIT) {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            id_ = this.NextId();
            this.giftsHash_ = giftsHash;
            XmlElement iq = this.MakeIq(
                                    XmppConstants.STR_GET,
                                    server,
                                    id_);
            XmlElement ele = new XmlElement(
                                     GetGiftStoreItemsTask.QN_GIFTS_ITEMS_QUERY,
                                     true);
            iq.AddElement(ele);
            stanza_ = iq;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Accepts only the response IQ matching id_. The reply is queued so ProcessResponse can
        /// reach STATE_DONE, and it is parsed here, so the events fire during stanza dispatch.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza) {
            Jid jid = XmppConstants.JID_EMPTY;
            if (!this.MatchResponseIqFromArbitrary(stanza, jid, id_)) {
                return false;
            }

            this.QueueStanza(stanza);
            this.ParseResponse(stanza);
            return true;
        }

        /// <summary>
        /// A timeout raises the same detail-free error event as a failed reply.
        /// </summary>
        protected override TaskState OnTimeout() {
            this.fireGetGiftsHashErrorEvent();
            return base.OnTimeout();
        }

        protected override TaskState ProcessStart() {

            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
                return TaskState.STATE_ERROR;
            }

            return TaskState.STATE_RESPONSE;
        }

        protected override TaskState ProcessResponse() {
            // Wait for stanza
            XmlElement stanza = NextStanza();
            if (null == stanza) {
                return TaskState.STATE_BLOCKED;
            }

            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// The static counter is shared by all instances, so ids run GetGiftStoreItemsTask0,
        /// GetGiftStoreItemsTask1 and so on.
        /// </summary>
        protected string NextId() {
            StringBuilder sb = new StringBuilder("GetGiftStoreItemsTask");
            sb.Append(nextId_++);

            return sb.ToString();
        }

        protected void ParseResponse(XmlElement stanza) {
            if (stanza == null)
                return;
            string type = stanza.Attr(XmppConstants.QN_TYPE);
            // A missing or empty type is treated the same as an error reply.
            if (string.IsNullOrEmpty(type) || !type.Equals(XmppConstants.STR_RESULT)) {
                this.fireGetGiftsHashErrorEvent();
                return;
            } else {
                XmlElement query = stanza.FirstNamed(GetGiftStoreItemsTask.QN_GIFTS_ITEMS_QUERY);
                // A result with no query element returns without raising either event.
                if(query == null)
                    return;
                // The store's image URL comes from the live_url element and stays null when that
                // element is absent.
                XmlElement img3d = query.FirstNamed(GetGiftStoreItemsTask.QN_GIFTS_ITEMS_IMAGE3DURL);
                String imageurl = null;
                if (img3d != null) {
                    imageurl = img3d.BodyText();
                }

                // The count feeds setIconsPerRow; it stays 0 without the element, and
                // Convert.ToInt32 throws on text that is not an integer.
                XmlElement gitemsCount = query.FirstNamed(GetGiftStoreItemsTask.QN_GIFTS_ITEMS_ITEMSCOUNT);
                int count = 0;
                if (gitemsCount != null) {
                    count = (Convert.ToInt32(gitemsCount.BodyText()));
                }

                XmlElement category = query.FirstNamed(QN_GIFTS_ITEMS_CATEGORY);
                VirtualGiftsStore giftsStore = new VirtualGiftsStore();
                // Adds one VirtualGiftCategory per category element, with categories and their
                // gift items in document order; a category without a ctype attribute gets a null
                // type.
                while (category != null) {
                    //Parse category.
                    string type_cat = null;
                    if (category.HasAttr(QN_GIFTS_ITEMS_CATEGORY_TYPE)) {
                        type_cat = category.Attr(QN_GIFTS_ITEMS_CATEGORY_TYPE);
                    }
                    VirtualGiftCategory catItem = new VirtualGiftCategory(type_cat);
                    XmlElement catItem_ele = category.FirstNamed(QN_GIFTS_ITEMS_CATEGORY_ITEM);
                    while (catItem_ele != null) {
                        XmlElement name = null;
                        XmlElement cost = null;
                        XmlElement index = null;
                        name = catItem_ele.FirstNamed(QN_GIFTS_ITEMS_ITEM_NAME);
                        cost = catItem_ele.FirstNamed(QN_GIFTS_ITEMS_ITEM_COST);
                        index = catItem_ele.FirstNamed(QN_GIFTS_ITEMS_ITEM_INDEX);
                        String name_str = null;
                        String cost_str = null;
                        // Defaults for a gift that lacks a child element: null name, null cost and
                        // index -1.
                        int index_str = -1;
                        if (name != null) {
                            name_str = name.BodyText();
                        }
                        if (cost != null) {
                            cost_str = cost.BodyText();
                        }
                        if (index != null) {
                            index_str = (Convert.ToInt32(index.BodyText()));
                        }

                        VirtualGift e = new VirtualGift(name_str, cost_str, index_str);
                        catItem.addVirtualItem(e);
                        catItem_ele = catItem_ele.NextNamed(QN_GIFTS_ITEMS_CATEGORY_ITEM);
                    }

                    giftsStore.addVirtualItemCategory(catItem);
                    category = category.NextNamed(QN_GIFTS_ITEMS_CATEGORY);
                }

                // Applied after all categories are parsed, so the store is complete when the
                // success event fires.
                giftsStore.setIconsPerRow(count);
                giftsStore.setImageUrl(imageurl);

                this.fireGetGiftsItemsSuccessEvent(giftsStore, giftsHash_);
            }
        }
        /// <summary>
        /// Reads the event into a local so the null check and the invocation use the same delegate.
        /// </summary>
        protected virtual void fireGetGiftsItemsSuccessEvent(VirtualGiftsStore itemsStore, string giftsHash) {
            EventHandler<GenericEventArgs2<VirtualGiftsStore, string>> handler = OnGetGiftsItemsSuccess;
            if (handler != null) {
                handler(this, new GenericEventArgs2<VirtualGiftsStore, string>(itemsStore, giftsHash));
            }
        }

        /// <summary>
        /// Raises the event with EventArgs.Empty, so subscribers learn that the request failed but
        /// not why.
        /// </summary>
        protected virtual void fireGetGiftsHashErrorEvent() {
            EventHandler handler = OnGetGiftsItemsError;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

    }
}
