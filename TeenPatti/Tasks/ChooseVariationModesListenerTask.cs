/*
 * Listens for choose-variation IQs pushed by the server, turns each one into a
 * ChooseVariationStruct, and raises OnChooseVariation. HandleStanza does the parsing and raises
 * the event as soon as a matching IQ arrives, and it also queues the stanza. ProcessStart later
 * dequeues it and, for "set" requests, sends back an empty result carrying the same id.
 * ProcessStart returns STATE_START, so the task keeps running and goes on to the next queued
 * stanza.
 */
using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using TeenPatti.Structs;
using TeenPatti.Helpers;
namespace TeenPatti.Tasks
{
	public class ChooseVariationModesListenerTask : XmppTask
	{
		public ChooseVariationModesListenerTask(Task parent) : base(parent, HandlerLevel.HL_TYPE)
		{

		}
		private static readonly string NS_MELVIZO_CHOOSE_VARIATION = "teenpatti:iq:broadcast:choosevariation";
		private static readonly QName QN_MELVIZO_CHOOSE_VARIATION_QUERY = new QName(true, NS_MELVIZO_CHOOSE_VARIATION, "query");
		private static readonly QName QN_MELVIZO_CHOOSE_VARIATION_DEALER = new QName(true, NS_MELVIZO_CHOOSE_VARIATION, "dealerid");
		private static readonly QName QN_MELVIZO_CHOOSE_VARIATION_TIMEOUT = new QName(true, NS_MELVIZO_CHOOSE_VARIATION, "timeout");
		private static readonly QName QN_MELVIZO_CHOOSE_VARIATION_DESCRIPTION = new QName(true, NS_MELVIZO_CHOOSE_VARIATION, "document");
		public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<TeenPatti.Structs.ChooseVariationStruct>> OnChooseVariation;

		protected override Task.TaskState ProcessStart()
		{
			XmlElement stanza = this.NextStanza();
			if (stanza == null)
			{
				return Task.TaskState.STATE_BLOCKED;
			}

			// Only "set" requests are acknowledged.
			if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_SET))
			{
				SendResponseToServer(stanza);
			}
			// Returning to start rather than done keeps the listener alive for further broadcasts.
			return Task.TaskState.STATE_START;
		}

		protected void SendResponseToServer(XmlElement stanza)
		{
			XmlElement result = MakeIqResult(stanza);
			// The result carries the request's id so the server can match the acknowledgement.
			result.SetAttr(XmppConstants.QN_ID, stanza.Attr(XmppConstants.QN_ID));
			SendStanza(result);
		}

		public override bool HandleStanza(XmlElement stanza)
		{
			if (stanza == null)
				return false;

			XmlElement query = stanza.FirstNamed(QN_MELVIZO_CHOOSE_VARIATION_QUERY);
			// Only IQ stanzas that contain the choose-variation query are claimed; anything else
			// is left to other handlers.
			if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
			{
				return false;
			}

			this.QueueStanza(stanza);

			// The bare JID of the sender is used as the table id.
			Jid jid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
			String senderId = jid.BareJid.Str();

            String dealerId = String.Empty;
			if (query != null)
			{
                ChooseVariationStruct cvs = new ChooseVariationStruct();
				cvs.m_tableId = senderId;
				XmlElement dealerIdElem = query.FirstNamed(QN_MELVIZO_CHOOSE_VARIATION_DEALER);
				if (dealerIdElem != null)
				{
					dealerId = dealerIdElem.BodyText();
				}
				cvs.m_dealerId = dealerId;

				// The timeout becomes an absolute deadline: current time 1000 plus a body of "30"
				// gives 1030. Without the element, m_timeout keeps its default, and a non-numeric
				// body makes Convert.ToInt64 throw FormatException.
				XmlElement timeoutElem = query.FirstNamed(QN_MELVIZO_CHOOSE_VARIATION_TIMEOUT);
				if (timeoutElem != null)
				{
					String timeout = timeoutElem.BodyText();
					cvs.m_timeout = TimeParser.getCurrentTime() + Convert.ToInt64(timeout);
				}
				
				signalChooseVariation(cvs);
			}

			return true;
		}

		private void signalChooseVariation(ChooseVariationStruct cvs)
		{
			libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<ChooseVariationStruct> args = new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<ChooseVariationStruct>(cvs);
			// The local copy keeps a handler removed after the null check from causing a null
			// call.
			EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<ChooseVariationStruct>> temp = OnChooseVariation;
			if (temp != null)
			{
				temp(this, args);
			}
		}
			
	}
}
