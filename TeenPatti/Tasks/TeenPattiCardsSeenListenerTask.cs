/*
 * Handles the cards-seen IQ push for a table: who looked at their cards, which cards they were,
 * the chaal limits and which extra action button applies. HandleStanza accepts iqs with a see
 * query and queues them for ProcessStart to acknowledge with an IQ result. It then parses the
 * query and raises OnCardsSeenReceived immediately. Card texts and the player id stay strings, the
 * three chaal values become ints, and the show and sideshow markers collapse into one
 * ShowSideShowState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class TeenPattiCardsSeenListenerTask : XmppTask
    {
        public TeenPattiCardsSeenListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }
        protected static readonly string NS_MELVIZO_CARDS_SEEN = "teenpatti:iq:broadcast:see";
        
        protected static readonly QName QN_MELVIZO_CARDS_SEEN_QUERY = new QName(true, NS_MELVIZO_CARDS_SEEN, "query");
        protected static readonly QName QN_MELVIZO_CARDS_SEEN_PLAYER = new QName(true, NS_MELVIZO_CARDS_SEEN, "player");
        protected static readonly QName QN_MELVIZO_CARDS_SEEN_CARD = new QName(true, NS_MELVIZO_CARDS_SEEN, "card");
        protected static readonly QName QN_MELVIZO_CARDS_SEEN_CHAAL_MIN = new QName(true, NS_MELVIZO_CARDS_SEEN, "chaalmin");
        protected static readonly QName QN_MELVIZO_CARDS_SEEN_CHAAL_MAX = new QName(true, NS_MELVIZO_CARDS_SEEN, "chaalmax");
        protected static readonly QName QN_MELVIZO_CARDS_SEEN_CHAAL_INC = new QName(true, NS_MELVIZO_CARDS_SEEN, "chaalinc");
        protected static readonly QName QN_MELVIZO_CARDS_SEEN_SHOW = new QName(true, NS_MELVIZO_CARDS_SEEN, "show");
        protected static readonly QName QN_MELVIZO_CARDS_SEEN_SIDE_SHOW = new QName(true, NS_MELVIZO_CARDS_SEEN, "sideshow");

        /// <summary>
        /// The arguments are, in order: table id, player id, cards, then chaal minimum, increment
        /// and maximum, then the button state. The increment comes before the maximum.
        /// </summary>
        public event EventHandler<GenericEventArgs7<string, string, List<string>, int,int,int,ShowSideShowState>> OnCardsSeenReceived;

        /// <summary>
        /// Sends the IQ result for one queued stanza per run, and blocks when none remain.
        /// </summary>
        protected override Task.TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }
            SendResponseToServer(stanza);
            return Task.TaskState.STATE_START;
        }
        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement response = MakeIqResult(stanza);
            SendStanza(response);
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement cardsSeenUpdate = stanza.FirstNamed(QN_MELVIZO_CARDS_SEEN_QUERY);
                // The stanza must be an iq carrying the see query. Otherwise it is declined so
                // other handlers can take it.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || cardsSeenUpdate == null)
                {
                    return false;
                }
                // Queued before parsing, so the acknowledgement does not depend on the numeric
                // parsing below succeeding.
                QueueStanza(stanza);
                Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                string tableId = from.BareJid.Str();

                // Stays null when no player element is present. The event is still raised in that
                // case.
                string playerId = null;
                if (cardsSeenUpdate != null)
                {
                    XmlElement playerIdEle = cardsSeenUpdate.FirstNamed(QN_MELVIZO_CARDS_SEEN_PLAYER);
                    if (playerIdEle != null)
                    {
                        playerId = playerIdEle.BodyText();
                    }

                    // Each chaal value stays 0 when its element is absent. Convert.ToInt32 throws
                    // FormatException on non-numeric text, and then no event fires.
                    int chaalMin = 0;
                    int chaalMax = 0;
                    int chaalInc = 0;
                    List<string> cardsList = new List<string>(); 
                    XmlElement cardEle = cardsSeenUpdate.FirstNamed(QN_MELVIZO_CARDS_SEEN_CARD);
                    // Collects every card child in document order through NextNamed. No card
                    // children give an empty list.
                    while(cardEle != null)
                    {
                        string card = cardEle.BodyText();
                        cardsList.Add(card);
                        cardEle = cardEle.NextNamed(QN_MELVIZO_CARDS_SEEN_CARD);
                    }
                    XmlElement chaalMinEle = cardsSeenUpdate.FirstNamed(QN_MELVIZO_CARDS_SEEN_CHAAL_MIN);
                    XmlElement chaalMaxEle = cardsSeenUpdate.FirstNamed(QN_MELVIZO_CARDS_SEEN_CHAAL_MAX);
                    XmlElement chaalIncEle = cardsSeenUpdate.FirstNamed(QN_MELVIZO_CARDS_SEEN_CHAAL_INC);
                    if(chaalMinEle != null)
                    {
                        chaalMin = Convert.ToInt32(chaalMinEle.BodyText());
                    }
                    if(chaalMaxEle != null)
                    {
                        chaalMax = Convert.ToInt32(chaalMaxEle.BodyText());
                    }
                    if(chaalIncEle != null)
                    {
                        chaalInc = Convert.ToInt32(chaalIncEle.BodyText());
                    }
                    // Presence alone decides the state. When both show and sideshow are present,
                    // sideshow wins because it is tested last. With neither present, the state
                    // stays NO_BUTTON.
                    ShowSideShowState state = ShowSideShowState.NO_BUTTON;
                    if(cardsSeenUpdate.FirstNamed(QN_MELVIZO_CARDS_SEEN_SHOW) != null)
                    {
                        state = ShowSideShowState.SHOW_BUTTON;
                    }
                    if(cardsSeenUpdate.FirstNamed(QN_MELVIZO_CARDS_SEEN_SIDE_SHOW) != null)
                    {
                        state = ShowSideShowState.SIDESHOW_BUTTON;
                    }
                    // Passes min, inc, max in that order. For example, chaalmin 10, chaalmax 80
                    // and chaalinc 10 arrive as 10, 10, 80.
                    SignalCardsSeenReceived(tableId, playerId, cardsList,chaalMin,chaalInc,chaalMax,state);
                }
                
                return true;
            }

            return false;
        }
        /// <summary>
        /// Virtual so a subclass can intercept the event. The parameter order here matches the
        /// event arguments, with the increment before the maximum.
        /// </summary>
        protected virtual void SignalCardsSeenReceived(string tableId, string playerId,List<string> cards, int chaalMin, int chaalInc, int chaalMax,ShowSideShowState state)
        {
            EventHandler<GenericEventArgs7<string, string, List<string>, int, int, int, ShowSideShowState>> handler = OnCardsSeenReceived;
            if (handler != null)
            {
                handler(this, new GenericEventArgs7<string, string, List<string>, int, int, int, ShowSideShowState>(tableId, playerId, cards, chaalMin, chaalInc, chaalMax, state));
            }
        }
    }
}
