/*
 * Listens for show-result broadcasts, turns each one into a TeenPattiResultStruct, and
 * acknowledges the stanza with an iq result. HandleStanza checks for an iq with a result query,
 * queues it, and builds the struct. The table comes from the sender's bare JID and each player
 * element yields one entry holding an id and its cards. The winner id and win reason are optional.
 * The struct is then handed to FireShowResultReceived. ProcessStart sends one acknowledgement per
 * queued stanza and blocks when none are left. The parse runs during dispatch, before any
 * acknowledgement is sent.
 */
using System;
using System.Linq;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMLLite;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class TeenPattiShowResultListenerTask : XmppTask
    {

        /// <summary>
        /// All the names below, the win-reason one included, are qualified with this namespace.
        /// </summary>
        protected static readonly string NS_MELVIZO_SHOW_RESULT = "teenpatti:iq:broadcast:showresult";
        protected static readonly QName QN_MELVIZO_SHOW_RESULT_QUERY = new QName(true, NS_MELVIZO_SHOW_RESULT, "query");
        protected static readonly QName QN_MELVIZO_SHOW_RESULT_PLAYER = new QName(true, NS_MELVIZO_SHOW_RESULT, "player");
        protected static readonly QName QN_MELVIZO_SHOW_RESULT_PLAYER_ID = new QName(true, NS_MELVIZO_SHOW_RESULT, "playerid");
        protected static readonly QName QN_MELVIZO_SHOW_RESULT_CARD = new QName(true, NS_MELVIZO_SHOW_RESULT, "card");
        protected static readonly QName QN_MELVIZO_SHOW_RESULT_WINNER_PLAYER_ID = new QName(true, NS_MELVIZO_SHOW_RESULT, "winnerplayerid");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_RESULT_WIN_REASON = new QName(true, NS_MELVIZO_SHOW_RESULT, "winreason");
        public TeenPattiShowResultListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {

        }
        /// <summary>
        /// The event carries one TeenPattiResultStruct that holds the table, the players and their
        /// cards, the winner and the reason.
        /// </summary>
        public event EventHandler<GenericEventArgs1<TeenPattiResultStruct>> OnShowResultReceived;
        protected override Task.TaskState ProcessStart()
        {
            // Each pass takes one queued stanza; null means every result has been acknowledged.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }

            // The acknowledgement is an iq result built from the queued stanza.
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
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_SHOW_RESULT_QUERY);
                // A stanza that is not an iq, or that has no result query, returns false and stays
                // available to other handlers.
                if (stanza.Name() != XmppConstants.QN_IQ || query == null)
                {
                    return false;
                }
                // Queuing wakes the task, so ProcessStart will send this stanza's acknowledgement.
                QueueStanza(stanza);
                Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                TeenPattiResultStruct result = new TeenPattiResultStruct();
                string tableId = from.BareJid.Str();
                // The table id is the sender's JID without its resource.
                result.m_tableId = tableId;
                if (query != null)
                {
                    XmlElement player = query.FirstNamed(QN_MELVIZO_SHOW_RESULT_PLAYER);
                    // The loop walks the player siblings in document order, so the players list
                    // keeps the order the server sent.
                    while (player != null)
                    {
                        TeenPattiPlayerStruct playerStruct = new TeenPattiPlayerStruct();
                        // Each player element must contain a playerid child, because its text is
                        // read without a null check.
                        XmlElement playerid = player.FirstNamed(QN_MELVIZO_SHOW_RESULT_PLAYER_ID);
                        playerStruct.m_playerId = playerid.BodyText();
                        XmlElement card = player.FirstNamed(QN_MELVIZO_SHOW_RESULT_CARD);
                        // The card loop keeps every card element in order; for example, three card
                        // children give three entries in m_cards.
                        while (card != null)
                        {
                            string mycard = card.BodyText();
                            playerStruct.m_cards.Add(mycard);
                            card = card.NextNamed(QN_MELVIZO_SHOW_RESULT_CARD);
                        }

                        result.m_players.Add(playerStruct);
                        // NextNamed moves to the next sibling with the same name and skips any
                        // other elements between them.
                        player = player.NextNamed(QN_MELVIZO_SHOW_RESULT_PLAYER);
                    }

                    // Without a winner element the struct keeps its default winner id.
                    XmlElement winnerPlayerIdE = query.FirstNamed(QN_MELVIZO_SHOW_RESULT_WINNER_PLAYER_ID);
                    if(winnerPlayerIdE!= null)
                    {
                        result.m_winnerPlayerId = winnerPlayerIdE.BodyText();
                    }

                    // The win reason is optional and is copied only when the element is present.
                    XmlElement winreason = query.FirstNamed(QN_MELVIZO_SIDE_SHOW_RESULT_WIN_REASON);
                    if(winreason != null)
                    {
                        result.m_winReason = winreason.BodyText();
                        

                    }

                    FireShowResultReceived(result);
                }
                return true;
            }
            return false;
        }
        protected virtual void FireShowResultReceived(TeenPattiResultStruct result)
        {
            var handler = OnShowResultReceived;
            if (handler != null)
            {
            }
        }
    }
}
