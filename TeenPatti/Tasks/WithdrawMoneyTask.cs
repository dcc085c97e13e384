/*
 * Asks the server to withdraw money for the matches listed in a bet notification and reports the
 * amount, or an error, through two events. The caller calls withdrawMoney while the task is in its
 * init state; it builds a "get" IQ with one match_id per match. ProcessStart sends the IQ, and
 * HandleStanza claims the reply with the matching id. For a "result" reply, the withdraw_amount
 * text from its query is raised as success; any other type raises the error event. A 30-second
 * timeout raises the error event and ends the task directly.
 */
using System;
using System.Text;

using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class WithdrawMoneyTask : XmppTask
    {

        private XmlElement stanza_;
        private string id_;

        private static readonly string NS_WITHDRAW_MONEY = "bet:iq:withdrawmoney";
        private static readonly QName QN_WITHDRAW_MONEY_QUERY = new QName(true, NS_WITHDRAW_MONEY, "query");
        private static readonly QName QN_WITHDRAW_MONEY_ERROR = new QName(true, NS_WITHDRAW_MONEY, "error");

        private static readonly QName QN_WITHDRAW_MONEY_AMT = new QName(true, NS_WITHDRAW_MONEY, "withdraw_amount");
        private static readonly QName QN_WITHDRAW_MONEY_MATCH_ID = new QName(true, NS_WITHDRAW_MONEY, "match_id");

        /// <summary>
        /// The counter is static, so ids keep increasing across all instances.
        /// </summary>
        private static int next_id = 0;        

        public WithdrawMoneyTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }

        public event EventHandler<GenericEventArgs1<string>> OnWithdrawMoneySuccess;
        public event EventHandler<GenericEventArgs1<string>> OnWithdrawMoneyError;

        /// <summary>
        /// This returns STATE_DONE itself instead of calling the base OnTimeout, so a timeout ends
        /// the task quietly after the error event.
        /// </summary>
        protected override TaskState OnTimeout()
        {
            fireWithdrawMoneyError("WithdrawMoney task timeout.");
        	return TaskState.STATE_DONE;
        }

        /// <summary>
        /// Returns XMPP_RETURN_BADSTATE once the task has started, so each instance sends one
        /// request. A null betNotifications sends an empty query. Otherwise each entry of
        /// bettingMatchList adds a match_id element, in list order.
        /// </summary>
        public XmppReturnStatus withdrawMoney(Jid server, BetNotificationStruct betNotifications)
        {
            if (GetState() != TaskState.STATE_INIT)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            id_ = NextId();
            XmlElement stanza = MakeIq(XmppConstants.STR_GET, server, id_);
            XmlElement query = new XmlElement(QN_WITHDRAW_MONEY_QUERY, true);
            if (betNotifications != null)
            {
                XmlElement matchElem = null;
                foreach (MatchStruct singleMatch in betNotifications.bettingMatchList)
                {
                    matchElem = new XmlElement(QN_WITHDRAW_MONEY_MATCH_ID);
                    matchElem.SetBodyText(singleMatch.matchId);
                    query.AddElement(matchElem);
                }
            }
            stanza.AddElement(query);

            this.stanza_ = stanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Produces ids such as "WithdrawMoneyTask0", "WithdrawMoneyTask1".
        /// </summary>
        protected string NextId()
        {
            StringBuilder strBld = new StringBuilder("WithdrawMoneyTask");
            strBld.Append(next_id++);
            return strBld.ToString();
        }

        /// <summary>
        /// A failed send puts the task into STATE_ERROR; otherwise it waits for the reply.
        /// </summary>
        protected override TaskState ProcessStart()
        {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// The first matching reply in the queue ends the task.
        /// </summary>
        protected override TaskState ProcessResponse()
        {            
            XmlElement stanza = NextStanza();
            if (stanza == null) {
                return TaskState.STATE_BLOCKED;
            }
            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// The empty JID and id_ are passed to the matcher, so only the IQ response carrying this
        /// request's id is claimed.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza) {
            Jid remote_jid = XmppConstants.JID_EMPTY;                      
            if (!MatchResponseIqFromArbitrary(stanza, remote_jid, id_)) {
                return false;
            }
            QueueStanza(stanza);
            Signal(stanza);
            return true;
        }

        /// <summary>
        /// Any type other than "result" is reported as an error. Its text comes from an error
        /// element directly under the IQ, or is empty when that element is absent. A "result" reply
        /// without a query element raises neither event.
        /// </summary>
        private void Signal(XmlElement stanza)
        {
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {                
                string error = String.Empty;
                if (stanza.FirstNamed(QN_WITHDRAW_MONEY_ERROR) != null)
                {
                    error = stanza.FirstNamed(QN_WITHDRAW_MONEY_ERROR).BodyText();
                }
                fireWithdrawMoneyError(error);
            }
            else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                XmlElement query = stanza.FirstNamed(QN_WITHDRAW_MONEY_QUERY);
                if (query != null)
                {
                    XmlElement amt = query.FirstNamed(QN_WITHDRAW_MONEY_AMT);
                    // If the reply has no withdraw_amount element, success is reported with "0".
                    string withDrawAmt = "0";
                    if (amt != null)
                    {
                        withDrawAmt = amt.BodyText();
                    }
                    fireWithdrawMoneySuccess(withDrawAmt);
                }
            }
        }
        
        private void fireWithdrawMoneySuccess(string withDrawAmt)
        {
            EventHandler<GenericEventArgs1<string>> handler = OnWithdrawMoneySuccess;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<string>(withDrawAmt));
            }
        }

        private void fireWithdrawMoneyError(string error)
        {
            EventHandler<GenericEventArgs1<string>> handler = OnWithdrawMoneyError;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<string>(error));
            }
        }

    }    
}
