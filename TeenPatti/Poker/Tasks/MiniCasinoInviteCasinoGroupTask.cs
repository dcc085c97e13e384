/*
 * Builds an XMPP iq set request carrying a version and platform, sends it to a group address, and
 * reports the users listed in the matching reply through OnInviteCasinoGroupSuccess.
 * inviteCasinoGroup must be called while the task is still in its initial state, because it fills
 * stanza_ and id_. ProcessStart then sends stanza_ and waits for a response. HandleStanza accepts
 * the reply whose id matches id_, queues it and parses it at once. ProcessResponse then dequeues
 * it and finishes the task.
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
	public class MiniCasinoInviteCasinoGroupTask : XmppTask
	{
		/// <summary>
		/// Built by inviteCasinoGroup and sent by ProcessStart, so it must be set before the task
		/// starts.
		/// </summary>
		private XmlElement stanza_;
		/// <summary>
		/// Request id that HandleStanza requires on any reply it accepts.
		/// </summary>
		private string id_;
		public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<MiniCasinoUserInfoVectorStruct>> OnInviteCasinoGroupSuccess;

		public MiniCasinoInviteCasinoGroupTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
		{
			set_timeout_seconds(30);
		}

		protected static readonly string NS_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP	= "poker:iq:invitecasinogroup";
		
		protected static readonly QName QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_QUERY		= new QName(true, NS_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP, "query");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_PLATFORM 	= new QName(true, NS_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP, "platform");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_VERSION 	= new QName(true, NS_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP, "version");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_USER 	= new QName(true, NS_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP, "user");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_USER_ID	= new QName(true, NS_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP, "user_id");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_USER_NAME	= new QName(true, NS_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP, "user_name");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_ERROR 	= new QName(true, NS_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP, "error");

		/// <summary>
		/// Static, so the counter is shared by every instance of this task and each request in the
		/// process gets a different suffix.
		/// </summary>
		private static int next_id = 0;

		protected override TaskState ProcessStart() 
		{
			// STATE_RESPONSE makes the task wait for a reply; a failed send moves it to the error
			// state instead.
			TaskState result = TaskState.STATE_RESPONSE;

			if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
				result = TaskState.STATE_ERROR;
			}

			return result;
		}

		protected string NextId()
		{
			StringBuilder id = new StringBuilder("InviteCasinoGroup");
			// The first call yields "InviteCasinoGroup0", the next "InviteCasinoGroup1", and so
			// on.
			id.Append(next_id++);
			
			return id.ToString();
		}

		protected override TaskState OnTimeout() 
		{
			return base.OnTimeout();
		}

		protected override TaskState ProcessResponse() 
		{
			XmlElement stanza = NextStanza();

			if (stanza == null) {
				// No reply has been queued yet, so the task stays blocked until HandleStanza
				// queues one.
				return TaskState.STATE_BLOCKED;
			}

			return TaskState.STATE_DONE;
		}

		public XmppReturnStatus inviteCasinoGroup (string version, string platform, string group_id, Jid server)
		{
			// Each task instance sends one request; once it has left the initial state, further
			// calls return BADSTATE without building anything.
			if (GetState() != TaskState.STATE_INIT) {
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}

			id_ = NextId();
			
			// The iq is addressed to group_id parsed as a Jid, with the generated id so the reply
			// can be matched.
			XmlElement stanza = MakeIq(XmppConstants.STR_SET, new Jid(group_id), id_);
			
			XmlElement query  = new XmlElement(QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_QUERY, true);
			
			XmlElement platformElement = new XmlElement(QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_PLATFORM);
			platformElement.AddText(platform);
			
			XmlElement versionElement = new XmlElement(QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_VERSION);
			versionElement.AddText(version);

			// Version is added before platform, which fixes the child order inside the query.
			query.AddElement(versionElement);
			query.AddElement(platformElement);		
			stanza.AddElement(query);
			
			stanza_ = stanza;
			
			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		public override bool HandleStanza(XmlElement stanza) 
		{
			Jid empty = XmppConstants.JID_EMPTY;
			// An empty Jid lets the reply come from any sender as long as its id equals id_;
			// returning false leaves other stanzas for other handlers.
			if (!MatchResponseIqFromArbitrary(stanza, empty, id_)) {
				return false;
			}
			
			// Queuing unblocks ProcessResponse, while parsing here raises the event before the
			// task reaches done.
			QueueStanza(stanza);
			
			ParseResponse(stanza);
			
			return true;
		}
		
		protected void ParseResponse (XmlElement stanza)
		{
			MiniCasinoUserInfoVectorStruct minicasino_invite_cashino_group = new MiniCasinoUserInfoVectorStruct();
			
			if (stanza != null) {
				
				XmlElement queryElement = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_QUERY);
				
				// Non-iq stanzas, replies without the query element and error replies raise no
				// event.
				if (!stanza.Name().Equals(XmppConstants.QN_IQ) || queryElement == null || "error".Equals(stanza.Attr(XmppConstants.QN_TYPE))) {
					return;
				}
				
				Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
				// Only the bare part of the sender address is kept as the group id.
				minicasino_invite_cashino_group.m_groupId = from.BareJid.Str();
				
				
				XmlElement userElement = queryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_USER);
				// Walks every user child in order; a missing user_id or user_name leaves that
				// field as newly constructed, and a reply with no users still raises the event
				// with an empty list.
				while (userElement != null)
				{
					MiniCasinoUserInfo m_minicasino_invite_cashino_group_info = new MiniCasinoUserInfo();
					
					XmlElement userIdElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_USER_ID);
					if (userIdElement != null)
					{
						m_minicasino_invite_cashino_group_info.m_userId = userIdElement.BodyText();
					}
					
					XmlElement userNameElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_USER_NAME);
					if (userNameElement != null)
					{
						m_minicasino_invite_cashino_group_info.m_username = userNameElement.BodyText();
					}

					minicasino_invite_cashino_group.m_miniCasinoUserInfoVector.Add(m_minicasino_invite_cashino_group_info);
					userElement = userElement.NextNamed(QN_MELVIZO_MINI_CASINO_INVITE_CASINO_GROUP_USER);
				}

				// Copies the handler to a local so an unsubscribe between the null check and the
				// call cannot cause a null invocation.
				EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<MiniCasinoUserInfoVectorStruct>> OnInviteCasinoGroupSuccess = this.OnInviteCasinoGroupSuccess;
				if (OnInviteCasinoGroupSuccess != null)
				{
					OnInviteCasinoGroupSuccess(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<MiniCasinoUserInfoVectorStruct>(minicasino_invite_cashino_group));
				}
			}
		}
	}
}
