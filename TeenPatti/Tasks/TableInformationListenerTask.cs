/*
 * Turns table-state pushes from the game server into a TeenPattiTableInfoStruct for the client.
 * HandleStanza receives each incoming stanza and claims only iq stanzas that have a query child in
 * the table-info namespace. For a claimed stanza it queues it, parses the table settings, seats,
 * rank payouts, current turn, dealer, side-show and group-table data into one struct, and raises
 * OnTableInformationReceived right away. ProcessStart runs separately when the task is scheduled:
 * it takes queued stanzas back one at a time with NextStanza and answers each with an iq result.
 * Several server values arrive as relative times and are turned into absolute times by adding to
 * or subtracting from TimeParser.getCurrentTime().
 */
using libjingleCSharp.Interfaces.XMLLite;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Helpers;
using TeenPatti.Structs;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace TeenPatti.Tasks {
    /// <summary>
    /// XmppTask that keeps no per-table state between stanzas. Every handled stanza gives a fresh
    /// struct, so subscribers must treat each event as a full snapshot and not as a change against
    /// the previous one. Fields the server leaves out keep whatever default the struct gives them.
    /// </summary>
    public class TableInformationListenerTask : XmppTask {
        // namespaces and qualified names for the table information handling
        protected static readonly string NS_MELVIZO_TABLEINFO = "teenpatti:iq:tableinfo";
        /// <summary>
        /// A child with this name under the iq is what marks a stanza as table information. All
        /// other element names below are looked up under this query element or under its
        /// descendants.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TABLEINFO_QUERY
            = new QName(true, NS_MELVIZO_TABLEINFO, "query");
        protected static readonly QName QN_MELVIZO_TABLEINFO_TABLE_TYPE
            = new QName(true, NS_MELVIZO_TABLEINFO, "type");
        protected static readonly QName QN_MELVIZO_TABLEINFO_MAXPLAYERS
            = new QName(true, NS_MELVIZO_TABLEINFO, "maxplayers");
        protected static readonly QName QN_MELVIZO_TABLEINFO_BOOT_VALUE
            = new QName(true, NS_MELVIZO_TABLEINFO, "bootvalue");
        protected static readonly QName QN_MELVIZO_TABLEINFO_MAX_BLINDS
            = new QName(true, NS_MELVIZO_TABLEINFO, "max_blinds");
        protected static readonly QName QN_MELVIZO_TABLEINFO_MAX_CHAAL
            = new QName(true, NS_MELVIZO_TABLEINFO, "max_chaal");
        protected static readonly QName QN_MELVIZO_TABLEINFO_POT_LIMIT
            = new QName(true, NS_MELVIZO_TABLEINFO, "pot_limit");
        protected static readonly QName QN_MELVIZO_TABLEINFO_TABLE_LEVEL
            = new QName(true, NS_MELVIZO_TABLEINFO, "tablelevel");
        protected static readonly QName QN_MELVIZO_TABLEINFO_TURN_TIMEOUT
            = new QName(true, NS_MELVIZO_TABLEINFO, "timeout");
        protected static readonly QName QN_MELVIZO_TABLEINFO_RECONNECT_TIMEOUT
            = new QName(true, NS_MELVIZO_TABLEINFO, "reconnecttimeout");
        protected static readonly QName QN_MELVIZO_TABLEINFO_FASTTABLE
            = new QName(true, NS_MELVIZO_TABLEINFO, "fast");
        /// <summary>
        /// The fast and slow elements are bare presence flags with no text. Both are read into the
        /// same boolean.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TABLEINFO_SLOWTABLE
            = new QName(true, NS_MELVIZO_TABLEINFO, "slow");
        protected static readonly QName QN_MELVIZO_TABLEINFO_NOLIMIT
            = new QName(true, NS_MELVIZO_TABLEINFO, "nolimit");
        protected static readonly QName QN_MELVIZO_TABLEINFO_STANDUP_NEXT_ROUND
            = new QName(true, NS_MELVIZO_TABLEINFO, "standupnextround");
        protected static readonly QName QN_MELVIZO_TABLEINFO_SEAT
            = new QName(true, NS_MELVIZO_TABLEINFO, "seat");
        /// <summary>
        /// Uses an empty namespace because index is read as an XML attribute (on seat and current),
        /// and unprefixed attributes carry no namespace even when their element has one.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TABLEINFO_INDEX
            = new QName(true, string.Empty, "index");
        protected static readonly QName QN_MELVIZO_TABLEINFO_PLAYER
            = new QName(true, NS_MELVIZO_TABLEINFO, "player");
        /// <summary>
        /// Same qualified name as the dealer name below. They do not clash because one is looked up
        /// under a seat element and the other under dealer_info.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TABLEINFO_PLAYER_NAME
            = new QName(true, NS_MELVIZO_TABLEINFO, "name");
        protected static readonly QName QN_MELVIZO_TABLEINFO_PLAYER_VCARD
            = new QName(true, NS_MELVIZO_TABLEINFO, "vcard");
        protected static readonly QName QN_MELVIZO_TABLEINFO_LEVEL
            = new QName(true, NS_MELVIZO_TABLEINFO, "level");
        protected static readonly QName QN_MELVIZO_TABLEINFO_MONEY
            = new QName(true, NS_MELVIZO_TABLEINFO, "money");
        protected static readonly QName QN_MELVIZO_TABLEINFO_PLAYER_ROUNDS_WON
            = new QName(true, NS_MELVIZO_TABLEINFO, "roundswon");
        protected static readonly QName QN_MELVIZO_TABLEINFO_PLAYER_HANDCARDS
            = new QName(true, NS_MELVIZO_TABLEINFO, "handcards");
        protected static readonly QName QN_MELVIZO_TABLEINFO_PLAYER_HANDCARDS_CARD
            = new QName(true, NS_MELVIZO_TABLEINFO, "card");
        protected static readonly QName QN_MELVIZO_TABLEINFO_PLAYER_TABLECARDS
            = new QName(true, NS_MELVIZO_TABLEINFO, "tablecards");
        /// <summary>
        /// Same qualified name as the hand-card constant, so either constant matches card children
        /// under handcards and under tablecards.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TABLEINFO_PLAYER_TABLECARDS_CARD
            = new QName(true, NS_MELVIZO_TABLEINFO, "card");
        protected static readonly QName QN_MELVIZO_TABLEINFO_STATE
            = new QName(true, NS_MELVIZO_TABLEINFO, "state");
        protected static readonly QName QN_MELVIZO_TABLEINFO_UNSEEN
            = new QName(true, NS_MELVIZO_TABLEINFO, "unseen");
        protected static readonly QName QN_MELVIZO_TABLEINFO_SEEN
            = new QName(true, NS_MELVIZO_TABLEINFO, "seen");
        protected static readonly QName QN_MELVIZO_TABLEINFO_LAST_ACTION
            = new QName(true, NS_MELVIZO_TABLEINFO, "lastaction");
        protected static readonly QName QN_MELVIZO_TABLEINFO_PLAYER_GIFT
            = new QName(true, NS_MELVIZO_TABLEINFO, "gift");

        protected static readonly QName QN_MELVIZO_TABLEINFO_TABLE_STATE
            = new QName(true, NS_MELVIZO_TABLEINFO, "tablestate");
        protected static readonly QName QN_MELVIZO_TABLEINFO_CURRENT
            = new QName(true, NS_MELVIZO_TABLEINFO, "current");
        protected static readonly QName QN_MELVIZO_TABLEINFO_CURRENT_TIMEOUT
            = new QName(true, NS_MELVIZO_TABLEINFO, "current_timeout");
        protected static readonly QName QN_MELVIZO_TABLEINFO_CHAALMIN
            = new QName(true, NS_MELVIZO_TABLEINFO, "chaalmin");
        protected static readonly QName QN_MELVIZO_TABLEINFO_CHAALMAX
            = new QName(true, NS_MELVIZO_TABLEINFO, "chaalmax");
        protected static readonly QName QN_MELVIZO_TABLEINFO_CHAALINC
            = new QName(true, NS_MELVIZO_TABLEINFO, "chaalinc");
        protected static readonly QName QN_MELVIZO_TABLEINFO_SHOW
            = new QName(true, NS_MELVIZO_TABLEINFO, "show");
        protected static readonly QName QN_MELVIZO_TABLEINFO_SIDE_SHOW
            = new QName(true, NS_MELVIZO_TABLEINFO, "sideshow");
        protected static readonly QName QN_MELVIZO_TABLEINFO_NEED_CHIPS
            = new QName(true, NS_MELVIZO_TABLEINFO, "needchips");
        protected static readonly QName QN_MELVIZO_TABLEINFO_USER_DIAMONDS
            = new QName(true, NS_MELVIZO_TABLEINFO, "user_diamonds");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DIAMONDS
            = new QName(true, NS_MELVIZO_TABLEINFO, "diamonds");
        protected static readonly QName QN_MELVIZO_TABLEINFO_VALUE
            = new QName(true, NS_MELVIZO_TABLEINFO, "value");
        protected static readonly QName QN_MELVIZO_TABLEINFO_STEP_VALUE
            = new QName(true, NS_MELVIZO_TABLEINFO, "step_value");
        protected static readonly QName QN_MELVIZO_TABLEINFO_MAX_VALUE
            = new QName(true, NS_MELVIZO_TABLEINFO, "max_value");
        protected static readonly QName QN_MELVIZO_TABLEINFO_GET_CHIPS
            = new QName(true, NS_MELVIZO_TABLEINFO, "getchips");
        protected static readonly QName QN_MELVIZO_TABLEINFO_CURRENT_DEALER
            = new QName(true, NS_MELVIZO_TABLEINFO, "dealer");
        protected static readonly QName QN_MELVIZO_TABLEINFO_CURRENT_CARDS_COUNT
            = new QName(true, NS_MELVIZO_TABLEINFO, "cardcount");
        protected static readonly QName QN_MELVIZO_TABLEINFO_POT_VALUE
            = new QName(true, NS_MELVIZO_TABLEINFO, "potvalue");
        protected static readonly QName QN_MELVIZO_TABLEINFO_LEADER
            = new QName(true, NS_MELVIZO_TABLEINFO, "leader");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_INFO
            = new QName(true, NS_MELVIZO_TABLEINFO, "dealer_info");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_NAME
            = new QName(true, NS_MELVIZO_TABLEINFO, "name");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_IMAGE_URL
            = new QName(true, NS_MELVIZO_TABLEINFO, "image_3D_url");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_IMAGE_URL_UNITY5
            = new QName(true, NS_MELVIZO_TABLEINFO, "image_3D_url_unity5");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_IMAGE_URL_IOS_UNITY5
            = new QName(true, NS_MELVIZO_TABLEINFO, "image_3D_url_unity5_ios");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_IMAGE_URL_WP8_UNITY5
            = new QName(true, NS_MELVIZO_TABLEINFO, "image_3D_url_unity5_wp8");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_IMAGE_URL_IOS
            = new QName(true, NS_MELVIZO_TABLEINFO, "image_3D_url_ios");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_IMAGE_URL_WP8
            = new QName(true, NS_MELVIZO_TABLEINFO, "image_3D_url_wp8");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_BUY_VAL
            = new QName(true, NS_MELVIZO_TABLEINFO, "buy_val");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_TIPS
            = new QName(true, NS_MELVIZO_TABLEINFO, "tips");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_DEALING_SINCE
            = new QName(true, NS_MELVIZO_TABLEINFO, "dealing_since");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_AUTO_DOWNLOAD
            = new QName(true, NS_MELVIZO_TABLEINFO, "autodownload");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_HASH
            = new QName(true, NS_MELVIZO_TABLEINFO, "hash");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_DEFAULT_DEALER
            = new QName(true, NS_MELVIZO_TABLEINFO, "default_dealer");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_MINTIP
            = new QName(true, NS_MELVIZO_TABLEINFO, "mintip");
        protected static readonly QName QN_MELVIZO_TABLEINFO_SIDE_SHOW_REQUEST
            = new QName(true, NS_MELVIZO_TABLEINFO, "sideshowrequest");
        protected static readonly QName QN_MELVIZO_TABLEINFO_TO_PLAYER
            = new QName(true, NS_MELVIZO_TABLEINFO, "toplayer");
        protected static readonly QName QN_MELVIZO_TABLEINFO_FROM_PLAYER
            = new QName(true, NS_MELVIZO_TABLEINFO, "fromplayer");
        protected static readonly QName QN_MELVIZO_TABLEINFO_VARIATION_TYPE = new QName(true, NS_MELVIZO_TABLEINFO, "variationtype");
        protected static readonly QName QN_MELVIZO_TABLEINFO_JOKER_CARD = new QName(true, NS_MELVIZO_TABLEINFO, "joker");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DEALER_ID = new QName(true, NS_MELVIZO_TABLEINFO, "dealerid");
        protected static readonly QName QN_MELVIZO_TABLEINFO_VARIATION_TIMEOUT = new QName(true, NS_MELVIZO_TABLEINFO, "variation_timeout");
        protected static readonly QName QN_MELVIZO_TABLEINFO_BOTTOM_SWITCH
            = new QName(true, NS_MELVIZO_TABLEINFO, "switch_bottom");
        protected static readonly QName QN_MELVIZO_TABLEINFO_MENU_SWITCH
            = new QName(true, NS_MELVIZO_TABLEINFO, "switch_menu");
        protected static readonly QName QN_MELVIZO_TABLEINFO_RANK_AMOUNT
            = new QName(true, NS_MELVIZO_TABLEINFO, "rankamount");
        protected static readonly QName QN_MELVIZO_TABLEINFO_AMOUNT
            = new QName(true, NS_MELVIZO_TABLEINFO, "amount");
        protected static readonly QName QN_MELVIZO_TABLEINFO_RANK
            = new QName(true, NS_MELVIZO_TABLEINFO, "rank");
        protected static readonly QName QN_MELVIZO_TABLEINFO_ROUND_COUNT
            = new QName(true, NS_MELVIZO_TABLEINFO, "round_count");
        protected static readonly QName QN_MELVIZO_TABLEINFO_TOTAL_ROUND_COUNT
            = new QName(true, NS_MELVIZO_TABLEINFO, "total_round_count");
        protected static readonly QName QN_MELVIZO_TABLEINFO_TOTAL_PLAYER
            = new QName(true, NS_MELVIZO_TABLEINFO, "totalplayers");
        protected static readonly QName QN_MELVIZO_TABLEINFO_BET_CARD_COUNT
            = new QName(true, NS_MELVIZO_TABLEINFO, "betcardscount");

        protected static readonly QName QN_MELVIZO_TABLEINFO_DISCARDED_CARDS
            = new QName(true, NS_MELVIZO_TABLEINFO, "discardedcards");
        protected static readonly QName QN_MELVIZO_TABLEINFO_DISCARDED_CARDS_TEXT
            = new QName(true, NS_MELVIZO_TABLEINFO, "discardedcardstext");

        protected static readonly QName QN_MELVIZO_TABLEINFO_GROUP_TABLE
            = new QName(true, NS_MELVIZO_TABLEINFO, "group_table");
        protected static readonly QName QN_MELVIZO_TABLEINFO_GROUP_ID
            = new QName(true, NS_MELVIZO_TABLEINFO, "group_id");
        /// <summary>
        /// The constant name and the wire name differ. This constant matches the group_name element
        /// inside group_table, and its text goes to tableInfo.groupName.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TABLEINFO_CASINO_NAME
            = new QName(true, NS_MELVIZO_TABLEINFO, "group_name");
        protected static readonly QName QN_MELVIZO_TABLEINFO_GROUP_TABLE_TYPE
           = new QName(true, NS_MELVIZO_TABLEINFO, "group_table_type");
        protected static readonly QName QN_MELVIZO_TABLEINFO_GROUP_CREDIT_MESSAGE
           = new QName(true, NS_MELVIZO_TABLEINFO, "credit_message");

        /// <summary>
        /// Container element. credit_used and credit_limit are only read when they are nested
        /// inside it, not when they sit directly under group_table.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TABLEINFO_USE_CREDIT_LIMIT
          = new QName(true, NS_MELVIZO_TABLEINFO, "use_credit_limit");
        protected static readonly QName QN_MELVIZO_TABLEINFO_CREDIT_LIMIT
            = new QName(true, NS_MELVIZO_TABLEINFO, "credit_limit");
        protected static readonly QName QN_MELVIZO_TABLEINFO_CREDIT_USED
            = new QName(true, NS_MELVIZO_TABLEINFO, "credit_used");

        /// <summary>
        /// Raised synchronously from inside HandleStanza, once for each claimed stanza, with the
        /// struct built from that stanza. It fires before the matching iq result is sent by
        /// ProcessStart.
        /// </summary>
        public event EventHandler<GenericEventArgs1<TeenPattiTableInfoStruct>> OnTableInformationReceived;

        /// <summary>
        /// Passes HandlerLevel.HL_TYPE to the base so the task registers to receive stanzas at that
        /// handler level. Nothing else is set up here, and all parsing state is local to
        /// HandleStanza.
        /// </summary>
        public TableInformationListenerTask(libjingleCSharp.Source.talk_base.Task parent) :
            base(parent, HandlerLevel.HL_TYPE) {

        }

        /// <summary>
        /// Acknowledgement loop. It is run by the task framework, not called from HandleStanza.
        /// Each pass sends at most one reply, so a burst of queued stanzas is drained over several
        /// passes.
        /// </summary>
        protected override libjingleCSharp.Source.talk_base.Task.TaskState ProcessStart() {
            // wait until we get a table information stanza
            XmlElement stanza = NextStanza();
            // An empty queue means nothing is waiting to be acknowledged. The task blocks here
            // until more stanzas are queued.
            if (stanza == null) {
                return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_BLOCKED;
            }

            // respond to first request
            SendResponseToServer(stanza);

            // Returning START rather than a finished state makes the framework call ProcessStart
            // again. The next queued stanza is then acknowledged, and the task only blocks once
            // the queue is empty.
            return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_START;
        }

        // acknowledge the received stanza with an iq result
        protected void SendResponseToServer(XmlElement stanza) {
            // MakeIqResult builds the reply from the received iq itself. The queued stanza must
            // therefore still be the original server request, not a modified copy.
            XmlElement result = MakeIqResult(stanza);
            SendStanza(result);
        }

        
        /// <summary>
        /// Returns true to claim the stanza so it is not offered to other handlers. Returns false
        /// for null input or any stanza that is not a table-info iq. All parsing happens inside
        /// this call, on the thread that delivers stanzas.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza) {
            if (stanza != null) {

                
                // FirstNamed looks only for the first child with this exact namespace and local
                // name. A query in any other namespace is ignored.
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_TABLEINFO_QUERY);
                // Both tests must pass. A message or presence that happens to carry such a query
                // is still rejected, as is an iq without one.
                if (query == null || !stanza.Name().Equals(XmppConstants.QN_IQ)) {
                    return false; // not handled;
                }
                // The stanza is queued before any field is converted below. It is therefore
                // already waiting for its acknowledgement in ProcessStart even if a Convert call
                // later in this method throws on bad text.
                QueueStanza(stanza);

                // create the return type structure
                TeenPattiTableInfoStruct tableInfo = new TeenPattiTableInfoStruct();

                // the table id is the bare jid of the sender
            	Jid fromJid = new Jid(stanza.Attr(XmppConstants.QN_FROM));

                tableInfo.m_tableId = fromJid.BareJid.Str();
                // Writes at Unity's error log level for every table-info stanza, not only on
                // failures.
                UnityEngine.Debug.LogError("tableid===========" + tableInfo.m_tableId);

                // get the basic details of the table
                XmlElement tableTypeElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_TABLE_TYPE);
                // This and the following optional elements keep their raw text, unconverted. A
                // missing element leaves the struct's field untouched.
                if (tableTypeElem != null) {
                    tableInfo.m_tableType = tableTypeElem.BodyText();
                }
                // if the table is Joker then populate the variation joker card string
                if (query.FirstNamed(QN_MELVIZO_TABLEINFO_VARIATION_TYPE) != null) {
                    // The variation element is looked up again here rather than reused from the
                    // null check. Both lookups return the same first match.
                    tableInfo.m_variationType = query.FirstNamed(QN_MELVIZO_TABLEINFO_VARIATION_TYPE).BodyText();
                    // The comparison is exact and case-sensitive. Only the literal "Joker" makes
                    // the joker card get read, and any other variation leaves m_jokerCard unset.
                    if (tableInfo.m_variationType.Equals("Joker")) {
                        tableInfo.m_jokerCard = query.FirstNamed(QN_MELVIZO_TABLEINFO_JOKER_CARD).BodyText();
                    }
                }

                // The dealer id is kept as text. Do not confuse it with m_dealerIndex, which comes
                // from the separate dealer element further down.
                if (query.FirstNamed(QN_MELVIZO_TABLEINFO_DEALER_ID) != null) {
                    tableInfo.m_dealerId = query.FirstNamed(QN_MELVIZO_TABLEINFO_DEALER_ID).BodyText();
                }
                if (query.FirstNamed(QN_MELVIZO_TABLEINFO_VARIATION_TIMEOUT) != null) {
                    // Converts a relative timeout into an absolute deadline on TimeParser's clock.
                    // If the current time is 1000 and the body is "15", m_variationSelectTimeout
                    // becomes 1015. Non-numeric or empty text makes Convert.ToInt64 throw.
                    tableInfo.m_variationSelectTimeout = TimeParser.getCurrentTime() + Convert.ToInt64(query.FirstNamed(QN_MELVIZO_TABLEINFO_VARIATION_TIMEOUT).BodyText());
                }

                // Settings such as max players, boot value, blind and chaal limits, pot limit and
                // level are all stored as strings. Numeric parsing is left to whoever consumes the
                // struct.
                XmlElement maxPlayersElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_MAXPLAYERS);
                if (maxPlayersElem != null) {
                    tableInfo.m_maxPlayers = maxPlayersElem.BodyText();
                }

                XmlElement bootValElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_BOOT_VALUE);
                if (bootValElem != null) {
                    tableInfo.m_bootValue = bootValElem.BodyText();
                }

                XmlElement maxBlindsElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_MAX_BLINDS);
                if (maxBlindsElem != null) {
                    tableInfo.m_max_blinds = maxBlindsElem.BodyText();
                }

                XmlElement maxChaalElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_MAX_CHAAL);
                if (maxChaalElem != null) {
                    tableInfo.m_max_chaal = maxChaalElem.BodyText();
                }

                XmlElement potLimitElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_POT_LIMIT);
                if (potLimitElem != null) {
                    tableInfo.m_pot_limit = potLimitElem.BodyText();
                }

                XmlElement tableLevelElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_TABLE_LEVEL);
                if (tableLevelElem != null) {
                    tableInfo.m_tableLevel = tableLevelElem.BodyText();
                }

                // The fast and slow flags are checked in this order, so if both are present the
                // table ends up not fast. If neither is present, m_fastTable keeps its default.
                if (query.FirstNamed(QN_MELVIZO_TABLEINFO_FASTTABLE) != null) {
                    tableInfo.m_fastTable = true;
                }
                if (query.FirstNamed(QN_MELVIZO_TABLEINFO_SLOWTABLE) != null) {
                    tableInfo.m_fastTable = false;
                }

                // Unlike the fast flag, nolimit is set explicitly either way, so its absence
                // always yields false.
                if (query.FirstNamed(QN_MELVIZO_TABLEINFO_NOLIMIT) != null) {
                    tableInfo.m_nolimit = true;
                }
                else {
                    tableInfo.m_nolimit = false;
                }

                // Also set both ways, so the absence of standupnextround always yields false.
                if (query.FirstNamed(QN_MELVIZO_TABLEINFO_STANDUP_NEXT_ROUND) != null) {
                    tableInfo.m_standUpNextRound = true;
                }
                else {
                    tableInfo.m_standUpNextRound = false;
                }
                // get all the seat objects - these are players and empty
                XmlElement seat = query.FirstNamed(QN_MELVIZO_TABLEINFO_SEAT);
                // Walks sibling seat elements in document order through NextNamed. Every seat
                // element becomes one SeatInfoStruct, whether or not it holds a player, so the
                // seat list length equals the number of seat elements.
                while (seat != null) {
                    SeatInfoStruct seatInfo = new SeatInfoStruct();
                    // Cards start as unseen for each seat. Only the seen and unseen flags further
                    // down can change that.
                    seatInfo.m_cardsSeen = false;
                    // The index attribute is optional. If it is present it must be an integer
                    // string, or Convert.ToInt32 throws. If it is absent, m_index keeps its
                    // default.
                    if (seat.HasAttr(QN_MELVIZO_TABLEINFO_INDEX)) {
                        seatInfo.m_index = Convert.ToInt32(seat.Attr(QN_MELVIZO_TABLEINFO_INDEX));
                    }

                    // extract player information from the seat
                    XmlElement playerInfo = seat.FirstNamed(QN_MELVIZO_TABLEINFO_PLAYER);
                    if (playerInfo != null) {
                        // The player element's text is the player's address, stored as a string in
                        // m_playerJid. A seat without a player element keeps its default.
                        seatInfo.m_playerJid = playerInfo.BodyText();
                    }
                    XmlElement playerNameInfo = seat.FirstNamed(QN_MELVIZO_TABLEINFO_PLAYER_NAME);
                    if (playerNameInfo != null) {
                        seatInfo.m_playerName = playerNameInfo.BodyText();
                    }
                    XmlElement playerVcardInfo = seat.FirstNamed(QN_MELVIZO_TABLEINFO_PLAYER_VCARD);
                    if (playerVcardInfo != null) {
                        seatInfo.m_playerVcardHash = playerVcardInfo.BodyText();
                    }
                    XmlElement playerLevelInfo = seat.FirstNamed(QN_MELVIZO_TABLEINFO_LEVEL);
                    if (playerLevelInfo != null) {
                        seatInfo.m_level = playerLevelInfo.BodyText();
                    }
                    XmlElement playerMonInfo = seat.FirstNamed(QN_MELVIZO_TABLEINFO_MONEY);
                    if (playerMonInfo != null) {
                        seatInfo.m_money = playerMonInfo.BodyText();
                    }
                    XmlElement playerroundswonInfo = seat.FirstNamed(QN_MELVIZO_TABLEINFO_PLAYER_ROUNDS_WON);
                    if (playerroundswonInfo != null) {
                        seatInfo.m_roudsWon = playerroundswonInfo.BodyText();

                        UnityEngine.Debug.LogError(" Rounds won by player : " + seatInfo.m_roudsWon);
                    }
                    XmlElement userDiamonds = seat.FirstNamed(QN_MELVIZO_TABLEINFO_USER_DIAMONDS);

                    if (userDiamonds != null) {
                        // This writes to the table-wide playerTurn, not to the seat. When several
                        // seats carry user_diamonds, the last one in document order wins there,
                        // while each seat keeps its own text copy in m_diamonds.
                        tableInfo.playerTurn.userDiamonds = Convert.ToInt32(userDiamonds.BodyText());
                        seatInfo.m_diamonds = userDiamonds.BodyText();
                    }

                    // extract player hand cards
                    XmlElement handCards = seat.FirstNamed(QN_MELVIZO_TABLEINFO_PLAYER_HANDCARDS);
                    // m_hasCards reflects only whether a handcards element exists. An empty
                    // handcards element still sets it to true even though no cards are added.
                    seatInfo.m_hasCards = false;
                    if (handCards != null) {
                        seatInfo.m_hasCards = true;

                        XmlElement handCard = handCards.FirstNamed(QN_MELVIZO_TABLEINFO_PLAYER_HANDCARDS_CARD);
                        // Appends each card's text in document order. For example, three card
                        // children give a three-entry m_cards list in the order sent.
                        while (handCard != null) {
                            String cardStr = handCard.BodyText();
                            seatInfo.m_cards.Add(cardStr);
                            // get the next card
                            handCard = handCard.NextNamed(QN_MELVIZO_TABLEINFO_PLAYER_HANDCARDS_CARD);
                        }
                    }
                    // extract cards on the table
                    XmlElement tableCards = seat.FirstNamed(QN_MELVIZO_TABLEINFO_PLAYER_TABLECARDS);
                    // Table cards are collected separately from hand cards and do not affect
                    // m_hasCards.
                    if (tableCards != null) {
                        XmlElement tableCard = tableCards.FirstNamed(QN_MELVIZO_TABLEINFO_PLAYER_TABLECARDS_CARD);
                        while (tableCard != null) {
                            String cardStr = tableCard.BodyText();
                            seatInfo.m_tableCards.Add(cardStr);
                            // get the next card
                            UnityEngine.Debug.LogError("Table Information parsing : table card is : " + cardStr);
                            // Steps with the hand-card name. This is the same qualified name as
                            // the table-card constant, so it visits every card sibling under
                            // tablecards.
                            tableCard = tableCard.NextNamed(QN_MELVIZO_TABLEINFO_PLAYER_HANDCARDS_CARD);
                        }
                    }
                    // get the players state (active, seen, iscurrent, didact, packed, out)
                    XmlElement state = seat.FirstNamed(QN_MELVIZO_TABLEINFO_STATE);
                    if (state != null) {
                        seatInfo.m_state = state.BodyText();
                    }
                    // Seen is checked before unseen, so a seat carrying both flags ends up unseen.
                    // A seat with neither stays unseen from the earlier default.
                    if (seat.FirstNamed(QN_MELVIZO_TABLEINFO_SEEN) != null) {
                        seatInfo.m_cardsSeen = true;
                    }
                    if (seat.FirstNamed(QN_MELVIZO_TABLEINFO_UNSEEN) != null) {
                        seatInfo.m_cardsSeen = false;
                    }
                    XmlElement lastAction = seat.FirstNamed(QN_MELVIZO_TABLEINFO_LAST_ACTION);
                    if (lastAction != null) {
                        seatInfo.m_lastAction = lastAction.BodyText();
                    }
                    XmlElement gift = seat.FirstNamed(QN_MELVIZO_TABLEINFO_PLAYER_GIFT);
                    if (gift != null) {
                        // The gift element's text is stored as-is in m_giftIndex. Nothing here
                        // checks that it is numeric.
                        seatInfo.m_giftIndex = gift.BodyText();
                    }
                    // add to the return list
                    tableInfo.m_seats.Add(seatInfo);

                    // NextNamed continues from the current seat, so any non-seat elements between
                    // seats are skipped.
                    seat = seat.NextNamed(QN_MELVIZO_TABLEINFO_SEAT);
                }

                // Each rankamount element holds one rank and amount pair for tableInfo.RankAmount.
                // Missing parts default to rank 0 and amount 0.
                XmlElement rankElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_RANK_AMOUNT);
                while (rankElem != null) {
                    int rank = 0;
                    long amount = 0L;

                    XmlElement r = rankElem.FirstNamed(QN_MELVIZO_TABLEINFO_RANK);
                    if (r != null) { rank = Convert.ToInt32(r.BodyText()); }

                    XmlElement amountElem = rankElem.FirstNamed(QN_MELVIZO_TABLEINFO_AMOUNT);
                    if (amountElem != null) { amount = Convert.ToInt64(amountElem.BodyText()); }
                    // Rank 0 is used as "no rank". Entries with a missing rank element or an
                    // explicit 0 are dropped, while a missing amount is still stored as 0.
                    if (rank != 0) {

                        // Removing an existing key first means a repeated rank replaces the
                        // earlier amount instead of making Add fail. For example, rank 1 with 500
                        // followed by rank 1 with 700 leaves 1 → 700.
                        if (tableInfo.RankAmount.ContainsKey(rank)) {
                            tableInfo.RankAmount.Remove(rank);
                        }
                        tableInfo.RankAmount.Add(rank, amount);

                    }
                    rankElem = rankElem.NextNamed(QN_MELVIZO_TABLEINFO_RANK_AMOUNT);

                }

                // The current and total round counts are kept as text and logged when present.
                XmlElement roundCountElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_ROUND_COUNT);
                if (roundCountElem != null) {
                    tableInfo.m_round_count = roundCountElem.BodyText(); ;
                    UnityEngine.Debug.LogError("Table Info Listener : round Count : " + tableInfo.m_round_count);
                }

                XmlElement totalRoundCountElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_TOTAL_ROUND_COUNT);
                if (totalRoundCountElem != null) {
                    tableInfo.m_total_round_count = totalRoundCountElem.BodyText(); ;
                    UnityEngine.Debug.LogError("Table Info Listener : Total round Count : " + tableInfo.m_total_round_count);
                }

                // The total player count is text from the server. It is not derived from the
                // number of seats parsed above.
                XmlElement totalPlayerElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_TOTAL_PLAYER);
                if (totalPlayerElem != null) {
                    tableInfo.m_total_player = totalPlayerElem.BodyText(); ;
                }
                // The free-text description of discarded cards is read separately from the
                // individual discarded card elements.
                XmlElement discardedCardsTextElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_DISCARDED_CARDS_TEXT);
                if (discardedCardsTextElem != null) {
                    tableInfo.m_discarded_Card_Text = discardedCardsTextElem.BodyText(); ;
                }
                XmlElement discardedCardsElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_DISCARDED_CARDS);
                // Each discardedcards element carries one card. All of them are appended to
                // m_discarded_Card in document order.
                while (discardedCardsElem != null) {
                    string discardCard = discardedCardsElem.BodyText();
                    tableInfo.m_discarded_Card.Add(discardCard);
                    discardedCardsElem = discardedCardsElem.NextNamed(QN_MELVIZO_TABLEINFO_DISCARDED_CARDS);
                }


                // The full turn length defaults to 0 when the element is missing or empty. The
                // Length check avoids Convert.ToInt64 throwing on an empty body. This value is
                // also needed below to back-date the current turn's start.
                long tableTimeout = 0L;
                // get the respond timeout
                XmlElement responseTimeoutElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_TURN_TIMEOUT);
                if (responseTimeoutElem != null && responseTimeoutElem.BodyText().Length > 0) {
                    tableTimeout = Convert.ToInt64(responseTimeoutElem.BodyText());
                }
                // Stored as the raw relative length, not as an absolute time, unlike the turn
                // deadlines computed below.
                tableInfo.m_tableTimeout = tableTimeout;


                // Same defaulting rule as the turn timeout. An absent or empty reconnect timeout
                // becomes 0.
                long tableReconnectTimeout = 0L;
                // get the reconnect timeout
                XmlElement reconnectTimeoutElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_RECONNECT_TIMEOUT);
                if (reconnectTimeoutElem != null && reconnectTimeoutElem.BodyText().Length > 0) {
                    tableReconnectTimeout = Convert.ToInt64(reconnectTimeoutElem.BodyText());
                }
                tableInfo.m_tableReconnectTimeout = tableReconnectTimeout;

                // get information about the current players turn if there is one
                XmlElement current = query.FirstNamed(QN_MELVIZO_TABLEINFO_CURRENT);
                // A current element describes the player whose turn it is. Without it, none of the
                // playerTurn turn fields below are touched.
                if (current != null) {
                    // The index attribute's text is kept as a string here, unlike the integer seat
                    // index. The same value goes to both m_currentTurnKey and playerTurn.m_index.
                    string turnkey = current.Attr(QN_MELVIZO_TABLEINFO_INDEX);

                    tableInfo.m_currentTurnKey = turnkey;

                    // timeout
                    XmlElement currTimeout = current.FirstNamed(QN_MELVIZO_TABLEINFO_CURRENT_TIMEOUT);
                    // t is the time left in the turn, and the end time is now plus t. The start is
                    // back-dated so that end minus start equals the full turn length. With
                    // tableTimeout 30, t 12 and now 1000, start is 982 and end is 1012.
                    if (currTimeout != null && currTimeout.BodyText().Length > 0) {
                        string timeout = currTimeout.BodyText();
                        long t = Convert.ToInt64(timeout);

                        // Without a known full turn length, the start cannot be derived and is
                        // left at 0, while the end time is still set.
                        if (tableTimeout == 0L) {
                            tableInfo.playerTurn.m_timeoutStartTime = 0L;
                        }
                        else {
                            tableInfo.playerTurn.m_timeoutStartTime = TimeParser.getCurrentTime() - tableTimeout + t;
                        }
                        tableInfo.playerTurn.m_timeoutEndTime = TimeParser.getCurrentTime() + t;
                    }
                    else {
                        // An absent or empty remaining-time element zeroes both times. Consumers
                        // can read 0 as "no running turn timer".
                        tableInfo.playerTurn.m_timeoutEndTime = 0L;
                        tableInfo.playerTurn.m_timeoutStartTime = 0L;
                    }

                    tableInfo.playerTurn.m_index = turnkey;

                    XmlElement currChaalMin = current.FirstNamed(QN_MELVIZO_TABLEINFO_CHAALMIN);
                    if (currChaalMin != null) {
                        // The minimum, maximum and increment chaal values must be integer strings,
                        // or Convert.ToInt32 throws. Each one is optional.
                        tableInfo.playerTurn.m_minChaal = Convert.ToInt32(currChaalMin.BodyText());
                    }

                    XmlElement currChaalMax = current.FirstNamed(QN_MELVIZO_TABLEINFO_CHAALMAX);
                    if (currChaalMax != null) {
                        tableInfo.playerTurn.m_maxChaal = Convert.ToInt32(currChaalMax.BodyText());
                    }

                    XmlElement currChaalInc = current.FirstNamed(QN_MELVIZO_TABLEINFO_CHAALINC);
                    if (currChaalInc != null) {
                        tableInfo.playerTurn.m_incChaal = Convert.ToInt32(currChaalInc.BodyText());
                    }

                    // Starts from no button on every stanza. Side show is checked after show, so
                    // if both elements are present the side-show button wins.
                    tableInfo.playerTurn.m_showSideShowState = ShowSideShowState.NO_BUTTON;
                    if (current.FirstNamed(QN_MELVIZO_TABLEINFO_SHOW) != null) {
                        tableInfo.playerTurn.m_showSideShowState = ShowSideShowState.SHOW_BUTTON;
                    }
                    if (current.FirstNamed(QN_MELVIZO_TABLEINFO_SIDE_SHOW) != null) {
                        tableInfo.playerTurn.m_showSideShowState = ShowSideShowState.SIDESHOW_BUTTON;
                    }

                    // Defaults to no chips. The getchips check further down runs after needchips,
                    // so when both are present GET_CHIPS and the getchips text replace the
                    // needchips values.
                    tableInfo.playerTurn.m_chipsState = ChipsState.NO_CHIPS;
                    XmlElement needChips = current.FirstNamed(QN_MELVIZO_TABLEINFO_NEED_CHIPS);
                    if (needChips != null) {
                        tableInfo.playerTurn.m_chipsState = ChipsState.NEED_CHIPS;
                        tableInfo.playerTurn.m_chipsInfo = needChips.BodyText();
                    }

                    XmlElement diamonds = current.FirstNamed(QN_MELVIZO_TABLEINFO_DIAMONDS);
                    // The diamonds element's own text is stored as a string. Its nested value,
                    // step_value and max_value children are each parsed as integers when present.
                    if (diamonds != null) {
                        tableInfo.playerTurn.diamonds = diamonds.BodyText();
                        XmlElement value = diamonds.FirstNamed(QN_MELVIZO_TABLEINFO_VALUE);
                        if (value != null) {
                            tableInfo.playerTurn.value = Convert.ToInt32(value.BodyText());
                        }
                        XmlElement step_value = diamonds.FirstNamed(QN_MELVIZO_TABLEINFO_STEP_VALUE);
                        if (step_value != null) {
                            tableInfo.playerTurn.step_value = Convert.ToInt32(step_value.BodyText());
                        }
                        XmlElement max_value = diamonds.FirstNamed(QN_MELVIZO_TABLEINFO_MAX_VALUE);
                        if (max_value != null) {
                            tableInfo.playerTurn.max_value = Convert.ToInt32(max_value.BodyText());
                        }

                    }

                    // Overrides any needchips result set above, for both the state and the info
                    // text.
                    XmlElement getChips = current.FirstNamed(QN_MELVIZO_TABLEINFO_GET_CHIPS);
                    if (getChips != null) {
                        tableInfo.playerTurn.m_chipsState = ChipsState.GET_CHIPS;
                        tableInfo.playerTurn.m_chipsInfo = getChips.BodyText();
                    }

                }


                // get the current table state
                XmlElement tableStateElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_TABLE_STATE);
                // The table state, dealer index, cards per player, pot value, bet card count and
                // leader are plain text copies of optional elements.
                if (tableStateElem != null) {
                    tableInfo.m_tableState = tableStateElem.BodyText();
                }

                // get the current dealer
                XmlElement currentDealerElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_CURRENT_DEALER);
                if (currentDealerElem != null) {
                    tableInfo.m_dealerIndex = currentDealerElem.BodyText();
                }

                // get the current cards per player
                XmlElement currentCardsCountElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_CURRENT_CARDS_COUNT);
                if (currentCardsCountElem != null) {
                    tableInfo.m_cardsPerPlayer = currentCardsCountElem.BodyText();
                }

                // get the current pot value element
                XmlElement currentPotElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_POT_VALUE);
                if (currentPotElem != null) {
                    tableInfo.m_potValue = currentPotElem.BodyText();
                }

                // get the current bet card count element
                XmlElement currentBetCountElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_BET_CARD_COUNT);
                if (currentBetCountElem != null) {
                    tableInfo.betcardCount = currentBetCountElem.BodyText();
                }

                // get the current leader player
                XmlElement leaderPlayerElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_LEADER);
                if (leaderPlayerElem != null) {
                    tableInfo.m_leaderPlayer = leaderPlayerElem.BodyText();
                }

                // get the current table dealer information
                XmlElement dealerInfoElem = query.FirstNamed(QN_MELVIZO_TABLEINFO_DEALER_INFO);
                // Dealer details come from a dealer_info element directly under the query. For the
                // image, only the image_3D_url_unity5 element is read into m_imageUrl.
                if (dealerInfoElem != null) {

                    XmlElement dealerNameElem = dealerInfoElem.FirstNamed(QN_MELVIZO_TABLEINFO_DEALER_NAME);
                    if (dealerNameElem != null) {
                        tableInfo.m_gameDealerInfo.m_dealerName = dealerNameElem.BodyText();
                    }
                    XmlElement image3dUrlElem = dealerInfoElem.FirstNamed(QN_MELVIZO_TABLEINFO_DEALER_IMAGE_URL_UNITY5);
                    if (image3dUrlElem != null) {
                        tableInfo.m_gameDealerInfo.m_imageUrl = image3dUrlElem.BodyText();
                    }

                    XmlElement dealerBuyValElem = dealerInfoElem.FirstNamed(QN_MELVIZO_TABLEINFO_DEALER_BUY_VAL);
                    if (dealerBuyValElem != null) {
                        tableInfo.m_gameDealerInfo.m_buyVal = dealerBuyValElem.BodyText();
                    }

                    XmlElement dealerTipsElem = dealerInfoElem.FirstNamed(QN_MELVIZO_TABLEINFO_DEALER_TIPS);
                    if (dealerTipsElem != null) {
                        tableInfo.m_gameDealerInfo.m_tips = dealerTipsElem.BodyText();
                    }

                    XmlElement dealerMinTip = dealerInfoElem.FirstNamed(QN_MELVIZO_TABLEINFO_DEALER_MINTIP);
                    if (dealerMinTip != null) {
                        // The minimum tip is parsed as an integer, unlike the buy value and tips,
                        // which stay as text. Non-numeric text throws.
                        tableInfo.m_gameDealerInfo.m_minTip = Convert.ToInt32(dealerMinTip.BodyText());
                    }

                    XmlElement dealerDealingSinceElem = dealerInfoElem.FirstNamed(QN_MELVIZO_TABLEINFO_DEALER_DEALING_SINCE);
                    if (dealerDealingSinceElem != null) {
                        string t = dealerDealingSinceElem.BodyText();
                        long since = Convert.ToInt64(t);

                        // record when the dealer started dealing as an absolute time
                        tableInfo.m_gameDealerInfo.m_dealingSince = TimeParser.getCurrentTime() - since;
                    }

                    XmlElement dealerAutoDownloadElem = dealerInfoElem.FirstNamed(QN_MELVIZO_TABLEINFO_DEALER_AUTO_DOWNLOAD);
                    if (dealerAutoDownloadElem != null) {
                        string c = dealerAutoDownloadElem.BodyText();
                        bool autoDw = false;
                        // TryParse accepts "true" or "false" in any letter case. Any other text
                        // leaves autoDw false instead of throwing.
                        Boolean.TryParse(c, out autoDw);
                        tableInfo.m_gameDealerInfo.m_autoDownload = autoDw;
                    }

                    XmlElement dealerDefaultDealerElem = dealerInfoElem.FirstNamed(QN_MELVIZO_TABLEINFO_DEALER_DEFAULT_DEALER);
                    if (dealerDefaultDealerElem != null) {
                        // A presence flag. It is only ever set to true here, so its absence leaves
                        // the struct's default.
                        tableInfo.m_gameDealerInfo.m_defaultDealer = true;
                    }
                }

                // get the side show request details - need to show/dont show to the user
                XmlElement sideShowReq = query.FirstNamed(QN_MELVIZO_TABLEINFO_SIDE_SHOW_REQUEST);
                // Records which players a pending side-show request is between. Each end is
                // optional.
                if (sideShowReq != null) {

                    XmlElement toPlayer = sideShowReq.FirstNamed(QN_MELVIZO_TABLEINFO_TO_PLAYER);
                    if (toPlayer != null) {
                        tableInfo.m_toPlayer = toPlayer.BodyText();
                    }
                    XmlElement fromPlayer = sideShowReq.FirstNamed(QN_MELVIZO_TABLEINFO_FROM_PLAYER);
                    if (fromPlayer != null) {
                        tableInfo.m_fromPlayer = fromPlayer.BodyText();
                    }
                }

                XmlElement bottomSwitch = query.FirstNamed(QN_MELVIZO_TABLEINFO_BOTTOM_SWITCH);
                // Both switch flags are set explicitly on every stanza, true only when their
                // element is present.
                tableInfo.showBottomSwitchBtn = (bottomSwitch != null);

                XmlElement menuSwitch = query.FirstNamed(QN_MELVIZO_TABLEINFO_MENU_SWITCH);
                tableInfo.showMenuSwitchBtn = (menuSwitch != null);

                XmlElement groupTable = query.FirstNamed(QN_MELVIZO_TABLEINFO_GROUP_TABLE);
                // Group-table data is read only when a group_table element exists. Otherwise
                // groupId, groupName, groupTabletype and groupCreditMsg keep their defaults.
                if (groupTable != null) {
                    XmlElement groupIdElem = groupTable.FirstNamed(QN_MELVIZO_TABLEINFO_GROUP_ID);
                    if (groupIdElem != null) {
                        tableInfo.groupId = groupIdElem.BodyText();
                    }
                    XmlElement casinoNameElem = groupTable.FirstNamed(QN_MELVIZO_TABLEINFO_CASINO_NAME);
                    if (casinoNameElem != null) {
                        tableInfo.groupName = casinoNameElem.BodyText();
                    }
                    XmlElement groupTableTypeElem = groupTable.FirstNamed(QN_MELVIZO_TABLEINFO_GROUP_TABLE_TYPE);
                    if (groupTableTypeElem != null) {
                        tableInfo.groupTabletype = groupTableTypeElem.BodyText();
                    }
                    XmlElement groupCreditMessageElem = groupTable.FirstNamed(QN_MELVIZO_TABLEINFO_GROUP_CREDIT_MESSAGE);
                    if (groupCreditMessageElem != null) {
                        tableInfo.groupCreditMsg = groupCreditMessageElem.BodyText();
                    }

                    // The credit figures stay as text. They are filled only when the
                    // use_credit_limit container is present and has the matching child.
                    XmlElement creditLimitElem = groupTable.FirstNamed(QN_MELVIZO_TABLEINFO_USE_CREDIT_LIMIT);
                    if (creditLimitElem != null) {
                        XmlElement creditUsedElem = creditLimitElem.FirstNamed(QN_MELVIZO_TABLEINFO_CREDIT_USED);
                        if (creditUsedElem != null) {
                            tableInfo.creditUsed = creditUsedElem.BodyText();
                        }
                        XmlElement creditLimitValElem = creditLimitElem.FirstNamed(QN_MELVIZO_TABLEINFO_CREDIT_LIMIT);
                        if (creditLimitValElem != null) {
                            tableInfo.creditLimit = creditLimitValElem.BodyText();
                        }
                    }
                }

                // inform anyone interested
                FireTableInformationReceived(tableInfo);

                // Claims the stanza after the event has been raised, so the framework does not
                // offer it to other handlers.
                return true;
            }
            // A null stanza is never claimed.
            return false;
        }

        /// <summary>
        /// Reads the event into a local before the null check. A subscriber removed between the
        /// check and the call then cannot cause a null invocation. With no subscribers, the parsed
        /// data is discarded.
        /// </summary>
        private void FireTableInformationReceived(TeenPattiTableInfoStruct tableInfo) {
            EventHandler<GenericEventArgs1<TeenPattiTableInfoStruct>> handler = OnTableInformationReceived;
            if (handler != null) {
                handler(this, new GenericEventArgs1<TeenPattiTableInfoStruct>(tableInfo));
            }
        }
    }
}
