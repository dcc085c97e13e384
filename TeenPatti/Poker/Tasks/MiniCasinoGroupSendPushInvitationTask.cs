/*
 * Sends a group push-invitation request as an IQ set stanza addressed to the group, and waits up
 * to 30 seconds for the matching reply. The request is built by calling adminUpdateUserBalance
 * before the task starts. ProcessStart then sends the stored stanza and moves to the response
 * state. HandleStanza takes only the reply carrying this task's id and queues it so
 * ProcessResponse can finish the task. It also parses the sender's bare JID into a local
 * invitation record.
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
    public class MiniCasinoGroupSendPushInvitationTask : XmppTask
    {

        /// <summary>
        /// Built by adminUpdateUserBalance and sent by ProcessStart, so it must be set before the
        /// task starts.
        /// </summary>
        private XmlElement stanza_;
        String id_;

        public MiniCasinoGroupSendPushInvitationTask(Task parent)
            : base(parent,HandlerLevel.HL_SINGLE)
        {
            set_timeout_seconds(30);
        }

        protected override TaskState ProcessStart()
        {

            // A failed send ends the task in error; otherwise it waits in the response state for
            // the queued reply.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }


        /// <summary>
        /// Namespace of the query element sent in the request and looked for in the reply.
        /// </summary>
        protected static readonly string NS_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION =  "poker:iq:groupsendpushinvitation";
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION_QUERY = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION, XmppConstants.STR_QUERY);
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION_PLATFORM = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION, "platform");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION_VERSION = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION, "version");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION_GROUP_ID = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION, "group_id");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION_ERROR = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION, "error");

        private static int next_id = 0;

        /// <summary>
        /// Produces ids such as GroupSendPushInvitation0, then GroupSendPushInvitation1; the static
        /// counter is shared by all instances.
        /// </summary>
        protected string NextId()
        {
            StringBuilder sb = new StringBuilder("GroupSendPushInvitation");
            sb.Append(next_id++);
            return sb.ToString();
        }

        protected override TaskState OnTimeout()
        {
            return base.OnTimeout();
        }

        protected override TaskState ProcessResponse()
        {
            // Blocks until HandleStanza queues the matching reply, then finishes the task.
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;
            return TaskState.STATE_DONE;
        }

        public XmppReturnStatus adminUpdateUserBalance(string version, string platform, string group_id, Jid server)
        {
            // Builds the request only while the task is in its initial state; otherwise it returns
            // a bad-state status and changes nothing.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            id_ = NextId();
            // group_id is used only as the IQ's address; the query carries just version and
            // platform children.
            XmlElement iq = MakeIq(XmppConstants.IQ_TYPE_SET, new Jid(group_id), id_);
            XmlElement query = new XmlElement(QN_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION_QUERY, true);
            XmlElement version_ele = new XmlElement(QN_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION_VERSION);
            XmlElement platform_ele = new XmlElement(QN_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION_PLATFORM);
           
            version_ele.AddText(version);
            platform_ele.AddText(platform);

            query.AddElement(version_ele);
            query.AddElement(platform_ele);
            
            iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }
        public override bool HandleStanza(XmlElement stanza)
        {
            Jid from = XmppConstants.JID_EMPTY;
            // Only an IQ reply carrying this task's id is accepted, from any sender; other stanzas
            // are left to other handlers.
            if (!MatchResponseIqFromArbitrary(stanza, from, id_))
                return false;
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }
        protected void ParseResponse(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_SEND_PUSH_INVITATION_QUERY);
                // A reply that is not an IQ or lacks the query is not parsed, but it was already
                // queued, so it still finishes the task.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                    return;
                Poker.Structs.MiniCasinoGroupSendPushInvitationStruct info = new Poker.Structs.MiniCasinoGroupSendPushInvitationStruct();
                Jid userJidObj = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                // The group id is taken from the reply's bare sender JID, dropping any resource
                // part.
                info.groupId = userJidObj.BareJid.Str();
            }
        }

    }
}
