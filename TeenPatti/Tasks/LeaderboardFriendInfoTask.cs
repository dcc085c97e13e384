/*
 * Asks the server which table a leaderboard friend is at and reports the answer as a
 * PlayerTableInfo or as an error. getLeaderboardFriendInfo must be called while the task is still
 * in its initial state. It records the player and builds an iq get whose query names the player by
 * the node part of the JID. ProcessStart sends that stanza, and ProcessResponse blocks until
 * HandleStanza has queued the matching reply, then ends the task. ParseResponse, called from
 * HandleStanza, raises the events, and a 30-second timeout raises the error event and ends the
 * task.
 */
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using System;
using TeenPatti.Structs;
using libjingleCSharp.Interfaces.XMLLite;

namespace TeenPatti.Tasks
{
	public class LeaderboardFriendInfoTask : XmppTask
	{
		/// Public events.
		public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<PlayerTableInfo>> OnGetLeaderboardFriendInfoSuccess;
		public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> OnGetLeaderboardFriendInfoError;

		/// Constants.
		protected static readonly string NS_MELVIZO_LEADERBOARD_FRIEND_INFO = "game:iq:playertableinfo";
		
		protected static readonly QName QN_MELVIZO_LEADERBOARD_FRIEND_INFO_BOOT_VALUE = new QName(true, LeaderboardFriendInfoTask.NS_MELVIZO_LEADERBOARD_FRIEND_INFO, "bootvalue");
		protected static readonly QName QN_MELVIZO_LEADERBOARD_FRIEND_INFO_QUERY = new QName(true, LeaderboardFriendInfoTask.NS_MELVIZO_LEADERBOARD_FRIEND_INFO, "query");
		protected static readonly QName QN_MELVIZO_LEADERBOARD_FRIEND_INFO_PLAYER = new QName(true, LeaderboardFriendInfoTask.NS_MELVIZO_LEADERBOARD_FRIEND_INFO, "player");
		protected static readonly QName QN_MELVIZO_LEADERBOARD_FRIEND_INFO_JOIN = new QName(true, LeaderboardFriendInfoTask.NS_MELVIZO_LEADERBOARD_FRIEND_INFO, "join");
		protected static readonly QName QN_MELVIZO_LEADERBOARD_FRIEND_INFO_TABLE_ID = new QName(true, LeaderboardFriendInfoTask.NS_MELVIZO_LEADERBOARD_FRIEND_INFO, "tableid");
		protected static readonly QName QN_MELVIZO_LEADERBOARD_FRIEND_INFO_TABLE_TYPE = new QName(true, LeaderboardFriendInfoTask.NS_MELVIZO_LEADERBOARD_FRIEND_INFO, "tabletype");
		protected static readonly QName QN_MELVIZO_LEADERBOARD_FRIEND_INFO_TEXT = new QName(true, LeaderboardFriendInfoTask.NS_MELVIZO_LEADERBOARD_FRIEND_INFO, "text");


		/// <summary>
		/// Shared by every instance so ids differ across requests; the first id ends in 0.
		/// </summary>
		protected static int next_id = 0;



		/// <summary>
		/// The player string as passed in, reused to label both the error event and the success
		/// result.
		/// </summary>
		string player_;
		string id_;
		/// Stanza to send back to server.
		XmlElement stanza_;
		
		/// Constructor & destructor.
		/// @{
		public LeaderboardFriendInfoTask(Task parent)
		: base(parent, HandlerLevel.HL_SINGLE)
		{
			set_timeout_seconds (30);
		}

