/*
 * Fetches the in-app product catalogue for one platform over an IQ get and hands listeners a
 * ProductListStruct. getProductList builds the request with a platform child while the task is in
 * its initial state, ProcessStart sends it, and ProcessResponse completes after HandleStanza has
 * queued the reply whose id matches. HandleStanza also parses that reply on the spot, filling
 * separate chip and diamond lists and then flagging best-buy and popular entries by id. Success
 * and failure share one event and are told apart by a null value, and a 30-second timeout raises
 * the failure form.
 */
using System.Text;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Structs;

namespace TeenPatti.Tasks {
    public class GetInAppProductListTask : XmppTask {
        protected static readonly string NS_MELVIZO_INAPP_PRODUCTLIST;
        protected static readonly QName QN_MELVIZO_INAPP_PRODUCTLIST_QUERY;
        protected static readonly QName QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ID;
        protected static readonly QName QN_MELVIZO_INAPP_PRODUCTLIST_D_PRODUCT_ID;
        protected static readonly QName QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ISBESTBUY;
        protected static readonly QName QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ISPOPULAR;
        protected static readonly QName QN_MELVIZO_INAPP_PRODUCTLIST_PLATFORM;
        protected static readonly QName QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_NAME;
        protected static readonly QName QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_IMAGEURL;
        protected static readonly QName QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_VALUE;
        /// <summary>
        /// Counter shared across all instances; its value is appended to the class name to form
        /// each request id.
        /// </summary>
        protected static int nextId_;
        private string id_;
        /// <summary>
        /// Request prepared by getProductList and sent unchanged by ProcessStart.
        /// </summary>
        private XmlElement stanza_;

        public GetInAppProductListTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE) {
                set_timeout_seconds(30);
        }

        static GetInAppProductListTask() {
            NS_MELVIZO_INAPP_PRODUCTLIST = "teenpatti:iq:productlist";
            QN_MELVIZO_INAPP_PRODUCTLIST_QUERY = new QName(true, NS_MELVIZO_INAPP_PRODUCTLIST, "query");
            QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ID = new QName(true, NS_MELVIZO_INAPP_PRODUCTLIST, "productid");
            QN_MELVIZO_INAPP_PRODUCTLIST_D_PRODUCT_ID = new QName(true, NS_MELVIZO_INAPP_PRODUCTLIST, "dproductid");
            QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ISBESTBUY = new QName(true, NS_MELVIZO_INAPP_PRODUCTLIST, "bestbuy");
            QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ISPOPULAR = new QName(true, NS_MELVIZO_INAPP_PRODUCTLIST, "popular");
            QN_MELVIZO_INAPP_PRODUCTLIST_PLATFORM = new QName(true, NS_MELVIZO_INAPP_PRODUCTLIST, "platform");
            // Name, url and value are read as attributes with an empty namespace, unlike the child
            // elements, which live in the product-list namespace.
            QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_NAME = new QName(true, XmlConstants.STR_EMPTY, "name");
            QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_IMAGEURL = new QName(true, XmlConstants.STR_EMPTY, "url");
            QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_VALUE = new QName(true, XmlConstants.STR_EMPTY, "value");
            nextId_ = 0;
        }

        #region Events
        /// <summary>
        /// Annouces the success or failure of the getInAppProductListTask. On Error the product list will be null
        /// </summary>
        public event System.EventHandler<GenericEventArgs1<ProductListStruct>> OnGetInAppProductList;
        #endregion

        public override void Destructor() {
            base.Destructor();
            OnGetInAppProductList = null;
        }

