/*
 * Blocks or unblocks chat from a player at a table with a one-shot IQ set. The server's answer is
 * reported as a GameChatActionStruct through a success or an error event. PerformAction must be
 * called in STATE_INIT to build the request, and ProcessStart then sends it. HandleStanza takes
 * the reply whose id matches and parses it at once, and ProcessResponse then finishes the task.
 * The constructor sets a 30-second timeout.
 */
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
	public class GameChatActionsTask : XmppTask {
		
		protected static readonly string NS_MELVIZO_CHAT_ACTION = "game:iq:chatactions";
		protected static readonly QName QN_MELVIZO_CHAT_ACTION_QUERY = new QName(true, NS_MELVIZO_CHAT_ACTION, "query");
		protected static readonly QName QN_MELVIZO_CHAT_ACTION_ERROR = new QName(true, NS_MELVIZO_CHAT_ACTION, "error");

		protected static readonly QName QN_MELVIZO_CHAT_ACTION_TABLEID = new QName(true, NS_MELVIZO_CHAT_ACTION, "tableid");
		protected static readonly QName QN_MELVIZO_CHAT_ACTION_PLAYERID = new QName(true, NS_MELVIZO_CHAT_ACTION, "playerid");
		protected static readonly QName QN_MELVIZO_CHAT_ACTION_BLOCK = new QName(true, NS_MELVIZO_CHAT_ACTION, "block");
		protected static readonly QName QN_MELVIZO_CHAT_ACTION_UNBLOCK = new QName(true, NS_MELVIZO_CHAT_ACTION, "unblock");
		/// <summary>
		/// These are the action strings that PerformAction recognises and that are written into
		/// m_action on success.
		/// </summary>
		protected static readonly string BLOCK = "block";
		protected static readonly string UNBLOCK = "unblock";


		/// <summary>
		/// A static counter shared by all instances of this task and separate from other tasks'
		/// counters, so ids run GameChatActionsTask0, GameChatActionsTask1, and so on.
		/// </summary>
		private static int nextId_ = 0;

		public event System.EventHandler<GenericEventArgs1<GameChatActionStruct>> OnChatActionSuccess;
		
		public event System.EventHandler<GenericEventArgs1<GameChatActionStruct>> OnChatActionError;

		private string id_;
		private XmlElement stanza_;

		public GameChatActionsTask(Task parent)
			: base(parent, HandlerLevel.HL_SINGLE)
		{
			set_timeout_seconds(30);
		}
		
		
		public override void Destructor()
		{
			base.Destructor();
			// Clearing the events drops the references to subscribers, so no handler runs after
			// teardown.
			OnChatActionSuccess = null;
			OnChatActionError = null;
		}
		
		
		public XmppReturnStatus PerformAction(string tableId, string playerId, string action)
		{
			if (GetState() != TaskState.STATE_INIT)
			{
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}
			
			this.id_ = NextId();
			XmlElement iq = MakeIq("set", new Jid(tableId), id_);
			XmlElement query = new XmlElement(QN_MELVIZO_CHAT_ACTION_QUERY, true);
			XmlElement player = new XmlElement (QN_MELVIZO_CHAT_ACTION_PLAYERID);
			player.SetBodyText (playerId);
			query.AddElement (player);
			// The match is case-sensitive: "Block" or any other string adds neither element, so
			// the request carries only the player id. A null action throws NullReferenceException.
			if (action.Equals (BLOCK)) {
				XmlElement actionX = new XmlElement(QN_MELVIZO_CHAT_ACTION_BLOCK);
				query.AddElement(actionX);
			} else if (action.Equals (UNBLOCK)) {
				XmlElement actionX = new XmlElement(QN_MELVIZO_CHAT_ACTION_UNBLOCK);
				query.AddElement(actionX);
			}
				
			iq.AddElement(query);
			
			this.stanza_ = iq;
			return XmppReturnStatus.XMPP_RETURN_OK;
		}
		
		protected string NextId()
		{
			System.Text.StringBuilder tempId= new System.Text.StringBuilder("GameChatActionsTask");
			tempId.Append(nextId_++);
			
			return tempId.ToString();
		}
		
		protected override TaskState ProcessStart()
		{
			// A failed send moves the task straight to STATE_ERROR without raising either event.
			if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
			{
				return TaskState.STATE_ERROR;
			}
			return TaskState.STATE_RESPONSE;
		}
		
		protected override TaskState ProcessResponse()
		{
			
			XmlElement stanza = NextStanza();
			if (stanza == null)
				return TaskState.STATE_BLOCKED;
			return TaskState.STATE_DONE;
		}
		
		public override bool HandleStanza(XmlElement stanza)
		{
			Jid room = XmppConstants.JID_EMPTY;
			
			// Only a reply whose id equals id_ is consumed; for any other stanza this returns
			// false.
			if (!MatchResponseIqFromArbitrary(stanza, room, id_))
				return false;
			
			QueueStanza(stanza);
			ParseResponse(stanza);
			return true;
		}
		
		protected void ParseResponse(XmlElement stanza)
		{
			Jid room = new Jid(stanza.Attr(XmppConstants.QN_FROM));
			string tableId = room.BareJid.Str();
			
			// A non-result reply raises the error event with only the table id set. The reply's
			// contents are not read, so m_error is empty and the player and action keep their
			// defaults.
			if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
			{
				
				string error = string.Empty;
				GameChatActionStruct gcas = new GameChatActionStruct();
				gcas.m_tableId = tableId;
				gcas.m_error = error;
				FireChatActionError(gcas);
				
			}
			else
			{
				
				XmlElement dealerQuery = stanza.FirstNamed(QN_MELVIZO_CHAT_ACTION_QUERY);
				// A result that lacks the query element raises no event.
				if(dealerQuery != null) {
					
					GameChatActionStruct gcas = new GameChatActionStruct();
					gcas.m_tableId = tableId;
					XmlElement playerIdE = dealerQuery.FirstNamed(QN_MELVIZO_CHAT_ACTION_PLAYERID);
					if(playerIdE != null){
						gcas.m_playerId  = playerIdE.BodyText();
					}
					XmlElement blockE = dealerQuery.FirstNamed(QN_MELVIZO_CHAT_ACTION_BLOCK);
					if(blockE != null){
						gcas.m_action  = BLOCK;
					}
					// Checked after block, so a reply carrying both elements reports unblock; with
					// neither element, m_action keeps its default.
					XmlElement unblockE = dealerQuery.FirstNamed(QN_MELVIZO_CHAT_ACTION_UNBLOCK);
					if(unblockE != null){
						gcas.m_action  = UNBLOCK;
					}
					FireChatActionSuccess(gcas);
				}				
			}
		}

		protected virtual void FireChatActionError(GameChatActionStruct gcas) {

			// The local copy guards against a handler unsubscribing between the null check and the
			// call.
			var handler = OnChatActionError;
			if(handler != null)
				handler(this, new GenericEventArgs1<GameChatActionStruct>(gcas));
		}

		protected virtual void FireChatActionSuccess(GameChatActionStruct gcas) {
			var handler = OnChatActionSuccess;
			if(handler != null)
				handler(this, new GenericEventArgs1<GameChatActionStruct>(gcas));
		}
	}
}
