/*
 * Receives pay-per-event pushes from the server, raises an event with the event id for each one
 * and acknowledges it. HandleStanza accepts any stanza that carries a query in the pay-per-event
 * namespace, queues it and fires the event. ProcessStart takes each queued stanza, sends an iq
 * result and stays in the start state. It blocks when nothing is queued.
 */
using TeenPatti.Structs;

using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;
using System;
using libjingleCSharp.Interfaces.XMLLite;

namespace TeenPatti.Tasks
{
    public class PayPerEventListenerTask : XmppTask
    {
		public PayPerEventListenerTask(Task parent) :base(parent, HandlerLevel.HL_TYPE)
		{

		}
		
		protected static readonly string NS_MELVIZO_PAY_PER_EVENT = "teenpatti:iq:payperevent";
		protected static readonly QName QN_MELVIZO_PPE_QUERY = new QName(true, NS_MELVIZO_PAY_PER_EVENT , "query");
		protected static readonly QName QN_MELVIZO_PPE_EVENT_ID = new QName(true, NS_MELVIZO_PAY_PER_EVENT , "eventid");

		public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> OnPayPerEventReceived;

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

		protected void SendResponseToServer(XmlElement stanza)
		{
			XmlElement reply = MakeIqResult(stanza);
			// The reply's id is set from the request, so the acknowledgement carries the same id
			// as the push.
			reply.SetAttr(XmppConstants.QN_ID, stanza.Attr(XmppConstants.QN_ID));
			SendStanza(reply);
		}

		public override bool HandleStanza(XmlElement stanza)
		{
			if (null != stanza)
			{
				XmlElement query = stanza.FirstNamed(PayPerEventListenerTask.QN_MELVIZO_PPE_QUERY);
				// Only the query decides whether the stanza is accepted; its element name is not
				// checked.
				if (query == null)
				{
					return false;
				}
				QueueStanza(stanza);

				string eventID = null;
				if (query != null)
				{
					XmlElement eventIDElement = query.FirstNamed(PayPerEventListenerTask.QN_MELVIZO_PPE_EVENT_ID);
					if (eventIDElement != null)
					{
						eventID = eventIDElement.BodyText();
					}

					// The event argument is null when the query has no eventid element.
					FirePayPerEventReceived(eventID);
				}

				return true;
			}
			return false;
		}

		private void FirePayPerEventReceived(string item)
		{
			EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> handler = OnPayPerEventReceived;
			if (handler != null)
				handler(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>(item));
		}
    }
}
