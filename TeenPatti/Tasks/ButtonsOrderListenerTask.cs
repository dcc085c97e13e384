/*
 * Receives the server's button layout IQ in the "teenpatti:iq:buttonorder" namespace, turns each
 * listed button into a TeenPattiButtonsOrderStruct and delivers the whole list through
 * OnGetButtonsIndexReceived. HandleStanza queues the stanza for acknowledgement and then parses it
 * on the spot. It reads every "button" element first and then every "button1" element, each in
 * document order. Only WINNER, GIFTS and NEWGIFTS buttons get their promotion details read; other
 * buttons keep just their type and index. ProcessStart later sends the IQ result for "set"
 * requests.
 */
using System;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;

using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class ButtonsOrderListenerTask: XmppTask
    {
        #region Events
        /// <summary>
        /// Subscribers receive the parsed list in the order the elements were read; it is not
        /// sorted by buttonIndex.
        /// </summary>
        public event EventHandler<TalkEventArgs.GenericEventArgs1<System.Collections.Generic.List<TeenPattiButtonsOrderStruct>>> OnGetButtonsIndexReceived;
        #endregion
        
        public ButtonsOrderListenerTask(Task parent): base(parent, HandlerLevel.HL_TYPE){}
        
        #region stanzas strings
        private static string NS_MELVIZO_TEENPATTI_BUTONS_ORDER = "teenpatti:iq:buttonorder";
        private static QName QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_QUERY = new QName(true,NS_MELVIZO_TEENPATTI_BUTONS_ORDER, "query");
        private static QName QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON = new QName(true,NS_MELVIZO_TEENPATTI_BUTONS_ORDER, "button");
        private static QName QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_1 = new QName(true,NS_MELVIZO_TEENPATTI_BUTONS_ORDER, "button1");
        private static QName QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_INDEX = new QName(true,NS_MELVIZO_TEENPATTI_BUTONS_ORDER, "index");
        private static QName QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_TYPE = new QName(true,NS_MELVIZO_TEENPATTI_BUTONS_ORDER, "type");
        private static QName QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_TEXT = new QName(true,NS_MELVIZO_TEENPATTI_BUTONS_ORDER, "defaulttext");
        private static QName QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_CLAIMURL = new QName(true,NS_MELVIZO_TEENPATTI_BUTONS_ORDER, "claimurl");
        private static QName QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_IMAGEURL = new QName(true,NS_MELVIZO_TEENPATTI_BUTONS_ORDER, "btnimageurl");
        private static QName QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_IMAGEHASH = new QName(true,NS_MELVIZO_TEENPATTI_BUTONS_ORDER, "btnimagehash");
        private static QName QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_PROMOTIONNAME = new QName(true,NS_MELVIZO_TEENPATTI_BUTONS_ORDER, "promotionname");
        private static QName QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_PROMOTIONSUBNAME = new QName(true,NS_MELVIZO_TEENPATTI_BUTONS_ORDER, "promotionsubname");
        private static QName QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_ZIPNAME = new QName( true, NS_MELVIZO_TEENPATTI_BUTONS_ORDER, "btnfoldername");
        #endregion
        #region XMPPTask overrides
        /// <summary>
        /// Handles one queued stanza per pass. STATE_BLOCKED waits while the queue is empty;
        /// otherwise "set" IQs are acknowledged and STATE_START keeps the task looping for the next
        /// one.
        /// </summary>
        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED; 
            }
            
            if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_SET))
            {
                SendResponseToServer(stanza);
            }
            return TaskState.STATE_START;
        }
        
        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement pResult = MakeIqResult(stanza);
            // Copies the request id onto the result so the server can match the acknowledgement to
            // its request.
            pResult.SetAttr(XmppConstants.QN_ID, stanza.Attr(XmppConstants.QN_ID));
            SendStanza(pResult);
        }
        
        public override bool HandleStanza(XmlElement stanza)
        {
            // Rejects null stanzas, non-iq stanzas and iqs without the buttonorder query,
            // returning false so other handlers may take them. Any iq type that passes is parsed,
            // not only "set".
            if((stanza == null ) || !stanza.Name().Equals(XmppConstants.QN_IQ) || (stanza.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_QUERY) == null))
            {
                return false;
            }
            // Queued before parsing so ProcessStart can acknowledge it. The parsing and the event
            // below run synchronously inside this call, not in ProcessStart.
            QueueStanza(stanza);
            var pQuery =  stanza.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_QUERY);
            if(pQuery != null)
            {
                var btnData = pQuery.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON);
                // Built fresh for each stanza, so each event carries a complete new list. A query
                // with no button elements still produces an event with an empty list.
                System.Collections.Generic.List<TeenPattiButtonsOrderStruct> buttonsOrderList = new System.Collections.Generic.List<TeenPattiButtonsOrderStruct>();
                while (btnData != null)
                {
                    TeenPattiButtonsOrderStruct tboObject = new TeenPattiButtonsOrderStruct();
                    // Type and index are looked up up front. childNode is then reused for each
                    // optional field, so after the type test it no longer points at the type
                    // element.
                    var childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_TYPE);
                    var childIndex = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_INDEX);
                    if (childNode != null)
                    {
                        // The type text is mapped by the struct's own getButtonType. A button
                        // without a type element skips this block and keeps the struct's default
                        // type.
                        tboObject.buttonType = tboObject.getButtonType(childNode.BodyText());
                        if (tboObject.buttonType.Equals(TeenPattiButtonsOrderStruct.ButtonType.WINNER) ||
                           tboObject.buttonType.Equals(TeenPattiButtonsOrderStruct.ButtonType.GIFTS)||
                            tboObject.buttonType.Equals(TeenPattiButtonsOrderStruct.ButtonType.NEWGIFTS))
                        {
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_CLAIMURL);
                            if (childNode != null)
                            {
                                tboObject.claimUrl = childNode.BodyText();
                            }
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_IMAGEURL);
                            if (childNode != null)
                            {
                                tboObject.imgUrl = childNode.BodyText();
                                // Makes the image URL name a zip archive by checking its last
                                // three characters: "img/btn" becomes "img/btn.zip", while
                                // "img/btn.zip" is left as it is.
                                if (!tboObject.imgUrl.Substring(tboObject.imgUrl.Length - 3).Equals("zip"))
                                    tboObject.imgUrl += ".zip";
                            }
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_TEXT);
                            if (childNode != null)
                            {
                                tboObject.defaultText = childNode.BodyText();
                            }
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_IMAGEHASH);
                            if (childNode != null)
                            {
                                tboObject.imgHash = childNode.BodyText();
                            }
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_PROMOTIONNAME);
                            if (childNode != null)
                            {
                                tboObject.promotionName = childNode.BodyText();
                            }
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_PROMOTIONSUBNAME);
                            if (childNode != null)
                            {
                                tboObject.promotionSubName = childNode.BodyText();
                            }
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_ZIPNAME);
                            if (childNode != null)
                            {
                                tboObject.zipName = childNode.BodyText();
                            }
                            
                        }
                    }
                    // The index is read for every button, whatever its type. Convert.ToInt32
                    // throws FormatException on non-numeric text; that exception leaves
                    // HandleStanza before the event is raised.
                    if (childIndex != null)
                    {
                        tboObject.buttonIndex = System.Convert.ToInt32(childIndex.BodyText());
                    }
                    buttonsOrderList.Add(tboObject);
                    // NextNamed moves to the following sibling with the same name, so button
                    // elements mixed with other children are still visited in order.
                    btnData = btnData.NextNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON);
                }
                // The second pass reads "button1" elements for the same fields as the first pass.
                // The one difference is that their image URL is kept exactly as sent, with no
                // ".zip" added.
                btnData = pQuery.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_1);
                while (btnData != null)
                {
                    TeenPattiButtonsOrderStruct tboObject = new TeenPattiButtonsOrderStruct();
                    var childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_TYPE);
                    var childIndex = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_INDEX);
                    if (childNode != null)
                    {
                        tboObject.buttonType = tboObject.getButtonType(childNode.BodyText());
                        if (tboObject.buttonType.Equals(TeenPattiButtonsOrderStruct.ButtonType.WINNER) || 
                           tboObject.buttonType.Equals(TeenPattiButtonsOrderStruct.ButtonType.GIFTS) || tboObject.buttonType.Equals(TeenPattiButtonsOrderStruct.ButtonType.NEWGIFTS))
                        {
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_CLAIMURL);
                            if (childNode != null)
                            {
                                tboObject.claimUrl = childNode.BodyText();
                            }
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_IMAGEURL);
                            if (childNode != null)
                            {
                                tboObject.imgUrl = childNode.BodyText();
                            }
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_TEXT);
                            if (childNode != null)
                            {
                                tboObject.defaultText = childNode.BodyText();
                            }
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_IMAGEHASH);
                            if (childNode != null)
                            {
                                tboObject.imgHash = childNode.BodyText();
                            }
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_PROMOTIONNAME);
                            if (childNode != null)
                            {
                                tboObject.promotionName = childNode.BodyText();
                            }
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_PROMOTIONSUBNAME);
                            if (childNode != null)
                            {
                                tboObject.promotionSubName = childNode.BodyText();
                            }
                            childNode = btnData.FirstNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_ZIPNAME);
                            if (childNode != null)
                            {
                                tboObject.zipName = childNode.BodyText();
                            }
                        }
                    }
                    if (childIndex != null)
                    {
                        tboObject.buttonIndex = System.Convert.ToInt32(childIndex.BodyText());
                    }
                    // These entries are appended after every "button" entry. For example, a stanza
                    // with two button elements and one button1 element yields a list of three in
                    // that order.
                    buttonsOrderList.Add(tboObject);
                    btnData = btnData.NextNamed(QN_NS_MELVIZO_TEENPATTI_BUTONS_ORDER_BUTTON_1);
                }
                
                // Raised once per matching stanza with the combined list.
                SignalButtonsOrderReceived(buttonsOrderList);
            }
            // Returns true even when the query yields no buttons, so the stanza is claimed once
            // the query is present.
            return true;
        }
        #endregion
        #region Event Invocators
        /// <summary>
        /// Copies the delegate to a local before the null test, so the check and the call see the
        /// same handler. With no subscribers the list is dropped.
        /// </summary>
        private void SignalButtonsOrderReceived(System.Collections.Generic.List<TeenPattiButtonsOrderStruct> buttonsOrderList)
        {
            EventHandler<TalkEventArgs.GenericEventArgs1<System.Collections.Generic.List<TeenPattiButtonsOrderStruct>>> handler = OnGetButtonsIndexReceived;
            if (handler != null)
            {
                handler(this, new TalkEventArgs.GenericEventArgs1<System.Collections.Generic.List<TeenPattiButtonsOrderStruct>>(buttonsOrderList));
            }
        }
        #endregion
    }
}
