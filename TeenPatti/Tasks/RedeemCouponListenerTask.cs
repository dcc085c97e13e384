/*
 * Listens for server-pushed redeemed-coupon status iqs, turns each into a RedeemCouponInfoStruct
 * event, and acknowledges them. HandleStanza claims only iq stanzas that carry a query in the
 * broadcast namespace. It queues each one, then at once parses it and raises
 * IncomingRedeemCouponNotification, so subscribers hear of a stanza before any reply is sent.
 * ProcessStart later drains the queue and answers each set iq with a result carrying the same id.
 */
using System;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;
using TeenPatti.Structs;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMLLite;

namespace TeenPatti.Tasks
{
    public class RedeemCouponListenerTask : XmppTask
    {
        public RedeemCouponListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }


        /// <summary>
        /// Namespace shared by every qualified name below; a pushed query must be in this exact
        /// namespace to be claimed.
        /// </summary>
        private static readonly string NS_MELVIZO_REDEEMED_COUPON_STATUS = "teenpatti:iq:broadcast:redeemedcouponstatus";
        static readonly QName NS_MELVIZO_REDEEMED_COUPON_STATUS_QUERY = new QName(true, NS_MELVIZO_REDEEMED_COUPON_STATUS, "query");
        static readonly QName QN_MELVIZO_REDEEMED_COUPON_STATUS_REFERRER = new QName(true, NS_MELVIZO_REDEEMED_COUPON_STATUS, "referrer");
        static readonly QName QN_MELVIZO_REDEEMED_COUPON_STATUS_USER = new QName(true, NS_MELVIZO_REDEEMED_COUPON_STATUS, "user");
        static readonly QName QN_MELVIZO_REDEEMED_COUPON_STATUS_MESSAGE = new QName(true, NS_MELVIZO_REDEEMED_COUPON_STATUS, "message");
        static readonly QName QN_MELVIZO_REDEEMED_COUPON_STATUS_FRIENDS_NAME = new QName(true, NS_MELVIZO_REDEEMED_COUPON_STATUS, "friends_name");
        static readonly QName QN_MELVIZO_REDEEMED_COUPON_STATUS_INCENTIVE_CHIPS = new QName(true, NS_MELVIZO_REDEEMED_COUPON_STATUS, "incentive_chips");

        /// <summary>
        /// Raised from inside HandleStanza through Signal, once per claimed stanza.
        /// </summary>
        public event EventHandler<GenericEventArgs1<RedeemCouponInfoStruct>> IncomingRedeemCouponNotification;

        protected override TaskState ProcessStart()
        {
            // Takes one stanza queued by HandleStanza. Returning STATE_START loops back here, so a
            // burst of pushes is answered one per pass until the queue is empty and the task
            // blocks.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }

            // Only set iqs get a result; stanzas of other types are dequeued without a reply.
            if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_SET))
            {
                SendResponseToServer(stanza);
            }

            return TaskState.STATE_START;
        }

        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement iq = MakeIqResult(stanza);
            // Copies the request id onto the result so the server can pair the acknowledgment with
            // its push.
            iq.SetAttr(XmppConstants.QN_ID, stanza.Attr(XmppConstants.QN_ID));
            SendStanza(iq);
        }

        public override Boolean HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement query = stanza.FirstNamed(NS_MELVIZO_REDEEMED_COUPON_STATUS_QUERY);
                // Non-iq stanzas, and iqs without the namespaced query, are left for other
                // handlers by returning false.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                {
                    return false;
                }
                // Queued for the acknowledgment in ProcessStart before parsing, so the reply still
                // goes out even if no one subscribes to the event.
                QueueStanza(stanza);
                Signal(stanza);
                return true;
            }
            return false;
        }

        private void Signal(XmlElement stanza)
        {
            XmlElement query = stanza.FirstNamed(NS_MELVIZO_REDEEMED_COUPON_STATUS_QUERY);
            if (query != null)
            {
                RedeemCouponInfoStruct msg = new RedeemCouponInfoStruct();

                XmlElement user = query.FirstNamed(QN_MELVIZO_REDEEMED_COUPON_STATUS_USER);
                // m_isuser records only whether a user child exists; its text is not read.
                if (user != null)
                {
                    msg.m_isuser = true;
                }
                else
                {
                    msg.m_isuser = false;
                }

                // Each optional child fills its field from its body text; a missing child leaves
                // the struct's default for that field.
                XmlElement message = query.FirstNamed(QN_MELVIZO_REDEEMED_COUPON_STATUS_MESSAGE);
                if (message != null)
                {
                    msg.m_message = message.BodyText();
                }

                XmlElement friendName = query.FirstNamed(QN_MELVIZO_REDEEMED_COUPON_STATUS_FRIENDS_NAME);
                if (friendName != null)
                {
                    msg.m_friendName = friendName.BodyText();
                }

                XmlElement incentiveChips = query.FirstNamed(QN_MELVIZO_REDEEMED_COUPON_STATUS_INCENTIVE_CHIPS);
                if (incentiveChips != null)
                {
                    msg.m_incentiveChips = incentiveChips.BodyText();
                }
                
                FireIncomingRedeemCouponNotificationEvent(msg);
            }
        }

        protected virtual void FireIncomingRedeemCouponNotificationEvent(RedeemCouponInfoStruct msgStruct)
        {
            // Skips raising when no handler is attached.
            if(IncomingRedeemCouponNotification != null)
                IncomingRedeemCouponNotification(this, new GenericEventArgs1<RedeemCouponInfoStruct>(msgStruct));
        }
        
    }
}
