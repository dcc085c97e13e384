/*
 * Listens for forced-bet requests that a table sends as iq stanzas carrying a query in the
 * teenpatti:iq:forcebet namespace. HandleStanza claims each such stanza and queues it. It then
 * collects the card children of the query into a BetInfo tagged with the table's bare JID and
 * raises OnForceBetReceived within the same call. ProcessStart takes each queued stanza and
 * acknowledges it to its sender with an iq result, then returns to its start state to wait for the
 * next one.
 */
using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class PlayerForceBetListenerTask : XmppTask
    {
        /// <summary>
        /// HL_TYPE lets unsolicited forced-bet stanzas be offered to this task by type rather than
        /// as a reply to a request.
        /// </summary>
        public PlayerForceBetListenerTask(Task parent)
          : base(parent, HandlerLevel.HL_TYPE)
        {

        }

        protected static readonly string NS_MELVIZO_PLAYER_FORCE_BET =
          "teenpatti:iq:forcebet";

        protected static readonly QName QN_MELVIZO_PLAYER_FORCE_BET_QUERY =
          new QName(true, NS_MELVIZO_PLAYER_FORCE_BET, "query");

        protected static readonly QName QN_MELVIZO_PLAYER_FORCE_BET_CARD =
          new QName(true, NS_MELVIZO_PLAYER_FORCE_BET, "card");

        public event EventHandler<GenericEventArgs1<BetInfo>>
            OnForceBetReceived;

        protected override Task.TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                // Blocks until HandleStanza queues a stanza; returning STATE_START afterwards
                // keeps the listener serving later requests.
                return Task.TaskState.STATE_BLOCKED;
            }
            SendResponseToServer(stanza);
            return Task.TaskState.STATE_START;
        }

        public void SendResponseToServer(XmlElement stanza)
        {
            XmlElement resultStanza = MakeIqResult(stanza);
            SendStanza(resultStanza);
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_PLAYER_FORCE_BET_QUERY);
                // Non-iq stanzas, and iq stanzas without the forcebet query, are not claimed and
                // stay available to other handlers.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                {
                    return false;
                }
                // Queued before parsing so the acknowledgement is sent regardless of what follows.
                QueueStanza(stanza);
                Jid from_jid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                string from_id = from_jid.BareJid.Str();
                
                BetInfo betInfo = new BetInfo();
               
               
                if (query != null)
                {
                    betInfo.tableId = from_id;
                    // Card elements sit directly under the query here, with no cards wrapper. Each
                    // body string is added to selectedCardlist in document order, and a query with
                    // no cards still raises the event with an empty list.
                    XmlElement cardElem = query.FirstNamed(QN_MELVIZO_PLAYER_FORCE_BET_CARD);
                    while (cardElem != null)
                    {
                        string card = cardElem.BodyText();
                        betInfo.selectedCardlist.Add(card);
                        cardElem=cardElem.NextNamed(QN_MELVIZO_PLAYER_FORCE_BET_CARD);
                       
                    }
                    FireForceBetReceived(betInfo);
                }
                return true;
            }
            return false;
        }

        protected virtual void FireForceBetReceived(BetInfo betInfo)
        {
            if (OnForceBetReceived != null)
            {
                OnForceBetReceived(this,
                        new GenericEventArgs1<BetInfo>(betInfo));
            }
        }
    }
}
