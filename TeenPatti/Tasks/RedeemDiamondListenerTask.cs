/*
 * Listens for server-pushed redeemed-diamond iqs and reports the player id, name and redeemed
 * chips from each through OnRedeemDiamondReceived. It also acknowledges each push. HandleStanza
 * claims iqs whose query is in the broadcast namespace, queues them and raises the event
 * immediately. ProcessStart then answers each queued stanza with a result, looping until the queue
 * is empty.
 */
using System;
using System.Linq;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMLLite;

namespace TeenPatti.Tasks
{
    public class RedeemDiamondListenerTask : XmppTask
    {

        public RedeemDiamondListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }

                
        protected static readonly string NS_MELVIZO_REDEEM_DIAMOND = "teenpatti:iq:broadcast:redeemdiamonds";
        protected static readonly QName NS_MELVIZO_REDEEM_DIAMOND_QUERY = new QName(true, NS_MELVIZO_REDEEM_DIAMOND, "query");
        protected static readonly QName QN_MELVIZO_REDEEM_DIAMOND_DIAMOND = new QName(true, NS_MELVIZO_REDEEM_DIAMOND, "redeemed_chips");
        protected static readonly QName QN_MELVIZO_REDEEM_DIAMOND_PLAYER_ID = new QName(true, NS_MELVIZO_REDEEM_DIAMOND, "player_id");
        protected static readonly QName QN_MELVIZO_REDEEM_DIAMOND_PLAYER_NAME = new QName(true, NS_MELVIZO_REDEEM_DIAMOND, "name");
        public event EventHandler<GenericEventArgs3<string, string,string>> OnRedeemDiamondReceived;

        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }
            // Every queued stanza is answered, whatever its type.
            SendResponseToServer(stanza);
            return TaskState.STATE_START;
        }
        protected void SendResponseToServer(XmlElement stanza)
        {
            // The result is sent as MakeIqResult builds it, with no attributes added here.
            XmlElement iq = MakeIqResult(stanza);
            SendStanza(iq);
        }
        public override Boolean HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement query = stanza.FirstNamed(NS_MELVIZO_REDEEM_DIAMOND_QUERY);
                // Stanzas that are not iqs, or that lack the namespaced query, are left for other
                // handlers.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                {
                    return false;
                }
                // Queued before parsing, so the acknowledgment goes out in ProcessStart whether or
                // not anyone subscribes.
                QueueStanza(stanza);                
                Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                string bareJid = from.BareJid.Str();
                if (query != null)
                {
                    // Each value stays null when its child is absent, and subscribers receive that
                    // null.
                    String diamond =null;
                    String playerid = null;
                    String playername = null; 
                    XmlElement diamondElem = query.FirstNamed(QN_MELVIZO_REDEEM_DIAMOND_DIAMOND);
                    if (diamondElem != null)
                    {
                        diamond = diamondElem.BodyText();
                    }
                    XmlElement playerElem = query.FirstNamed(QN_MELVIZO_REDEEM_DIAMOND_PLAYER_ID);
                    if (playerElem != null)
                    {
                        playerid = playerElem.BodyText();
                    }
                    XmlElement nameElem = query.FirstNamed(QN_MELVIZO_REDEEM_DIAMOND_PLAYER_NAME);
                    if (nameElem != null)
                    {
                        playername = nameElem.BodyText();
                    }
                    // Argument order is player id, player name, then redeemed chips, filling the
                    // event args' three slots in that order.
                    FireRedeemDiamondReceived(playerid,playername,diamond);
                }
                return true;
            }
            return false;
        }


        protected virtual void FireRedeemDiamondReceived(string playerId,string playerName,string diamond)
        {
            if (OnRedeemDiamondReceived != null)
            {
                OnRedeemDiamondReceived(this, new GenericEventArgs3<string, string, string>( playerId, playerName, diamond));
            }
        }

    }
}
