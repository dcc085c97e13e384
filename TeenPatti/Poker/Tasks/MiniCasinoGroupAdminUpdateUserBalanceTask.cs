/*
 * Sends an admin request that updates a player's balance in a group as an XMPP IQ set stanza, and
 * reports the server's reply through an event. The caller first calls adminUpdateUserBalance while
 * the task is still in its initial state; this builds and stores the stanza. Starting the task
 * then sends it in ProcessStart and moves to waiting for a response. HandleStanza accepts only the
 * IQ reply whose id matches the generated one. It queues the reply so ProcessResponse can finish
 * the task, and parses it to raise OnGetAdminAddUserBalInfoSuccess. Error replies finish the task
 * without raising the event.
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
    public class MiniCasinoGroupAdminUpdateUserBalanceTask : XmppTask
    {

        /// <summary>
        /// Built by adminUpdateUserBalance and sent by ProcessStart, so it must be set before the
        /// task starts.
        /// </summary>
        private XmlElement stanza_;
        /// <summary>
        /// Id of the outgoing IQ; HandleStanza matches replies against it.
        /// </summary>
        String id_;

        public MiniCasinoGroupAdminUpdateUserBalanceTask(Task parent)
            : base(parent,HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }

        protected override TaskState ProcessStart()
        {

            // A failed send ends the task in error; a successful one moves it to the response
            // state, where ProcessResponse waits for the queued reply.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }


        protected static readonly string NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE = "teenpatti:iq:groupadminupdateuserbalance";
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_QUERY = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE, XmppConstants.STR_QUERY);
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_PLATFORM = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE, "platform");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_VERSION = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE, "version");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_PLAYER_ID = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE, "player_id");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_AMOUNT = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE, "amount");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_ERROR = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE, "error");

        /// <summary>
        /// Static, so every instance of this class draws from one sequence and each request in the
        /// process gets a distinct id, e.g. AdminUpdateUserBalance0, then AdminUpdateUserBalance1.
        /// </summary>
        private static int next_id = 0;

        protected string NextId()
        {
            StringBuilder sb = new StringBuilder("AdminUpdateUserBalance");
            sb.Append(next_id++);
            return sb.ToString();
        }

        protected override TaskState OnTimeout()
        {
            return base.OnTimeout();
        }

        protected override TaskState ProcessResponse()
        {
            // Blocks until HandleStanza has queued the matching reply, then ends the task; the
            // reply's content is handled in ParseResponse, not here.
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;
            return TaskState.STATE_DONE;
        }


        public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<Poker.Structs.MiniCasinoUpdateUserBalance>> OnGetAdminAddUserBalInfoSuccess;

        public XmppReturnStatus adminUpdateUserBalance(string version, string platform, string group_id, string player_id, string userBalance, Jid server)
        {
            // The request can only be built before the task runs; a later call returns a bad-state
            // status and leaves the stored stanza as it was.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            id_ = NextId();
            // The IQ is addressed to the group id parsed as a JID, and carries the id that
            // HandleStanza will later match.
            XmlElement iq = MakeIq(XmppConstants.IQ_TYPE_SET, new Jid(group_id), id_);
            XmlElement query = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_QUERY, true);
            XmlElement version_ele = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_VERSION);
            XmlElement platform_ele = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_PLATFORM);
            XmlElement player_id_ele = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_PLAYER_ID);
            XmlElement amount_ele = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_AMOUNT);
            version_ele.AddText(version);
            platform_ele.AddText(platform);
            player_id_ele.AddText(player_id);
            amount_ele.AddText(userBalance);

            // Children are appended in the order version, platform, player_id, amount.
            query.AddElement(version_ele);
            query.AddElement(platform_ele);
            query.AddElement(player_id_ele);
            query.AddElement(amount_ele);
            iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }
        public override bool HandleStanza(XmlElement stanza)
        {
            Jid from = XmppConstants.JID_EMPTY;
            // Only an IQ reply carrying this task's id is accepted; the empty JID lets it come
            // from any sender, and returning false leaves other stanzas to other handlers.
            if (!MatchResponseIqFromArbitrary(stanza, from, id_))
                return false;
            // Queuing lets ProcessResponse finish the task, while parsing at once raises the event
            // from within stanza handling.
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }
        protected void ParseResponse(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_QUERY);
                // Only a non-error IQ that contains the query element produces an event; any other
                // reply still completes the task because it was already queued.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null || "error".Equals(stanza.Attr(XmppConstants.QN_TYPE)))
                    return;
                Poker.Structs.MiniCasinoUpdateUserBalance adminAddUserBalInfoStruct = new Poker.Structs.MiniCasinoUpdateUserBalance();
                Jid userJidObj = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                // The group id comes from the sender's bare JID, so any resource part of the
                // address is dropped.
                adminAddUserBalInfoStruct.m_groupId = userJidObj.BareJid.Str();
                
                // player_id and amount are copied only when present; a missing element leaves that
                // field as the struct's constructor set it.
                XmlElement playerIdEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_PLAYER_ID);
                if(playerIdEle != null)
                {
                    adminAddUserBalInfoStruct.m_playerId = playerIdEle.BodyText();
                }
                XmlElement amountEle = query.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_BALANCE_AMOUNT);
                if (amountEle != null)
                {
                    adminAddUserBalInfoStruct.m_amount = amountEle.BodyText();
                }
                FireAdminAddUserBalInfoReceived(adminAddUserBalInfoStruct);
            }

        }

        protected virtual void FireAdminAddUserBalInfoReceived(Poker.Structs.MiniCasinoUpdateUserBalance adminAddUserBalInfoStruct)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<Poker.Structs.MiniCasinoUpdateUserBalance>> onAdminAddUserBalInfo = OnGetAdminAddUserBalInfoSuccess;
            if (onAdminAddUserBalInfo != null)
            {
                onAdminAddUserBalInfo(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<Poker.Structs.MiniCasinoUpdateUserBalance>(adminAddUserBalInfoStruct));
            }
        }

    }

}
