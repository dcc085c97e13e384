/*
 * Receives the server's gift-purchase result as a "set" IQ in the "game:iq:buygiftRes" namespace.
 * HandleStanza queues the stanza and parses it immediately. parseResponse raises OnBuyGiftSuccess
 * with the cost text for a "set" stanza and OnBuyGiftError otherwise. ProcessStart later takes the
 * stanza from the queue and sends an IQ result as the acknowledgement.
 */
using System;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;

namespace TeenPatti.Tasks
{
    public class BuyGiftItemResponseListenerTask: XmppTask
    {
        public BuyGiftItemResponseListenerTask(Task parent): base(parent, HandlerLevel.HL_TYPE){}
        
        #region XMPP & XMl data
        protected static readonly string NS_HEARTS_BUY_GIFT = "game:iq:buygiftRes";
        protected static readonly QName QN_HEARTS_BUY_GIFT_QUERY = new QName(true, NS_HEARTS_BUY_GIFT, "query");
        protected static readonly QName QN_HEARTS_BUY_GIFT_COST = new QName(true, NS_HEARTS_BUY_GIFT, "cost");
        #endregion
        #region Events
        public event EventHandler<TalkEventArgs.GenericEventArgs1<string>> OnBuyGiftSuccess;
        public event EventHandler OnBuyGiftError;
        #endregion
        
        #region XMLPPTask Overrides
        override public bool HandleStanza(XmlElement stanza)
        {
            // MatchRequestIq accepts only iqs of type "set" that carry the buygiftRes query.
            // Anything else returns false and is left for other handlers.
            if ((stanza == null ) || !MatchRequestIq(stanza,XmppConstants.STR_SET, QN_HEARTS_BUY_GIFT_QUERY))
            {
                return false;
            }
            QueueStanza(stanza);
            parseResponse(stanza);
            return true;
        }
        
        protected void SendResponse(XmlElement stanza)
        {
            // Send success(aka ack) code
            if (stanza == null)
            {
                return;
            }
            
            XmlElement resultStanza = MakeIqResult(stanza);
            SendStanza(resultStanza);
        }
        
        /// <summary>
        /// Every queued stanza is acknowledged here, and HandleStanza only queues "set" requests.
        /// With none queued the task blocks until the next one arrives, and STATE_START keeps it
        /// looping.
        /// </summary>
        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED; 
            }
            SendResponse(stanza);
            return TaskState.STATE_START;
        }
        
        /// <summary>
        /// Ends the task with STATE_DONE once a stanza is available, and blocks while none is
        /// queued.
        /// </summary>
        protected override TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }
            return TaskState.STATE_DONE;
        }
        
        /// <summary>
        /// <iq type='set'>
        ///     <query xmlns='game:iq:buygiftRes'>
        ///         <cost>5</cost>
        ///     </query>
        /// </iq>
        /// </summary>
        
        protected void parseResponse(XmlElement stanza)
        {
            // Fires the error event when the type is missing or is not "set". A "set" stanza fires
            // success with the cost body text, for example "5" for the sample above, or null when
            // no cost element exists. A "set" stanza without the query fires neither event.
            if (stanza == null)
            {
                return;
            }
            String sType = stanza.Attr(XmppConstants.QN_TYPE);
            if (String.IsNullOrEmpty(sType) || ( !sType.Equals(XmppConstants.STR_SET)))
            {
                fireBuyGiftErrorEvent();
            }
            else if (sType.Equals(XmppConstants.STR_SET) && (stanza != null))
            {
                string cost = null;
                XmlElement queryNode = stanza.FirstNamed(QN_HEARTS_BUY_GIFT_QUERY);
                if (queryNode == null)
                {
                    return;
                }
                XmlElement childNode = queryNode.FirstNamed(QN_HEARTS_BUY_GIFT_COST);
                if (childNode != null)
                {
                    cost = childNode.BodyText();
                }
                fireBuyGiftSuccessEvent(cost);
            }
        }
        #endregion
        #region Event Invocators
        /// <summary>
        /// The cost is passed as raw text and not parsed, so subscribers must convert it
        /// themselves.
        /// </summary>
        protected virtual void fireBuyGiftSuccessEvent(string cost)
        {
            EventHandler<TalkEventArgs.GenericEventArgs1<string>> handler = OnBuyGiftSuccess;
            if (handler != null)
            {
                handler(this, new TalkEventArgs.GenericEventArgs1<string>(cost));
            }
        }
        /// <summary>
        /// The error carries no detail; subscribers receive EventArgs.Empty.
        /// </summary>
        protected virtual void fireBuyGiftErrorEvent()
        {
            EventHandler handler = OnBuyGiftError;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
