/*
 * Listens for side-show request broadcasts, raises OnSideShowReceived with the table, the two
 * players, the bet and a deadline, and acknowledges each stanza. HandleStanza passes on anything
 * that is not an iq carrying the side-show query. Matching stanzas are queued and then decoded in
 * ParseResponse, which a subclass can override. ProcessStart sends an iq result for one queued
 * stanza per pass and blocks when none remain. The timeout arrives as a number of seconds and is
 * turned into a deadline by adding it to TimeParser.getCurrentTime().
 */
using System;
using System.Linq;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Helpers;

namespace TeenPatti.Tasks
{
    public class TeenPattiSideShowListenerTask : XmppTask
    {
        /// <summary>
        /// The query and its children, timeout included, are all matched in this namespace only.
        /// </summary>
        protected static readonly string NS_MELVIZO_SIDE_SHOW = "teenpatti:iq:broadcast:sideshow";
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_QUERY = new QName(true, NS_MELVIZO_SIDE_SHOW, "query");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_TO_PLAYER = new QName(true, NS_MELVIZO_SIDE_SHOW, "toplayer");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_FROM_PLAYER = new QName(true, NS_MELVIZO_SIDE_SHOW, "fromplayer");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_FROM_PLAYER_BET = new QName(true, NS_MELVIZO_SIDE_SHOW, "bet");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_TIMEOUT = new QName(true, NS_MELVIZO_SIDE_SHOW, "timeout");

        /// <summary>
        /// HL_TYPE makes this a standing listener for side-show broadcasts.
        /// </summary>
        public TeenPattiSideShowListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {

        }
        /// <summary>
        /// Arguments are (tableId, toPlayer, fromPlayer, bet, deadline); the deadline is 0 when the
        /// broadcast gives no timeout.
        /// </summary>
        public event EventHandler<GenericEventArgs5<string, string, string, string,long>> OnSideShowReceived;
        protected override Task.TaskState ProcessStart()
        {
            // Takes the next stanza queued by HandleStanza, or null once all of them are
            // acknowledged.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }

            // The acknowledgement is sent from the task's own run, after the event has been raised
            // during dispatch.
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
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_SIDE_SHOW_QUERY);
                // Returning false leaves stanzas that do not match for other handlers.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                {
                    return false;
                }
                // The stanza is queued before parsing so that ProcessStart acknowledges it.
                QueueStanza(stanza);
                ParseResponse(stanza);
                return true;
            }
            return false;
        }
        protected virtual void ParseResponse(XmlElement stanza)
        {
            XmlElement query = stanza.FirstNamed(QN_MELVIZO_SIDE_SHOW_QUERY);
            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // The table id is the sender's bare JID.
            string tableId = from.BareJid.Str();
            string fromplayer = null;
            string toplayer = null;
            // If the broadcast has no bet element, the bet is reported as "0", not null.
            string bet = "0";

            long timeout = 0;
            if (query != null)
            {
                XmlElement toplayerE = query.FirstNamed(QN_MELVIZO_SIDE_SHOW_TO_PLAYER);
                if (toplayerE != null)
                {
                    toplayer = toplayerE.BodyText();
                }
                XmlElement fromplayerE = query.FirstNamed(QN_MELVIZO_SIDE_SHOW_FROM_PLAYER);
                if (fromplayerE != null)
                {
                    fromplayer = fromplayerE.BodyText();
                }
                XmlElement betE = query.FirstNamed(QN_MELVIZO_SIDE_SHOW_FROM_PLAYER_BET);
                if (betE != null)
                {
                    bet = betE.BodyText();
                }
                XmlElement timeoutE = query.FirstNamed(QN_MELVIZO_SIDE_SHOW_TIMEOUT);
                if (timeoutE != null)
                {
                    string timeInSec = timeoutE.BodyText();
                    // The deadline is the current TimeParser time plus the seconds given; for
                    // example, a current time of 1000 and a timeout of "15" give 1015. Text that
                    // is not numeric makes Convert.ToInt64 throw a FormatException.
                    timeout = TimeParser.getCurrentTime() + Convert.ToInt64(timeInSec);
                }
                FireSideShowReceived(tableId, toplayer, fromplayer, bet,timeout);
            }

        }
        protected virtual void FireSideShowReceived(string tableId, string toPlayer, string fromPlayer, string bet, long timeout)
        {
            var handler = OnSideShowReceived;
            if (handler != null)
            {
                handler(this, new GenericEventArgs5<string, string, string, string, long>(tableId, toPlayer, fromPlayer, bet, timeout));
            }
        }
    }
}
