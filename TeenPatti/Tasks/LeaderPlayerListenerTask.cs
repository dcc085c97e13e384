/*
 * Listens for server pushes that name a table's leader player, raises an event for each push and
 * acknowledges it. HandleStanza takes iq stanzas that carry a query in the leader namespace,
 * queues them and fires the event at once. ProcessStart later takes each queued stanza and replies
 * with an iq result. It then returns to the start state, so it keeps draining the queue and blocks
 * when the queue is empty.
 */
using TeenPatti.Structs;

using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;
using System;
using libjingleCSharp.Interfaces.XMLLite;

namespace TeenPatti.Tasks
{
    public class LeaderPlayerListenerTask : XmppTask
    {
		public LeaderPlayerListenerTask(Task parent) :base(parent, HandlerLevel.HL_TYPE)
		{
		}
				
		protected static readonly string NS_MELVIZO_LEADERPLAYER = "teenpatti:iq:broadcast:leader";
		protected static readonly QName QN_MELVIZO_LEADERPLAYER_QUERY = new QName(true, NS_MELVIZO_LEADERPLAYER , "query");
		protected static readonly QName QN_MELVIZO_LEADERPLAYER_PLAYER = new QName(true, NS_MELVIZO_LEADERPLAYER , "player");

		public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs2<string, string>> OnLeaderPlayerReceived;

		/// State processors.
		protected override Task.TaskState ProcessStart()
		{
			XmlElement stanza = NextStanza();
			if (null == stanza)
			{
				return Task.TaskState.STATE_BLOCKED;
			}
			SendResponseToServer(stanza);
			// Staying in the start state lets the next queued push be acknowledged on the
			// following run.
			return Task.TaskState.STATE_START;
		}

		public void SendResponseToServer(XmlElement stanza)
		{
			XmlElement reply = MakeIqResult(stanza);
			SendStanza(reply);
		}

		public override bool HandleStanza(XmlElement stanza)
		{
			if (null != stanza)
			{
				XmlElement query = stanza.FirstNamed(LeaderPlayerListenerTask.QN_MELVIZO_LEADERPLAYER_QUERY);
				if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
				{
					return false;
				}
				QueueStanza(stanza);

				string tableId;
				string player = null;
				// The table id is the sender's bare JID, so "room@host/res" becomes "room@host".
				Jid jid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
				if (query != null)
				{
					tableId = jid.BareJid.Str();
					XmlElement playerElement = query.FirstNamed(LeaderPlayerListenerTask.QN_MELVIZO_LEADERPLAYER_PLAYER);
					if (playerElement != null)
					{
						// The player stays null when the push has no player element.
						player = playerElement.BodyText();
					}

					// The event fires here, before ProcessStart sends the acknowledgement for this
					// stanza.
					FireLeaderPlayerReceived(tableId, player);
				}

				return true;
			}
			return false;
		}

		protected virtual void FireLeaderPlayerReceived(string tableid,string player)
		{
			EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs2<string, string>> handler = OnLeaderPlayerReceived;
			if (handler != null)
				handler(this,new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs2<string, string>(tableid, player));
		}
    }
}
