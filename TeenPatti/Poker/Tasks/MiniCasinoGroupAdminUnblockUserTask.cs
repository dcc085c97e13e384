/*
 * Asks the server, over XMPP, to unblock one player in a group and reports the reply through an
 * event. adminUnBlockUser must run while the task is still in its initial state; it stores a set
 * iq that ProcessStart sends once the task starts. HandleStanza picks out the reply by its iq id
 * and queues it so ProcessResponse can end the task. It also parses the reply immediately and
 * raises OnGetAdminUnBlockUserInfoSuccess with the group and player taken from it. The result is
 * carried in a MiniCasinoGroupAdminBlockUserStruct.
 */
using System;
using System.Text;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using Poker.Structs;

namespace Poker.Tasks {
		public class MiniCasinoGroupAdminUnblockUserTask :XmppTask {
		 

			protected static readonly String NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER = @"teenpatti:iq:groupadminunblockuser";
			protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER_QUERY = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER, "query");

			protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER_PLATFORM = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER, "platform");
			protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER_VERSION = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER, "version");
            /// <summary>
            /// The element is named user_id on the wire, both in the request and when the reply is
            /// read, even though the method parameter is called player_id.
            /// </summary>
            protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER_PLAYER_ID = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER, "user_id");
			protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER_ERROR = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER, "error");
			 
			/// <summary>
			/// Built by adminUnBlockUser and sent by ProcessStart; it is null if the task starts
			/// before that method has succeeded.
			/// </summary>
			private XmlElement stanza_ = null;
		   
			/// <summary>
			/// This static counter is shared by all instances of this class, so ids run
			/// "AdminGroupUnblockUser0", "AdminGroupUnblockUser1" and so on across tasks.
			/// </summary>
			private static int next_id = 0;
			/// <summary>
			/// Holds the id of the outgoing iq, which is the key HandleStanza uses to recognise the
			/// reply.
			/// </summary>
			private String id_;

			#region handlerfunc
			public event EventHandler<GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct>> OnGetAdminUnBlockUserInfoSuccess;

		    #endregion

			public MiniCasinoGroupAdminUnblockUserTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE) {
				// The task waits at most 30 seconds for the reply.
				set_timeout_seconds(30);
			}

			protected override TaskState ProcessStart() {
				// A failed send moves the task straight to error, with no wait for a reply.
				if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
					return TaskState.STATE_ERROR;
				}

				return TaskState.STATE_RESPONSE;
			}

			protected String NextId() {
				StringBuilder sb = new StringBuilder("AdminGroupUnblockUser");
				sb.Append(next_id++);
				return sb.ToString();
			}

			protected override TaskState OnTimeout() {
				return base.OnTimeout();
			}

			protected override TaskState ProcessResponse() {
				// Reaching this point with a queued stanza means HandleStanza already handled it,
				// so the task finishes without inspecting it again; with none queued, it blocks
				// until one arrives.
				XmlElement stanza = NextStanza();
				if (stanza == null) {
					return TaskState.STATE_BLOCKED;
				}
			
				return TaskState.STATE_DONE;
			}

		  
			public XmppReturnStatus adminUnBlockUser(string version, string platform, string group_id, string player_id, Jid server) {
				// Refuses with BADSTATE once the task has left its initial state, leaving the
				// stored request untouched.
				if (GetState() != TaskState.STATE_INIT) {
					return XmppReturnStatus.XMPP_RETURN_BADSTATE;
				}

				id_ = NextId();

				// The iq goes to the group's JID with type set, so the reply's from attribute
				// names the group.
				XmlElement iq = MakeIq(XmppConstants.STR_IQ_TYPE_SET, new Jid(group_id), id_);

				XmlElement queryIq = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER_QUERY, true);
				XmlElement regVersion = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER_VERSION);
				XmlElement regPlatform = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER_PLATFORM);
				XmlElement regPlayerId = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER_PLAYER_ID);
				regVersion.AddText(version);
				regPlatform.AddText(platform);
				regPlayerId.AddText(player_id);
				queryIq.AddElement(regVersion);
				queryIq.AddElement(regPlatform);
				queryIq.AddElement(regPlayerId);

				iq.AddElement(queryIq);

				stanza_ = iq;

				return XmppReturnStatus.XMPP_RETURN_OK;
			}

			public override bool HandleStanza(XmlElement stanza) {
				Jid search_any = XmppConstants.JID_EMPTY;


				// Any sender is accepted, so matching rests on the id and the base class checks;
				// unmatched stanzas return false and stay available to other handlers.
				if (!MatchResponseIqFromArbitrary(stanza, search_any, id_)) {
					return false;
				}
				// Queued before parsing so ProcessResponse can complete the task even when parsing
				// raises no event.
				QueueStanza(stanza);
				ParseResponse(stanza);
				return true;
			}


			protected void ParseResponse(XmlElement stanza) {
				if (stanza != null) {

					XmlElement regIq = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER_QUERY);
					// Non-iq stanzas, replies without the query child and type error replies are
					// dropped here, so the event fires only for results carrying the query.
					if (!stanza.Name().Equals(XmppConstants.QN_IQ) || regIq == null || "error".Equals(stanza.Attr(XmppConstants.QN_TYPE))) {
						return;
					}

                    MiniCasinoGroupAdminBlockUserStruct adminBlockUserInfoStruct = new MiniCasinoGroupAdminBlockUserStruct();
					Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
					// Taking the bare JID removes any resource part, for example
					// local@domain/resource becomes local@domain.
					adminBlockUserInfoStruct.m_groupId = from.BareJid.Str();
                    XmlElement playerId = regIq.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UNBLOCK_USER_PLAYER_ID);
                    // The player id is read from the reply, not the request; if the server leaves
                    // out user_id, m_playerId is not assigned, but the event still fires.
                    if (playerId != null) {
                        adminBlockUserInfoStruct.m_playerId = playerId.BodyText();
                    }

					FireAdminGroupUnBlockUserInfoReceived(adminBlockUserInfoStruct);
				}


			}


            #region handlerexecutors
            
			protected virtual void FireAdminGroupUnBlockUserInfoReceived(MiniCasinoGroupAdminBlockUserStruct adminBlockUserInfoStruct) {
				// Reading the event into a local first keeps a concurrent unsubscribe from nulling
				// it between the check and the call.
				var handler = OnGetAdminUnBlockUserInfoSuccess;
				if (handler != null) {
                    handler(this, new GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct>(adminBlockUserInfoStruct));
				}
			}

            #endregion
           

		}

}
