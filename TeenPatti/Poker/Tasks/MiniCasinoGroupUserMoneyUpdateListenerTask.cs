/*
 * Handles per-user money updates for a group. A reply whose id matches this task's id is queued
 * and parsed into a MiniCasinoGroupUserMoneyUpdateStruct holding group id, balance, status, credit
 * limit, credit used and action key. ProcessStart sends the stored stanza and waits in the
 * response state, with a 30-second timeout. ProcessResponse ends the task once HandleStanza has
 * queued the reply. Every field is copied as text, with no numeric parsing.
 */
using UnityEngine;

using System;
using System.Text;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;

namespace Poker.Tasks
{
    public class MiniCasinoGroupUserMoneyUpdateListenerTask : XmppTask
    {

        private XmlElement stanza_;
        String id_;

        public MiniCasinoGroupUserMoneyUpdateListenerTask(Task parent)
            : base(parent,HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }

        protected override TaskState ProcessStart()
        {

            // A failed send ends the task in error; otherwise it waits in the response state for
            // HandleStanza to queue the reply.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }


        /// <summary>
        /// Namespace of the query element that ParseResponse looks for in the reply.
        /// </summary>
        protected static readonly string NS_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE = "poker:iq:groupusermoneyupdate";
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_QUERY = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE, XmppConstants.STR_QUERY);
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_GROUP_ID = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE, "group_id");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_BALANCE = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE, "balance");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_STATUS = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE, "status");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_CREDIT_LIMIT = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE, "credit_limit");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_CREDIT_USED = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE, "credit_used");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_ACTION_KEY = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE, "action_key");

        private static int next_id = 0;


        /// <summary>
        /// Produces ids such as GroupUserMoneyUpdate0, then GroupUserMoneyUpdate1; the counter is
        /// static, so all instances share it.
        /// </summary>
        protected string NextId()
        {
            StringBuilder sb = new StringBuilder("GroupUserMoneyUpdate");
            sb.Append(next_id++);
            return sb.ToString();
        }

        protected override TaskState OnTimeout()
        {
            return base.OnTimeout();
        }

        protected override TaskState ProcessResponse()
        {
            // Blocks until a matching reply has been queued, then finishes the task.
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;
            return TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            Jid from = XmppConstants.JID_EMPTY;
            // Only an IQ reply carrying this task's id is accepted, from any sender, because the
            // empty JID is passed as the expected sender.
            if (!MatchResponseIqFromArbitrary(stanza, from, id_))
                return false;
            // Queuing lets ProcessResponse finish the task; parsing happens at once during stanza
            // handling.
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }
        protected void ParseResponse(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_QUERY);
                // A stanza that is not an IQ or lacks the query element yields no struct, though
                // it still completes the task.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                    return;
                // Missing elements keep the constructor's empty strings; for example, a reply with
                // only balance gives an empty group id, status, credit limit, credit used and
                // action key.
                Poker.Structs.MiniCasinoGroupUserMoneyUpdateStruct info = new Poker.Structs.MiniCasinoGroupUserMoneyUpdateStruct();

                XmlElement groupIdEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_GROUP_ID);
                if (groupIdEle != null)
                {
                    info.m_groupId = groupIdEle.BodyText();
                }

                XmlElement userBalanceEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_BALANCE);
                if (userBalanceEle != null)
                {
                    info.m_userBalance = userBalanceEle.BodyText();
                }

                XmlElement statusEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_STATUS);
                if (statusEle != null)
                {
                    // Unlike the group information listener, status keeps its text here rather
                    // than becoming a flag.
                    info.m_status = statusEle.BodyText();
                }

                XmlElement creditLimitEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_CREDIT_LIMIT);
                if (creditLimitEle != null)
                {
                    info.m_creditLimit = creditLimitEle.BodyText();
                }
                XmlElement creditUsedEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_CREDIT_USED);
                if (creditUsedEle != null)
                {
                    info.m_creditUsed = creditUsedEle.BodyText();
                }

                XmlElement actionKeyEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_USER_MONEY_UPDATE_ACTION_KEY);
                if (actionKeyEle != null)
                {
                    // Copied as-is, like the other fields; the struct stays local to this method.
                    info.m_actionKey = actionKeyEle.BodyText();
                }

            }
        }
    }
}
