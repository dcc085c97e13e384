/*
 * Listens for server-pushed dealer messages and passes each one on to subscribers. HandleStanza
 * claims any IQ carrying a query in the dealer-message namespace, queues it, and immediately
 * builds a GameDealerInfo from the sender's bare JID, the message text and the player id, then
 * fires OnDealerMessageReceived. ProcessStart handles one queued stanza per call, answering "set"
 * IQs with a result that carries the same id. It returns STATE_START so the task keeps listening
 * instead of finishing.
 */
using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMLLite;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class DealerMessageListenerTask : XmppTask
    {
        public DealerMessageListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {}

        protected static readonly string    NS_MELVIZO_DEALER_MESSAGE = "game:iq:broadcast:dealermessage";
        protected static readonly QName    NS_MELVIZO_DEALER_MESSAGE_QUERY =
        new QName(true, NS_MELVIZO_DEALER_MESSAGE, "query");
        protected static readonly QName QN_MELVIZO_DEALER_MESSAGE_MESSAGE =
        new QName(true, NS_MELVIZO_DEALER_MESSAGE, "message");
        protected static readonly QName QN_MELVIZO_DEALER_MESSAGE_PLAYER_ID =
        new QName(true, NS_MELVIZO_DEALER_MESSAGE, "playerid");
        public event EventHandler<GenericEventArgs1<GameDealerInfo>> OnDealerMessageReceived;

        public void SendResponseToServer(XmlElement stanza)
        {
            XmlElement replyIq = MakeIqResult(stanza);
            // The request's id is copied onto the reply so the server can pair the acknowledgement
            // with its IQ.
            replyIq.SetAttr(XmppConstants.QN_ID, stanza.Attr(XmppConstants.QN_ID));

            SendStanza(replyIq);
        }

        //This function is called when a response is received from Server.
        //The response XML received in the stream is checked to make sure its not null 
        //Now the stanza handled as queued 
        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement child = stanza.FirstNamed(NS_MELVIZO_DEALER_MESSAGE_QUERY);
                // Non-IQ stanzas and IQs without this query return false, leaving them for other
                // handlers.
                if (!(stanza.Name().Equals(XmppConstants.QN_IQ)) || (child == null))
                {
                    return false;
                }
                QueueStanza(stanza);

                Jid jid_from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                // The sender's bare JID serves as the table id, dropping any resource, e.g.
                // table@host/res becomes table@host.
                string tableId = jid_from.BareJid.Str();
                if (child != null)
                {
                    GameDealerInfo gds = new GameDealerInfo();
                    gds.m_tableId = tableId;
                    XmlElement message = child.FirstNamed(QN_MELVIZO_DEALER_MESSAGE_MESSAGE);
                    // A missing message or playerid element leaves that field at its default.
                    if (message != null)
                    {
                        gds.m_message = message.BodyText();
                    }
                    XmlElement playerId = child.FirstNamed(QN_MELVIZO_DEALER_MESSAGE_PLAYER_ID);
                    if (playerId != null)
                    {
                        gds.m_playerid = playerId.BodyText();
                    }

                    FireDealerMessageReceived(gds);
                }
                return true;
            }
            return false;
        }

		protected override TaskState ProcessStart()
		{
			XmlElement stanza = NextStanza();
			if(stanza == null)
				return TaskState.STATE_BLOCKED;
			// Only "set" IQs are acknowledged; other types are taken from the queue without a
			// reply.
			if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_SET))
			{
				SendResponseToServer(stanza);
			}
			// Returning STATE_START rather than DONE keeps the listener alive for later messages.
			return TaskState.STATE_START;
		}

		// Fire the OnDealerMessageReceived event to its listeners
		protected virtual void FireDealerMessageReceived(GameDealerInfo gds)
		{
			// The local copy guards against the handler list becoming null between the check and
			// the call.
			EventHandler<GenericEventArgs1<GameDealerInfo>> OnDealerMessageListenerReceived = OnDealerMessageReceived;
			if (OnDealerMessageListenerReceived != null)
			{
				OnDealerMessageListenerReceived(this, new GenericEventArgs1<GameDealerInfo>(gds));
			}
		}
	}
}
