/*
 * Sends one redeem-diamonds set iq and reports the reply through OnDiamondConvertSuccess or
 * OnDiamondConvertError. Each event carries a value and the bare JID of the replier.
 * RedeemDiamonds must be called while the task is in STATE_INIT to build and store the request;
 * ProcessStart sends it and waits in STATE_RESPONSE. HandleStanza claims the reply with the
 * matching id, queues it and parses it immediately, so events fire before ProcessResponse dequeues
 * the reply and ends the task. A 30-second timeout raises the error event with "timeout" and a
 * null table id.
 */
using System;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Interfaces.XMLLite;

namespace TeenPatti.Tasks
{
    public class RedeemDiamondsTask : XmppTask
    {
        
        protected static readonly string NS_MELVIZO_REDEEM_DIAMONDS = "teenpatti:iq:redeemdiamonds";
        protected static readonly QName QN_MELVIZO_REDEEM_DIAMONDS_QUERY = new QName(true, NS_MELVIZO_REDEEM_DIAMONDS, "query");
        protected static readonly QName QN_MELVIZO_REDEEM_DIAMONDS_DIAMOND = new QName(true, NS_MELVIZO_REDEEM_DIAMONDS, "diamonds");
        protected static readonly QName QN_MELVIZO_REDEEM_DIAMONDS_ERROR = new QName(true, NS_MELVIZO_REDEEM_DIAMONDS, "error");

        /// <summary>
        /// Static counter shared by all instances, used by NextId to keep request ids distinct
        /// within the process.
        /// </summary>
        protected static int next_id_;
        
        public event EventHandler<GenericEventArgs2<String, String>> OnDiamondConvertSuccess;
        public event EventHandler<GenericEventArgs2<String, String>> OnDiamondConvertError;

        private String id_;
        private XmlElement stanza_;
        private Boolean isRaised_;

        public RedeemDiamondsTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
            isRaised_ = false;
        }

        /// <summary>
        /// Clears both events after base teardown so the task no longer holds references to
        /// subscribers.
        /// </summary>
        public override void Destructor()
        {
            base.Destructor();
            OnDiamondConvertSuccess = null;
            OnDiamondConvertError = null;
        }

        public XmppReturnStatus RedeemDiamonds(Jid server, String Diamond,String tableID = null)
        {
            if ((GetState() != TaskState.STATE_INIT))
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            id_ = NextId();
            XmlElement iq =null;
            // When tableID is given, it replaces server as the iq's target, and the server
            // argument is then not used.
            if (tableID != null)
            {
                iq = MakeIq(XmppConstants.STR_SET, new Jid(tableID), id_);
            }
            else
            {
                iq = MakeIq(XmppConstants.STR_SET, server, id_);
            }
            XmlElement query = new XmlElement(QN_MELVIZO_REDEEM_DIAMONDS_QUERY, true);
            XmlElement diamond = new XmlElement(QN_MELVIZO_REDEEM_DIAMONDS_DIAMOND);
            // The diamond amount is sent as the given text; it is not checked or parsed here.
            diamond.AddText(Diamond);
            query.AddElement(diamond);
            iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected string NextId()
        {
            StringBuilder buf = new StringBuilder("RedeemDiamondsTask");
            // With the counter at 0, the id is "RedeemDiamondsTask0" and the counter becomes 1.
            buf.Append(next_id_++);
            return buf.ToString();
        }

        protected override TaskState OnTimeout()
        {
            // The table id is null because no reply, and so no sender, exists.
            FireConvertDiamondError("timeout", null);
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
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;

            return TaskState.STATE_DONE;
        }

        public override bool HandleStanza(libjingleCSharp.Interfaces.XMLLite.XmlElement stanza)
        {
            Jid from = XmppConstants.JID_EMPTY;
            // Only the response iq carrying id_ is claimed; other stanzas return false.
            if (!MatchResponseIqFromArbitrary(stanza, from, id_))
            {
                return false;
            }

            QueueStanza(stanza);

            ParseResponse(stanza);

            return true;
        }

        protected void ParseResponse(XmlElement stanza)
        {
            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // Both events pass the sender's bare JID, with the resource part dropped, as their
            // tableID argument.
            string bareJid = from.BareJid.Str();

            // Any type other than result is a failure. The error text comes from an error child
            // directly under the iq and is null when that child is missing.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                String diamond = null;
                String error = null;
                XmlElement queryElem = stanza.FirstNamed(QN_MELVIZO_REDEEM_DIAMONDS_QUERY);
                if (queryElem != null)
                {
                    XmlElement diamondElem = queryElem.FirstNamed(QN_MELVIZO_REDEEM_DIAMONDS_DIAMOND);
                    if (diamondElem != null)
                    {
                        diamond = diamondElem.BodyText();
                    }
                }
                XmlElement errorElem = stanza.FirstNamed(QN_MELVIZO_REDEEM_DIAMONDS_ERROR);
                if (errorElem != null)
                {
                    error = errorElem.BodyText();
                }
                FireConvertDiamondError(error, bareJid);
            }
            else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                // A result without the query child raises neither event. With it, success carries
                // the diamonds body text, or null if that child is absent.
                XmlElement queryElem = stanza.FirstNamed(QN_MELVIZO_REDEEM_DIAMONDS_QUERY);
                if (queryElem != null)
                {
                    String diamond = null;
                    XmlElement diamondElem = queryElem.FirstNamed(QN_MELVIZO_REDEEM_DIAMONDS_DIAMOND);
                    if (diamondElem != null)
                    {
                        diamond = diamondElem.BodyText();
                    }
                    FireConvertDiamondSuccess(diamond, bareJid);
                }
            }
        }

        protected virtual void FireConvertDiamondSuccess(string diamond, string tableID)
        {
            if (OnDiamondConvertSuccess != null)
            {
                OnDiamondConvertSuccess(this, new GenericEventArgs2<string, string>(diamond, tableID));
            }
        }

        protected virtual void FireConvertDiamondError(string error, string tableID)
        {
            if (OnDiamondConvertError != null)
            {
                OnDiamondConvertError(this, new GenericEventArgs2<string, string>(error, tableID));
            }
        }
    }
}
