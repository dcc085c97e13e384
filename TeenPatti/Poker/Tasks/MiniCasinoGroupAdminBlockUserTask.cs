/*
 * Sends a group admin's request to block a player and reports the server's answer. The caller
 * first builds the request with adminBlockUser while the task is still in its initial state.
 * ProcessStart then sends that stored stanza and waits for a response. HandleStanza accepts a
 * reply whose id matches the request, queues it so ProcessResponse can finish the task, and parses
 * it at once, raising OnGetAdminBlockUserInfoSuccess with the group and player. With no matching
 * reply the task times out after 30 seconds.
 */
using System;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.talk_base;
using Poker.Structs;

namespace Poker.Tasks
{
	public class MiniCasinoGroupAdminBlockUserTask : XmppTask {
		protected static readonly string NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER = "teenpatti:iq:groupadminblockuser";
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER_QUERY = new QName (true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER, "query");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER_PLATFORM = new QName (true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER, "platform");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER_VERSION = new QName (true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER, "version");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER_PLAYER_ID = new QName (true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER, "user_id");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER_ERROR = new QName (true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER, "error");

		private XmlElement stanza_;
		private string id_;
		/// <summary>
		/// Shared by every instance of this task, so each request made in the process gets its own
		/// id suffix.
		/// </summary>
		private static int next_id = 0;

		public event EventHandler<GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct>> OnGetAdminBlockUserInfoSuccess;

		public MiniCasinoGroupAdminBlockUserTask (Task parent)
			: base (parent, HandlerLevel.HL_SINGLE)
		{
			set_timeout_seconds (30);
		}

		/// <summary>
		/// Sends the stanza stored by adminBlockUser. A failed send ends the task in error;
		/// otherwise the task waits in the response state.
		/// </summary>
		protected override Task.TaskState ProcessStart () {
			if (SendStanza (stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
				return TaskState.STATE_ERROR;
			}

			return TaskState.STATE_RESPONSE;
		}

		/// <summary>
		/// Builds the iq id from a fixed prefix and the shared counter, which is post-incremented:
		/// the first call gives AdminGroupBlockUser0 and the next gives AdminGroupBlockUser1.
		/// </summary>
		protected string NextId () {
			StringBuilder sb = new StringBuilder ("AdminGroupBlockUser");
			sb.Append (next_id++);

			return sb.ToString ();
		}

		protected override Task.TaskState OnTimeout () {
			return base.OnTimeout ();
		}

		/// <summary>
		/// Stays blocked until HandleStanza has queued a reply, then finishes. By then the reply's
		/// content has already been handled by ParseResponse.
		/// </summary>
		protected override Task.TaskState ProcessResponse () {
			XmlElement stanza = NextStanza ();
			if (stanza == null) {
				return TaskState.STATE_BLOCKED;
			}
			return TaskState.STATE_DONE;
		}

		/// <summary>
		/// Only valid in the initial state, and it must run before the task starts so that
		/// ProcessStart has a stanza to send. The iq is a set addressed to the group's JID and
		/// carries version, platform and the player id inside the query.
		/// </summary>
		public XmppReturnStatus adminBlockUser(string version, string platform, string group_id, string player_id, Jid server){
			if (GetState () != TaskState.STATE_INIT)
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;

			id_ = NextId ();

			XmlElement iq = MakeIq (XmppConstants.STR_TYPE_SET, new Jid (group_id), id_);
			XmlElement query = new XmlElement (QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER_QUERY, true);
			XmlElement v = new XmlElement (QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER_VERSION);
			XmlElement p = new XmlElement (QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER_PLATFORM);
			XmlElement puId = new XmlElement (QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER_PLAYER_ID);

			v.AddText (version);
			p.AddText (platform);
			puId.AddText (player_id);

			query.AddElement (v);
			query.AddElement (p);
			query.AddElement (puId);
			iq.AddElement (query);

			stanza_ = iq;

			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		public override bool HandleStanza (XmlElement stanza) {
			Jid Server = XmppConstants.JID_EMPTY;
			// Replies are matched against the id stored in id_, with an empty JID passed as the
			// expected sender.
			if (!MatchResponseIqFromArbitrary (stanza, Server, id_)) {
				return false;
			}
			QueueStanza (stanza);
			ParseResponse (stanza);
			return true;
		}

		protected void ParseResponse(XmlElement stanza){
			if (stanza != null) {
				XmlElement query = stanza.FirstNamed (QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER_QUERY);
				// Skips anything that is not an iq holding this namespace's query, and any reply
				// whose type is error, so the event fires only for answered requests.
				if (!(stanza.Name ().Equals (XmppConstants.QN_IQ) && query != null) || "error".Equals (stanza.Attr (XmppConstants.QN_TYPE)))
					return;

				MiniCasinoGroupAdminBlockUserStruct blockUserInfo = new MiniCasinoGroupAdminBlockUserStruct ();

				Jid fromJId = new Jid (stanza.Attr (XmppConstants.QN_FROM));
				// Taking the bare JID drops the resource part after the slash, so the id names the
				// group itself.
				blockUserInfo.m_groupId = fromJId.BareJid.Str ();
			
				XmlElement playerId = query.FirstNamed (QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_BLOCK_USER_PLAYER_ID);
				// If user_id is absent, the player id stays empty as set by the constructor.
				if(playerId != null)
				blockUserInfo.m_playerId = playerId.BodyText ();

				FireAdminGroupUserBlockInfoReceived (blockUserInfo);
			}
		}

		protected virtual void FireAdminGroupUserBlockInfoReceived(MiniCasinoGroupAdminBlockUserStruct adminBlockUserInfoStruct){
			// Copies the delegate to a local before the null check, so a handler removed in
			// between cannot turn the call into a null reference.
			EventHandler<GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct>> handler = OnGetAdminBlockUserInfoSuccess;
			if (handler != null) {
				handler (this, new GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct> (adminBlockUserInfoStruct));
			}
		}
	}
}
