/*
 * Receives tournament-info broadcasts sent as IQ stanzas, acknowledges each one, and turns its
 * payload into a TournamentInfoStruct that is delivered through OnTournamentUpdateInfoReceived.
 * HandleStanza accepts only IQ stanzas that carry the namespaced query child. It queues each
 * accepted stanza for ProcessStart and parses it on the spot. ProcessStart takes queued stanzas
 * one at a time, answers each with an empty IQ result, and returns to its start state, so the task
 * keeps listening instead of finishing. Numeric children are converted with Convert; the other
 * children are copied as raw text.
 */
using System;
using System.Collections.Generic;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Helpers;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class TournamentInfoListenerTask : XmppTask
    {
        /// <summary>
        /// Every qualified name below is built from this namespace string in the constructor. Each
        /// instance therefore holds its own copies rather than sharing static ones.
        /// </summary>
        protected string NS_MELVIZO_GAME_STATE;
        protected QName NS_MELVIZO_GAME_STATE_QUERY;
        protected QName QN_MELVIZO_GAME_STATE_MESSAGE;
        protected QName QN_MELVIZO_GAME_STATE_BOOT_VALUE;
        protected QName QN_MELVIZO_GAME_STATE_MAX_BLINDS;
        protected QName QN_MELVIZO_GAME_STATE_MAX_CHAAL;
        protected QName QN_MELVIZO_GAME_STATE_POT_LIMIT;
        protected QName QN_MELVIZO_GAME_STATE_DELAY;
        protected QName QN_MELVIZO_GAME_STATE_TOTAL_ROUND_COUNT;
        protected QName QN_MELVIZO_GAME_STATE_TOTAL_PLAYER;
        protected QName QN_MELVIZO_GAME_STATE_RANK_AMOUNT;
        protected QName QN_MELVIZO_GAME_STATE_RANK;
        protected QName QN_MELVIZO_GAME_STATE_AMOUNT;
        protected QName QN_MELVIZO_GAME_STATE_ROUND_COUNT;
        protected QName QN_MELVIZO_GAME_STATE_DISCARDED_CARDS;
        protected QName QN_MELVIZO_GAME_STATE_DISCARDED_CARDS_TEXT;
        protected QName QN_MELVIZO_GAME_STATE_DEALER;
        /// <summary>
        /// Some element local names differ from the field names: the delay field reads "timeout",
        /// total players reads "totalplayers", and rank amount reads "rankamount".
        /// </summary>
        public TournamentInfoListenerTask(Task parent) 
            : base(parent, HandlerLevel.HL_TYPE)
        {
            this.NS_MELVIZO_GAME_STATE = "teenpatti:iq:broadcast:tournamentinfo";
            this.NS_MELVIZO_GAME_STATE_QUERY = new QName(true, this.NS_MELVIZO_GAME_STATE, "query");
            this.QN_MELVIZO_GAME_STATE_MESSAGE = new QName(true, this.NS_MELVIZO_GAME_STATE, "message");
            this.QN_MELVIZO_GAME_STATE_BOOT_VALUE = new QName(true, this.NS_MELVIZO_GAME_STATE, "bootvalue");
            this.QN_MELVIZO_GAME_STATE_MAX_BLINDS = new QName(true, this.NS_MELVIZO_GAME_STATE, "max_blinds");
            this.QN_MELVIZO_GAME_STATE_MAX_CHAAL = new QName(true, this.NS_MELVIZO_GAME_STATE, "max_chaal");
            this.QN_MELVIZO_GAME_STATE_POT_LIMIT = new QName(true, this.NS_MELVIZO_GAME_STATE, "pot_limit");
            this.QN_MELVIZO_GAME_STATE_DELAY = new QName(true, this.NS_MELVIZO_GAME_STATE, "timeout");
            this.QN_MELVIZO_GAME_STATE_RANK_AMOUNT = new QName(true, this.NS_MELVIZO_GAME_STATE, "rankamount");            
            this.QN_MELVIZO_GAME_STATE_RANK = new QName(true, this.NS_MELVIZO_GAME_STATE, "rank");
            this.QN_MELVIZO_GAME_STATE_AMOUNT = new QName(true, this.NS_MELVIZO_GAME_STATE, "amount");
            this.QN_MELVIZO_GAME_STATE_ROUND_COUNT = new QName(true, this.NS_MELVIZO_GAME_STATE, "round_count");
            this.QN_MELVIZO_GAME_STATE_TOTAL_ROUND_COUNT = new QName(true, this.NS_MELVIZO_GAME_STATE, "total_round_count");
            this.QN_MELVIZO_GAME_STATE_TOTAL_PLAYER = new QName(true, this.NS_MELVIZO_GAME_STATE, "totalplayers"); 
            this.QN_MELVIZO_GAME_STATE_DISCARDED_CARDS = new QName(true, this.NS_MELVIZO_GAME_STATE, "discardedcards");
            this.QN_MELVIZO_GAME_STATE_DISCARDED_CARDS_TEXT = new QName(true, this.NS_MELVIZO_GAME_STATE, "discardedcardstext");
            this.QN_MELVIZO_GAME_STATE_DEALER = new QName(true, this.NS_MELVIZO_GAME_STATE, "dealer");
        }

        /// <summary>
        /// Raised once for each accepted stanza, with this task as the sender.
        /// </summary>
        public event EventHandler<GenericEventArgs1<TournamentInfoStruct>> OnTournamentUpdateInfoReceived;

        /// <summary>
        /// Returning STATE_BLOCKED when nothing is queued makes the task wait. Returning
        /// STATE_START after replying sends it back here for the next stanza rather than ending it.
        /// </summary>
        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }
            SendResponseToServer(stanza);
            return TaskState.STATE_START;
        }

        /// <summary>
        /// The reply carries no payload; MakeIqResult derives it from the incoming stanza.
        /// </summary>
        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement result = this.MakeIqResult(stanza);
            SendStanza(result);
        }
        
        /// <summary>
        /// Returning false for anything without the tournament-info query leaves that stanza to
        /// other handlers. An accepted stanza is queued for the acknowledgement in ProcessStart and
        /// parsed right away, so the event is raised from inside this call.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza == null)
            {
                return false;
            }
            XmlElement joinRespElem = stanza.FirstNamed(NS_MELVIZO_GAME_STATE_QUERY);
            if (!stanza.Name().Equals(XmppConstants.QN_IQ) || joinRespElem == null)
            {                
                return false;
            }
            this.QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        /// <summary>
        /// The table id is the raw "from" attribute, resource included. Each child is looked up
        /// with FirstNamed, and a missing child leaves that struct field untouched.
        /// </summary>
        protected virtual void ParseResponse(XmlElement stanza)
        {
            string tableId = stanza.Attr(XmppConstants.QN_FROM);
            XmlElement joinRespElem = stanza.FirstNamed(NS_MELVIZO_GAME_STATE_QUERY);
            if (joinRespElem != null)
            {
                TournamentInfoStruct strt = new TournamentInfoStruct();
                strt.m_tableId = tableId;

                XmlElement messagelElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_MESSAGE);
                if (messagelElem != null)
                {
                    strt.m_message = messagelElem.BodyText();
                }
                // Delay stays 0 when there is no timeout element, so m_timeout then equals the
                // current time. For example, if the current time is 1000 and the element text is
                // "30", m_timeout becomes 1030. Non-numeric text such as "" makes Convert.ToInt64
                // throw FormatException, which escapes HandleStanza.
                long delay = 0;
                XmlElement delayElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_DELAY);
                if (delayElem != null)
                {
                    strt.m_delay = Convert.ToInt64(delayElem.BodyText());
                    delay = Convert.ToInt64(delayElem.BodyText());
                }
                strt.m_timeout = TimeParser.getCurrentTime() + delay;

                XmlElement bootValueElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_BOOT_VALUE);
                if (bootValueElem != null)
                {
                    strt.m_bootValue = bootValueElem.BodyText();
                }    
                
                XmlElement max_blindsElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_MAX_BLINDS);
                if (max_blindsElem != null)
                {
                    strt.m_max_blinds = max_blindsElem.BodyText();
                }

                XmlElement max_chaalElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_MAX_CHAAL);
                if (max_chaalElem != null)
                {
                    strt.m_max_chaal = max_chaalElem.BodyText();
                }  
                 
                XmlElement pot_limitElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_POT_LIMIT);
                if (pot_limitElem != null)
                {
                    strt.m_pot_limit = pot_limitElem.BodyText();
                }               

                // Walks every rankamount sibling using NextNamed. Each one gives a rank and an
                // amount; a missing amount stores 0.
                XmlElement rank_amountElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_RANK_AMOUNT);

                while (rank_amountElem != null)
                {
                    int rank = 0;
                    long rankamt = 0;

                    XmlElement rankElem = rank_amountElem.FirstNamed(QN_MELVIZO_GAME_STATE_RANK);
                    if (rankElem != null)
                    {
                        rank = Convert.ToInt32(rankElem.BodyText());
                    }  
                    XmlElement amountElem = rank_amountElem.FirstNamed(QN_MELVIZO_GAME_STATE_AMOUNT);
                    if (amountElem != null)
                    {
                        rankamt = Convert.ToInt64(amountElem.BodyText());
                    }  
                    // A rank of 0, whether from a missing rank element or the text "0", is
                    // skipped. A repeated rank removes the earlier entry before adding, so the
                    // last one wins. For example, ranks 1→500, 2→300, 1→700 leave {1:700, 2:300}.
                    if (rank != 0)
                    {
                        if (strt.RankAmount.ContainsKey(rank))
                        {
                            strt.RankAmount.Remove(rank);
                        }
                        strt.RankAmount.Add(rank, rankamt);
                    }                    
                    rank_amountElem = rank_amountElem.NextNamed(QN_MELVIZO_GAME_STATE_RANK_AMOUNT);
                }

                // The round counts and the total player count are kept as strings, with no numeric
                // check.
                XmlElement round_countElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_ROUND_COUNT);
                if (round_countElem != null)
                {
                    strt.m_round_count = round_countElem.BodyText();
                }      

                XmlElement total_round_countElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_TOTAL_ROUND_COUNT);
                if (total_round_countElem != null)
                {
                    strt.m_total_round_count = total_round_countElem.BodyText();
                }           

                XmlElement total_playerElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_TOTAL_PLAYER);
                if (total_playerElem != null)
                {
                    strt.m_total_player = total_playerElem.BodyText();
                }        
                
                XmlElement discd_cards_textElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_DISCARDED_CARDS_TEXT);
                if (discd_cards_textElem != null)
                {
                    strt.m_diacarded_Card_Text = discd_cards_textElem.BodyText();
                }                  

                // Every discardedcards sibling is appended in document order, and duplicates are
                // kept.
                XmlElement discd_cardsElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_DISCARDED_CARDS);                
                while (discd_cardsElem != null)
                {
                    string cardValue = discd_cardsElem.BodyText();
                    strt.m_diacarded_Card.Add(cardValue);
                    discd_cardsElem = discd_cardsElem.NextNamed(QN_MELVIZO_GAME_STATE_DISCARDED_CARDS);
                }

                XmlElement dealerElem = joinRespElem.FirstNamed(QN_MELVIZO_GAME_STATE_DEALER);
                if (dealerElem != null)
                {
                    strt.m_dealerIndex = dealerElem.BodyText();
                }
                
                // Fired only when the query element exists, which HandleStanza has already
                // checked.
                FireTeenPattiTournamentInfoReceived(strt);
            }
        }

        /// <summary>
        /// Copying the delegate to a local first means a handler that unsubscribes between the null
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void FireTeenPattiTournamentInfoReceived(TournamentInfoStruct strt)
        {
            EventHandler<GenericEventArgs1<TournamentInfoStruct>> handler = OnTournamentUpdateInfoReceived;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<TournamentInfoStruct>(strt));
            }
        }
    }
}
