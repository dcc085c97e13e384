/*
 * Sends a seat invitation update as an IQ set in the teenpatti:iq:groupadminaddinvites namespace,
 * carrying version, platform and a users string, and reports the reply through an event.
 * addInvites must be called while the task is still in its initial state; it stores the request in
 * stanza_ and its id in id_, and ProcessStart then sends it. HandleStanza claims the reply with
 * that id, queues it so ProcessResponse can end the task, and parses it right away. Unless the
 * reply is an error, parsing raises OnGetAdminAddUserSeatInfoSuccess with the group id and the
 * users text.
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
	public class MiniCasinoUpdateUserSeatsTask : XmppTask
	{
		/// <summary>
		/// Request built by addInvites and sent by ProcessStart; it stays null until addInvites
		/// succeeds.
		/// </summary>
		private XmlElement stanza_;
		/// <summary>
		/// Id of the outgoing IQ, used to recognise the matching reply.
		/// </summary>
		private string id_;

		/// <summary>
		/// Fired from inside HandleStanza, only for an IQ reply that contains the query and is not
		/// of type error.
		/// </summary>
		public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<MiniCasinoUpdateUserSeats>> OnGetAdminAddUserSeatInfoSuccess;

        public MiniCasinoUpdateUserSeatsTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
		{
			// Without a matching reply within 30 seconds, the task takes its timeout path.
			set_timeout_seconds(30);
		}
		
		protected static readonly string NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS		= "teenpatti:iq:groupadminaddinvites";

		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS_QUERY 	= new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS, "query");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS_PLATFORM = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS, "platform");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS_VERSION	= new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS, "version");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS_USERS 	= new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS, "users");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS_ERROR	= new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS, "error");

		/// <summary>
		/// Shared by every instance of this class, so ids run GroupAdminAddInvites0,
		/// GroupAdminAddInvites1 and so on.
		/// </summary>
		private static int next_id = 0;
		
		protected override TaskState ProcessStart() 
		{
			// A sent request leaves the task waiting for its reply; a failed send ends it with
			// STATE_ERROR.
			TaskState mAdminAddUserSeatResult = TaskState.STATE_RESPONSE;
	
			if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
				mAdminAddUserSeatResult = TaskState.STATE_ERROR;
			}

			return mAdminAddUserSeatResult;
		}

		protected string NextId()
		{
			StringBuilder mIdAdminAddSeat = new StringBuilder("GroupAdminAddInvites");
			// The post-increment appends the current counter value and only then bumps it.
			mIdAdminAddSeat.Append(next_id++);
			
			return  mIdAdminAddSeat.ToString();
		}

		protected override TaskState OnTimeout() 
		{
			// Defers entirely to the base class timeout behaviour.
			return base.OnTimeout();
		}

		protected override TaskState ProcessResponse() 
		{
			// Takes the stanza queued by HandleStanza; the task blocks while none has arrived yet.
			XmlElement stanza = NextStanza();

			if (stanza == null) {
				return TaskState.STATE_BLOCKED;
			}
			// The reply was already parsed and reported in HandleStanza, so the task can end here.
			return TaskState.STATE_DONE;
		}

		/// <summary>
		/// users is sent as a single text value, unchanged and unsplit; this method does not check
		/// its format.
		/// </summary>
		public XmppReturnStatus addInvites (string version, string platform, string users, string group_id, Jid server)
		{
			// Once the task has moved past STATE_INIT, the call is refused with
			// XMPP_RETURN_BADSTATE and the stored request stays as it was.
			if (GetState() != TaskState.STATE_INIT) {
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}
			
			// Calling again before start takes a new id and overwrites the earlier request.
			id_ = NextId();

			// The set IQ goes to group_id parsed as a Jid.
			XmlElement stanza = MakeIq(XmppConstants.STR_SET, new Jid(group_id), id_);

			// The true argument writes the namespace on the query as its default namespace, so the
			// children that share it need no prefix.
			XmlElement query  = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS_QUERY, true);

			XmlElement versionElement = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS_VERSION);
			XmlElement platformElement = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS_PLATFORM);
			XmlElement usersElement = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS_USERS);
			versionElement.AddText(version);
			platformElement.AddText(platform);
			usersElement.AddText(users);

			// Children are appended in the order version, platform, users.
			query.AddElement(versionElement);
			query.AddElement(platformElement);
			query.AddElement(usersElement);
			stanza.AddElement(query);
			
			// Held for ProcessStart, which does the actual send.
			stanza_ = stanza;

			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		public override bool HandleStanza(XmlElement stanza) 
		{
			Jid empty = XmppConstants.JID_EMPTY;
			// Returning false for anything other than a reply IQ carrying id_ leaves that stanza
			// to other handlers.
			if (!MatchResponseIqFromArbitrary(stanza, empty, id_)) {
				return false;
			}
			
			// Queued so the task can complete, and parsed on the same call so the event fires
			// without waiting for ProcessResponse.
			QueueStanza(stanza);
			
			ParseResponse(stanza);
			
			return true;
		}
		
		protected void ParseResponse (XmlElement stanza)
		{
			MiniCasinoUpdateUserSeats minicasino_invite_users_seats_data = new MiniCasinoUpdateUserSeats();
			
			if (stanza != null) {
				
				XmlElement queryElement = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS_QUERY);
				
				// Non-IQ stanzas, replies lacking the query and IQs of type error are ignored, and
				// no event is raised for them.
				if (!stanza.Name().Equals(XmppConstants.QN_IQ) || queryElement == null || "error".Equals(stanza.Attr(XmppConstants.QN_TYPE))) {
					return;
				}
				
				Jid minicasinoInvitegroupbalanceUserJID = new Jid(stanza.Attr(XmppConstants.QN_FROM));
				
				// Taking the bare Jid of the sender strips any resource, leaving the group id.
				minicasino_invite_users_seats_data.m_groupId = minicasinoInvitegroupbalanceUserJID.BareJid.Str();
				
				XmlElement usersElement = queryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_USER_SEATS_USERS);
				
				// If the users element is absent, m_users keeps its constructor value of
				// string.Empty.
				if (usersElement != null)
				{
					minicasino_invite_users_seats_data.m_users = usersElement.BodyText();
				}
				
				// Reached only when the reply passed the checks above.
				FireAdminAddUserSeatInfoReceived(minicasino_invite_users_seats_data);
				
			}
		}
		
		protected virtual void FireAdminAddUserSeatInfoReceived(MiniCasinoUpdateUserSeats adminAddUserSeatInfoStruct)
		{
			// The null check means a task with no subscribers still parses the reply safely; being
			// virtual, the method can be overridden to change how results are delivered.
			if (OnGetAdminAddUserSeatInfoSuccess != null)
			{
				OnGetAdminAddUserSeatInfoSuccess(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<MiniCasinoUpdateUserSeats>(
					adminAddUserSeatInfoStruct
					) );
			}
		}
	}
}
