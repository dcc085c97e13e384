/*
 * Sends a purchase receipt to a server as one XMPP set query and reports the outcome through two
 * events keyed by product id. A caller first fills the request with SendPaymentReceipt while the
 * task is still in its initial state. ProcessStart then sends that stored stanza and moves to
 * waiting for a response. HandleStanza queues a stanza only when it matches as a reply to the
 * generated request id, and ProcessResponse turns that reply into a success or error event before
 * finishing. If the 30-second limit passes first, OnTimeout raises the error event instead.
 */
using System;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace libjingleCSharp.Source.GameCommonTasks
{
    public class PaymentReceiptTask : XmppTask
    {
        protected static readonly string NS_PAYMENT = "melvizo:iq:payment";

        protected static readonly QName QN_PAYMENT_QUERY = new QName(true, NS_PAYMENT, "query");
        protected static readonly QName QN_PAYMENT_DEVICEID = new QName(true, NS_PAYMENT, "deviceid");
        protected static readonly QName QN_PAYMENT_PRODUCTID = new QName(true, NS_PAYMENT, "productid");
        protected static readonly QName QN_PAYMENT_PAYMENTTOKEN = new QName(true, NS_PAYMENT, "token");
        protected static readonly QName QN_PAYMENT_INAPPVERSION = new QName(true, NS_PAYMENT, "inappversion");
        protected static readonly QName QN_PAYMENT_SIGNATURE = new QName(true, NS_PAYMENT, "signature");
        /// <summary>
        /// Has an empty namespace so it matches an unprefixed code attribute on the reply's error
        /// element, unlike the other names, which match child elements.
        /// </summary>
        protected static readonly QName QN_PAYMENT_ERROR_CODE = new QName(true, String.Empty, "code");
        protected static readonly QName QN_PAYMENT_PAYMENT_PLATFORM = new QName(true, NS_PAYMENT, "platform");

        /// <summary>
        /// Shared by every instance, so ids stay distinct across tasks in the process; it only
        /// grows.
        /// </summary>
        private static int next_id = 0;

        public event EventHandler<GenericEventArgs1<String>> OnPaymentReceiptSuccess = null;
        public event EventHandler<GenericEventArgs3<String, String, String>> OnPaymentReceiptError = null;

        /// <summary>
        /// Built by SendPaymentReceipt and sent by ProcessStart; it stays null until
        /// SendPaymentReceipt succeeds, so that call must come before the task starts.
        /// </summary>
        private XmlElement stanza_ = null;
        private string id_ = null;
        /// <summary>
        /// Kept from the request because the reply is not parsed for it; both events hand this
        /// value back to subscribers.
        /// </summary>
        private string productId_ = null;

        public PaymentReceiptTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }

        public override void Destructor()
        {
            // Drops all subscribers before base cleanup; the fire methods check for null, so no
            // handler is invoked after this.
            OnPaymentReceiptSuccess = null;
            OnPaymentReceiptError = null;
            base.Destructor();
        }

        public XmppReturnStatus SendPaymentReceipt(Jid server,
        string deviceId, string platform, String productId,
                                              String purchaseToken, String version,
                                              String signature)
        {
            // The request can be built only once, before the task has started; any later call
            // leaves the stored stanza unchanged and returns BADSTATE.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            id_ = NextId();
            productId_ = productId;
            // A set iq addressed to server; the query gets deviceid, platform, token, inappversion
            // and signature children in that order, each holding its argument as text.
            XmlElement iq = MakeIq(XmppConstants.STR_SET, server, id_);
            XmlElement query = new XmlElement(QN_PAYMENT_QUERY, true);
            XmlElement deviceIdElement = new XmlElement(QN_PAYMENT_DEVICEID);
            deviceIdElement.AddText(deviceId);
            XmlElement platformElement= new XmlElement(QN_PAYMENT_PAYMENT_PLATFORM);
            platformElement.AddText(platform);
            XmlElement paymentTokenElement = new XmlElement(QN_PAYMENT_PAYMENTTOKEN);
            paymentTokenElement.AddText(purchaseToken);
            query.AddElement(deviceIdElement);
            query.AddElement(platformElement);
            query.AddElement(paymentTokenElement);
            XmlElement inAppVersionElement = new XmlElement(QN_PAYMENT_INAPPVERSION);
            inAppVersionElement.AddText(version);
            XmlElement signatureElement = new XmlElement(QN_PAYMENT_SIGNATURE);
            signatureElement.AddText(signature);
            query.AddElement(inAppVersionElement);
            query.AddElement(signatureElement);
            iq.AddElement(query);
            stanza_ = iq;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Appends the shared counter to a fixed prefix and then increments it, so the first id
        /// ends in 0 and the next ends in 1.
        /// </summary>
        public String NextId()
        {
            StringBuilder sb = new StringBuilder("PaymentRecieptTask");
            sb.Append(next_id++);
            return sb.ToString();
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            Jid arbitraryServer = XmppConstants.JID_EMPTY;

            // Passes the empty JID as the expected sender together with id_; a stanza that fails
            // this match is not queued, and false is returned.
            if (!MatchResponseIqFromArbitrary(stanza, arbitraryServer, id_))
            {
                return false;
            }

            QueueStanza(stanza);
            return true;
        }

        protected override TaskState ProcessStart() {
            // If sending fails, the task ends in error without firing either event.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }

    	    return TaskState.STATE_RESPONSE;
        }

        protected override TaskState ProcessResponse() {
    	    XmlElement stanza = NextStanza();
    	    // No queued reply yet, so block until HandleStanza queues one.
    	    if (stanza == null) {
    	        return TaskState.STATE_BLOCKED;
    	    }

    	    // Any type other than result counts as failure; the text defaults to a generic
    	    // message, and the code stays null unless the error element supplies them.
    	    if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                string errorString = "Payment receipt error";
                string statusCode = null;

                XmlElement errFrom = stanza.FirstNamed(XmppConstants.QN_ERROR);
                if (errFrom != null)
                {
                    if (errFrom.HasAttr(QN_PAYMENT_ERROR_CODE))
                    {
                        statusCode = errFrom.Attr(QN_PAYMENT_ERROR_CODE);
                    }

                    // Non-empty body text replaces the default; for example, a body of "invalid
                    // token" is passed on, while an empty body keeps "Payment receipt error".
                    errorString = string.IsNullOrEmpty(errFrom.BodyText()) ? errorString : errFrom.BodyText();
                }
                firePaymentErrorEvent(productId_, errorString, statusCode);
                return TaskState.STATE_DONE;
            }
            else
            {
                // A result fires success only if it carries the payment query element; a bare
                // result fires nothing but still ends the task.
                XmlElement query = stanza.FirstNamed(QN_PAYMENT_QUERY);
                if (query != null)
                {
                    firePaymentSuccessEvent(productId_);
                }
            }
            
    	    return TaskState.STATE_DONE;
        }

        protected override TaskState OnTimeout() {
    	    // A timeout reports an empty code, while a server error without a code attribute
    	    // reports null, so handlers can tell the two apart.
    	    firePaymentErrorEvent(productId_, "Task timeout!!", string.Empty);
    	    return base.OnTimeout();
        }

        private void firePaymentSuccessEvent(string productId)
        {
            if (OnPaymentReceiptSuccess != null)
                OnPaymentReceiptSuccess(this, new GenericEventArgs1<string>(productId));
        }

        private void firePaymentErrorEvent(string productId, string error, string errorCode)
        {
            if (OnPaymentReceiptError != null)
                OnPaymentReceiptError(this, new GenericEventArgs3<string, string, string>(productId, error, errorCode));
        }
    };
}
