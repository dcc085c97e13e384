/*
 * Listens for incoming bet configuration IQs in the "bet:iq:getbetstuff" namespace, turns their
 * bet_data payload into a BetStuffStruct and publishes it through OnGetBetStuffReceived.
 * HandleStanza claims any iq carrying that query, queues it and parses it within the same call,
 * not in ProcessStart. The queued copy is later taken by ProcessStart, which answers "set"
 * requests with an IQ result carrying the same id. Parsing reads the first matching child for each
 * single-valued field and collects every rule element in document order.
 */
using System;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class BetStuffListenerTask: XmppTask
    {
        #region events
        public event EventHandler<TalkEventArgs.GenericEventArgs1<BetStuffStruct>> OnGetBetStuffReceived;
        #endregion
        
        public BetStuffListenerTask( Task parent): base( parent, HandlerLevel.HL_TYPE){}
        
        #region XMPP & XML data
        private static readonly string NS_BET_STUFF = "bet:iq:getbetstuff";
        private static readonly QName QN_BET_STUFF_QUERY = new QName(true, NS_BET_STUFF, "query");
        private static readonly QName QN_BET_STUFF_BET_DATA = new QName(true, NS_BET_STUFF, "bet_data");
        private static readonly QName QN_BET_STUFF_SHOW_ICON_ON_LOBBY = new QName(true, NS_BET_STUFF, "show_icon_on_lobby");
        private static readonly QName QN_BET_STUFF_SHOW_ICON_ON_GAME = new QName(true, NS_BET_STUFF, "show_icon_on_game");
        private static readonly QName QN_BET_STUFF_NO_NOTIFICATION = new QName(true, NS_BET_STUFF, "no_notification");
        private static readonly QName QN_BET_STUFF_MATCH_STATUS_ALERT = new QName(true, NS_BET_STUFF, "match_status_alert");
        private static readonly QName QN_BET_STUFF_UPCOMING_MATCHES_URL = new QName(true, NS_BET_STUFF, "upcoming_match_url");
        private static readonly QName QN_BET_STUFF_BETTING_HISTORY_URL = new QName(true, NS_BET_STUFF, "bet_history");
        private static readonly QName QN_BET_STUFF_BETTING_RULES = new QName(true, NS_BET_STUFF, "betting_rules");
        private static readonly QName QN_BET_STUFF_BETTING_LOCK_RULES = new QName(true, NS_BET_STUFF, "lock_rules");
        private static readonly QName QN_BET_STUFF_BETTING_RULES_HEADING = new QName(true, NS_BET_STUFF, "heading");
        private static readonly QName QN_BET_STUFF_BETTING_RULE = new QName(true, NS_BET_STUFF, "rule");
        private static readonly QName QN_BET_STUFF_MIN_CHIPS_FOR_BET = new QName(true, NS_BET_STUFF, "min_chip_for_bet");
        private static readonly QName QN_BET_STUFF_PUT_BET_SERVER = new QName(true, NS_BET_STUFF, "put_bet_server");
        #endregion
        
        #region Task Overrides
        /// <summary>
        /// Handles one queued stanza per pass. With none queued it returns STATE_BLOCKED to wait;
        /// otherwise it replies to "set" IQs only and returns STATE_START, so the next queued
        /// stanza is handled on the following pass. Other IQ types are consumed without a reply.
        /// </summary>
        override protected TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED; 
            }
            
            if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_SET))
            {
                SendResponseToServer( stanza);
            }
            
            return TaskState.STATE_START;
        }
        
        private void SendResponseToServer( XmlElement stanza)
        {
            // MakeIqResult builds the result for the request, and the id is set explicitly so the
            // server can pair this acknowledgement with its request.
            XmlElement pResult = MakeIqResult( stanza);
            pResult.SetAttr( XmppConstants.QN_ID, stanza.Attr( XmppConstants.QN_ID));
            SendStanza( pResult);
        }
        
        /// <summary>
        /// Matches any iq with a bet query child, whatever its type. Returning true claims the
        /// stanza so no later handler sees it, while false passes it on. The stanza is queued for
        /// the acknowledgement before Signal parses it.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            if(((stanza != null) && stanza.Name().Equals(XmppConstants.QN_IQ)) && stanza.FirstNamed(QN_BET_STUFF_QUERY) != null)
            {
                QueueStanza(stanza);
                Signal( stanza);
                return true;
            }
            
            return false;
        }
        
        private void Signal(XmlElement stanza)
        {
            // The betting server is the bare JID of the sender, so "room@host/resource" becomes
            // "room@host".
            Jid fromJid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            string mucJidStr = fromJid.BareJid.Str();
            
            var pQuery = stanza.FirstNamed(QN_BET_STUFF_QUERY);
            if (pQuery != null)
            {
                BetStuffStruct bss = new BetStuffStruct();
                {
                    bss.bettingServer = mucJidStr;
                }
                var pBetData = pQuery.FirstNamed(QN_BET_STUFF_BET_DATA);
                if (pBetData != null)
                {
                    var pShowIconOnLobby = pBetData.FirstNamed(QN_BET_STUFF_SHOW_ICON_ON_LOBBY);
                    {
                        // Only the text "true" in any letter case sets the flag: "TRUE" turns it
                        // on, while "1" or "yes" do not. An absent element or any other value
                        // leaves the struct's default untouched.
                        if(pShowIconOnLobby != null && pShowIconOnLobby.BodyText().ToLower().Equals("true"))
                        {
                            bss.m_showIconOnLobby = true;
                        }
                    }
                    
                    var pShowIconOnGame = pBetData.FirstNamed(QN_BET_STUFF_SHOW_ICON_ON_GAME);
                    {
                        if(pShowIconOnGame != null && pShowIconOnGame.BodyText().ToLower().Equals("true"))
                        {
                            bss.m_showIconOnGame = true;
                        }
                    }
                    
                    var pPutBetServer = pBetData.FirstNamed(QN_BET_STUFF_PUT_BET_SERVER);
                    {
                        if(pPutBetServer != null)
                        {
                            bss.putBetServer = pPutBetServer.BodyText();
                        }
                    }
                    
                    var pMinRequiredChips = pBetData.FirstNamed(QN_BET_STUFF_MIN_CHIPS_FOR_BET);
                    {
                        if(pMinRequiredChips != null)
                        {
                            // Convert.ToInt32 throws FormatException on non-numeric text, so this
                            // element must hold a plain integer such as "500".
                            bss.minChipsToBet = System.Convert.ToInt32(pMinRequiredChips.BodyText());
                        }
                    }
                    
                    var pNoNotificationIcon = pBetData.FirstNamed(QN_BET_STUFF_NO_NOTIFICATION);
                    {
                        if(pNoNotificationIcon != null)
                        {
                            // Also parsed as an integer, so the element's text must be numeric.
                            bss.m_noNotification = System.Convert.ToInt32(pNoNotificationIcon.BodyText());
                        }
                    }
                    
                    var pMatchStatusAlert = pBetData.FirstNamed(QN_BET_STUFF_MATCH_STATUS_ALERT);
                    {
                        // Presence alone turns the alert on and the element's text is ignored, so
                        // an empty match_status_alert element still gives true.
                        bss.matchStatusAlert = pMatchStatusAlert != null;
                    }
                    
                    var pBettingRulesData = pBetData.FirstNamed(QN_BET_STUFF_BETTING_RULES);
                    if (pBettingRulesData != null)
                    {
                        var pHeading = pBettingRulesData.FirstNamed(QN_BET_STUFF_BETTING_RULES_HEADING);
                        // A missing heading becomes an empty string rather than null.
                        bss.bettingRules.heading = (pHeading != null) ? pHeading.BodyText() : string.Empty;
                        
                        var pRule = pBettingRulesData.FirstNamed(QN_BET_STUFF_BETTING_RULE);
                        // Walks sibling rule elements with NextNamed and appends each body in
                        // document order. Three rule children give three new entries, and none
                        // gives no additions. The struct's rules list must already exist before
                        // this runs.
                        while (pRule != null)
                        {
                            bss.bettingRules.rules.Add(pRule.BodyText());
                            pRule = pRule.NextNamed(QN_BET_STUFF_BETTING_RULE);
                        }
                    }
                    
                    // Lock rules use the same heading and rule element names as the betting rules,
                    // but they sit under their own lock_rules parent, so they land in a separate
                    // list.
                    var pLockingRulesData = pBetData.FirstNamed(QN_BET_STUFF_BETTING_LOCK_RULES);
                    if (pLockingRulesData != null)
                    {
                        var pHeading = pLockingRulesData.FirstNamed(QN_BET_STUFF_BETTING_RULES_HEADING);
                        bss.lockingRules.heading = (pHeading != null) ? pHeading.BodyText() : string.Empty;
                        
                        var pRule = pLockingRulesData.FirstNamed(QN_BET_STUFF_BETTING_RULE);
                        while (pRule != null)
                        {
                            bss.lockingRules.rules.Add(pRule.BodyText());
                            pRule = pRule.NextNamed(QN_BET_STUFF_BETTING_RULE);
                        }
                    }

                    var pUpcomingMatchesUrl = pBetData.FirstNamed(QN_BET_STUFF_UPCOMING_MATCHES_URL);
                    if (pUpcomingMatchesUrl != null)
                    {
                        bss.m_upcomingMatchesUrl = pUpcomingMatchesUrl.BodyText();
                    }

                    var pBetHistoryUrl = pBetData.FirstNamed(QN_BET_STUFF_BETTING_HISTORY_URL);
                    if (pBetHistoryUrl != null)
                    {
                        bss.m_betHistoryUrl = pBetHistoryUrl.BodyText();
                    }
                }
                // Fires even when bet_data is absent; in that case the struct carries only
                // bettingServer and its defaults.
                fireGetBetStuffReceived( bss);
            }
        }
        #endregion
        
        #region Event Invocators
        /// <summary>
        /// Virtual so a subclass can intercept the event. The delegate is copied to a local so that
        /// an unsubscribe between the null test and the call cannot leave a null to invoke.
        /// </summary>
        protected virtual void fireGetBetStuffReceived(BetStuffStruct bss)
        {
            EventHandler<TalkEventArgs.GenericEventArgs1<BetStuffStruct>> handler = OnGetBetStuffReceived;
            if (handler != null)
            {
                handler(this, new TalkEventArgs.GenericEventArgs1<BetStuffStruct>(bss));
            }
        }
        #endregion
    }
}
