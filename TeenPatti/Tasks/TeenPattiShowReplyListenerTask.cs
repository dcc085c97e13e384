/*
 * Listens for broadcasts that carry one player's yes or no answer to a show, and acknowledges each
 * one with an iq result. HandleStanza accepts only iq stanzas that hold a query in the show-reply
 * namespace. It queues the stanza for acknowledgement and hands the table id, the two player ids
 * and a yes flag to FireShowReplyReceived. ProcessStart drains the queue one stanza per pass and
 * blocks when it is empty. The acknowledgement is sent after the parse, from the task's own run
 * and not from the dispatch call.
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
    public class TeenPattiShowReplyListenerTask : XmppTask
    {
        /// <summary>
        /// The yes and no names below share this namespace with the query, so a reply element in
        /// any other namespace is not recognised.
        /// </summary>
        protected static readonly string NS_MELVIZO_SHOW_REPLY = "teenpatti:iq:broadcast:showreply";
        protected static readonly QName QN_MELVIZO_SHOW_REPLY_QUERY = new QName(true, NS_MELVIZO_SHOW_REPLY, "query");
        protected static readonly QName QN_MELVIZO_SHOW_REPLY_FROM_PLAYER = new QName(true, NS_MELVIZO_SHOW_REPLY, "fromplayer");
        protected static readonly QName QN_MELVIZO_SHOW_REPLY_TO_PLAYER = new QName(true, NS_MELVIZO_SHOW_REPLY, "toplayer");
        protected static readonly QName QN_MELVIZO_SHOW_REPLY_YES = new QName(true, NS_MELVIZO_SHOW_REPLY, "yes");
        protected static readonly QName QN_MELVIZO_SHOW_REPLY_NO = new QName(true, NS_MELVIZO_SHOW_REPLY, "no");

        /// <summary>
        /// HL_TYPE makes this a standing listener for this kind of stanza, not a handler for a
        /// single request's response.
        /// </summary>
        public TeenPattiShowReplyListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }

        /// <summary>
        /// Arguments are (tableId, fromPlayer, toPlayer, reply); note that the player order differs
        /// from the side-show reply event.
        /// </summary>
        public event EventHandler<GenericEventArgs4<string, string, string, bool>> OnShowReplyReceived;

        protected override Task.TaskState ProcessStart()
        {
            // One queued stanza is handled per pass; null means the queue is drained.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }

            // Each broadcast is answered with an iq result, which the server can match to its
            // request.
            SendResponseToServer(stanza);

            return Task.TaskState.STATE_START;
        }
        protected void SendResponseToServer(XmlElement stanza)
        {
            
            XmlElement result = MakeIqResult(stanza);
            SendStanza(result);


        }



        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_SHOW_REPLY_QUERY);
                // Non-iq stanzas and iq stanzas without this query return false, so other handlers
                // can still take them.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                {
                    return false;
                }
                // Queuing wakes the task, so ProcessStart acknowledges this stanza on its next
                // run.
                QueueStanza(stanza);
                Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                // The table is identified by the sender's bare JID.
                string tableId = from.BareJid.Str();
                string fromplayerId = null;
                string toplayerId = null;
                // The answer is false unless a yes child is found, so a query that has neither
                // child reads as a refusal.
                bool reply = false;

                if (query != null)
                {
                    XmlElement fromplayerE = query.FirstNamed(QN_MELVIZO_SHOW_REPLY_FROM_PLAYER);
                    if (fromplayerE != null)
                    {
                        fromplayerId = fromplayerE.BodyText();
                    }

                    XmlElement toplayerE = query.FirstNamed(QN_MELVIZO_SHOW_REPLY_TO_PLAYER);
                    if (toplayerE != null)
                    {
                        toplayerId = toplayerE.BodyText();
                    }

                    // Only the presence of the yes element counts; its text is never read.
                    XmlElement yesE = query.FirstNamed(QN_MELVIZO_SHOW_REPLY_YES);
                    if (yesE != null)
                    {
                        reply = true;
                    }
                    FireShowReplyReceived(tableId, fromplayerId, toplayerId, reply);
                }
                return true;
            }

            return false;
        }
        protected virtual void FireShowReplyReceived(string tableId, string fromPlayer, string toPlayer, bool reply)
        {
            var handler = OnShowReplyReceived;
            if (handler != null)
            {
            }
        }
    }
}
