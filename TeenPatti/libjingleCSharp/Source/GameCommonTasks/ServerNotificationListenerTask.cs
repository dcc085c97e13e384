/*
 * Receives server-pushed admin notifications and turns each one into an AdminMessageStruct,
 * delivered through a single event. HandleStanza accepts set iq stanzas that carry the
 * notification query and queues them. ProcessStart takes one queued stanza per pass and copies
 * whichever of message, today, offer, time_left and the repeated loyalty_bonus entries are
 * present. It then fires the event and returns to the start state, so the task keeps listening for
 * further stanzas. It sets no timeout and sends no stanza of its own.
 */
using System;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMLLite;
using TeenPatti.Structs;

namespace libjingleCSharp.Source.GameCommonTasks
{
    public class ServerNotificationListenerTask : XmppTask
    {
        public event EventHandler<GenericEventArgs1<AdminMessageStruct>> IncomingServerNotification = null;

        private static readonly string NS_MELVIZO_GAME_MESSAGE = "melvizo:game:adminmessage";

        private static readonly QName QN_MELVIZO_GAME_MESSAGE_QUERY = 
            new QName(true, NS_MELVIZO_GAME_MESSAGE, "query");

        private static readonly QName QN_MELVIZO_GAME_MESSAGE_MESSAGE =
            new QName(true, NS_MELVIZO_GAME_MESSAGE, "message");

        private static readonly QName QN_MELVIZO_GAME_MESSAGE_TODAY =
            new QName(true, NS_MELVIZO_GAME_MESSAGE, "today");

        private static readonly QName QN_MELVIZO_GAME_MESSAGE_OFFER =
            new QName(true, NS_MELVIZO_GAME_MESSAGE, "offer");

        private static readonly QName QN_MELVIZO_GAME_MESSAGE_TIME_LEFT =
            new QName(true, NS_MELVIZO_GAME_MESSAGE, "time_left");

        private static readonly QName QN_MELVIZO_GAME_MESSAGE_LOYALTY_BONUS =
            new QName(true, NS_MELVIZO_GAME_MESSAGE, "loyalty_bonus");

        private static readonly QName QN_MELVIZO_GAME_MESSAGE_LOYALTY_BONUS_DAY =
            new QName(true, NS_MELVIZO_GAME_MESSAGE, "day");

        private static readonly QName QN_MELVIZO_GAME_MESSAGE_LOYALTY_BONUS_AMOUNT =
            new QName(true, NS_MELVIZO_GAME_MESSAGE, "amount");

        /// <summary>
        /// Uses HL_TYPE rather than the HL_SINGLE of the request tasks, and, unlike them, sets no
        /// timeout.
        /// </summary>
        public ServerNotificationListenerTask(Task parent) 
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }
        
        public override bool HandleStanza(XmlElement stanza)
        {
            // Accepts only set requests whose query is in the admin-message namespace; anything
            // else returns false and is not queued.
            if (!MatchRequestIq(stanza, XmppConstants.STR_SET,
                                QN_MELVIZO_GAME_MESSAGE_QUERY)) {
                return false;
            }
            QueueStanza(stanza);
            return true;
        }

        protected override TaskState ProcessStart()
        {
            libjingleCSharp.Interfaces.XMLLite.XmlElement stanza = NextStanza();

            if (stanza == null)
            {
                // Nothing is queued, so block until HandleStanza adds a stanza.
                return TaskState.STATE_BLOCKED;
            }

            libjingleCSharp.Interfaces.XMLLite.XmlElement queryElement = stanza.FirstNamed(QN_MELVIZO_GAME_MESSAGE_QUERY);
            if (queryElement != null)
            {
                // Fields whose element is missing keep the struct's defaults, so subscribers
                // cannot assume every field was sent.
                AdminMessageStruct messageStruct = new AdminMessageStruct();

                libjingleCSharp.Interfaces.XMLLite.XmlElement messageElement = queryElement.FirstNamed(QN_MELVIZO_GAME_MESSAGE_MESSAGE);
                if(messageElement != null)
                {
                    string message = messageElement.BodyText();
                    messageStruct.Message = message;
                }

                libjingleCSharp.Interfaces.XMLLite.XmlElement todayElement = queryElement.FirstNamed(QN_MELVIZO_GAME_MESSAGE_TODAY);
                if (todayElement != null)
                {
                    // Int32.Parse throws on empty or non-numeric text, unlike the time_left parse
                    // below, which falls back to 0.
                    int today = Int32.Parse(todayElement.BodyText());
                    messageStruct.Today = today;
                }

                libjingleCSharp.Interfaces.XMLLite.XmlElement offerElement = queryElement.FirstNamed(QN_MELVIZO_GAME_MESSAGE_OFFER);
                if (offerElement != null)
                {
                    string offer = offerElement.BodyText();
                    messageStruct.Offer = offer;
                }

                libjingleCSharp.Interfaces.XMLLite.XmlElement timeLeftElement = queryElement.FirstNamed(QN_MELVIZO_GAME_MESSAGE_TIME_LEFT);
                if (timeLeftElement != null)
                {
                    long timeLeft = 0;
                    // TryParse leaves 0 when the text is not a valid long; for example, "abc"
                    // gives TimeLeft 0.
                    Int64.TryParse(timeLeftElement.BodyText(), out timeLeft);
                    messageStruct.TimeLeft = timeLeft;
                }

                libjingleCSharp.Interfaces.XMLLite.XmlElement loyaltyBonusElement =
                    queryElement.FirstNamed(QN_MELVIZO_GAME_MESSAGE_LOYALTY_BONUS);
                // Walks every loyalty_bonus sibling in turn, and a missing day or amount child
                // yields 0 for that value. For example, entries (1, 100) and (2, 250) add two
                // pairs to LoyaltyBonusList.
                while (loyaltyBonusElement != null) {
                    libjingleCSharp.Interfaces.XMLLite.XmlElement tempDay = loyaltyBonusElement.FirstNamed(QN_MELVIZO_GAME_MESSAGE_LOYALTY_BONUS_DAY);
                    int day = 0;
                    if (tempDay != null)
                        day = Int32.Parse(tempDay.BodyText());
                    libjingleCSharp.Interfaces.XMLLite.XmlElement tempAmount = loyaltyBonusElement.FirstNamed(QN_MELVIZO_GAME_MESSAGE_LOYALTY_BONUS_AMOUNT);
                    long amount = 0;
                    if (tempAmount != null)
                        amount = Int64.Parse(tempAmount.BodyText());
                    messageStruct.LoyaltyBonusList.Add(day,amount);

                    loyaltyBonusElement = loyaltyBonusElement.NextNamed(QN_MELVIZO_GAME_MESSAGE_LOYALTY_BONUS);

                }

                // Fires once per accepted stanza; a stanza without the query element fires
                // nothing, but the task still keeps running.
                FireIncomingServerNotificationEvent(messageStruct);
               
            }
            return TaskState.STATE_START;  // keep running this task (multiple receive events)
        }

        /// <summary>
        /// Virtual so a subclass can change how a parsed notification is delivered.
        /// </summary>
        protected virtual void FireIncomingServerNotificationEvent(AdminMessageStruct msgStruct)
        {
            if (IncomingServerNotification != null)
                IncomingServerNotification(this, new GenericEventArgs1<AdminMessageStruct>(msgStruct));
        }
    }
}
