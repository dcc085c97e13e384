/*
 * Listens for show broadcasts sent to this client as iq stanzas with a show query, raises
 * OnShowReceived with the table and the player fields, and acknowledges each stanza with an iq
 * result. HandleStanza runs when a stanza is dispatched: it filters on the iq name and the query
 * child, queues the stanza, and fires the event at once from the parsed values. ProcessStart runs
 * later and sends the acknowledgement for one queued stanza per pass, so the event is raised
 * before the reply goes out. The table id is the sender's JID with its resource removed.
 */
using System;
using System.Linq;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;


namespace TeenPatti.Tasks
{
    public class TeenPattiShowListenerTask : XmppTask
    {
        /// <summary>
        /// Every child element read below is qualified with this namespace, so a query in any other
        /// namespace is not matched.
        /// </summary>
        protected static readonly string NS_MELVIZO_SHOW = "teenpatti:iq:broadcast:show";
        protected static readonly QName QN_MELVIZO_SHOW_QUERY = new QName(true, NS_MELVIZO_SHOW, "query");
        protected static readonly QName QN_MELVIZO_SHOW_TO_PLAYER = new QName(true, NS_MELVIZO_SHOW, "toplayer");
        protected static readonly QName QN_MELVIZO_SHOW_FROM_PLAYER = new QName(true, NS_MELVIZO_SHOW, "fromplayer");
        protected static readonly QName QN_MELVIZO_SHOW_FROM_PLAYER_BET = new QName(true, NS_MELVIZO_SHOW, "bet");

        /// <summary>
        /// HL_TYPE registers this task as a handler for a kind of incoming stanza, not for the
        /// reply to one request.
        /// </summary>
        public TeenPattiShowListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {

        }
        /// <summary>
        /// Arguments are (tableId, toplayer, fromplayer, bet), all as the raw element text; a child
        /// that is absent leaves its argument null.
        /// </summary>
        public event EventHandler<GenericEventArgs4<string, string, string, string>> OnShowReceived;
        protected override Task.TaskState ProcessStart()
        {
            // Takes the oldest stanza queued by HandleStanza; null means every queued broadcast
            // has been acknowledged.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                // Blocking parks the task until the next QueueStanza call wakes it.
                return Task.TaskState.STATE_BLOCKED;
            }

            SendResponseToServer(stanza);

            // Returning STATE_START runs this method again, so several queued broadcasts are each
            // acknowledged in turn.
            return Task.TaskState.STATE_START;
        }
        protected void SendResponseToServer(XmlElement stanza)
        {
            
            // MakeIqResult builds the result reply to the incoming iq, which the sender matches by
            // the request's id.
            XmlElement result = MakeIqResult(stanza);
            SendStanza(result);


        }
        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_SHOW_QUERY);
                // Returning false leaves the stanza for other handlers, so show queries of this
                // namespace are the only ones consumed here.
                if(!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                {
                    return false;
                }
                // Queuing wakes the task so that ProcessStart sends the acknowledgement for this
                // stanza.
                QueueStanza(stanza);
                Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                // BareJid drops the resource part, so broadcasts from different resources of one
                // table give the same tableId.
                string tableId = from.BareJid.Str();
                string fromplayer = null;
                string toplayer = null;
                string bet = null;
                if (query != null)
                {
                    XmlElement toplayerE = query.FirstNamed(QN_MELVIZO_SHOW_TO_PLAYER);
                    if (toplayerE != null)
                    {
                        toplayer = toplayerE.BodyText();
                    }
                    XmlElement fromplayerE = query.FirstNamed(QN_MELVIZO_SHOW_FROM_PLAYER);
                    if (fromplayerE != null)
                    {
                        fromplayer = fromplayerE.BodyText();
                    }
                    XmlElement betE = query.FirstNamed(QN_MELVIZO_SHOW_FROM_PLAYER_BET);
                    if (betE != null)
                    {
                        bet = betE.BodyText();
                    }
                    FireShowReceived(tableId, toplayer, fromplayer, bet);
                }
                return true;
            }
            return false;;
        }
        protected virtual void FireShowReceived(string tableId, string toplayer, string fromplayer, string bet)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null handler.
            var handler = OnShowReceived;
            if (handler != null)
            {
                handler(this, new GenericEventArgs4<string, string, string, string>(tableId, toplayer, fromplayer, bet));
            }
        }
    }
}
