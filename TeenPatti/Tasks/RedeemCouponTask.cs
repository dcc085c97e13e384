/*
 * Sends one redeem-coupon set iq and reports the server's reply as a success or error event. A
 * caller creates the task and calls RedeemCoupon while it is still in STATE_INIT, which builds and
 * stores the request. ProcessStart then sends it and moves to STATE_RESPONSE. HandleStanza claims
 * the reply whose id matches, queues it and parses it on the spot, firing OnRedeemCouponSuccess or
 * OnRedeemCouponError; ProcessResponse then dequeues it and finishes. If no reply arrives within
 * 30 seconds, OnTimeout fires the error event with "timeout".
 */
using System;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class RedeemCouponTask : XmppTask
    {
        protected static readonly string NS_MELVIZO_REDEEM_COUPON = "teenpatti:iq:redeemcoupon";
        protected static readonly QName QN_MELVIZO_REDEEM_COUPON_QUERY = new QName(true, NS_MELVIZO_REDEEM_COUPON, "query");
        protected static readonly QName QN_MELVIZO_REDEEM_COUPON_QUOPON_CODE = new QName(true, NS_MELVIZO_REDEEM_COUPON, "coupon_code");
        protected static readonly QName QN_MELVIZO_REDEEM_COUPON_QUOPON_TYPE = new QName(true, NS_MELVIZO_REDEEM_COUPON, "coupon_type");
        protected static readonly QName QN_MELVIZO_REDEEM_COUPON_QUOPON_USERNAME = new QName(true, NS_MELVIZO_REDEEM_COUPON, "username");
        protected static readonly QName QN_MELVIZO_REDEEM_COUPON_QUOPON_BUILDTYPE = new QName(true, NS_MELVIZO_REDEEM_COUPON, "build_type");
        protected static readonly QName QN_MELVIZO_REDEEM_ANDROID_ID = new QName(true, NS_MELVIZO_REDEEM_COUPON, "aid");
        protected static readonly QName QN_MELVIZO_REDEEM_ADVERTISER_ID = new QName(true, NS_MELVIZO_REDEEM_COUPON, "advid");
        protected static readonly QName QN_MELVIZO_REDEEM_COUPON_ERROR = new QName(true, NS_MELVIZO_REDEEM_COUPON, "error");
        
        /// <summary>
        /// Static counter shared by every instance so ids stay distinct across requests in this
        /// process; the static constructor starts it at zero.
        /// </summary>
        protected static int nextId_;
        public event EventHandler<GenericEventArgs1<String>> OnRedeemCouponSuccess;
        public event EventHandler<GenericEventArgs1<String>> OnRedeemCouponError;

        /// <summary>
        /// Id of the outgoing iq, set by RedeemCoupon and compared against replies in HandleStanza.
        /// </summary>
        private String id_;
        /// <summary>
        /// Request built by RedeemCoupon and held until ProcessStart sends it.
        /// </summary>
        private XmlElement stanza_;

        public RedeemCouponTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            // Arms a 30-second limit, after which OnTimeout runs.
            set_timeout_seconds(30);
        }

        public XmppReturnStatus RedeemCoupon(Jid server, RedeemCouponStruct redeemCouponStruct)
        {
            // Rejects a call once the task has left STATE_INIT, and rejects null arguments,
            // without building anything.
            if ((GetState() != TaskState.STATE_INIT) || 
                (server == null) || 
                (redeemCouponStruct == null))
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            // A fresh id per request, e.g. "RedeemCouponTask0" on the first call in the process.
            id_ = NextId();
            XmlElement iq = MakeIq(XmppConstants.STR_SET, server, id_);
            XmlElement query = new XmlElement(QN_MELVIZO_REDEEM_COUPON_QUERY, true);
            iq.AddElement(query);
            
            // coupon_code is always sent, even when the struct's code is null or empty.
            XmlElement coupon_code = new XmlElement(QN_MELVIZO_REDEEM_COUPON_QUOPON_CODE);
            coupon_code.SetBodyText(redeemCouponStruct.couponCode);
            query.AddElement(coupon_code);

            // Optional fields are left out entirely when null or empty, rather than sent as empty
            // elements.
            if (!string.IsNullOrEmpty(redeemCouponStruct.couponType))
            {
                XmlElement coupon_type = new XmlElement(QN_MELVIZO_REDEEM_COUPON_QUOPON_TYPE);
                coupon_type.SetBodyText(redeemCouponStruct.couponType);
                query.AddElement(coupon_type);
            }

            if (!string.IsNullOrEmpty(redeemCouponStruct.androidId))
            {
                XmlElement android_id = new XmlElement(QN_MELVIZO_REDEEM_ANDROID_ID);
                android_id.SetBodyText(redeemCouponStruct.androidId);
                query.AddElement(android_id);
            }

            if (!string.IsNullOrEmpty(redeemCouponStruct.advertiserId))
            {
                XmlElement adv_id = new XmlElement(QN_MELVIZO_REDEEM_ADVERTISER_ID);
                adv_id.SetBodyText(redeemCouponStruct.advertiserId);
                query.AddElement(adv_id);
            }

            // username and build_type carry fixed literals, not values from the struct.
            XmlElement username = new XmlElement(QN_MELVIZO_REDEEM_COUPON_QUOPON_USERNAME);
            username.SetBodyText("abc");
            query.AddElement(username);
            
            XmlElement buildtype = new XmlElement(QN_MELVIZO_REDEEM_COUPON_QUOPON_BUILDTYPE);
            buildtype.SetBodyText("mini_casino");
            query.AddElement(buildtype);
            
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public override bool HandleStanza(libjingleCSharp.Interfaces.XMLLite.XmlElement stanza)
        {
            Jid from = XmppConstants.JID_EMPTY;

            // Claims only a response iq carrying id_; anything else returns false so other
            // handlers can see it.
            if (!MatchResponseIqFromArbitrary(stanza, from, id_))
            {
                return false;
            }

            // Queued so ProcessResponse can wake and finish. Parsing happens here, so the event
            // fires before the task reaches STATE_DONE.
            QueueStanza(stanza);

            ParseResponse(stanza);

            return true;
        }

        protected override TaskState OnTimeout()
        {
            // Reports the timeout to subscribers before the base class decides the resulting
            // state.
            fireRedeemCouponErrorEvent("timeout");
            return base.OnTimeout();
        }

        protected override TaskState ProcessStart()
        {
            // A failed send ends the task in STATE_ERROR without raising either event.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }

        protected override TaskState ProcessResponse()
        {
            // The reply was already parsed in HandleStanza. This step only consumes it to end the
            // task, and it blocks until the reply has been queued.
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;

            return TaskState.STATE_DONE;
        }

        static RedeemCouponTask()
        {
            nextId_ = 0;
        }

        protected string NextId()
        {
            // Prefix plus the counter value, then a post-increment, e.g. counter 3 gives
            // "RedeemCouponTask3" and leaves 4.
            StringBuilder buf = new StringBuilder("RedeemCouponTask");
            buf.Append(nextId_++);
            return buf.ToString();
        }

        protected void ParseResponse(XmlElement stanza)
        {
            if (stanza == null)
            {
                return;
            }
            UnityEngine.Debug.LogError("inside redeem coupon task====== handle stanza========");
            String type = stanza.Attr(XmppConstants.QN_TYPE);
            // Any type other than result, including a missing type, is treated as failure.
            if (String.IsNullOrEmpty(type) || !type.Equals(XmppConstants.STR_RESULT))
            {
                String errorMsg = String.Empty;
                // The error child is looked up directly under the iq, not inside the query;
                // without it, subscribers receive an empty string.
                if (stanza.FirstNamed(QN_MELVIZO_REDEEM_COUPON_ERROR) != null)
                {
                    errorMsg = stanza.FirstNamed(QN_MELVIZO_REDEEM_COUPON_ERROR).BodyText();
                }
                fireRedeemCouponErrorEvent(errorMsg);
            }
            else
            {
                // Success carries the fixed text "success", not data from the reply.
                fireRedeemCouponSuccessEvent("success");
            }
        }

        protected virtual void fireRedeemCouponSuccessEvent(String msg)
        {
            UnityEngine.Debug.LogError("inside redeem coupon task======  success========");
            if (OnRedeemCouponSuccess != null)
            {
                OnRedeemCouponSuccess(this, new GenericEventArgs1<String>(msg));
            }
        }

        protected virtual void fireRedeemCouponErrorEvent(String error)
        {
            UnityEngine.Debug.LogError("inside redeem coupon task====== error========");
            if (OnRedeemCouponError != null)
            {
                OnRedeemCouponError(this, new GenericEventArgs1<string>(error));
            }
        }

    }
}