		/// <summary>
		/// Clears the handlers after the base cleanup, so listeners are no longer called through
		/// this task.
		/// </summary>
		public override void Destructor()
		{
			base.Destructor();
			OnGetLeaderboardFriendInfoSuccess = null;
			OnGetLeaderboardFriendInfoError = null;
		}
		/// @}
		
		
		/// Helpers.
		public XmppReturnStatus getLeaderboardFriendInfo(string player, Jid server)
		{
			if (GetState() != Task.TaskState.STATE_INIT)
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			// Kept so the reply, which is matched only by id, can be tied back to the player that
			// was asked about.
			player_ = player;
			id_ = NextId();
			XmlElement iq = MakeIq(XmppConstants.STR_GET, server, id_);
			XmlElement query = new XmlElement(LeaderboardFriendInfoTask.QN_MELVIZO_LEADERBOARD_FRIEND_INFO_QUERY, true);
						
			XmlElement player1 = null;
			Jid broadcastTo = new Jid(player);
			player1 = new XmlElement(LeaderboardFriendInfoTask.QN_MELVIZO_LEADERBOARD_FRIEND_INFO_PLAYER);
			// Only the node part of the JID is sent; for "p1@host/res" the element text is "p1".
			player1.AddText(broadcastTo.Node);	
			query.AddElement(player1);
			
			iq.AddElement(query);
			
			// ProcessStart sends this stanza later, so this method must run before the task
			// starts.
			stanza_ = iq;
			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		protected string NextId()
		{
			return "LeaderboardFriendInfoTask" + LeaderboardFriendInfoTask.next_id++;
		}


		/// State processors.
		protected override Task.TaskState OnTimeout()
		{
			// Here the error event carries a message, whereas a failed reply carries the player
			// string instead.
			FireGetLeaderboardFriendInfoError("Task timeout!!");
			return Task.TaskState.STATE_DONE;
		}

		protected override Task.TaskState ProcessStart()
		{
			if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
			{
				return Task.TaskState.STATE_ERROR;
			}
			return Task.TaskState.STATE_RESPONSE;
		}

		protected override Task.TaskState ProcessResponse()
		{
			// The task reaches done only after HandleStanza has queued the reply, so the events
			// have already fired when the task ends.
			XmlElement stanza = NextStanza();
			if (null == stanza)
			{
				return Task.TaskState.STATE_BLOCKED;
			}
			return Task.TaskState.STATE_DONE;
		}


		/// Filter handlers.
		public override bool HandleStanza(XmlElement stanza)
		{
			// Match all response.
			if (!MatchResponseIqFromArbitrary(stanza, XmppConstants.JID_EMPTY, id_))
				return false;
			
			// The reply is queued so ProcessResponse can finish the task, and it is parsed at once
			// to raise the events.
			QueueStanza(stanza);
			ParseResponse(stanza);
			return true;
		}

		protected void ParseResponse(XmlElement stanza)
		{
			// A reply of any type but "result" fails with the requested player as the argument, so
			// listeners know which lookup failed.
			if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) 
			{
				FireGetLeaderboardFriendInfoError(player_);
				return;
			} 
			
			
			XmlElement query = stanza.FirstNamed(LeaderboardFriendInfoTask.QN_MELVIZO_LEADERBOARD_FRIEND_INFO_QUERY);
			// A result without a query raises neither event, though the task still finishes.
			if (query != null)
			{
				PlayerTableInfo playerTableInfo = new PlayerTableInfo();
				playerTableInfo.m_join = false;
				XmlElement m_join = query.FirstNamed(LeaderboardFriendInfoTask.QN_MELVIZO_LEADERBOARD_FRIEND_INFO_JOIN);
				// Only the presence of the join element sets the flag; its content is ignored.
				if(m_join != null) playerTableInfo.m_join = true;
				
				XmlElement tableId = query.FirstNamed(LeaderboardFriendInfoTask.QN_MELVIZO_LEADERBOARD_FRIEND_INFO_TABLE_ID);
				// Fields whose elements are missing are left unset here.
				if(tableId != null)  playerTableInfo.m_tableId = tableId.BodyText();
				
				XmlElement TableType = query.FirstNamed(LeaderboardFriendInfoTask.QN_MELVIZO_LEADERBOARD_FRIEND_INFO_TABLE_TYPE);
				if(TableType != null) playerTableInfo.m_TableType = TableType.BodyText();
				
				XmlElement bootValue = query.FirstNamed(LeaderboardFriendInfoTask.QN_MELVIZO_LEADERBOARD_FRIEND_INFO_BOOT_VALUE);
				if(bootValue != null) playerTableInfo.m_bootValue = bootValue.BodyText();
	
				XmlElement message = query.FirstNamed(LeaderboardFriendInfoTask.QN_MELVIZO_LEADERBOARD_FRIEND_INFO_TEXT);
				if(message != null) playerTableInfo.m_message = message.BodyText();

				// The player comes from the request, not the reply, so it matches exactly what the
				// caller passed in.
				playerTableInfo.m_player = player_;
				
				FireGetLeaderboardFriendInfoSuccess(playerTableInfo);
			}
		}

		



		
		protected virtual void FireGetLeaderboardFriendInfoError(string player)
		{
			EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> handler = OnGetLeaderboardFriendInfoError;
			if (handler != null)
				handler(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>(player));
		}
		
		protected virtual void FireGetLeaderboardFriendInfoSuccess(PlayerTableInfo playerTableInfo)
		{
			EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<PlayerTableInfo>> handler = OnGetLeaderboardFriendInfoSuccess;
			if (handler != null)
				handler(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<PlayerTableInfo>(playerTableInfo));
		}
		
	}
}
