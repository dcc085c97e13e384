/*
 * Sends a "get" IQ naming the match ids whose notifications should be cleared, then reports the
 * server's answer through a success or an error event. clearNotifications builds and stores the
 * request while the task is in its initial state, and ProcessStart sends it. HandleStanza accepts
 * the reply with the matching id, queues it for ProcessResponse to end the task, and passes it to
 * Signal. Signal reads either the error text or the nested result text and raises the matching
 * event. A timeout ends the task quietly without raising either event.
 */
using System;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
	public class ClearNotificationsTask : XmppTask
	{
		private static readonly String NS_CLEAR_NOTIFICATIONS = "bet:iq:clearnotifications";
		private static readonly QName QN_CLEAR_NOTIFICATIONS_QUERY = new QName(true, NS_CLEAR_NOTIFICATIONS, "query");
		private static readonly QName QN_CLEAR_NOTIFICATIONS_ERROR = new QName(true, NS_CLEAR_NOTIFICATIONS, "error");
		private static readonly QName QN_CLEAR_NOTIFICATIONS_RESULTS = new QName(true, NS_CLEAR_NOTIFICATIONS, "results");
		private static readonly QName QN_CLEAR_NOTIFICATIONS_RESULT = new QName(true, NS_CLEAR_NOTIFICATIONS, "result");
		private static readonly QName QN_CLEAR_NOTIFICATIONS_ID = new QName(true, NS_CLEAR_NOTIFICATIONS, "match_id");
		/// <summary>
		/// A static counter shared by all instances, so ids stay distinct across tasks.
		/// </summary>
		private static int next_id = 0;
		private XmlElement stanza_;

		public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<String>> OnClearNotificationsSuccess;
		public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<String>> OnClearNotificationsError;

		public ClearNotificationsTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
		{
			this.set_timeout_seconds(30);
		}

		protected override Task.TaskState OnTimeout()
		{
			// Unlike a failed reply, a timeout finishes without raising either event.
			return Task.TaskState.STATE_DONE;
		}

		public XmppReturnStatus clearNotifications(Jid gameServer, BetNotificationStruct betNotificationStruct)
		{
			// State is the only precondition checked; gameServer is not checked for null.
			if (GetState() != Task.TaskState.STATE_INIT)
			{
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}

			id_ = NextId();
			XmlElement stanza = MakeIq("get", gameServer, id_);

            // The query element is added even when betNotificationStruct is null, which sends an
            // empty query.
            XmlElement getChannelTokenQueryElem = new XmlElement(QN_CLEAR_NOTIFICATIONS_QUERY, true);

			if(betNotificationStruct != null)
			{
				XmlElement matchIdElem = null;
				// Each betting match adds one match_id element, in list order; two matches produce
				// two children.
				foreach(var list in betNotificationStruct.bettingMatchList)
				{
					matchIdElem = new XmlElement(QN_CLEAR_NOTIFICATIONS_ID);
					matchIdElem.SetBodyText(list.matchId);
					getChannelTokenQueryElem.AddElement(matchIdElem);
				}
			}

			stanza.AddElement(getChannelTokenQueryElem);

			// Kept for ProcessStart to send.
			stanza_ = stanza;
			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		protected String NextId()
		{
			// Ids come out as "ClearNotificationsTask0", then "ClearNotificationsTask1", and so
			// on.
			StringBuilder str = new StringBuilder("ClearNotificationsTask");
			str.Append(next_id++);
			return str.ToString();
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
			XmlElement stanza = this.NextStanza();
			if (stanza == null)
			{
				// Waits until HandleStanza has queued the reply.
				return Task.TaskState.STATE_BLOCKED;
			}
			return Task.TaskState.STATE_DONE;
		}

		public override bool HandleStanza(XmlElement stanza)
		{
			Jid server = XmppConstants.JID_EMPTY;
			// The reply may come from any sender; only the id must match.
			if (!this.MatchResponseIqFromArbitrary(stanza, server, id_))
			{
				return false;
			}

			this.QueueStanza(stanza);
			this.Signal(stanza);
			return true;

		}

		private void Signal(XmlElement stanza)
		{
			// Any type other than "result" takes the error path, with the text taken from an error
			// child directly under the stanza, or empty if there is none.
			if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
			{
				String error = String.Empty;
				if (stanza.FirstNamed(QN_CLEAR_NOTIFICATIONS_ERROR) != null)
				{
					error = stanza.FirstNamed(QN_CLEAR_NOTIFICATIONS_ERROR).BodyText();
				}
				fireClearNotificationsError(error);
			}
			else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
			{
				// The success event fires only when the reply echoes the query element; a result
				// without it raises no event.
				XmlElement clearNotificationQueryElem = stanza.FirstNamed(QN_CLEAR_NOTIFICATIONS_QUERY);
				if (clearNotificationQueryElem != null)
				{
					String resultString = String.Empty;
					// The result text sits at query, then results, then result; if any level is
					// missing, an empty string is reported.
					XmlElement lastClsIdElem = clearNotificationQueryElem.FirstNamed(QN_CLEAR_NOTIFICATIONS_RESULTS);
					if (lastClsIdElem != null)
					{
						XmlElement tokenElem = lastClsIdElem.FirstNamed(QN_CLEAR_NOTIFICATIONS_RESULT);
						if (tokenElem != null)
						{
							resultString = tokenElem.BodyText();
						}
					}
					fireClearNotificationsSuccess(resultString);
				}

			}
		}

		private void fireClearNotificationsSuccess(String resultString)
		{
			libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<String> args = new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<String>(resultString);
			// The local copy keeps an unsubscribe after the null check from causing a null call.
			EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<String>> temp = OnClearNotificationsSuccess;
			if (temp != null)
			{
				temp(this, args);
			}
		}
		private void fireClearNotificationsError(String error)
		{
			libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<String> args = new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<String>(error);
			EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<String>> temp = OnClearNotificationsError;
			if (temp != null)
			{
				temp(this, args);
			}
		}
		private String id_;
	}
}