        public XmppReturnStatus getProductList(Jid server, string platform) {
            // A null server is reported with the same bad-state status as a task that has already
            // started, so the caller gets one status for both cases.
            if ((GetState() != TaskState.STATE_INIT) || (server == null)) {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            /* <iq type="get" to="server" id="79">
                   <query xmlns="teenpatti:iq:productlist">
                   <platform>WP8</platform>
                   </query>
               </iq>
             */
            id_ = NextId();
            var iq = MakeIq(XmppConstants.STR_GET, server, id_);
            var query = new XmlElement(QN_MELVIZO_INAPP_PRODUCTLIST_QUERY, true);
            // The platform element is created without the extra flag passed for the query element,
            // and its text is the caller's platform string.
            var platformElem = new XmlElement(QN_MELVIZO_INAPP_PRODUCTLIST_PLATFORM);
            platformElem.AddText(platform);
            query.AddElement(platformElem);
            iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected override TaskState OnTimeout() {
            fireGetInAppProductListErrorEvent();
            return base.OnTimeout();
        }

        /// <summary>
        /// Parsing has already happened in HandleStanza, so this only waits for the queued reply
        /// and then ends the task; blocked keeps the task waiting until a stanza arrives.
        /// </summary>
        protected override TaskState ProcessResponse() {
            var stanza = NextStanza();
            if (stanza == null) {
                return TaskState.STATE_BLOCKED;
            }
            return TaskState.STATE_DONE;
        }

        protected override TaskState ProcessStart() {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }

        protected string NextId() {
            var ost = new StringBuilder("GetInAppProductListTask");
            ost.Append(nextId_++);
            return ost.ToString();
        }

        public override bool HandleStanza(XmlElement stanza) {
            // Only replies whose id matches the current request are taken, whatever their sender.
            if (!MatchResponseIqFromArbitrary(stanza, XmppConstants.JID_EMPTY, id_)) {
                return false;
            }

            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        protected void ParseResponse(XmlElement stanza) {
            if (stanza == null) {
                return;
            }
            var type = stanza.Attr(XmppConstants.QN_TYPE);
            // Error replies and replies without a type produce the failure event with a null list.
            if (string.IsNullOrEmpty(type) || !type.Equals(XmppConstants.STR_RESULT)) {
                fireGetInAppProductListErrorEvent();
                return;
            }
            if (type.Equals(XmppConstants.STR_RESULT)) {
                var query = stanza.FirstNamed(QN_MELVIZO_INAPP_PRODUCTLIST_QUERY);
                if (query == null) {
                    // A result without the query element fires no event, while ProcessResponse
                    // still ends the task.
                    return;
                }

                var productLists = new ProductListStruct();
                var productId = query.FirstNamed(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ID);
                // Each productid element becomes one chip product in document order: its body text
                // is the id, and its attributes give the name, image url and value.
                while (productId != null) {
                    var prcchipsObj = new InAppProductInfo();
                    var id = productId.BodyText();
                    var name = productId.Attr(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_NAME);
                    var imgUrl = productId.Attr(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_IMAGEURL);
                    var value = productId.Attr(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_VALUE);
                    prcchipsObj.setProductId(id);
                    prcchipsObj.setProductImgUrl(imgUrl);
                    prcchipsObj.setProductName(name);
                    prcchipsObj.setProductValue(value);
                    productLists.InAppChipsProduct.Add(prcchipsObj);
                    productId = productId.NextNamed(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ID);
                }

                // Only the first bestbuy element is read, and every chip whose id equals its text
                // is flagged, so duplicate ids are all marked.
                var bestBuyChips = query.FirstNamed(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ISBESTBUY);
                if (bestBuyChips != null) {
                    var bestBuyChipsVal = bestBuyChips.BodyText();
                    if (productLists.InAppChipsProduct.Count > 0) {
                        foreach (var prcObj in productLists.InAppChipsProduct) {
                            if (prcObj.getProductId().Equals(bestBuyChipsVal)) {
                                prcObj.IsBestValue = true;
                            }
                        }
                    }
                }

                var popularChips = query.FirstNamed(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ISPOPULAR);
                // Unlike best buy, every popular element is walked, so several chips can be
                // flagged popular.
                while (popularChips != null) {
                    var popularChipsVal = popularChips.BodyText();
                    if (productLists.InAppChipsProduct.Count > 0) {
                        foreach (var prcObj in productLists.InAppChipsProduct) {
                            if (prcObj.getProductId().Equals(popularChipsVal)) {
                                prcObj.IsPopular = true;
                            }
                        }
                    }
                    popularChips = popularChips.NextNamed(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ISPOPULAR);
                }

                // dproductid elements fill the diamond list the same way productid elements filled
                // the chip list.
                var productdid = query.FirstNamed(QN_MELVIZO_INAPP_PRODUCTLIST_D_PRODUCT_ID);
                while (productdid != null) {
                    var prcchipsObj = new InAppProductInfo();
                    var id = productdid.BodyText();
                    var name = productdid.Attr(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_NAME);
                    var imgUrl = productdid.Attr(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_IMAGEURL);
                    var value = productdid.Attr(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_VALUE);
                    prcchipsObj.setProductId(id);
                    prcchipsObj.setProductImgUrl(imgUrl);
                    prcchipsObj.setProductName(name);
                    prcchipsObj.setProductValue(value);
                    productLists.InAppDiamondProduct.Add(prcchipsObj);
                    productdid = productdid.NextNamed(QN_MELVIZO_INAPP_PRODUCTLIST_D_PRODUCT_ID);
                }

                // The same bestbuy and popular elements are applied again to diamonds, so each
                // value marks whichever list holds that id. For example, with chips c1 and c2 and
                // diamond d1, bestbuy c2 flags only c2, while popular c1 and popular d1 flag c1
                // and d1.
                var bestBuyDiamonds = query.FirstNamed(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ISBESTBUY);
                if (bestBuyDiamonds != null) {
                    var bestBuyDiamondsVal = bestBuyDiamonds.BodyText();
                    if (productLists.InAppDiamondProduct.Count > 0) {
                        foreach (var prcObj in productLists.InAppDiamondProduct) {
                            if (prcObj.getProductId().Equals(bestBuyDiamondsVal)) {
                                prcObj.IsBestValue = true;
                            }
                        }
                    }
                }

                var popularDiamonds = query.FirstNamed(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ISPOPULAR);
                while (popularDiamonds != null) {
                    var popularDiamondsVal = popularDiamonds.BodyText();
                    if (productLists.InAppDiamondProduct.Count > 0) {
                        foreach (var prcObj in productLists.InAppDiamondProduct) {
                            if (prcObj.getProductId().Equals(popularDiamondsVal)) {
                                prcObj.IsPopular = true;
                            }
                        }
                    }
                    popularDiamonds = popularDiamonds.NextNamed(QN_MELVIZO_INAPP_PRODUCTLIST_PRODUCT_ISPOPULAR);
                }

                // A result with no product elements still reaches the success event, carrying
                // empty lists.
                if (productLists.InAppChipsProduct.Count >= 0) {
                    fireGetInAppProductListSuccessEvent(productLists);
                }
                else {
                    fireGetInAppProductListErrorEvent();
                }
            }
        }

        protected virtual void fireGetInAppProductListSuccessEvent(ProductListStruct productsInfo) {
            var evt = OnGetInAppProductList;
            if (evt != null) {
                evt(this, new GenericEventArgs1<ProductListStruct>(productsInfo));
            }
        }

        /// <summary>
        /// This helper is private while the success helper is virtual, so subclasses can override
        /// how success is reported but not how failure is reported.
        /// </summary>
        private void fireGetInAppProductListErrorEvent() {
            var evt = OnGetInAppProductList;
            if (evt != null) {
                // A null value is the failure signal that listeners must check before using the
                // list.
                evt(this, new GenericEventArgs1<ProductListStruct>(null));
            }
        }
    }
}
