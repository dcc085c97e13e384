/*
 * Keeps the client-side model of one card table in step with the server. The model holds seated
 * players keyed by seat number, a separate list of players who have stood up, the pot, the current
 * turn, the dealer and the variation data. Server messages are queued and drained in order by
 * applyIncomingNetworkEvent. Each handler updates players, chips or state and then hands an
 * animation event to the app delegate for the UI. User actions become OutgoingNetworkEvent records
 * that are queued under a lock and sent one at a time by applyOutgoingNetworkEvent. While a
 * request is in flight, incoming events wait unless the head of the queue is that request's own
 * success or error reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CardsFramework;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.engine;
using Poker.Structs;
using TeenPatti.Data;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;

namespace TeenPatti.Game
{
    /// <summary>
    /// The static m_Instance is overwritten by both constructors and cleared by destroy, so
    /// getInstance always returns the most recently built table object, or null once destroyed.
    /// </summary>
    public class TeenPattiGame
    {
        //=====================================================
        // public constants
        //=====================================================

        public const int CARD_GAME_VARIATION_3 = 3; // this game variation support 2-4 number of cards

        /// <summary>
        /// Every table-kind test below reads this value, lower-casing it before comparing. The
        /// private-table constructor sets it to either "VariationPrivate" or "Private"; the
        /// public-table constructor copies the server's value.
        /// </summary>
        public string TableType { get; private set; }
        public string GroupId { get; private set; }
        public string GroupName { get; private set; }
        public string GroupType { get; private set; }
        public string CreditMsg { get; private set; }
        public string CreditUsed { get; private set; }
        public string CreditLimit { get; private set; }

        /// <summary>
        /// Copied from the table info when joining a public table; a table created locally leaves
        /// it at 0.
        /// </summary>
        public int betcardCount { get; private set; }

        /// <summary>
        /// Converted from the server's table info and replaced, together with maxBlinds, maxChaal
        /// and potLimit, whenever a tournament message arrives. The boot deduction in
        /// BOOT_INFO_RECEIVED uses the value carried in that event, not this property.
        /// </summary>
        public int bootValue { get; private set; }

        public int maxBlinds { get; private set; }

        public int maxChaal { get; private set; }

        public int potLimit { get; private set; }

        public int potValue { get; private set; }

        public int message { get; private set; }

        public int winAmount { get; private set; }

        /// <summary>
        /// These counters are text. After construction they change only on
        /// TOURNAMENT_MESSAGE_RECEIVED at six-card tournament tables.
        /// </summary>
        public string roundCount { get; private set; }
        public string totalRoundCount { get; private set; }
        public string totalPlayer { get; private set; }

        /// <summary>
        /// Filled once in the constructor. A six-card tournament message replaces the whole list
        /// whenever it carries any discarded cards.
        /// </summary>
        public List<string> discardedCard { get; private set; }

        public string discardedCardText { get; private set; }
        /// <summary>
        /// Taken from the reconnect timeout in either constructor's input.
        /// </summary>
        public long TableTimeout { get; private set; }
        public bool showBottomSwitchBtn { get; private set; }
        public bool showMenuSwitchBtn { get; private set; }
        //=====================================================
        // private data members
        //=====================================================

        private static TeenPattiGame m_Instance = null;

        /// <summary>
        /// Names the request that has been sent and is still awaiting its reply. SEND_NONE means
        /// nothing is pending. applyOutgoingNetworkEvent sets this value, and the matching SUCCESS
        /// or ERROR case in applyIncomingNetworkEvent resets it to SEND_NONE.
        /// </summary>
        protected OutgoingNetworkEventForGame m_outgoingEvent; // which event currently sent to the server.

        /// <summary>
        /// FIFO of server events; index 0 is always the next to handle. An event stays queued until
        /// its handler finishes.
        /// </summary>
        protected List<IncomingNetworkEvent> m_incomingNetworkEventArray;

        /// <summary>
        /// Requests waiting to be sent. Writers lock on the list itself, the same object
        /// applyOutgoingNetworkEvent locks.
        /// </summary>
        protected List<OutgoingNetworkEvent> m_outgoingNetworkEventArray;

        /// <summary>
        /// Seat number to player. The dealing loop walks keys 1..maxPlayers. Lookups use
        /// TryGetValue, and several loops skip null values.
        /// </summary>
        private Dictionary<int, TeenPattiPlayer> activePlayers;

        /// <summary>
        /// Players who stood up but are still known to the table. Jid lookups fall back to this
        /// list when no seat matches.
        /// </summary>
        private List<TeenPattiPlayer> watchingPlayers;

        /// <summary>
        /// Grows without limit. Entries are added only through addMessageToTableChatVector, which
        /// also pushes each one to the UI.
        /// </summary>
        private List<GameMessageStruct> tableChatVector;

        protected string tableId;

        /// <summary>
        /// Changed by the turn, dealing, winner and variation handlers. Outside code reads it
        /// through getGameState.
        /// </summary>
        private TeenPattiGameState m_gameState;

        /// <summary>
        /// Upper bound of the clockwise dealing loop. Forced to 5 on six-card tournament tables.
        /// </summary>
        private int maxPlayers;

        /// <summary>
        /// Seat key of the current user. myPlayer looks up this key. Standing up or leaving resets
        /// it to 0.
        /// </summary>
        private int myIndex;

        private bool noLimitTable;

        /// <summary>
        /// Set to true when the server answers a stand-up request with false, meaning the stand-up
        /// is deferred. Cleared again once the user stands up or leaves.
        /// </summary>
        private bool standupNextRound;

        /// <summary>
        /// Rank to amount. On six-card tournament messages it is cleared and refilled, and then
        /// copied into the BootInfo sent to the UI.
        /// </summary>
        public Dictionary<int, Int64> RankAmount;
        //==========================

        private int tableLevel;
        /// <summary>
        /// Set to -1 for a locally created table until the server names a dealer.
        /// </summary>
        private int m_dealerIndex;
        /// <summary>
        /// The number of cards each player is dealt, and the number of face-down cards
        /// hideCardsForPlayersIfAny puts back. The constructors and the distribution handler
        /// replace any value of zero or less with 3, except the private-table constructor, which
        /// starts at 0.
        /// </summary>
        private int m_cardsPerPlayerCount;
        /// <summary>
        /// Running pot kept locally. Bets, boots, shows and side-shows add to it, and winnings are
        /// subtracted. Example: boot 100 with three playing seats gives 300, and a winner taking
        /// 300 brings it back to 0.
        /// </summary>
        private Int64 m_moneyInPot;
        /// <summary>
        /// A single shared object that handlers update field by field. An m_index of "-1" marks
        /// that no seat holds the turn.
        /// </summary>
        private TeenPattiPlayerTurnStruct m_currentPlayerTurnInfo;
        /// <summary>
        /// Copied from the winner result so the UI can read how long the result stays up.
        /// </summary>
        private Int64 resultTimeoutTime;
        /// <summary>
        /// A player object prepared before a seat request. On SEAT_SELECTION_SUCCESS a copy of it
        /// is placed into the granted seat if that seat is empty. It is cleared on seat errors and
        /// on stand-up.
        /// </summary>
        public TeenPattiPlayer m_myTempPlayer;


        public string adLink;
        public string adProvider;

        //==========================
        private GameDealerInfo m_gameDealerInfo;
        /// <summary>
        /// Holds the from/to players of the latest show or side-show. hideCardsForPlayersIfAny
        /// reads it to find whose revealed hands to turn face down.
        /// </summary>
        public ShowSideShowInfo m_showSideShowInfo;
        /// <summary>
        /// Created only for variation tables. CHOOSE_VARIATION_RECEIVED replaces it with the
        /// server's object.
        /// </summary>
        public ChooseVariationStruct chooseVariationInfo;
        /// <summary>
        /// Created only for variation tables, and null otherwise. SELECTED_VARIATION_RECEIVED and
        /// the winner handler write into it.
        /// </summary>
        public SelectedVariation selectedVariation;//used to store the selected varition done by user.
        //=====================================================
        // constructor/destructor
        //=====================================================

        public TeenPattiGame(TeenPattiTableInfoStruct tableInfo) // join public table
        {
            // Registering first makes any earlier game object unreachable through getInstance from
            // this point on.
            m_Instance = this;
            // With no request pending, the first incoming event queued later is handled straight
            // away.
            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
            betcardCount = Convert.ToInt32(tableInfo.betcardCount);
            RankAmount = new Dictionary<int, Int64>();

            // The source is keyed, so copying entry by entry cannot hit a duplicate key in Add.
            if (tableInfo.RankAmount.Keys.Count > 0)
            {
                foreach (var item in tableInfo.RankAmount)
                {
                    RankAmount.Add(item.Key, item.Value);
                }
            }

            discardedCard = new List<string>();
            // Removing a card before re-adding it keeps one copy of each card, placed at its last
            // position. Example: [A, B, A] becomes [A], then [A, B], then [B, A].
            if (tableInfo.m_discarded_Card.Count > 0)
            {
                foreach (string item in tableInfo.m_discarded_Card)
                {
                    if (discardedCard.Contains(item))
                    {
                        discardedCard.Remove(item);
                    }
                    discardedCard.Add(item);
                }
            }

            if (!string.IsNullOrEmpty(tableInfo.m_total_player))
            {
                totalPlayer = tableInfo.m_total_player;
            }
            if (!string.IsNullOrEmpty(tableInfo.m_discarded_Card_Text))
            {
                discardedCardText = tableInfo.m_discarded_Card_Text;
            }
            



            totalRoundCount = tableInfo.m_total_round_count;
            roundCount = tableInfo.m_round_count;
            // These two fields are assigned here whatever their value, so after construction they
            // equal the source values even when those are null or empty.
            totalPlayer = tableInfo.m_total_player;
            discardedCardText = tableInfo.m_discarded_Card_Text;
            // Convert.ToInt32 maps null to 0, and a value it cannot convert throws, which aborts
            // construction.
            bootValue = Convert.ToInt32(tableInfo.m_bootValue);
            maxBlinds = Convert.ToInt32(tableInfo.m_max_blinds);
            maxChaal = Convert.ToInt32(tableInfo.m_max_chaal);
            potLimit = Convert.ToInt32(tableInfo.m_pot_limit);
            TableTimeout = tableInfo.m_tableReconnectTimeout;
            tableLevel = 0;
            // TryParse sets the level to 0 when the text is missing or not a number, so a bad
            // level never throws.
            int.TryParse(tableInfo.m_tableLevel, out tableLevel);
            // Stays 0 unless the seat loop below finds the current user in a seat.
            myIndex = 0;
            tableChatVector = new List<GameMessageStruct>();
            tableId = tableInfo.m_tableId;
            noLimitTable = tableInfo.m_nolimit;
            TableType = tableInfo.m_tableType;
            GroupId = tableInfo.groupId;
            GroupName = tableInfo.groupName;
            GroupType = tableInfo.groupTabletype;
            CreditMsg = tableInfo.groupCreditMsg;
            CreditUsed = tableInfo.creditUsed;
            CreditLimit = tableInfo.creditLimit;
            maxPlayers = Convert.ToInt32(tableInfo.m_maxPlayers);
            // This call needs TableType, which is assigned above. On six-card tournament tables
            // the server's seat count is replaced with 5, which also bounds the dealing loop.
            if (is6PattiTournament())
            {
                maxPlayers = 5;
            }
            standupNextRound = tableInfo.m_standUpNextRound;
            showBottomSwitchBtn = tableInfo.showBottomSwitchBtn;
            showMenuSwitchBtn = tableInfo.showMenuSwitchBtn;
            m_incomingNetworkEventArray = new List<IncomingNetworkEvent>();
            m_outgoingNetworkEventArray = new List<OutgoingNetworkEvent>();
            activePlayers = new Dictionary<int, TeenPattiPlayer>();
            watchingPlayers = new List<TeenPattiPlayer>();
            // Created before the seats are processed, because getTableStateFromString reads its
            // index further down.
            m_currentPlayerTurnInfo = new TeenPattiPlayerTurnStruct();

            // Example: a server value of "0" yields 0 here, and the check below turns it into 3.
            m_cardsPerPlayerCount = Convert.ToInt32(tableInfo.m_cardsPerPlayer);
            if (m_cardsPerPlayerCount <= 0)
                m_cardsPerPlayerCount = 3;

            var m_seats = tableInfo.m_seats;

            // The player collections and TableType must already be set, because adding a seat both
            // searches the watcher list and checks for a six-card tournament.
            for (int j = 0; j < m_seats.Count; j++)
            {
                SeatInfoStruct seat = m_seats[j];
                // A seat with no player name or an empty jid is treated as vacant and left out of
                // activePlayers.
                if (seat.m_playerName != null && seat.m_playerJid != null && seat.m_playerJid.Length > 0)
                {
                    createAndAddPlayerInGameWithInfo(seat);
                }
            }
            // Runs after the seats are filled, because setLeaderPlayer only flags players already
            // in activePlayers.
            if (tableInfo.m_leaderPlayer != null)
            {
                setLeaderPlayer(tableInfo.m_leaderPlayer);
            }
            // Only these table kinds get variation objects. For other tables chooseVariationInfo
            // and selectedVariation stay null.
            if(this .isVariationTable()||this.isVariationPrivateTable())
            {
                this.chooseVariationInfo = new ChooseVariationStruct();
                this.chooseVariationInfo.m_tableId = tableId;
                this.chooseVariationInfo.m_dealerId = tableInfo.m_dealerId;
                this.chooseVariationInfo.m_timeout = tableInfo.m_variationSelectTimeout;

                selectedVariation = new SelectedVariation();
                selectedVariation.m_tableId = tableId;
                selectedVariation.m_variationName = tableInfo.m_variationType;
                selectedVariation.m_wildCard = tableInfo.m_jokerCard;
            }
            m_dealerIndex = Convert.ToInt32(tableInfo.m_dealerIndex);
            // Converted to a 32-bit integer before it is widened into the 64-bit pot.
            m_moneyInPot = Convert.ToInt32(tableInfo.m_potValue);

            m_currentPlayerTurnInfo.m_index = "-1";
            m_currentPlayerTurnInfo.m_minChaal = tableInfo.playerTurn.m_minChaal;
            m_currentPlayerTurnInfo.m_maxChaal = tableInfo.playerTurn.m_maxChaal;
            m_currentPlayerTurnInfo.m_incChaal = tableInfo.playerTurn.m_incChaal;
            m_currentPlayerTurnInfo.m_dealerMoney = tableInfo.playerTurn.m_dealerMoney;
            m_currentPlayerTurnInfo.m_tableId = tableId;
            // Replaces the placeholder "-1" with the server's turn seat. This must happen before
            // the next line, because the turn-state mapping compares this index with myIndex.
            m_currentPlayerTurnInfo.m_index = tableInfo.playerTurn.m_index;
            // Depends on myIndex, which the seat loop above set when the current user was found
            // seated.
            this.m_gameState = this.getTableStateFromString(tableInfo.m_tableState);
            // The player's jid is filled in only when the turn index names an occupied seat.
            // Otherwise m_player keeps its default.
            TeenPattiPlayer player = this.getPlayerAtIndex(Convert.ToInt32(tableInfo.playerTurn.m_index));
            if (player != null)
                m_currentPlayerTurnInfo.m_player = player.contact.FriendJid.Str();
            m_currentPlayerTurnInfo.m_timeoutStartTime = tableInfo.playerTurn.m_timeoutStartTime;
            m_currentPlayerTurnInfo.m_timeoutEndTime = tableInfo.playerTurn.m_timeoutEndTime;
            m_currentPlayerTurnInfo.m_showSideShowState = tableInfo.playerTurn.m_showSideShowState;
            m_currentPlayerTurnInfo.m_chipsState = tableInfo.playerTurn.m_chipsState;
            m_currentPlayerTurnInfo.m_chipsInfo = tableInfo.playerTurn.m_chipsInfo;
            m_currentPlayerTurnInfo.diamonds = tableInfo.playerTurn.diamonds;
            m_currentPlayerTurnInfo.value = tableInfo.playerTurn.value;
            m_currentPlayerTurnInfo.step_value = tableInfo.playerTurn.step_value;
            m_currentPlayerTurnInfo.max_value = tableInfo.playerTurn.max_value;
            m_currentPlayerTurnInfo.userDiamonds = tableInfo.playerTurn.userDiamonds;

            m_gameDealerInfo = new GameDealerInfo();
            m_gameDealerInfo.m_dealerName = tableInfo.m_gameDealerInfo.m_dealerName;
            m_gameDealerInfo.m_imageUrl = tableInfo.m_gameDealerInfo.m_imageUrl;
            m_gameDealerInfo.m_buyVal = tableInfo.m_gameDealerInfo.m_buyVal;
            m_gameDealerInfo.m_tips = tableInfo.m_gameDealerInfo.m_tips;
            m_gameDealerInfo.m_minTip = tableInfo.m_gameDealerInfo.m_minTip;
            m_gameDealerInfo.m_dealingSince = tableInfo.m_gameDealerInfo.m_dealingSince;
            m_gameDealerInfo.m_autoDownload = tableInfo.m_gameDealerInfo.m_autoDownload;
            m_gameDealerInfo.m_defaultDealer = tableInfo.m_gameDealerInfo.m_defaultDealer;
            m_showSideShowInfo = new ShowSideShowInfo();
            m_showSideShowInfo.toPlayer = tableInfo.m_toPlayer;
            m_showSideShowInfo.fromPlayer = tableInfo.m_fromPlayer;
            m_showSideShowInfo.tableId = tableInfo.m_tableId;
            // Runs last, so that the dealer flag lands on a seat that has already been created.
            // The index is stored even if that seat is empty.
            setDealerPlayer(tableInfo.m_dealerIndex);

        }

        /// <summary>
        /// Builds a table the current user has just created. It starts in GAMESTATE_TABLECREATED
        /// with the user seated at createTableData.index_, no dealer (-1), an empty pot and 0 cards
        /// per player until cards are dealt.
        /// </summary>
        public TeenPattiGame(TableData createTableData)	// create private table
        {
            m_Instance = this;
            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
            m_gameState = TeenPattiGameState.GAMESTATE_TABLECREATED;
            // Chosen so that the type tests work after lower-casing. Example: "VariationPrivate"
            // becomes "variationprivate" and matches isVariationPrivateTable.
            TableType = createTableData.isVariationTable_ ? "VariationPrivate" : "Private";
            TableTimeout = createTableData.reconnectTimeout;
            myIndex = createTableData.index_;
            tableId = createTableData.tableId_;
            bootValue = Convert.ToInt32(createTableData.bootValue_);
            maxBlinds = Convert.ToInt32(createTableData.m_max_blinds);
            maxChaal = Convert.ToInt32(createTableData.m_max_chaal);
            potLimit = Convert.ToInt32(createTableData.m_pot_limit);
            maxPlayers = Convert.ToInt32(createTableData.maxPlayers_);
            standupNextRound = false;
            tableChatVector = new List<GameMessageStruct>();
            m_incomingNetworkEventArray = new List<IncomingNetworkEvent>();
            m_outgoingNetworkEventArray = new List<OutgoingNetworkEvent>();
            activePlayers = new Dictionary<int, TeenPattiPlayer>();
            watchingPlayers = new List<TeenPattiPlayer>();
            m_currentPlayerTurnInfo = new TeenPattiPlayerTurnStruct();
            m_currentPlayerTurnInfo.m_index = "-1";

            // The user's own player takes its level from the app delegate and its chips and
            // diamonds from the create data. addMe then seats it and sets myIndex.
            TeenPattiPlayer player = new TeenPattiPlayer(MainApp.m_mainApp.CurrentUser);
            player.setPlayerLevel(MainApp.m_mainApp.getAppDelegate().getMyLevel());
            player.setTotalChips(Convert.ToInt64(createTableData.playerMoney_));
            player.setTotalDiamonds(Convert.ToInt64(createTableData.playerDiamonds_));
            addMe(player, createTableData.index_);

            // -1 means no dealer. DISTRIBUTE_CARDS_RECEIVED later sets the card count, falling
            // back to 3.
            m_dealerIndex = -1;
            m_cardsPerPlayerCount = 0;
            m_moneyInPot = 0;
            noLimitTable = createTableData.noLimitTable_;
            // Both objects start empty. CHOOSE_VARIATION_RECEIVED and SELECTED_VARIATION_RECEIVED
            // fill them later.
            if (isVariationPrivateTable())
            {
                chooseVariationInfo = new ChooseVariationStruct();
                selectedVariation = new SelectedVariation();
            }
            // Copied field by field into a new object, so later dealer updates change only this
            // game's copy.
            m_gameDealerInfo = new GameDealerInfo();
            m_gameDealerInfo.m_dealerName = createTableData.m_gameDealerInfo.m_dealerName;
            m_gameDealerInfo.m_imageUrl = createTableData.m_gameDealerInfo.m_imageUrl;
            m_gameDealerInfo.m_buyVal = createTableData.m_gameDealerInfo.m_buyVal;
            m_gameDealerInfo.m_tips = createTableData.m_gameDealerInfo.m_tips;
            m_gameDealerInfo.m_minTip = createTableData.m_gameDealerInfo.m_minTip;
            m_gameDealerInfo.m_dealingSince = createTableData.m_gameDealerInfo.m_dealingSince;
            m_gameDealerInfo.m_autoDownload = createTableData.m_gameDealerInfo.m_autoDownload;
            // Starts empty so that hideCardsForPlayersIfAny returns early and
            // clearShowSideShowInfo has an object to act on.
            m_showSideShowInfo = new ShowSideShowInfo();
        }

        //=====================================================
        // TeenPattiGame public
        //=====================================================

        public static TeenPattiGame getInstance()
        {
            // Null before any table is built and after destroy.
            return m_Instance;
        }

        /// <summary>
        /// Compares names exactly and with case sensitivity. A name not listed falls through to
        /// GAMESTATE_TABLECREATED, and a null argument throws on the first Equals.
        /// </summary>
        public TeenPattiGameState getTableStateFromString(string stateString)
        {
            if (stateString.Equals("wait_for_players"))
            {
                return TeenPattiGameState.GAMESTATE_WAIT_FOR_PLAYERS;
            }
            else if (stateString.Equals("select_variation"))
            {
                return TeenPattiGameState.GAMESTATE_SELECT_VARIATION;
            }
            else if (stateString.Equals("is_variation_selected"))
            {
                return TeenPattiGameState.GAMESTATE_VARIATION_SELECTED;
            }
            else if (stateString.Equals("show_tournament_info"))
            {
                return TeenPattiGameState.GAMESTATE_SHOW_TOURNEY_SIXCARD_INFO;
            }
            else if (stateString.Equals("collecting_boot"))
            {
                return TeenPattiGameState.GAMESTATE_COLLECTING_BOOT;
            }
            else if (stateString.Equals("dealing_cards"))
            {
                return TeenPattiGameState.GAMESTATE_DEALING_CARDS;
            }
            else if (stateString.Equals("waiting_bet") || stateString.Equals("notify_turn") || stateString.Equals("waiting_for_sideshow"))
            {
                // The three betting names are split by whose seat holds the turn. Example: turn
                // index "4" with myIndex 4 and a player in seat 4 gives GAMESTATE_TURN. If the
                // user is not seated, the result is always GAMESTATE_OTHER_PLAYER_TURN.
                TeenPattiPlayer teenPlayer = this.myPlayer();
                int playerTurnIndex = Convert.ToInt32(m_currentPlayerTurnInfo.m_index);
                if (teenPlayer == null || playerTurnIndex != myIndex)
                {
                    return TeenPattiGameState.GAMESTATE_OTHER_PLAYER_TURN;
                }
                return TeenPattiGameState.GAMESTATE_TURN;

            }
            else if (stateString.Equals("destroy"))
            {
                return TeenPattiGameState.GAMESTATE_GAME_DESTROY;
            }
            else if (stateString.Equals("reset_table"))
            {
                return TeenPattiGameState.GAMESTATE_GAME_RESET;
            }
            return TeenPattiGameState.GAMESTATE_TABLECREATED;
        }

        /// <summary>
        /// The indexer replaces any player already stored under that key. Setting myIndex makes
        /// myPlayer resolve to this object.
        /// </summary>
        public void addMe(TeenPattiPlayer me, int key)
        {
            activePlayers[key] = me;
            myIndex = key;
        }

        /// <summary>
        /// Same overwrite rule as addMe, but myIndex is left untouched.
        /// </summary>
        public void addPlayer(TeenPattiPlayer player, int key)
        {
            activePlayers[key] = player;
        }

        /// <summary>
        /// TryGetValue leaves the result null when no entry exists for myIndex.
        /// </summary>
        public TeenPattiPlayer myPlayer()
        {
            TeenPattiPlayer player;
            activePlayers.TryGetValue(myIndex, out player);
            return player;
        }

        public TeenPattiPlayer getPlayerAtIndex(int key)
        {
            TeenPattiPlayer player;
            activePlayers.TryGetValue(key, out player);
            return player;
        }

        /// <summary>
        /// Matches when the id appears anywhere inside a contact's full jid text. Seats are checked
        /// first, then watchers, and the first hit wins. A short id contained in several jids
        /// returns whichever match is enumerated first.
        /// </summary>
        public TeenPattiPlayer getPlayerForFbId(string fbId)
        {
            TeenPattiPlayer player = null;
            Dictionary<int, TeenPattiPlayer>.KeyCollection keys = activePlayers.Keys;
            foreach (int key in keys)
            {
                TeenPattiPlayer teenPlayer = activePlayers[key];
                Friend contact = (teenPlayer == null) ? null : teenPlayer.contact;
                if (contact != null && contact.FriendJid != null)
                {
                    string contactJid = contact.FriendJid.Str();
                    if (contactJid.Contains(fbId))
                    {
                        player = teenPlayer;
                        break;
                    }
                }
            }

            if (player == null)
            {
                for (int i = 0; i < watchingPlayers.Count; i++)
                {
                    TeenPattiPlayer teenPlayer = watchingPlayers[i];
                    Friend contact = (teenPlayer == null) ? null : teenPlayer.contact;
                    if (contact != null && contact.FriendJid != null)
                    {
                        string contactJid = contact.FriendJid.Str();
                        if (contactJid.Contains(fbId))
                        {
                            player = teenPlayer;
                            break;
                        }
                    }
                }
            }

            return player;
        }

        /// <summary>
        /// Searches only seated players and compares bare jids through checkPlayerWithJid, so a
        /// resource part on either side is ignored. Null or empty text returns null at once.
        /// </summary>
        public TeenPattiPlayer getPlayerForJabberIdFromActive(string inJid)
        {
            if (inJid == null || inJid.Length == 0)
            {
                return null;
            }
            TeenPattiPlayer player = null;
            Dictionary<int, TeenPattiPlayer>.KeyCollection keys = activePlayers.Keys;
            foreach (int key in keys)
            {
                TeenPattiPlayer teenPlayer = activePlayers[key];
                if (checkPlayerWithJid(teenPlayer, new Jid(inJid)))
                {
                    player = teenPlayer;
                    break;
                }
            }
            return player;
        }

        /// <summary>
        /// Same bare-jid match, but searches seats first and then the watcher list. Null seat
        /// values are skipped.
        /// </summary>
        public TeenPattiPlayer getPlayerForJabberIdFromAll(Jid inJid)
        {
            if (inJid == null || inJid.Str().Length == 0)
            {
                return null;
            }
            TeenPattiPlayer player = null;
            Dictionary<int, TeenPattiPlayer>.KeyCollection keys = activePlayers.Keys;
            foreach (int key in keys)
            {
                TeenPattiPlayer teenPlayer = activePlayers[key];
                if (teenPlayer != null)
                {
                    if (checkPlayerWithJid(teenPlayer, inJid))
                    {
                        player = teenPlayer;
                        break;
                    }
                }
            }
            if (player == null)
            {
                for (int i = 0; i < watchingPlayers.Count; i++)
                {
                    TeenPattiPlayer teenPlayer = watchingPlayers[i];
                    if (checkPlayerWithJid(teenPlayer, inJid))
                    {
                        player = teenPlayer;
                        break;
                    }
                }
            }
            return player;
        }

        /// <summary>
        /// Counts every seat entry in the dictionary, including any whose value is null.
        /// </summary>
        public int getPlayerCount()
        {
            return activePlayers.Count;
        }

        /// <summary>
        /// An empty list leaves the current hand as it is. Otherwise the hand is cleared and
        /// rebuilt, with each string parsed by the Card constructor.
        /// </summary>
        public void addCardsFromVector(List<string> cards, TeenPattiPlayer player)
        {
            if(cards.Count > 0)
                player.removeAllCardsFromHand();

            for (int i = 0; i < cards.Count; i++)
            {
                string card = cards[i];
                Card svcard = new Card(card);
                player.addCardInHand(svcard);
            }
        }

        // creates new player with given information and add this player to local table to mange animations
        public void createAndAddPlayerInGameWithInfo(SeatInfoStruct seat)
        {
            // Both searches compare bare jids, and the seat search runs first, so the second
            // search can only find a watcher. That watcher is taken out of the list and, for the
            // current user, reused with its state.
            TeenPattiPlayer player = null;
            var newJab = new Jid(seat.m_playerJid);
            if (getPlayerForJabberIdFromActive(seat.m_playerJid) == null)
            {
                if ((player = getPlayerForJabberIdFromAll(newJab)) != null)
                {
                    watchingPlayers.Remove(player);
                }
            }

            // now check if player is me. if  YES, populate my object
            if (MainApp.m_mainApp.CurrentUser.FriendJid.BareEquals(newJab))
            {
                if (player == null)
                {
                    player = new TeenPattiPlayer(MainApp.m_mainApp.CurrentUser);
                }

                // Only the seat state "playing" deals a hand. Any other state just marks the
                // player as not playing.
                if (seat.m_state.Equals("playing"))
                {
                    player.setPlaying();
                    player.removeAllCardsFromHand();
                    if (!is6PattiTournament())
                    {
                        // Cards the user has already looked at are rebuilt from the seat data.
                        // Otherwise three face-down placeholders stand in for the hand.
                        if (seat.m_cardsSeen)
                        {
                            for (int i = 0; i < seat.m_cards.Count; i++)
                            {
                                string card = seat.m_cards[i];
                                Card svcard = new Card(card);
                                player.addCardInHand(svcard);
                            }
                        }
                        else
                        {
                            player.addUnknownCardsInHandOfPlayer(3);
                        }
                    }
                    else
                    {
                        // Six-card tournaments rebuild both the six-card hand and the table cards
                        // from scratch. The rounds-won text uses Convert.ToInt64, which throws on
                        // text that is not a number.
                        player.removeAllSixCards();
                        player.removeAllTableCards();
                        if (!string.IsNullOrEmpty(seat.m_roudsWon))
                        {
                            player.setRoundsWon(Convert.ToInt64(seat.m_roudsWon));
                        }
                        for (int i = 0; i < seat.m_cards.Count; i++)
                        {
                            string card = seat.m_cards[i];
                            Card svcard = new Card(card);
                            player.addSixCards(svcard);
                        }

                        for (int i = 0; i < seat.m_tableCards.Count; i++)
                        {
                            string card = seat.m_tableCards[i];
                            Card svcard = new Card(card);
                            player.addTableCards(svcard);
                        }
                    }
                }
                else
                {
                    player.setNotPlaying();
                }
                // TryParse leaves 0 when money or diamonds are missing or not numeric, so a bad
                // balance shows as zero instead of throwing.
                Int64 money = 0;
                Int64.TryParse(seat.m_money, out money);
                player.setTotalChips(money);
                Int64 diamonds = 0;
                Int64.TryParse(seat.m_diamonds, out diamonds);
                player.setTotalDiamonds(diamonds);
                player.setGiftIndex(Convert.ToInt32(seat.m_giftIndex));
                player.setPlayerLevel(seat.m_level + string.Empty);
                player.setCardsSeen(seat.m_cardsSeen);
                player.setLastAction(seat.m_lastAction);
                addMe(player, seat.m_index);
                myIndex = seat.m_index;
            }
            else // other player
            {
                // Uses the stored contact when there is one. Otherwise a contact is built from the
                // seat's name and the node part of the jid.
                Friend _friend = MainApp.m_mainApp.FriendStore.GetFriendByJabberId(new Jid(seat.m_playerJid));
                string strJid = newJab.Node;
                if (_friend == null)
                {
                    _friend = new Friend(Gender.Unknown, seat.m_playerName, strJid, seat.m_playerJid);
                }

                // get vcard info
                byte[] __vcardImage = MainApp.m_mainApp.GetPlayerVCard(_friend.FriendJid.Node);
                if (__vcardImage == null)
                {
                    VCardManager.GetVCard(strJid, strJid, newJab.Domain, true);
                }
                else
                {
                    _friend.AvatarImage = __vcardImage;
                }

                player = new TeenPattiPlayer(_friend);
                if (seat.m_state.Equals("playing"))
                {
                    player.setPlaying();
                    // Other players' hands are always three placeholders here, even when they have
                    // seen their cards. Only their table cards come from the seat data.
                    player.addUnknownCardsInHandOfPlayer(3);
                    for (int j = 0; j < seat.m_tableCards.Count; j++)
                    {
                        string card = seat.m_tableCards[j];
                        Card svcard = new Card(card);
                        player.addTableCards(svcard);
                    }
                }
                else
                {
                    player.setNotPlaying();
                }

                // Rounds won are read only on six-card tournament tables.
                if (is6PattiTournament() && !string.IsNullOrEmpty(seat.m_roudsWon))
                {
                    player.setRoundsWon(Convert.ToInt64(seat.m_roudsWon));
                }

                Int64 money = 0;
                Int64.TryParse(seat.m_money, out money);
                player.setTotalChips(money);
                Int64 diamonds = 0;
                Int64.TryParse(seat.m_diamonds, out diamonds);
                player.setTotalDiamonds(diamonds);
                player.setGiftIndex(Convert.ToInt32(seat.m_giftIndex));
                player.setPlayerLevel(seat.m_level);
                player.setCardsSeen(seat.m_cardsSeen);
                player.setLastAction(seat.m_lastAction);
                addPlayer(player, seat.m_index);
            } // end else
        }

        /// <summary>
        /// Appends to the user's own six-card hand without clearing it, so each delivery adds to
        /// the cards already held. An empty list does nothing.
        /// </summary>
        public void setPlayerSixCard(List<string> cardlist)
        {
            if (cardlist.Count == 0)
                return;

            TeenPattiPlayer myPlayer = getPlayerAtIndex(myIndex);
            foreach (string c in cardlist)
            {
                Card card = new Card(c);
                myPlayer.addSixCards(card);
            }
        }
        /// <summary>
        /// Marks each listed player as playing in a fresh round, clearing seen-cards, dealer flag
        /// and last action. Seats and watchers are both searched. Empty ids and unknown jids are
        /// skipped.
        /// </summary>
        public void makeActivePlayersPlayingAndResetTheirState(List<string> IdList)
        {
            if (IdList.Count == 0)
            {
                return;
            }

            int c = IdList.Count;

            for (int i = 0; i < c; i++)
            {
                string id = IdList[i];
                if (id.Length == 0)
                {
                    continue;
                }
                TeenPattiPlayer player = getPlayerForJabberIdFromAll(new Jid(id));
                if (player != null)
                {
                    player.setPlaying();
                    player.setCardsSeen(false);
                    player.setDealer(false);
                    player.setLastAction(null);
                }
            }
        }

        /// <summary>
        /// Clears every listed player's dealer flag, so the dealer must be set after this call, as
        /// BOOT_INFO_RECEIVED does.
        /// </summary>
        public void bootInfoReceived(BootInfo bootInfo)
        {
            makeActivePlayersPlayingAndResetTheirState(bootInfo.playerIdsList_);
        }

        public void onPlayerSixCardReceived(SixCardInfo sixCardInfo)
        {
            setPlayerSixCard(sixCardInfo.cardlist);
        }

        /// <summary>
        /// Called at the end of each result. Every seated player and every watcher ends not
        /// playing, with cards unseen and no dealer flag.
        /// </summary>
        private void resetPlayersState()
        {
            foreach (TeenPattiPlayer player in activePlayers.Values)
            {
                if (player != null)
                {
                    player.setNotPlaying();
                    player.setCardsSeen(false);
                    player.setDealer(false);
                }
            }
            foreach (TeenPattiPlayer player in watchingPlayers)
            {
                player.setNotPlaying();
                player.setCardsSeen(false);
                player.setDealer(false);
            }
        }

        /// <summary>
        /// Returns the first seat key whose player has the dealer flag, or 0 when none does.
        /// </summary>
        public int getDealerPlayerIndex()
        {
            Dictionary<int, TeenPattiPlayer>.KeyCollection keys = activePlayers.Keys;
            foreach (int key in keys)
            {
                TeenPattiPlayer player = activePlayers[key];
                if (player.dealer)
                {
                    int dealerId = key;
                    return dealerId;
                }
            }
            return 0;
        }

        /// <summary>
        /// Flags the player in that seat as dealer only if the seat is occupied, but always stores
        /// the index. Dealer flags set earlier are left alone; the round-reset helpers clear them.
        /// </summary>
        public void setDealerPlayer(string dealerIndex)
        {
            TeenPattiPlayer player = getPlayerAtIndex(Convert.ToInt32(dealerIndex));
            if (player != null)
            {
                player.setDealer(true);
            }
            this.m_dealerIndex = Convert.ToInt32(dealerIndex);
        }

        // player will stand up
        public bool iStandUpFromTable()
        {
            // The seat key is captured before myIndex is zeroed, so the right seat is moved to the
            // watcher list.
            int playerKey = myIndex;
            myIndex = 0;
            m_myTempPlayer = null;

            return playerStandUpAtIndex(playerKey);
        }

        // player will stand up at indexPath
        public bool playerStandUpAtIndex(int key)
        {
            // A seated player becomes a watcher and the seat entry is removed. Returns false,
            // changing nothing, when the seat is empty.
            TeenPattiPlayer player = getPlayerAtIndex(key);
            if (player != null)
            {
                bool found = false;
                // If a watcher with the same bare jid already exists, it is replaced by the seated
                // object, so the watcher list keeps one entry per person with the most recent
                // state.
                for (int i = 0; i < watchingPlayers.Count; i++)
                {
                    TeenPattiPlayer _player = watchingPlayers[i];
                    if (_player.contact.FriendJid.BareEquals(player.contact.FriendJid))
                    {
                        watchingPlayers.Remove(_player);
                        watchingPlayers.Add(player);
                        found = true;
                        break;
                    }
                }
                // The crown is removed only when the player is newly added to the watchers. A
                // replaced entry keeps its IsLeader value.
                if (!found)
                {
                    player.IsLeader = false;
                    watchingPlayers.Add(player);
                }
                activePlayers.Remove(key);

                return true;
            }
            return false;
        }
        public int gettableLevel()
        {
            return tableLevel;
        }
        public bool iLeaveTheTable()
        {
            // myIndex is zeroed first, so myPlayer returns null for the rest of this handling.
            int playerKey = myIndex;
            myIndex = 0;
            return playerLeaveTableAtIndex(playerKey);
        }
        public bool playerLeaveTableAtIndex(int key)
        {
            // Only the watcher list is changed. The player's entry in activePlayers is left in
            // place.
            TeenPattiPlayer player = getPlayerAtIndex(key);
            if (player != null) 
                playerLeaveTableWithPlayer(player);
            return false;
        }

        /// <summary>
        /// Returns true for any non-null player, whether or not it was actually in the watcher
        /// list.
        /// </summary>
        public bool playerLeaveTableWithPlayer(TeenPattiPlayer player)
        {
            if (player != null)
            {
                watchingPlayers.Remove(player);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the live list, so callers see messages added later.
        /// </summary>
        public List<GameMessageStruct> getTableChatVector()
        {
            return tableChatVector;
        }

        /// <summary>
        /// Stores the message and pushes it to the UI in the same call.
        /// </summary>
        public void addMessageToTableChatVector(GameMessageStruct gms)
        {
            tableChatVector.Add(gms);
            MainApp.m_mainApp.getAppDelegate().updateTableChat(gms);
        }

        /// <summary>
        /// applyIncomingNetworkEvent uses this to let a reply through while a request is pending.
        /// It returns true only when the head event is the SUCCESS or ERROR that pairs with
        /// m_outgoingEvent. Example: with SEND_BET pending, a head BET_SUCCESS returns true, but a
        /// head BET_RECEIVED returns false and the queue waits. Only index 0 is examined, so a
        /// reply queued behind other events is not seen until they are gone.
        /// </summary>
        public bool responseReceived()
        {
            if (m_incomingNetworkEventArray.Count > 0)
            {
                IncomingNetworkEvent incomingEvent = m_incomingNetworkEventArray[0];
                if (((incomingEvent.m_event == IncomingNetworkEventForGame.SEAT_SELECTION_ERROR ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.SEAT_SELECTION_SUCCESS) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_SEAT_INDEX) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.TABLE_LEAVE_ERROR ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.TABLE_LEAVE_SUCCESS) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_LEAVE) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.SEECARDS_ERROR ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.SEECARDS_SUCCESS) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_SEE_CARDS) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.TABLE_STANDUP_ERROR ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.TABLE_STANDUP_SUCCESS) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_STANDUP) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.PLAYER_INFO_ERROR ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.PLAYER_INFO_SUCCESS) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_GET_PLAYER_INFO) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.BET_ERROR ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.BET_SUCCESS) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_BET) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.SIDESHOW_ERROR ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.SIDESHOW_SUCCESS) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_SIDESHOW) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.SIDESHOW_ERROR ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.SIDESHOW_SUCCESS) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_SIDESHOW) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.SIDESHOW_ERROR ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.SIDESHOW_SUCCESS) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_SIDESHOW) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.SIDESHOW_REPLY_ERROR ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.SIDESHOW_REPLY_SUCCESS) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_SIDESHOW_REPLY) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.SHOW_ERROR ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.SHOW_SUCCESS) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_SHOW) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.PURCHASE_GIFT_ERROR ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.PURCHASE_GIFT_SUCCESS) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_PURCHASE_GIFT) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.CHANGE_DEALER_SUCCESS ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.CHANGE_DEALER_ERROR) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_CHANGE_DEALER) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.TIP_DEALER_SUCCESS ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.TIP_DEALER_ERROR) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_TIP_DEALER) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.GAME_CHAT_ACTION_SET_SUCCESS ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.GAME_CHAT_ACTION_SET_ERROR) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_GAME_CHAT_ACTION) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.SELECT_VARIATION_SUCCESS ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.SELECT_VARIATION_ERROR) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_SELECT_VARIATION) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.REDEEME_DIAMOND_SUCCESS ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.REDEEME_DIAMOND_ERROR) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.SEND_REDEEME_DIAMOND) ||
                    ((incomingEvent.m_event == IncomingNetworkEventForGame.USE_CREDIT_SUCCESS ||
                        incomingEvent.m_event == IncomingNetworkEventForGame.USE_CREDIT_ERROR) &&
                        m_outgoingEvent == OutgoingNetworkEventForGame.CREDIT_USE))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Appends at the back and tries to drain the queue at once. The event may stay queued if a
        /// request is still pending.
        /// </summary>
        public void addOnIncomingNetworkEvent(IncomingNetworkEvent obj)
        {
            m_incomingNetworkEventArray.Add(obj);
            applyIncomingNetworkEvent();
        }

        /// <summary>
        /// Puts the event at the front, so it is handled before anything already waiting and can
        /// itself be the reply that unblocks the queue.
        /// </summary>
        public void insertOnIncomingNetworkEvent(IncomingNetworkEvent obj)
        {
            m_incomingNetworkEventArray.Insert(0, obj);
            applyIncomingNetworkEvent();
        }

        /// <summary>
        /// Wraps the event and its data and passes them to the delegate's normal UI update path.
        /// </summary>
        public void addTeenPattiAnimationEvent(TeenPattiAnimationEvent eventType, object data)
        {
            var teenPattiAnimation = new TeenPattiAnimations();
            teenPattiAnimation.m_event = eventType;
            teenPattiAnimation.item = data;
            MainApp.m_mainApp.getAppDelegate().updateUIOnNetworkEvent(teenPattiAnimation);
        }

        /// <summary>
        /// Same wrapping, but uses the delegate's fastUpdateUIOnNetworkEvent path.
        /// PLAYER_INFO_SUCCESS uses it.
        /// </summary>
        public void insertTeenPattiAnimationEvent(TeenPattiAnimationEvent eventType, object data)
        {
            var teenPattiAnimation = new TeenPattiAnimations();
            teenPattiAnimation.m_event = eventType;
            teenPattiAnimation.item = data;
            MainApp.m_mainApp.getAppDelegate().fastUpdateUIOnNetworkEvent(teenPattiAnimation);
        }

        /// <summary>
        /// Runs over every seat, playing or not. The card animations queued afterwards fire only
        /// for seats that are playing.
        /// </summary>
        public void addUnknownCardsToPlayerHands()
        {
            Dictionary<int, TeenPattiPlayer>.KeyCollection keys = activePlayers.Keys;
            foreach (int key in keys)
            {
                TeenPattiPlayer player = activePlayers[key];
                // add 3 unknown card to player's hand for animate dealing
                player.addUnknownCardsInHandOfPlayer(3);
            }
        }

        /// <summary>
        /// Empty seats and players not in the round are skipped, so callers can loop over every
        /// seat number.
        /// </summary>
        public void addAnimateCardEventToPlayerAtIndex(int index)
        {
            TeenPattiPlayer player = getPlayerAtIndex(index);
            if (player != null && player.isPlaying())
            {
                string jid = player.contact.FriendJid.Str();
                addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_CARD_TO_PLAYER, jid);
            }
        }

        /// <summary>
        /// Stores the given object itself, so later changes through clearShowSideShowInfo act on
        /// that same object.
        /// </summary>
        public void setShowSideShowInfo(ShowSideShowInfo info)
        {
            m_showSideShowInfo = info;
        }

        public void clearShowSideShowInfo()
        {
            m_showSideShowInfo.Clear();
        }

        /// <summary>
        /// After a show or side-show, turns the two involved hands back to face-down Card(-1)
        /// placeholders, m_cardsPerPlayerCount of them. Example: 3 cards per player gives three
        /// placeholders. The current user's hand and players not in the round are left alone. It
        /// returns at once if either jid is missing.
        /// </summary>
        public void hideCardsForPlayersIfAny()
        {
            string fromPlayer = m_showSideShowInfo.fromPlayer;
            string toPlayer = m_showSideShowInfo.toPlayer;
            if (fromPlayer == null || fromPlayer.Length == 0 || toPlayer == null || toPlayer.Length == 0)
            {
                return;
            }
            // Pass 0 handles toPlayer and pass 1 handles fromPlayer.
            for (int i = 0; i < 2; i++)
            {
                TeenPattiPlayer player = getPlayerForJabberIdFromAll(i == 0 ? new Jid(toPlayer) : new Jid(fromPlayer));
                if (player == null)
                {
                    continue;
                }
                if (isItMe(player.contact))
                {
                    continue;
                }
                if (player != null && player.isPlaying())
                {
                    player.removeAllCardsFromHand();
                    for (int j = 0; j < m_cardsPerPlayerCount; j++)
                    {
                        player.addCardInHand(new Card(-1));
                    }
                }
            }
        }

        //=====================================================
        // TeenPattiGame protected
        //=====================================================

        public virtual bool applyIncomingNetworkEvent()
        {
            // Handles events while any remain and either no request is pending or the head is the
            // awaited reply. Each pass runs the switch on index 0 and then removes it. An event
            // type with no case is still removed. After the loop it tries to send the next queued
            // request, because a reply handled here may have freed m_outgoingEvent.
            bool retVal = false;
            while (m_incomingNetworkEventArray.Count > 0 && ((m_outgoingEvent == OutgoingNetworkEventForGame.SEND_NONE) || responseReceived()))
            {
                // Read rather than removed, so a handler that throws leaves the event at the head.
                IncomingNetworkEvent incomingEvent = m_incomingNetworkEventArray[0];

                switch (incomingEvent.m_event)
                {
                    // The user's seat request was accepted. If the granted seat is still empty, a
                    // copy of the prepared temp player is seated there and becomes the user's
                    // seat. An occupied seat is left as it is.
                    case IncomingNetworkEventForGame.SEAT_SELECTION_SUCCESS:
                        {
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            string seat_index = (string)incomingEvent.item;
                            if (MainApp.m_mainApp.CurrentUser != null && seat_index != null)
                            {
                                int index = Convert.ToInt32(seat_index);
                                TeenPattiPlayer __tempPlayer = getPlayerAtIndex(index);
                                if (__tempPlayer == null)
                                {
                                    if (m_myTempPlayer != null)
                                    {
                                        __tempPlayer = m_myTempPlayer.copy();
                                    }
                                    addMe(__tempPlayer, index);
                                }
                            }
                            break;
                        }

                    // Drops the prepared player and asks the delegate to resync the table with an
                    // error message.
                    case IncomingNetworkEventForGame.SEAT_SELECTION_ERROR:
                        {
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            m_myTempPlayer = null;
                            MainApp.m_mainApp.getAppDelegate().syncTeenPattiTable("An error has occured while selecting seat");
                            break;
                        }

                    // Finds the player by id substring, so a partial id is enough. Unknown ids are
                    // ignored and no UI event is sent.
                    case IncomingNetworkEventForGame.PLAYER_AVATAR_UPDATED:
                        {
                            var data = (PlayerAvatarData)incomingEvent.item;
                            TeenPattiPlayer player = getPlayerForFbId(data.id);
                            if (player != null)
                            {
                                player.contact.AvatarImage = data.image;
                                addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_PLAYER_AVATAR_UPDATED, data);
                            }
                            break;
                        }

                    // "join" seats a new player, "watch" moves a seat to the watcher list, and
                    // "pack" clears a hand and marks the player out of the round. "getchips"
                    // changes nothing locally. In every case the UI gets the seat update.
                    case IncomingNetworkEventForGame.TABLE_SEAT_UPDATE_RECEIVED:
                        {
                            SeatInfoStruct seat = (SeatInfoStruct)incomingEvent.item;
                            if (seat.m_event.Equals("join"))
                            {  // a new player joined table
                                createAndAddPlayerInGameWithInfo(seat);
                                string joinString = string.Format("{0} has joined the table", seat.m_playerName);
                                showActionBarNotification(joinString, null);
                            }
                            else if (seat.m_event.Equals("watch"))
                            {  // player stand up from table
                                TeenPattiPlayer player = getPlayerAtIndex(seat.m_index);
                                // The current user's own fields are reset before the seat is
                                // removed. After playerStandUpAtIndex the seat can no longer be
                                // looked up.
                                if (player != null && isItMe(player.contact))
                                {
                                    myIndex = 0;
                                    standupNextRound = false;
                                    m_myTempPlayer = null;
                                }
                                playerStandUpAtIndex(seat.m_index);
                            }
                            else if (seat.m_event.Equals("pack"))
                            {
                                // Folding empties the hand and removes the player from the round,
                                // but the seat stays occupied.
                                TeenPattiPlayer player = getPlayerAtIndex(seat.m_index);
                                if (player != null)
                                {
                                    player.removeAllCardsFromHand();
                                    player.setNotPlaying();
                                }
                            }
                            else if (seat.m_event.Equals("getchips"))
                            {
                            }

                            // here check whether this player is which is currently playing
                            // in this case we need to do reset its player turn info
                            int currentPlayerSeatIndex = Convert.ToInt32(m_currentPlayerTurnInfo.m_index);
                            // Example: turn index "3" and an update for seat 3 sets the turn to
                            // "-1", so no departed or folded seat keeps the turn.
                            if (currentPlayerSeatIndex == seat.m_index)
                            {
                                m_currentPlayerTurnInfo.m_index = "-1";
                            }
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_TABLE_UPDATE_RECEIVED, seat);
                        }
                        break;

                    case IncomingNetworkEventForGame.PLAYER_TURN_RECEIVED:
                        {
                            // Every turn field is copied from the event. The state becomes
                            // GAMESTATE_TURN when the turn's jid equals the user's bare jid text,
                            // and GAMESTATE_OTHER_PLAYER_TURN otherwise. A notification is shown
                            // when the turn player is known.
                            var playerTurn = (TeenPattiPlayerTurnStruct)incomingEvent.item;
                            if (playerTurn != null)
                            {
                                m_currentPlayerTurnInfo.m_tableId = playerTurn.m_tableId;
                                m_currentPlayerTurnInfo.m_player = playerTurn.m_player;
                                m_currentPlayerTurnInfo.m_index = playerTurn.m_index;
                                m_currentPlayerTurnInfo.m_incChaal = playerTurn.m_incChaal;
                                m_currentPlayerTurnInfo.m_maxChaal = playerTurn.m_maxChaal;
                                m_currentPlayerTurnInfo.m_minChaal = playerTurn.m_minChaal;
                                m_currentPlayerTurnInfo.m_dealerMoney = playerTurn.m_dealerMoney;
                                m_currentPlayerTurnInfo.m_timeoutStartTime = playerTurn.m_timeoutStartTime;
                                m_currentPlayerTurnInfo.m_timeoutEndTime = playerTurn.m_timeoutEndTime;
                                m_currentPlayerTurnInfo.m_showSideShowState = playerTurn.m_showSideShowState;
                                m_currentPlayerTurnInfo.m_chipsState = playerTurn.m_chipsState;
                                m_currentPlayerTurnInfo.m_chipsInfo = playerTurn.m_chipsInfo;
                                m_currentPlayerTurnInfo.userDiamonds = playerTurn.userDiamonds;

                                m_currentPlayerTurnInfo.m_previousPlayer = playerTurn.m_previousPlayer;

                                m_currentPlayerTurnInfo.diamonds = playerTurn.diamonds;
                                m_currentPlayerTurnInfo.value = playerTurn.value;
                                m_currentPlayerTurnInfo.max_value = playerTurn.max_value;
                                m_currentPlayerTurnInfo.step_value = playerTurn.step_value;

                                TeenPattiPlayer player = getPlayerForJabberIdFromAll(new Jid(m_currentPlayerTurnInfo.m_player));
                                // An exact text comparison, so the server's m_player must be in
                                // bare jid form to count as the user's turn.
                                bool myTurn = playerTurn.m_player.Equals(MainApp.m_mainApp.CurrentUser.FriendJid.BareJid.Str());
                                if (myTurn)
                                {
                                    m_gameState = TeenPattiGameState.GAMESTATE_TURN;
                                    if (player != null)
                                    {
                                        string notificationStr = "Its your turn";
                                        showActionBarNotification(notificationStr, player.contact.AvatarImage);
                                    }
                                }
                                else
                                {
                                    m_gameState = TeenPattiGameState.GAMESTATE_OTHER_PLAYER_TURN;
                                    if (player != null)
                                    {
                                        string notificationStr = string.Format("Its {0}'s turn", player.contact.FriendName);
                                        showActionBarNotification(notificationStr, player.contact.AvatarImage);
                                    }
                                }
                            }
                            // The order matters: the revealed hands are hidden first, because
                            // hideCardsForPlayersIfAny reads the from/to players that the clear
                            // call erases.
                            if (!this.is6PattiTournament())
                            {
                                hideCardsForPlayersIfAny();
                                clearShowSideShowInfo();
                            }
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_PLAYER_TURN_RECEIVED, playerTurn);
                        }
                        break;

                    case IncomingNetworkEventForGame.PLAYER_TURN_UPDATE_RECEIVED:
                        {
                            // Applied only when the same seat still holds the turn and it belongs
                            // to the user. Otherwise the update is dropped with no UI event.
                            var playerTurn = (TeenPattiPlayerTurnStruct)incomingEvent.item;
                            if (playerTurn != null)
                            {
                                int currentPlayerTurn = Convert.ToInt32(m_currentPlayerTurnInfo.m_index);
                                int updatedPlayerTurn = Convert.ToInt32(playerTurn.m_index);

                                if (updatedPlayerTurn == currentPlayerTurn && isItMe(playerTurn.m_player))
                                {
                                    m_currentPlayerTurnInfo.m_showSideShowState = playerTurn.m_showSideShowState;
                                    m_currentPlayerTurnInfo.m_previousPlayer = playerTurn.m_previousPlayer;
                                    addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_PLAYER_TURN_UPDATE_RECEIVED, playerTurn);
                                }
                            }
                            break;
                        }

                    case IncomingNetworkEventForGame.TABLE_LEAVE_RECEIVED:
                        {
                            // The departing player is removed from the watcher list only. The UI
                            // is told whether or not the jid matched anyone.
                            string jabberId = (string)incomingEvent.item;
                            Jid jid = new Jid(jabberId);
                            TeenPattiPlayer player = getPlayerForJabberIdFromAll(jid);
                            if (jabberId != null)
                            {
                                playerLeaveTableWithPlayer(player);
                            }
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_TABLE_LEAVE_RECEIVED, jabberId);
                        }
                        break;

                    case IncomingNetworkEventForGame.TABLE_LEAVE_SUCCESS:
                        {
                            // iLeaveTheTable runs before the turn check below and has already set
                            // myIndex to 0, so that check compares the turn index with 0.
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            iLeaveTheTable();
                            // here check whether i am which is currently playing
                            // in this case we need to do reset player turn info
                            int currentPlayerSeatIndex = Convert.ToInt32(m_currentPlayerTurnInfo.m_index);
                            if (currentPlayerSeatIndex == myIndex)
                            {
                                m_currentPlayerTurnInfo.m_index = "-1";
                            }
                            standupNextRound = false;
                        }
                        break;

                    case IncomingNetworkEventForGame.TABLE_LEAVE_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        break;

                    case IncomingNetworkEventForGame.TABLE_STANDUP_SUCCESS:
                        {
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            // The item is the server's answer. True means the user stands up now.
                            // False means the stand-up is deferred, which sets standupNextRound.
                            bool standUpResult = (bool)incomingEvent.item;
                            if (standUpResult)
                            {
                                // here check whether i am which is currently playing
                                // in this case we need to do reset player turn info
                                int currentPlayerSeatIndex = Convert.ToInt32(m_currentPlayerTurnInfo.m_index);
                                // This check runs before iStandUpFromTable, so myIndex still holds
                                // the user's seat when it is compared with the turn.
                                if (currentPlayerSeatIndex == myIndex)
                                {
                                    m_currentPlayerTurnInfo.m_index = "-1";
                                }
                                bool success = iStandUpFromTable();
                                if (success)
                                {
                                    standupNextRound = false;
                                }
                            }
                            else
                            {
                                standupNextRound = true;
                            }

                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_TABLE_STANDUP, standUpResult);
                        }
                        break;

                    case IncomingNetworkEventForGame.TABLE_STANDUP_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        break;

                    case IncomingNetworkEventForGame.PLAYER_CARD_RECEIVED:
                        {
                            // The six cards are appended to the user's hand before the UI is told
                            // to animate them.
                            var sixCardInfo = (SixCardInfo)incomingEvent.item;
                            onPlayerSixCardReceived(sixCardInfo);
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_SIXCARD, sixCardInfo);
                        }
                        break;

                    case IncomingNetworkEventForGame.BOOT_INFO_RECEIVED:
                        {
                            // Order matters: the reset clears all dealer flags, then
                            // setDealerPlayer flags the new dealer, then the UI events run. After
                            // that, every playing seat pays the boot.
                            BootInfo bootInfo = (BootInfo)incomingEvent.item;
                            bootInfoReceived(bootInfo);
                            setDealerPlayer(bootInfo.dealerIndex_);
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_STARTING_NEW_ROUND, bootInfo);
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_DEALER, null);
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_BOOT_INFO_RECEIVED, bootInfo);

                            // This local value comes from the event and shadows the bootValue
                            // property inside this case.
                            Int64 bootValue = Convert.ToInt64(bootInfo.bootValue_);
                            Int64 potValue = 0;
                            Dictionary<int, TeenPattiPlayer>.KeyCollection keys = activePlayers.Keys;
                            foreach (int key in keys)
                            {
                                TeenPattiPlayer player = activePlayers[key];

                                // no need to do negative check
                                // if this subtraction is changed then ALSO update accordingly for server's validations
                                if (player.isPlaying())
                                {
                                    // Example: boot 100 and 3 playing seats. Each of those players
                                    // loses 100 and the local sum reaches 300, which goes into the
                                    // pot below.
                                    Int64 playerChipsAfterBoot = player.totalChips;
                                    playerChipsAfterBoot -= bootValue;
                                    player.setTotalChips(playerChipsAfterBoot);
                                    potValue += bootValue;
                                }
                            }
                            addChipsToPot(potValue);


                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_INITIAL_BET, bootInfo);
                        }
                        break;

                    case IncomingNetworkEventForGame.DISTRIBUTE_CARDS_RECEIVED:
                        {
                            // The players named in the event become the round's players before the
                            // deal animation is queued.
                            m_gameState = TeenPattiGameState.GAMESTATE_DEALING_CARDS;

                            var distributeCards = (DistributeCards)incomingEvent.item;
                            makeActivePlayersPlayingAndResetTheirState(distributeCards.playerID);
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_HAND_CARDS, distributeCards);

                            // A count of zero or less falls back to 3, the same rule the
                            // public-table constructor uses.
                            int cardsCount = Convert.ToInt32(distributeCards.cardsCount);
                            m_cardsPerPlayerCount = cardsCount;
                            if (m_cardsPerPlayerCount <= 0)
                                m_cardsPerPlayerCount = 3;

                            // this code allow dealing card in such manner
                            // first receiver will be who seats 1 clockwise next to dealer
                            // and last receiver will be dealer
                            // thus it goes clockwise until each player have equal number of cards
                            // if we want to animate cards in anticlockwise order, change first "for" loop
                            // from (int i = 0; i&lt;m_cardsPerPlayerCount; i++) to (int i = m_cardsPerPlayerCount-1; i&gt;=0; i--)
                            // other part remain same
                            // this animation is for all connected players
                            addUnknownCardsToPlayerHands();
                            // Example: dealer 2, maxPlayers 5 and 3 cards gives the order
                            // 3,4,5,1,2 repeated three times, one event per card. Empty or idle
                            // seats are skipped. A six-card tournament table deals over at most
                            // seats 1..5.
                            int dealerIndex = this.getDealerIndex(); // dealerIndex is assumed with 1-based enqueue
                            for (int i = 0; i < m_cardsPerPlayerCount; i++)
                            {
                                for (int index = dealerIndex + 1; index <= maxPlayers; index++)
                                {
                                    addAnimateCardEventToPlayerAtIndex(index);
                                }
                                for (int index = 1; index <= dealerIndex; index++)
                                {
                                    addAnimateCardEventToPlayerAtIndex(index);
                                }
                            }
                        }
                        break;

                    case IncomingNetworkEventForGame.BET_RECEIVED:
                        {
                            // Another player's bet. It debits that player, records the bet and
                            // last action, and replaces their table cards if the event carries
                            // any. The pot is credited whether or not the player is found.
                            var BetInfo = (TeenPattiBetInfoStruct)incomingEvent.item;
                            Jid jid = new Jid(BetInfo.m_playerJid);

                            // update player's chips and date locally
                            TeenPattiPlayer player = getPlayerForJabberIdFromAll(jid);

                            if (player != null)
                            {
                                Int64 playerChips = player.totalChips;
                                Int64 chipsBet = Convert.ToInt64(BetInfo.m_playedBet);
                                playerChips -= chipsBet;
                                player.setLastBet((int)chipsBet);
                                player.setTotalChips(playerChips);
                                player.setLastAction(BetInfo.m_lastAction);
                                if (BetInfo.cardData.Count > 0)
                                {
                                    player.removeAllTableCards();
                                    foreach (int s in BetInfo.cardData)
                                    {
                                        player.addTableCards(new Card(s));
                                    }
                                }
                            }

                            // carry on UI animations
                            Int64 chipsBetForAnimation = Convert.ToInt64(BetInfo.m_playedBet);
                            // The pot gets the bet plus any positive dealer money, while the
                            // player is debited only the bet. Example: bet 200 and dealer money 20
                            // add 220 to the pot and take 200 from the player.
                            if (BetInfo.m_dealerMoney > 0)
                            {
                                chipsBetForAnimation += BetInfo.m_dealerMoney;
                            }

                            addChipsToPot(chipsBetForAnimation);
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_PLAYER_BET, BetInfo);
                        }
                        break;

                    case IncomingNetworkEventForGame.USE_CREDIT_SUCCESS:
                        {
                            // Runs only when the user is seated. The used credit is kept as text
                            // and summed numerically. Example: "500" plus an amount of "200" gives
                            // "700". Text that is not a number throws.
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            TeenPattiPlayer player = getPlayerAtIndex(myIndex);
                            if (player != null)
                            {
                                var creditUseSuccess = (MiniCasinoUseCreditLimitStruct)incomingEvent.item;
                                CreditUsed = (Convert.ToInt32(CreditUsed) + Convert.ToInt32(creditUseSuccess.m_amount)).ToString();
                                addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_PLAYER_USE_CREDIT, creditUseSuccess);
                            }
                        }
                        break;

                    case IncomingNetworkEventForGame.BET_SUCCESS:
                        {
                            // The user's own bet was accepted. The bet is taken from the user's
                            // chips and added to the pot here, and the UI is not sent an event
                            // from this case.
                            UnityEngine.Debug.LogError("Inside Bet Success : method Hit >>>>>>> ");

                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            TeenPattiPlayer player = getPlayerAtIndex(myIndex);
                            if (player != null)
                            {
                                var betInfo = (BetInfo)incomingEvent.item;
                                bool isRaised = betInfo.isRaised;

                                Int64 playerMoney = player.totalChips;
                                // won't need to animate this, this animation should be done on network side
                                Int64 chipsBet = Convert.ToInt64(betInfo.bet);
                                player.setLastBet((int)chipsBet);
                                playerMoney -= chipsBet;
                                player.setTotalChips(playerMoney);

                                addChipsToPot(chipsBet);
                                // The action label depends on two flags: seen cards with a raise
                                // gives "betchaal_raise", seen cards without one gives "betchaal",
                                // unseen cards with a raise gives "betblind_raise", and unseen
                                // cards without one gives "betblind".
                                if (player.getSeenCards())
                                {
                                    if (isRaised)
                                    {
                                        player.setLastAction("betchaal_raise");
                                    }
                                    else
                                    {
                                        player.setLastAction("betchaal");
                                    }
                                }
                                else
                                {
                                    if (isRaised)
                                    {
                                        player.setLastAction("betblind_raise");
                                    }
                                    else
                                    {
                                        player.setLastAction("betblind");
                                    }
                                }
                                // On six-card tables the played cards move from the hand to the
                                // table. A six-card is removed when its base value, as text,
                                // equals one of the played card strings.
                                if (betInfo.cardlist.Count > 0)
                                {
                                    player.removeAllTableCards();
                                    foreach (string cardNumber in betInfo.cardlist)
                                    {
                                        player.addTableCards(new Card(cardNumber));
                                    }
                                    // A separate list is iterated so that removeSomeSixCards can
                                    // change sixCards without disturbing the loop over it.
                                    List<Card> cards = new List<Card>();
                                    foreach (Card card in player.sixCards)
                                    {
                                        cards.Add(card);
                                    }

                                    foreach (Card card in cards)
                                    {
                                        foreach (string c in betInfo.cardlist)
                                        {
                                            if (card.getBaseValue().ToString().Equals(c))
                                            {
                                                player.removeSomeSixCards(card);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // client side changes
                    case IncomingNetworkEventForGame.PLAYER_FORCE_BET_RECEIVED:
                        {
                            // Moves the server-chosen cards from the user's six-card hand to the
                            // table, matching them the same way as BET_SUCCESS. No chips change
                            // here. The UI event is sent even when the user is not seated.
                            TeenPattiPlayer player = getPlayerAtIndex(myIndex);
                            var betInfo = (BetInfo)incomingEvent.item;
                            if (player != null)
                            {
                                if (betInfo.selectedCardlist.Count > 0)
                                {
                                    player.removeAllTableCards();
                                    foreach (string cardNumber in betInfo.selectedCardlist)
                                    {
                                        player.addTableCards(new Card(cardNumber));
                                    }
                                    List<Card> cards = new List<Card>();
                                    foreach (Card card in player.sixCards)
                                    {
                                        cards.Add(card);
                                    }

                                    foreach (Card card in cards)
                                    {
                                        foreach (string c in betInfo.selectedCardlist)
                                        {
                                            if (card.getBaseValue().ToString().Equals(c))
                                            {
                                                player.removeSomeSixCards(card);
                                            }
                                        }
                                    }
                                }
                            }
                            this.addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_PLAYER_FORCE_BET, betInfo);
                        }
                        break;

                    // Frees the request slot and asks the delegate to resync the table.
                    case IncomingNetworkEventForGame.BET_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        MainApp.m_mainApp.getAppDelegate().syncTeenPattiTable("An error has occured while bet.");
                        break;

                    // The item's text is both logged and shown to the user as the error message.
                    case IncomingNetworkEventForGame.USE_CREDIT_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        UnityEngine.Debug.LogError("error msg========" + incomingEvent.item.ToString());
                        MainApp.m_mainApp.getAppDelegate().showErrorMsg(incomingEvent.item.ToString());
                        break;

                    case IncomingNetworkEventForGame.REDEEME_DIAMOND_SUCCESS:
                        {
                            // Converts diamonds to chips at the rate in msg_url.diamond_to_chips.
                            // Example: 5 diamonds at a rate of 100 leaves 5 fewer diamonds and
                            // adds 500 chips. The delegate is given the new totals and the number
                            // of diamonds spent.
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            TeenPattiPlayer player = getPlayerAtIndex(myIndex);
                            if (player != null)
                            {
                                Int64 redeemedMoney = player.totalChips;
                                Int64 diamondCount = player.totalDiamonds;
                                Int64 diamonds_reduce = Convert.ToInt64(incomingEvent.item);
                                diamondCount -= diamonds_reduce;
                                player.setTotalDiamonds(diamondCount);
                                int diamondsToChip = MainApp.m_mainApp.msg_url.diamond_to_chips;

                                redeemedMoney += (diamonds_reduce * diamondsToChip);
                                player.setTotalChips(redeemedMoney);

                                MainApp.m_mainApp.getAppDelegate().updatePlayerSpriteMoney(diamondCount, redeemedMoney, diamonds_reduce);
                            }
                        }
                        break;

                    case IncomingNetworkEventForGame.REDEEME_DIAMOND_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        MainApp.m_mainApp.getAppDelegate().setRedeemDiamondDialogErrorMsz(incomingEvent.item.ToString());
                        break;

                    // No cards are stored here. CARDS_SEEN is the case that fills the user's hand.
                    case IncomingNetworkEventForGame.SEECARDS_SUCCESS:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        break;

                    case IncomingNetworkEventForGame.SEECARDS_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        MainApp.m_mainApp.getAppDelegate().syncTeenPattiTable("An error has occured while see cards.");
                        break;

                    case IncomingNetworkEventForGame.CARDS_SEEN:
                        {
                            // The player is marked as having seen their cards. If it is the user,
                            // the hand is replaced with the real cards.
                            var cardInfo = (CardInfo)incomingEvent.item;
                            Jid jid = new Jid(cardInfo.playerId);
                            TeenPattiPlayer player = getPlayerForJabberIdFromAll(jid);
                            if (player != null)
                            {
                                player.setCardsSeen(true);
                            }
                            // Equals(null) is false, so an unknown jid never counts as the user
                            // here.
                            if (myPlayer() != null && myPlayer().Equals(player))
                            {
                                player.addCardsFromVector(cardInfo.cards);
                                // The chaal limits are updated only on the user's turn and only
                                // when all three values are non-zero. Any zero keeps the previous
                                // limits.
                                if (m_gameState == TeenPattiGameState.GAMESTATE_TURN &&
                                        cardInfo.chaalInc != 0 && cardInfo.chaalMax != 0 && cardInfo.chaalMin != 0)
                                {
                                    m_currentPlayerTurnInfo.m_incChaal = cardInfo.chaalInc;
                                    m_currentPlayerTurnInfo.m_maxChaal = cardInfo.chaalMax;
                                    m_currentPlayerTurnInfo.m_minChaal = cardInfo.chaalMin;
                                    m_currentPlayerTurnInfo.m_showSideShowState = cardInfo.state;
                                }
                            }
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_PLAYER_CARDS_SEEN, cardInfo);
                        }
                        break;

                    case IncomingNetworkEventForGame.SIDESHOW_RECEIVED:
                        {
                            // The request is kept for hideCardsForPlayersIfAny. Another player's
                            // request is charged here. The user's own request is charged in
                            // SIDESHOW_SUCCESS, which is why it is skipped in this case.
                            var showSideShowInfo = (ShowSideShowInfo)incomingEvent.item;
                            // put this in local object so that it can be used later
                            setShowSideShowInfo(showSideShowInfo);

                            string fromPlayer = showSideShowInfo.fromPlayer;
                            if (!isItMe(fromPlayer))
                            {
                                // update player's chips and date locally
                                TeenPattiPlayer player = getPlayerForJabberIdFromAll(new Jid(fromPlayer));

                                if (player != null)
                                {
                                    Int64 playerChips = player.totalChips;
                                    Int64 chipsBet = Convert.ToInt64(showSideShowInfo.bet);
                                    player.setLastBet((int)chipsBet);
                                    playerChips -= chipsBet;
                                    player.setTotalChips(playerChips);

                                    addChipsToPot(Convert.ToInt64(showSideShowInfo.bet));
                                    player.setLastAction("side_showchaal");
                                }

                                // A bet record tagged ASKED_FOR_SIDESHOW is built, so the UI can
                                // show this side-show as a bet through the normal
                                // ANIMATE_PLAYER_BET path.
                                TeenPattiBetInfoStruct betInfo = new TeenPattiBetInfoStruct();
                                betInfo.m_playedBet = showSideShowInfo.bet;
                                betInfo.m_playerJid = showSideShowInfo.fromPlayer;
                                betInfo.m_lastAction = "side_showchaal";
                                betInfo.m_eventType = EVENT_TYPE.ASKED_FOR_SIDESHOW;

                                addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_PLAYER_BET, betInfo);
                            }

                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_SIDESHOW_RECEIVED, showSideShowInfo);
                        }
                        break;

                    case IncomingNetworkEventForGame.SIDESHOW_REPLY_RECEIVED:
                        {
                            // Forwarded unchanged to the UI. No local state changes.
                            var showReplyInfo = (ShowSideShowReplyInfo)incomingEvent.item;
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_SIDESHOW_REPLY_RECEIVED, showReplyInfo);
                        }
                        break;

                    case IncomingNetworkEventForGame.SIDESHOW_RESULT_RECEIVED:
                        {
                            // Forwarded unchanged to the UI. Chip changes wait for
                            // WINNER_RECEIVED.
                            var resultInfo = (TeenPattiResultStruct)incomingEvent.item;
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_SIDESHOW_RESULT_RECEIVED, resultInfo);
                        }
                        break;

                    // Frees the request slot and asks the delegate to resync the table.
                    case IncomingNetworkEventForGame.SIDESHOW_REPLY_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        MainApp.m_mainApp.getAppDelegate().syncTeenPattiTable("An error has occured while side show reply.");
                        break;

                    case IncomingNetworkEventForGame.SIDESHOW_REPLY_SUCCESS:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        break;

                    // The user's side-show was accepted. The request is stored for hiding cards
                    // later, and the sender, found among seated players only, is debited.
                    case IncomingNetworkEventForGame.SIDESHOW_SUCCESS:
                        {
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;

                            var showSideShowInfo = (ShowSideShowInfo)incomingEvent.item;
                            setShowSideShowInfo(showSideShowInfo);

                            Int64 chipsBet = Convert.ToInt64(showSideShowInfo.bet);

                            TeenPattiPlayer player = getPlayerForJabberIdFromActive(showSideShowInfo.fromPlayer);
                            if (player != null)
                            {
                                Int64 playerMoney = player.totalChips;
                                playerMoney -= chipsBet;
                                player.setTotalChips(playerMoney);
                                player.setLastBet((int)chipsBet);

                                player.setLastAction("side_showchaal");
                            }
                            // The pot is credited even when the sender is not found among the
                            // seats.
                            addChipsToPot(chipsBet);

                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_SIDESHOW_SUCCESS, showSideShowInfo);
                        }
                        break;

                    case IncomingNetworkEventForGame.SIDESHOW_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        MainApp.m_mainApp.getAppDelegate().syncTeenPattiTable("An error has occured while side show.");
                        break;

                    case IncomingNetworkEventForGame.SHOW_RECEIVED:
                        {
                            // Mirrors SIDESHOW_RECEIVED for a show. Another player is debited
                            // under the "showblind" action, and an ASKED_FOR_SHOW bet record is
                            // sent to the UI. Unlike the side-show case, this request is not
                            // stored for hiding cards.
                            var showSideShowInfo = (ShowSideShowInfo)incomingEvent.item;

                            string fromPlayer = showSideShowInfo.fromPlayer;
                            if (!isItMe(fromPlayer))
                            {
                                // update player's chips and date locally
                                TeenPattiPlayer player = getPlayerForJabberIdFromAll(new Jid(fromPlayer));

                                if (player != null)
                                {
                                    Int64 playerChips = player.totalChips;
                                    playerChips -= Convert.ToInt32(showSideShowInfo.bet);
                                    player.setTotalChips(playerChips);
                                    player.setLastBet(Convert.ToInt32(showSideShowInfo.bet));

                                    player.setLastAction("showblind");
                                }
                                // Outside the player check, so the pot grows even when the sender
                                // is unknown.
                                addChipsToPot(Convert.ToInt64(showSideShowInfo.bet));

                                TeenPattiBetInfoStruct betInfo = new TeenPattiBetInfoStruct();
                                betInfo.m_playedBet = showSideShowInfo.bet;
                                betInfo.m_playerJid = showSideShowInfo.fromPlayer;
                                betInfo.m_eventType = EVENT_TYPE.ASKED_FOR_SHOW;

                                betInfo.m_lastAction = "showblind";

                                addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_PLAYER_BET, betInfo);
                            }

                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_SHOW_RECEIVED, showSideShowInfo);
                        }
                        break;

                    case IncomingNetworkEventForGame.SHOW_SUCCESS:
                        {
                            // The user's own show. Chips and pot change only when the user is
                            // seated.
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;

                            TeenPattiPlayer player = getPlayerAtIndex(myIndex);
                            if (player != null)
                            {
                                var showSideShowInfo = (ShowSideShowInfo)incomingEvent.item;
                                Int64 playerMoney = player.totalChips;
                                Int64 chipsBet = Convert.ToInt64(showSideShowInfo.bet);
                                playerMoney -= chipsBet;
                                player.setTotalChips(playerMoney);
                                player.setLastBet(Convert.ToInt32(showSideShowInfo.bet));
                                addChipsToPot(chipsBet);
                            }
                        }
                        break;

                    case IncomingNetworkEventForGame.SHOW_ERROR:
                        {
                            // The delegate's resync message is the server's error text followed by
                            // the bet.
                            var showError = (ShowError)incomingEvent.item;
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            MainApp.m_mainApp.getAppDelegate().syncTeenPattiTable(showError.error + " " + showError.bet);
                            break;
                        }

                    case IncomingNetworkEventForGame.LEADER_RECEIVED:
                        {
                            // Exactly the seat holding this player object gets the crown, matched
                            // by reference, and every other seat loses it. An unknown jid leaves
                            // the player null, so every seat loses the crown.
                            var jabberId = (string)incomingEvent.item;
                            TeenPattiPlayer player = getPlayerForJabberIdFromAll(new Jid(jabberId));
                            Dictionary<int, TeenPattiPlayer>.KeyCollection keys = activePlayers.Keys;
                            foreach (int key in keys)
                            {
                                TeenPattiPlayer _player = activePlayers[key];
                                if (_player != null)
                                {
                                    if (_player == player)
                                    {
                                        _player.IsLeader = true;
                                    }
                                    else
                                    {
                                        _player.IsLeader = false;
                                    }
                                }
                            }

                            // Sent directly to the delegate, which is the same path
                            // addTeenPattiAnimationEvent uses.
                            var teenPattiAnimation = new TeenPattiAnimations();
                            teenPattiAnimation.m_event = TeenPattiAnimationEvent.ANIMATE_LEADER_RECEIVED;
                            teenPattiAnimation.item = jabberId;
                            MainApp.m_mainApp.getAppDelegate().updateUIOnNetworkEvent(teenPattiAnimation);
                            if (jabberId != null && player != null)
                            {
                                // Compares the user's full jid text, not the bare form that other
                                // turn checks use.
                                bool myLeader = jabberId.Equals(MainApp.m_mainApp.CurrentUser.FriendJid.Str());
                                string notificationStr = null;
                                if (myLeader)
                                {
                                    notificationStr = "You got a crown";
                                }
                                else
                                {
                                    notificationStr = string.Format("{0} got a crown", player.contact.FriendName);
                                }
                                showActionBarNotification(notificationStr, player.contact.AvatarImage);
                            }
                            break;
                        }

                    // The error is passed to the UI through the normal animation path.
                    case IncomingNetworkEventForGame.PLAYER_INFO_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_PLAYER_INFO_ERROR, incomingEvent.item);
                        break;

                    // The success result goes through the fast UI path instead of the normal one.
                    case IncomingNetworkEventForGame.PLAYER_INFO_SUCCESS:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        insertTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_PLAYER_INFO_SUCCESS, incomingEvent.item);
                        break;

                    case IncomingNetworkEventForGame.WINNER_RECEIVED:
                        {
                            // Credits each winner and subtracts the same amount from the pot,
                            // reveals cards and stores rounds won. It then sends one UI event per
                            // result entry and resets turn data for the next round. Example: pot
                            // 600 and a single winner taking 600 gives the winner 600 more chips
                            // and brings the pot to 0.
                            m_gameState = TeenPattiGameState.GAMESTATE_GAME_RESULT;
                            var result = (TeenPattiResultStruct)incomingEvent.item;
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_WINNER_COMES, result);
                            // here update player money
                            Int32 winnersCount = result.m_players.Count;
                            for (int j = 0; j < winnersCount; j++)
                            {
                                TeenPattiPlayerStruct player = result.m_players[j];
                                TeenPattiPlayer _player = getPlayerForJabberIdFromAll(new Jid(player.m_playerId));
                                if (_player != null)
                                {
                                    Int64 playerMoney = _player.totalChips;
                                    // An entry without a win amount changes neither chips nor pot,
                                    // but its cards and rounds won still apply.
                                    if (!string.IsNullOrEmpty(player.m_winAmount))
                                    {
                                        Int64 winnerGetAmount = Convert.ToInt64(player.m_winAmount);
                                        playerMoney += winnerGetAmount;
                                        _player.setTotalChips(playerMoney);
                                        subtractChipsFromPot(winnerGetAmount);
                                    }
                                    if (player.m_cards.Count > 0 && _player is TeenPattiPlayer)
                                    {
                                        TeenPattiPlayer teenPlayer = (TeenPattiPlayer)_player;
                                        teenPlayer.addCardsFromVector(player.m_cards);
                                        teenPlayer.setCardsSeen(true);
                                    }
                                    if (!string.IsNullOrEmpty(player.m_roundsWon))
                                    {
                                        _player.setRoundsWon(Convert.ToInt64(player.m_roundsWon));
                                    }
                                }
                            }

                            // animate winner (update player info, his chips)
                            for (int j = 0; j < winnersCount; j++)
                            {
                                TeenPattiPlayerStruct winner = result.m_players[j];
                                addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_WINNER_RECEIVED, winner);
                            }

                            // Six-card tournaments clear every seat's table cards at the end of
                            // each round.
                            if (is6PattiTournament())
                            {
                                foreach (KeyValuePair<int, TeenPattiPlayer> entry in activePlayers)
                                {
                                    TeenPattiPlayer returnedTeenPattiPlayer = entry.Value;
                                    returnedTeenPattiPlayer.removeAllTableCards();
                                }
                            }

                            // reset game data for next round
                            m_currentPlayerTurnInfo.m_player = string.Empty;
                            // These fields return to their empty values, so no seat appears to
                            // hold the turn until the next PLAYER_TURN_RECEIVED.
                            m_currentPlayerTurnInfo.m_index = "-1";
                            m_currentPlayerTurnInfo.m_incChaal = 0;
                            m_currentPlayerTurnInfo.m_maxChaal = 0;
                            m_currentPlayerTurnInfo.m_minChaal = 0;
                            m_currentPlayerTurnInfo.m_timeoutStartTime = 0;
                            m_currentPlayerTurnInfo.m_timeoutEndTime = 0;
                            m_currentPlayerTurnInfo.m_showSideShowState = ShowSideShowState.NO_BUTTON;
                            m_currentPlayerTurnInfo.m_chipsState = ChipsState.NO_CHIPS;
                            m_currentPlayerTurnInfo.m_chipsInfo = string.Empty;
                            m_currentPlayerTurnInfo.diamonds = string.Empty;
                            m_currentPlayerTurnInfo.userDiamonds = 0;

                            m_currentPlayerTurnInfo.value = 0;
                            m_currentPlayerTurnInfo.step_value = 0;
                            m_currentPlayerTurnInfo.max_value = 0;

                            m_currentPlayerTurnInfo.m_previousPlayer = string.Empty;

                            resultTimeoutTime = result.m_timeout;

                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_CLEAR_FOR_NEXT_ROUND, result);

                            // Six-card tournament tables stay in GAMESTATE_GAME_RESULT, while all
                            // other tables move to GAMESTATE_GAME_RESET.
                            if (!is6PattiTournament())
                                m_gameState = TeenPattiGameState.GAMESTATE_GAME_RESET;

                            // Applies only to the types isVariationTable accepts. Private
                            // variation tables keep their previous variation name.
                            if (isVariationTable())
                            {
                                this.selectedVariation.m_variationName = "undefined";
                            }

                            // Forcing SEND_NONE means that any request still pending no longer
                            // blocks the incoming queue.
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            // Runs last, after the UI has been handed the result, so every player
                            // ends the round marked not playing.
                            this.resetPlayersState();
                            break;
                        }

                    case IncomingNetworkEventForGame.SHOW_AD:
                        break;

                    // Frees the request slot and asks the delegate to resync the table.
                    case IncomingNetworkEventForGame.PURCHASE_GIFT_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        MainApp.m_mainApp.getAppDelegate().syncTeenPattiTable("An error has occured while show.");
                        break;

                    case IncomingNetworkEventForGame.PURCHASE_GIFT_SUCCESS:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        break;

                    case IncomingNetworkEventForGame.GIFT_RECEIVED:
                        {
                            // Handled only when the recipient is seated. The sender pays the gift
                            // cost, except on tournament tables or when the sender is the user. A
                            // cost that does not parse counts as 0.
                            var recvGiftInfo = (RecvGiftInfo)incomingEvent.item;
                            Jid jid = new Jid(recvGiftInfo.getToId());
                            TeenPattiPlayer playerOnSeat = getPlayerForJabberIdFromActive(jid.Str());
                            if (playerOnSeat != null)
                            {
                                TeenPattiPlayer player = getPlayerForJabberIdFromAll(new Jid(recvGiftInfo.getFromId()));
                                if (player != null && !is6PattiTournament() && !isTournamentTable() && !isItMe(player.contact))
                                {
                                    Int64 cost = 0;
                                    Int64.TryParse(recvGiftInfo.getBuyAmount(), out cost);
                                    player.totalChips -= cost;
                                }
                                // The gift index shown belongs to the recipient, and it is set
                                // whether or not anyone was charged.
                                playerOnSeat.setGiftIndex(recvGiftInfo.getGiftIndex());

                                var teenPattiAnimation = new TeenPattiAnimations();
                                teenPattiAnimation.m_event = TeenPattiAnimationEvent.ANIMATE_GIFT_RECEIVED;
                                teenPattiAnimation.item = recvGiftInfo;
                                MainApp.m_mainApp.getAppDelegate().updateUIOnNetworkEvent(teenPattiAnimation);
                            }
                            break;
                        }

                    case IncomingNetworkEventForGame.CHANGE_DEALER_SUCCESS:
                        {
                            // The user's dealer change was accepted. The cost is taken from the
                            // user's chips except on tournament tables. CHANGE_DEALER_RECEIVED
                            // skips charging the user for this reason.
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            var gameDealerInfo = (GameDealerInfo)incomingEvent.item;
                            TeenPattiPlayer player = getPlayerAtIndex(myIndex);
                            Int64 changeDealerCost = Convert.ToInt64(gameDealerInfo.m_dealerCost);
                            if (player != null && !isTournamentTable() && !is6PattiTournament())
                            {
                                var playerTotalChips = player.totalChips;
                                playerTotalChips -= changeDealerCost;
                                player.setTotalChips(playerTotalChips);
                            }
                        }
                        break;

                    case IncomingNetworkEventForGame.CHANGE_DEALER_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        MainApp.m_mainApp.getAppDelegate().syncTeenPattiTable("An error has occured while change dealer.");
                        break;

                    case IncomingNetworkEventForGame.CHANGE_DEALER_RECEIVED:
                        {
                            // The dealer fields are merged into the stored info. Only a new image
                            // URL counts as a real dealer change, which charges the requester
                            // (never the user), posts a table-chat line and shows a notification.
                            var gameDealerInfo = (GameDealerInfo)incomingEvent.item;
                            m_gameDealerInfo.m_dealerName = gameDealerInfo.m_dealerName;
                            m_gameDealerInfo.m_buyVal = gameDealerInfo.m_buyVal;
                            m_gameDealerInfo.m_tips = gameDealerInfo.m_tips;
                            m_gameDealerInfo.m_minTip = gameDealerInfo.m_minTip;
                            m_gameDealerInfo.m_dealingSince = gameDealerInfo.m_dealingSince;
                            m_gameDealerInfo.m_autoDownload = gameDealerInfo.m_autoDownload;

                            m_gameDealerInfo.m_playerid = gameDealerInfo.m_playerid;
                            m_gameDealerInfo.m_playerName = gameDealerInfo.m_playerName;
                            // With an unchanged image, only the update animation runs. No one is
                            // charged and no chat message is posted.
                            if (m_gameDealerInfo.m_imageUrl.Equals(gameDealerInfo.m_imageUrl))
                            {
                                addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_UPDATE_DEALER, m_gameDealerInfo);
                            }
                            else
                            {
                                TeenPattiPlayer player = getPlayerForJabberIdFromAll(new Jid(gameDealerInfo.m_playerid));
                                if (player != null && !isTournamentTable() && !is6PattiTournament() && !isItMe(player.contact))
                                {
                                    Int64 cost = 0;
                                    Int64.TryParse(gameDealerInfo.m_buyVal, out cost);
                                    player.totalChips -= cost;
                                }

                                m_gameDealerInfo.m_imageUrl = gameDealerInfo.m_imageUrl;
                                m_gameDealerInfo.m_defaultDealer = gameDealerInfo.m_defaultDealer;
                                var msgStruct = new GameMessageStruct();
                                var player_name = gameDealerInfo.m_playerName;
                                var messageStr = player_name + " has requested to change dealer.";
                                msgStruct.m_message = messageStr;
                                msgStruct.m_type = GameMessageType.TABLE_INFO_MSG;
                                addMessageToTableChatVector(msgStruct);
                                MainApp.m_mainApp.getAppDelegate().showMessageNotification(messageStr);
                                addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_CHANGE_DEALER_RECEIVED, m_gameDealerInfo);
                            }
                            break;
                        }
                    case IncomingNetworkEventForGame.GAME_CHAT_ACTION_SET_SUCCESS:
                        {
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            // Frees the request slot and sends the stored chat action to the UI.
                            var gameChatActionStruct = (GameChatActionStruct)incomingEvent.item;
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_GAME_CHAT_ACTION_SET_SUCCESS, gameChatActionStruct);
                            break;
                        }

                    case IncomingNetworkEventForGame.TABLE_PLAYER_MONEY_UPDATE_RECEIVED:
                        // Applies only when the event names the user's bare jid. The money and
                        // diamonds are added to the current balance rather than replacing it.
                        // Tournament tables skip the change but still send the UI event.
                        UnityEngine.Debug.LogError("inside TABLE_PLAYER_MONEY_UPDATE_RECEIVED=======================");
                        var moneyInGame = (UpdateMoneyAndDiamondStruct)incomingEvent.item;
                        if (myPlayer() != null)
                        {
                            if (myPlayer().contact.FriendJid.BareJid.Str().Equals(moneyInGame.playerId))
                            {
                                if (!isTournamentTable() && !is6PattiTournament())
                                {
                                    var chips = Convert.ToInt64(moneyInGame.money);
                                    var dia = Convert.ToInt64(moneyInGame.diamond);
                                    myPlayer().totalChips += chips;
                                    myPlayer().totalDiamonds += dia;
                                }
                                addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_TABLE_PLAYER_MONEY_UPDATE_RECEIVED, moneyInGame);
                            }
                        }
                        break;

                    case IncomingNetworkEventForGame.GAME_CHAT_ACTION_SET_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        break;

                    case IncomingNetworkEventForGame.TIP_DEALER_SUCCESS:
                        {
                            // The user's tip is taken from the user's chips except on tournament
                            // tables. The tip is added to the dealer's record on every table type.
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            var gameDealerInfo = (GameDealerInfo)incomingEvent.item;
                            var player = getPlayerAtIndex(myIndex);
                            var chips = Convert.ToInt32(gameDealerInfo.m_tipValue);
                            if (player != null && !isTournamentTable() && !is6PattiTournament())
                            {
                                Int64 playerTotalChips = player.totalChips;
                                playerTotalChips -= chips;
                                player.setTotalChips(playerTotalChips);
                            }
                            if (m_gameDealerInfo != null)
                            {
                                m_gameDealerInfo.AddTip(chips);
                            }
                            break;
                        }
                    case IncomingNetworkEventForGame.TIP_DEALER_ERROR:
                        m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                        MainApp.m_mainApp.getAppDelegate().syncTeenPattiTable("An error has occured while tip dealer.");
                        break;

                    case IncomingNetworkEventForGame.TIP_DEALER_RECEIVED:
                        {
                            // The tipper is looked up among seated players only. They are debited
                            // outside tournaments, and the tip is always added to the dealer
                            // record.
                            var gameDealerInfo = (GameDealerInfo)incomingEvent.item;
                            var player = getPlayerForJabberIdFromActive(gameDealerInfo.m_playerid);
                            var chips = Convert.ToInt32(gameDealerInfo.m_tipValue);
                            if (player != null && !isTournamentTable() && !is6PattiTournament())
                            {
                                Int64 playerTotalChips = player.totalChips;
                                playerTotalChips -= chips;
                                player.setTotalChips(playerTotalChips);
                            }
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_TIP_DEALER_RECEIVED, gameDealerInfo);
                            if (m_gameDealerInfo != null)
                            {
                                m_gameDealerInfo.AddTip(chips);
                            }
                            break;
                        }
                    case IncomingNetworkEventForGame.REDEEME_DIAMOND_RECEIVED:
                        {
                            // Adds the redeemed chips through IncreasePlayerChips. The diamond
                            // count is not changed here. Tournament tables and unknown players get
                            // neither the change nor the UI event.
                            var redeemDiamondStruct = (RedeemDiamondStruct)incomingEvent.item;
                            var player = this.getPlayerForJabberIdFromAll(new Jid(redeemDiamondStruct.playerId));
                            if (player != null && !isTournamentTable() && !is6PattiTournament())
                            {
                                long lastTotalChips = Convert.ToInt64(redeemDiamondStruct.chips);
                                player.IncreasePlayerChips(lastTotalChips);
                                addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_DIAMOND_RECEIVED, redeemDiamondStruct);
                            }
                            break;
                        }
                    case IncomingNetworkEventForGame.TOURNAMENT_MESSAGE_RECEIVED:
                        {
                            // Every tournament message replaces the table limits and sets the
                            // dealer. Six-card tournaments also reset round counts, mark every
                            // seat as playing and send round-start animations.
                            var tournamentInfo = (TournamentInfoStruct)incomingEvent.item;
                            this.bootValue = Convert.ToInt32(tournamentInfo.m_bootValue);
                            this.maxBlinds = Convert.ToInt32(tournamentInfo.m_max_blinds);
                            this.maxChaal = Convert.ToInt32(tournamentInfo.m_max_chaal);
                            this.potLimit = Convert.ToInt32(tournamentInfo.m_pot_limit);
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_TOURNAMENT_MESSAGE_RECEIVED, tournamentInfo);
                            this.setDealerPlayer(tournamentInfo.m_dealerIndex);
                            if (this.is6PattiTournament())
                            {
                                this.roundCount = tournamentInfo.m_round_count;
                                this.totalRoundCount = tournamentInfo.m_total_round_count;
                                foreach (var item in this.activePlayers.Values)
                                {
                                    if (item != null)
                                    {
                                        item.setPlaying();
                                    }
                                }
                                // Discarded cards and rank amounts are replaced only when the
                                // message carries some. An empty list keeps the previous values.
                                if (tournamentInfo.m_diacarded_Card.Count > 0)
                                {
                                    this.discardedCard.Clear();
                                    foreach (var item in tournamentInfo.m_diacarded_Card)
                                    {
                                        this.discardedCard.Add(item);
                                    }
                                }

                                if (!string.IsNullOrEmpty(tournamentInfo.m_total_player))
                                {
                                    this.totalPlayer = tournamentInfo.m_total_player;
                                }
                                if (!string.IsNullOrEmpty(tournamentInfo.m_diacarded_Card_Text))
                                {
                                    this.discardedCardText = tournamentInfo.m_diacarded_Card_Text;
                                }

                                if (tournamentInfo.RankAmount.Keys.Count > 0)
                                {
                                    this.RankAmount.Clear();
                                    foreach (var item in tournamentInfo.RankAmount)
                                    {
                                        this.RankAmount.Add(item.Key, item.Value);
                                    }
                                }

                                // Built from the table's stored values after the updates above, so
                                // the UI receives the merged state, not just this message's
                                // contents.
                                var bootInfo = new BootInfo();
                                bootInfo.dealerIndex_ = tournamentInfo.m_dealerIndex;
                                bootInfo.bootValue_ = tournamentInfo.m_bootValue;
                                if (RankAmount.Keys.Count > 0)
                                {
                                    foreach (var item in RankAmount)
                                    {
                                        bootInfo.RankAmount.Add(item.Key, item.Value);
                                    }
                                }

                                if (discardedCard.Count > 0)
                                {
                                    foreach (var item in discardedCard)
                                    {
                                        bootInfo.discardedCards.Add(item);
                                    }
                                }

                                if (!string.IsNullOrEmpty(totalPlayer))
                                {
                                    bootInfo.totalPlayer = totalPlayer;
                                }

                                if (!string.IsNullOrEmpty(discardedCardText))
                                {
                                    bootInfo.discardedText = discardedCardText;
                                }

                                addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_STARTING_NEW_ROUND, bootInfo);
                                addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_DEALER, null);
                            }
                            break;
                        }
                    case IncomingNetworkEventForGame.DEALER_MESSAGE_RECEIVED:
                        {
                            // Forwarded to the UI. The stored dealer info is not changed.
                            var gameDealerInfo = (GameDealerInfo)incomingEvent.item;
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_DEALER_MESSAGE_RECEIVED, gameDealerInfo);
                            break;
                        }
                    case IncomingNetworkEventForGame.CHOOSE_VARIATION_RECEIVED:
                        {
                            // The server's object replaces the stored one outright.
                            m_gameState = TeenPattiGameState.GAMESTATE_SELECT_VARIATION;
                            ChooseVariationStruct info = (ChooseVariationStruct)incomingEvent.item;
                            chooseVariationInfo = info;
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_CHOOSE_VARIATION_RECEIVED, info);
                            break;
                        }
                    case IncomingNetworkEventForGame.SELECT_VARIATION_SUCCESS:
                        {
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            break;
                        }
                    case IncomingNetworkEventForGame.SELECT_VARIATION_ERROR:
                        {
                            m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                            break;
                        }
                    case IncomingNetworkEventForGame.SELECTED_VARIATION_RECEIVED:
                        {
                            // The values are copied into the existing selectedVariation object,
                            // which exists only on variation tables.
                            m_gameState = TeenPattiGameState.GAMESTATE_VARIATION_SELECTED;
                            var info = (SelectedVariation)incomingEvent.item;
                            this.selectedVariation.m_tableId = info.m_tableId;
                            this.selectedVariation.m_variationName = info.m_variationName;
                            this.selectedVariation.m_wildCard = info.m_wildCard;
                            addTeenPattiAnimationEvent(TeenPattiAnimationEvent.ANIMATE_SELECTED_VARIATION_RECEIVED, info);
                            break;
                        }
                } // end switch

                // Removal happens only after the handler finishes. retVal then reports that at
                // least one event was handled.
                m_incomingNetworkEventArray.RemoveAt(0);
                retVal = true;
            } // end while
            // Tries to send a queued request now, because a reply handled above may have cleared
            // m_outgoingEvent.
            applyOutgoingNetworkEvent();
            return retVal;
        }

        /// <summary>
        /// Sends at most one queued request per call, and only when none is pending. The request is
        /// recorded in m_outgoingEvent before dispatch, so its reply can be matched. If one is
        /// pending and the waiting head is more than 20 000 ticks of TimeParser.getCurrentTime old,
        /// the connection is dropped. Example: created at 10 000 and checked at 31 000 gives 21
        /// 000, which triggers doDisconnect.
        /// </summary>
        public virtual bool applyOutgoingNetworkEvent()
        {
            // Takes the same lock as the enqueue methods, so a request cannot be added while the
            // head is being read or removed.
            lock (m_outgoingNetworkEventArray)
            {
                bool retVal = false;
                if (m_outgoingNetworkEventArray.Count > 0)
                {
                    OutgoingNetworkEvent outgoingEvent = m_outgoingNetworkEventArray[0];
                    if (m_outgoingEvent == OutgoingNetworkEventForGame.SEND_NONE)
                    {
                        // Set before the call so that a reply arriving during dispatch already
                        // finds the request pending.
                        m_outgoingEvent = outgoingEvent.m_event;
                        switch (outgoingEvent.m_event)
                        {
                            case OutgoingNetworkEventForGame.SEND_LEAVE:
                                MainApp.m_mainApp.leaveTable(tableId);
                                break;

                            case OutgoingNetworkEventForGame.SEND_STANDUP:
                                MainApp.m_mainApp.playerStandupFromTable(tableId, outgoingEvent.m_bool, outgoingEvent.m_int);
                                break;

                            case OutgoingNetworkEventForGame.SEND_SEAT_INDEX:
                                // The seat number is turned into text by appending string.Empty.
                                MainApp.m_mainApp.selectMySeatIndex(tableId, outgoingEvent.m_int + string.Empty);
                                break;

                            case OutgoingNetworkEventForGame.SEND_SEE_CARDS:
                                MainApp.m_mainApp.seeMyTeenPattiCards(tableId);
                                break;

                            case OutgoingNetworkEventForGame.SEND_SIDESHOW_REPLY:
                                MainApp.m_mainApp.sideShowReply(new ShowReplyData(tableId, outgoingEvent.m_string, outgoingEvent.m_string1, outgoingEvent.m_bool));
                                break;

                            case OutgoingNetworkEventForGame.SEND_SIDESHOW:
                                MainApp.m_mainApp.sideShow(outgoingEvent.m_string, outgoingEvent.m_int + string.Empty);
                                break;

                            case OutgoingNetworkEventForGame.SEND_SHOW:
                                MainApp.m_mainApp.gameShow(outgoingEvent.m_string, outgoingEvent.m_long1 + string.Empty);
                                break;

                            case OutgoingNetworkEventForGame.SEND_GET_PLAYER_INFO:
                                // The game's table id is wrapped as a Jid for the player-info
                                // request.
                                MainApp.m_mainApp.PlayerInfo(new Jid(tableId), outgoingEvent.m_string);
                                break;

                            case OutgoingNetworkEventForGame.SEND_BET:
                                MainApp.m_mainApp.PlayerBetset(tableId, outgoingEvent.m_int + string.Empty, outgoingEvent.m_bool, outgoingEvent.cards);
                                break;
                            case OutgoingNetworkEventForGame.CREDIT_USE:
                                MainApp.m_mainApp.PlayerCredituse(outgoingEvent.m_string, outgoingEvent.m_string1, outgoingEvent.m_string2, outgoingEvent.m_string3);
                                break;
                            case OutgoingNetworkEventForGame.SEND_REDEEME_DIAMOND:
                                // The diamond text must parse as an integer, or Convert.ToInt32
                                // throws while the lock is held.
                                MainApp.m_mainApp.getDiamonds(Convert.ToInt32(outgoingEvent.m_string), outgoingEvent.m_string1);
                                break;
                            case OutgoingNetworkEventForGame.SEND_CHANGE_DEALER:
                                // The first integer is sent as the dealer id text, and the second
                                // as the index.
                                var dealerId = string.Format("{0}", outgoingEvent.m_int);
                                int index = outgoingEvent.m_int1;
                                MainApp.m_mainApp.changeDealer(tableId, dealerId, index);
                                break;
                            case OutgoingNetworkEventForGame.SEND_TIP_DEALER:
                                var tipValue = string.Format("{0}", outgoingEvent.m_int);
                                MainApp.m_mainApp.tipDealer(tableId, tipValue);
                                break;
                            case OutgoingNetworkEventForGame.SEND_GAME_CHAT_ACTION:
                                MainApp.m_mainApp.setGameChatAction(outgoingEvent.m_string, outgoingEvent.m_string1, outgoingEvent.m_string2);
                                break;
                            case OutgoingNetworkEventForGame.SEND_SELECT_VARIATION:
                                MainApp.m_mainApp.SelectVariation(outgoingEvent.m_string, outgoingEvent.m_string1);
                                break;
                            // A queued SEND_NONE is simply removed from the queue below.
                            case OutgoingNetworkEventForGame.SEND_NONE:
                                break;
                        } // end switch

                        // The sent request leaves the queue, and only m_outgoingEvent remembers it
                        // until its reply is handled.
                        m_outgoingNetworkEventArray.RemoveAt(0);
                        retVal = true;
                    }
                    else if ((TimeParser.getCurrentTime() - outgoingEvent.created_at) > 20 * 1000)
                    {
                        // drop connection if no reponse in 20 secs
                        MainApp.m_mainApp.doDisconnect();
                    }
                } // end if

                // True only when a request was sent during this call.
                return retVal;
            } // end lock

        }

        //=====================================================
        // TeenPattiGame public
        //=====================================================

        public void leaveTable()
        {
            // Every request method follows this pattern: fill an OutgoingNetworkEvent, add it
            // under the queue lock, then try to send. If another request is still pending, this
            // one stays queued until the loop in applyIncomingNetworkEvent handles that reply.
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_event = OutgoingNetworkEventForGame.SEND_LEAVE;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }
            applyOutgoingNetworkEvent();
        }

        public void standUpFromTable(bool now, int set)
        {
            // The seat goes in m_int and the now flag in m_bool, which the SEND_STANDUP branch
            // passes to playerStandupFromTable.
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_event = OutgoingNetworkEventForGame.SEND_STANDUP;
            obj.m_int = set;
            obj.m_bool = now;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }

        /// <summary>
        /// The player id travels in m_string to the player-info request.
        /// </summary>
        public void signalGetPlayerInfo(string playerId)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_event = OutgoingNetworkEventForGame.SEND_GET_PLAYER_INFO;
            obj.m_string = playerId;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }

        /// <summary>
        /// The card list defaults to null and is passed with the bet as given. Raise and amount go
        /// in m_bool and m_int.
        /// </summary>
        public void setBet(string inTableId, int val, bool isRaised, List<string> cards = null)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();

            obj.m_event = OutgoingNetworkEventForGame.SEND_BET;
            obj.m_string = inTableId;
            obj.m_int = val;
            obj.m_bool = isRaised;
            obj.cards = cards;
            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }
        /// <summary>
        /// The four strings are passed in order to PlayerCredituse.
        /// </summary>
        public void creditUse(string version, string platform, string playerId, string amount)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_event = OutgoingNetworkEventForGame.CREDIT_USE;
            obj.m_string = version;
            obj.m_string1 = platform;
            obj.m_string2 = playerId;
            obj.m_string3 = amount;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }
        /// <summary>
        /// The diamond count is stored as text and parsed to an integer only when the request is
        /// sent.
        /// </summary>
        public void redeemDiamonds(string diamonds, string tableID)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_event = OutgoingNetworkEventForGame.SEND_REDEEME_DIAMOND;
            obj.m_string = diamonds;
            obj.m_string1 = tableID;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }

        /// <summary>
        /// The seat number travels in m_int. SEAT_SELECTION_SUCCESS seats the prepared temp player
        /// there.
        /// </summary>
        public void selectDesiredSeatAtIndex(int index)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();

            obj.m_event = OutgoingNetworkEventForGame.SEND_SEAT_INDEX;
            obj.m_int = index;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }

        /// <summary>
        /// A request with no payload. CARDS_SEEN carries the actual cards back.
        /// </summary>
        public void seeCards()
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_event = OutgoingNetworkEventForGame.SEND_SEE_CARDS;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }
            applyOutgoingNetworkEvent();
        }

        /// <summary>
        /// The two player ids and the yes/no answer are combined with the game's table id into a
        /// ShowReplyData at send time.
        /// </summary>
        public void sideShowReply(string fromPlayerId, string toPlayerId, bool reply)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_event = OutgoingNetworkEventForGame.SEND_SIDESHOW_REPLY;
            obj.m_string = fromPlayerId;
            obj.m_string1 = toPlayerId;
            obj.m_bool = reply;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }

        /// <summary>
        /// The table id and value travel in m_string and m_int, and the value is turned into text
        /// when sent.
        /// </summary>
        public void sideShow(string _tableId, int value)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_event = OutgoingNetworkEventForGame.SEND_SIDESHOW;
            obj.m_string = _tableId;
            obj.m_int = value;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }

        /// <summary>
        /// The value uses the 64-bit m_long1 slot and is turned into text when sent.
        /// </summary>
        public void show(string _tableId, Int64 value)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_event = OutgoingNetworkEventForGame.SEND_SHOW;
            obj.m_string = _tableId;
            obj.m_long1 = value;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }

        public void purchaseGiftAtIndex(string giftIndex, string giftCost, string playerId, bool toAll)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_event = OutgoingNetworkEventForGame.SEND_PURCHASE_GIFT;

            obj.m_bool = toAll;
            obj.m_string = playerId;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }

        public string getTableId()
        {
            return tableId;
        }
        public string getGroupId()
        {
            return GroupId;
        }

        public string getGroupName()
        {
            return GroupName;
        }
        public string getGroupType()
        {
            return GroupType;
        }
        public string getCreditMsg()
        {
            return CreditMsg;
        }
        public string getCreditused()
        {
            return CreditUsed;
        }
        public string getCreditLimit()
        {
            return CreditLimit;
        }
        
        public int getMaxPlayers()
        {
            return maxPlayers;
        }

        public int getMyIndex()
        {
            return myIndex;
        }
        /// <summary>
        /// Returns -1 when no seat holds the turn. Text that is not numeric throws.
        /// </summary>
        public int getAnimatingPlayerKey()
        {
            return Convert.ToInt32(m_currentPlayerTurnInfo.m_index);
        }

        // Methods for Tournaments=====
        public bool isTournamentTable()
        {
            // Every type test lower-cases TableType first. Example: "Tournament" matches, and a
            // null or empty type is never a tournament.
            if (!string.IsNullOrEmpty(TableType) && TableType.ToLower().Equals("tournament"))
                return true;
            return false;
        }
        /// <summary>
        /// Example: "SixCardsTournament" lower-cases to "sixcardstournament" and matches.
        /// </summary>
        public bool is6PattiTournament()
        {
            if (!string.IsNullOrEmpty(TableType) && TableType.ToLower().Equals("sixcardstournament"))
                return true;
            return false;
        }

        public bool isSpTournament()
        {
            if (!string.IsNullOrEmpty(TableType) && TableType.ToLower().Equals("special_tournament"))
                return true;
            return false;
        }
        /// <summary>
        /// Both the plain and premium variation types count. The private variation type has its own
        /// test below.
        /// </summary>
        public bool isVariationTable()
        {
            if (!string.IsNullOrEmpty(TableType) && (TableType.ToLower().Equals("variation") || TableType.ToLower().Equals("variationpremium")))
                return true;
            return false;
        }
        public bool isVariationPrivateTable()
        {
            if (!string.IsNullOrEmpty(TableType) && TableType.ToLower().Equals("variationprivate"))
                return true;
            return false;
        }

        // End of Methods for Tournaments===========

        public bool isPremiumTable()
        {
            // "VariationPremium" counts as premium here and as a variation in isVariationTable.
            if (!string.IsNullOrEmpty(TableType) && (TableType.ToLower().Equals("publicpremium") || TableType.ToLower().Equals("variationpremium")))
                return true;
            return false;
        }
        public TeenPattiGameState getGameState()
        {
            return this.m_gameState;
        }

        /// <summary>
        /// Overwrites the stored game state with the argument.
        /// </summary>
        public void getGameState(TeenPattiGameState gameState)
        {
            this.m_gameState = gameState;
        }

        public bool isStandupNextRound()
        {
            return standupNextRound;
        }

        public int getBootValue()
        {
            return bootValue;
        }

        /// <summary>
        /// No lower bound is applied, so subtracting more than the pot holds leaves a negative pot.
        /// </summary>
        public void subtractChipsFromPot(Int64 chips)
        {
            m_moneyInPot -= chips;
        }

        public void addChipsToPot(Int64 chips)
        {
            m_moneyInPot += chips;
        }

        public Int64 getMoneyInPot()
        {
            return m_moneyInPot;
        }

        public Int64 getResultTimeoutTime()
        {
            return resultTimeoutTime;
        }

        public int getDealerIndex()
        {
            return m_dealerIndex;
        }
        public int getCardsPerPlayerCount()
        {
            return m_cardsPerPlayerCount;
        }

        public TeenPattiPlayerTurnStruct getCurrentPlayerTurnInfo()
        {
            return m_currentPlayerTurnInfo;
        }

        /// <summary>
        /// Sends every queued request without waiting for replies: SEND_NONE is forced before each
        /// send, so each pass removes one request and the loop ends. It then clears the shared
        /// instance.
        /// </summary>
        public void destroy()
        {
            while (m_outgoingNetworkEventArray.Count > 0)
            {
                m_outgoingEvent = OutgoingNetworkEventForGame.SEND_NONE;
                applyOutgoingNetworkEvent();
            }
            m_Instance = null;
        }

        /// <summary>
        /// Compares bare jids, so two jids differing only in resource are the same player.
        /// </summary>
        public bool checkPlayerWithJid(TeenPattiPlayer player, Jid jid)
        {
            return player.contact.FriendJid.BareEquals(jid);
        }

        /// <summary>
        /// Bare jid comparison against the current user's contact.
        /// </summary>
        private bool isItMe(Friend contact)
        {
            return MainApp.m_mainApp.CurrentUser.FriendJid.BareEquals(contact.FriendJid);
        }

        /// <summary>
        /// Exact text comparison with the current user's bare jid, so a full jid with a resource
        /// never matches.
        /// </summary>
        private bool isItMe(string jidStr)
        {
            return MainApp.m_mainApp.CurrentUser.FriendJid.BareJid.Str().Equals(jidStr);
        }

        public void dropCards()
        {
        }

        public bool isNoLimitTable()
        {
            return noLimitTable;
        }

        public GameDealerInfo getGameDealerInfo()
        {
            return m_gameDealerInfo;
        }
        /// <summary>
        /// The first argument is sent as the dealer id and the second as the index.
        /// CHANGE_DEALER_SUCCESS later takes the cost from the reply, not from this value.
        /// </summary>
        public void changeDealer(int buyValue, int index)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_int = buyValue;
            obj.m_int1 = index;
            obj.m_event = OutgoingNetworkEventForGame.SEND_CHANGE_DEALER;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }
        /// <summary>
        /// The tip goes out as text. TIP_DEALER_SUCCESS debits the user using the value in the
        /// reply.
        /// </summary>
        public void tipDealer(int chips)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_int = chips;
            obj.m_event = OutgoingNetworkEventForGame.SEND_TIP_DEALER;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }

        public ShowSideShowInfo getShowSideShowInfo()
        {
            return m_showSideShowInfo;
        }

        /// <summary>
        /// Every notification is tagged with this table's id.
        /// </summary>
        protected void showActionBarNotification(string message, byte[] largeIcon)
        {
            MainApp.m_mainApp.getAppDelegate().showActionBarNotification(tableId, message, largeIcon);
        }
        /// <summary>
        /// The table jid is stored as text, together with the player and the action.
        /// </summary>
        public void setGameChatAction(Jid tableId, string player, string action)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_string = tableId.Str();
            obj.m_string1 = player;
            obj.m_string2 = action;
            obj.m_event = OutgoingNetworkEventForGame.SEND_GAME_CHAT_ACTION;

            lock (m_outgoingNetworkEventArray)
            {
                m_outgoingNetworkEventArray.Add(obj);
            }

            applyOutgoingNetworkEvent();
        }
        /// <summary>
        /// Tournament tables are never charged. A seated user has the amount taken from their
        /// seat's chips. An unseated user is charged from the app-wide balance instead. Example:
        /// balance 1000 with moneyVal 200 sets the app balance to 800.
        /// </summary>
        public void updateMyMoneyInGame(Int64 moneyVal)
        {
            if (isTournamentTable() || is6PattiTournament())
            {
                return;
            }
            if (myPlayer() != null)
            {
                myPlayer().totalChips -= moneyVal;
            }
            else
            {
                MainApp.m_mainApp.getAppDelegate().setMoney(MainApp.m_mainApp.CurrentUser.Money - moneyVal);
            }
        }
        /// <summary>
        /// Crowns the seat whose bare jid text equals the argument and removes the crown from every
        /// other seat. An empty seat map does nothing.
        /// </summary>
        private void setLeaderPlayer(string m_leaderPlayer)
        {
            if (activePlayers != null && activePlayers.Count > 0)
            {
                Dictionary<int, TeenPattiPlayer>.KeyCollection keys = activePlayers.Keys;
                foreach (int key in keys)
                {
                    TeenPattiPlayer player = activePlayers[key];
                    if (player.contact.FriendJid.BareJid.Str().Equals(m_leaderPlayer))
                    {
                        player.IsLeader = true;
                    }
                    else
                    {
                        player.IsLeader = false;
                    }
                }
            }
        }

        /// <summary>
        /// The table id and variation name become the two strings sent by SelectVariation. The
        /// reply frees the request slot, and the choice itself arrives as
        /// SELECTED_VARIATION_RECEIVED.
        /// </summary>
        public void selectVariation(string variationName)
        {
            OutgoingNetworkEvent obj = new OutgoingNetworkEvent();
            obj.m_string = tableId;
            obj.m_string1 = variationName;
            obj.m_event = OutgoingNetworkEventForGame.SEND_SELECT_VARIATION;
            this.m_outgoingNetworkEventArray.Add(obj);
            applyOutgoingNetworkEvent();

        }

        /// <summary>
        /// Returns a new list each time. Changing the list does not affect the seats, but the
        /// player objects in it are the ones in the game.
        /// </summary>
        public List<TeenPattiPlayer> getAcitvePlayers()
        {
            return new List<TeenPattiPlayer>(this.activePlayers.Values);
        }
    }
}
