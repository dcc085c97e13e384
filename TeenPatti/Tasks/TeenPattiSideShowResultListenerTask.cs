/*
 * Listens for side-show result broadcasts, acknowledges each one, and hands the parsed result to
 * subscribers. HandleStanza claims any IQ that carries the result query, queues it, and
 * immediately parses it into a TeenPattiResultStruct for OnSideShowResultReceived. ProcessStart
 * later takes the same stanza off the queue and sends an IQ result back. Because ProcessStart
 * returns to the start state after each acknowledgement, the task never finishes on its own and
 * handles broadcasts one after another.
 */
using System;
using System.Linq;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class TeenPattiSideShowResultListenerTask : XmppTask
	{
        public event EventHandler<GenericEventArgs1<TeenPattiResultStruct>> OnSideShowResultReceived;
		
		public TeenPattiSideShowResultListenerTask(Task parent) : base(parent, HandlerLevel.HL_TYPE)
		{
		}
		
		/// <summary>
		/// Blocks while the queue is empty. After acknowledging one stanza it returns STATE_START
		/// instead of DONE, so it runs again for the next queued broadcast.
		/// </summary>
		protected override TaskState ProcessStart()
		{
			XmlElement stanza = NextStanza ();
			if (stanza == null) {
				return Task.TaskState.STATE_BLOCKED;
			}
			
			SendResponseToServer(stanza);
			
			return TaskState.STATE_START;
		}
		
		protected void SendResponseToServer(XmlElement stanza)
		{
			// The acknowledgement is built from the incoming stanza so that it answers that
			// specific request.
			XmlElement result = MakeIqResult(stanza);
			SendStanza(result);
		}
		
        protected static readonly string NS_MELVIZO_SIDE_SHOW_RESULT = "teenpatti:iq:broadcast:sideshowresult";
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_RESULT_QUERY = new QName(true, NS_MELVIZO_SIDE_SHOW_RESULT, "query");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_RESULT_PLAYER = new QName(true, NS_MELVIZO_SIDE_SHOW_RESULT, "player");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_RESULT_PLAYER_ID = new QName(true, NS_MELVIZO_SIDE_SHOW_RESULT, "playerid");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_RESULT_CARD = new QName(true, NS_MELVIZO_SIDE_SHOW_RESULT, "card");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_RESULT_OLD_CARD = new QName(true, NS_MELVIZO_SIDE_SHOW_RESULT, "oldcard");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_RESULT_WINNER_PLAYER_ID = new QName(true, NS_MELVIZO_SIDE_SHOW_RESULT, "winnerplayerid");
        protected static readonly QName QN_MELVIZO_SIDE_SHOW_RESULT_WIN_REASON = new QName(true, NS_MELVIZO_SIDE_SHOW_RESULT, "winreason");

        /// <summary>
        /// Claims only iq stanzas that contain the result query; null or other stanzas return false
        /// for other handlers. Parsing happens here, so subscribers see the result before
        /// ProcessStart sends the acknowledgement.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_SIDE_SHOW_RESULT_QUERY);
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                {
                    return false;
                }

                QueueStanza(stanza);

                ParseResponse(stanza);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the result in document order. The table id comes from the sender's bare JID. Each
        /// player element becomes one entry holding its id, every card, and every oldcard in order.
        /// For example, two players with three card elements each give m_players of count 2, each
        /// with three m_cards.
        /// </summary>
        protected virtual void ParseResponse(XmlElement stanza)
        {
            XmlElement query = stanza.FirstNamed(QN_MELVIZO_SIDE_SHOW_RESULT_QUERY);
            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            TeenPattiResultStruct sideShowResult = new TeenPattiResultStruct();

            sideShowResult.m_tableId = from.BareJid.Str();
            if (query != null)
            {
                XmlElement player = query.FirstNamed(QN_MELVIZO_SIDE_SHOW_RESULT_PLAYER);
                // Advances with NextNamed from the first player, so only player siblings are
                // visited. Other elements between them are skipped.
                while (player != null)
                {
                    TeenPattiPlayerStruct playerObj = new TeenPattiPlayerStruct();

                    XmlElement id = player.FirstNamed(QN_MELVIZO_SIDE_SHOW_RESULT_PLAYER_ID);
                    playerObj.m_playerId = id.BodyText();

                    XmlElement card = player.FirstNamed(QN_MELVIZO_SIDE_SHOW_RESULT_CARD);
                    while(card != null)
                    {
                        String cardvalue = card.BodyText();
                        playerObj.m_cards.Add(cardvalue);
                        card = card.NextNamed(QN_MELVIZO_SIDE_SHOW_RESULT_CARD);
                    }

                    XmlElement oldcard = player.FirstNamed(QN_MELVIZO_SIDE_SHOW_RESULT_OLD_CARD);
                    while(oldcard != null)
                    {
                        String cardvalue = oldcard.BodyText();
                        playerObj.oldCards.Add(cardvalue);
                        oldcard = oldcard.NextNamed(QN_MELVIZO_SIDE_SHOW_RESULT_OLD_CARD);
                    }

                    sideShowResult.m_players.Add(playerObj);
                    player = player.NextNamed(QN_MELVIZO_SIDE_SHOW_RESULT_PLAYER);
                }

                // The winner and reason are set only when their elements are present; otherwise
                // they stay at the struct's initial values.
                XmlElement winnerid = query.FirstNamed(QN_MELVIZO_SIDE_SHOW_RESULT_WINNER_PLAYER_ID);
                if(winnerid != null)
                {
                    sideShowResult.m_winnerPlayerId = winnerid.BodyText();
                }

                XmlElement winReason = query.FirstNamed(QN_MELVIZO_SIDE_SHOW_RESULT_WIN_REASON);
                if(winReason != null)
                {
                    sideShowResult.m_winReason = winReason.BodyText();
                }

                // The event fires only when the query element exists. Through HandleStanza that is
                // already guaranteed.
                FireSideShowResultReceived(sideShowResult);
            }

        }

        protected virtual void FireSideShowResultReceived(TeenPattiResultStruct result)
        {
            EventHandler<GenericEventArgs1<TeenPattiResultStruct>> handler = OnSideShowResultReceived;
            if (handler != null) {
                handler(this, new GenericEventArgs1<TeenPattiResultStruct>(result));
            }
        }
    }
}
