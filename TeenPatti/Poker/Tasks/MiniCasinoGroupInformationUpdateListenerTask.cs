/*
 * Listens for group information updates pushed as IQ stanzas with a group money update query,
 * acknowledges each one and raises OnGroupMoneyUpdateReceived with the parsed values. HandleStanza
 * claims any IQ that carries that query, queues it and parses it at once, so the event fires while
 * the stanza is being handled. ProcessStart takes queued stanzas one at a time and answers each
 * with an IQ result. It then stays in the start state, so the task keeps serving later updates,
 * and it blocks while nothing is queued.
 */
using System;
using System.Text;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using Poker.Structs;

namespace Poker.Tasks
{
    public class MiniCasinoGroupInformationUpdateListenerTask:XmppTask
    {
        private XmlElement stanza_;

        public MiniCasinoGroupInformationUpdateListenerTask(Task parent)
            : base(parent,HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(0);
        }

        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;
            SendResponseToServer(stanza);
            // Returning to the start state runs ProcessStart again, so each queued update gets its
            // own acknowledgement instead of the task finishing after the first.
            return TaskState.STATE_START;
        }

        protected void SendResponseToServer(XmlElement stanza)
        {
            // Builds the IQ result that answers the pushed stanza; the send status is not
            // inspected, so the listener carries on whatever it returns.
            XmlElement result = MakeIqResult(stanza);
            SendStanza(result);
        }


        /// <summary>
        /// Namespace of the pushed query; HandleStanza claims only IQs whose query element is in
        /// it.
        /// </summary>
        protected static readonly string NS_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE = "teenpatti:iq:groupmoneyupdate";
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_QUERY = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE, XmppConstants.STR_QUERY);
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_GROUP_ID = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE, "group_id");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_BALANCE = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE, "balance");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_STATUS = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE, "status");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_INVITES_LEFT = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE, "invites_left");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_REGISTERED_USERS = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE, "registered_users");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_PENDING_TURNOVER = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE, "pending_turnover");


        private static int next_id = 0;

        /// <summary>
        /// Produces ids such as GroupInformationUpdateCasinoBalance0, then
        /// GroupInformationUpdateCasinoBalance1; the counter is static, so all instances share the
        /// sequence.
        /// </summary>
        protected string NextId()
        {
            StringBuilder sb = new StringBuilder("GroupInformationUpdateCasinoBalance");
            sb.Append(next_id++);
            return sb.ToString();
        }

        protected override TaskState OnTimeout()
        {
            return base.OnTimeout();
        }

        protected override TaskState ProcessResponse()
        {
            // Blocks until a stanza is queued, then finishes the task.
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;
            return TaskState.STATE_DONE;
        }


        private string id_;
        public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<MiniCasinoGroupInformationUpdateStruct>> OnGroupMoneyUpdateReceived;

        public override bool HandleStanza(XmlElement stanza)
        {
            // Matching uses only the stanza's content, with no id check, so any IQ containing this
            // query is claimed whatever its type or sender.
            if (!stanza.Name().Equals(XmppConstants.QN_IQ) || stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_QUERY) == null)
                return false;
            // Queued for ProcessStart to acknowledge; parsed here so the event does not depend on
            // when the acknowledgement is sent.
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        protected void ParseResponse(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_QUERY);
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                    return;
                // Fields whose elements are missing keep the constructor's empty strings and
                // false.
                MiniCasinoGroupInformationUpdateStruct info = new MiniCasinoGroupInformationUpdateStruct();

                XmlElement groupIdEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_GROUP_ID);
                if (groupIdEle != null)
                {
                    info.m_groupId = groupIdEle.BodyText();
                }

                XmlElement balanceEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_BALANCE);
                if (balanceEle != null)
                {
                    info.m_groupBalance = balanceEle.BodyText();
                }

                // Only the presence of status is tested: a status element with any text, even 0,
                // sets m_isActive to true.
                XmlElement statusEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_STATUS);
                if (statusEle != null)
                {
                    info.m_isActive = true;
                }

                XmlElement invitesLeftEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_INVITES_LEFT);
                if (invitesLeftEle != null)
                {
                    info.m_invitesLeft = invitesLeftEle.BodyText();
                }
                XmlElement registeredUsersEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_REGISTERED_USERS);
                if (registeredUsersEle != null)
                {
                    info.m_registeredUsers = registeredUsersEle.BodyText();
                }

                XmlElement pendingTurnOverEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_INFORMATION_UPDATE_PENDING_TURNOVER);
                if (pendingTurnOverEle != null)
                {
                    info.m_pendingTurnover = pendingTurnOverEle.BodyText();
                }
                FireTableGroupMoneyUpdateReceived(info);
            }

        }


        private void FireTableGroupMoneyUpdateReceived(Poker.Structs.MiniCasinoGroupInformationUpdateStruct info)
        {

            // Logs at error level on every update, before the event is raised.
            UnityEngine.Debug.LogError("inside group money received==================");

            // The local copy shadows the event's name; it keeps a handler removed between the
            // check and the call from causing a null invocation.
            EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<MiniCasinoGroupInformationUpdateStruct>> OnGroupMoneyUpdateReceived = this.OnGroupMoneyUpdateReceived;
            if (OnGroupMoneyUpdateReceived != null)
            {
                OnGroupMoneyUpdateReceived(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<MiniCasinoGroupInformationUpdateStruct>(info));
            }
        }

    }
}
