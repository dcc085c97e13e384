/*
 * Turns game, store, casino-group, betting and cricket-poker requests into messages posted to
 * iMainThread_, and registers listener tasks that raise events for incoming stanzas on
 * iXmppClient_. Every request method follows one pattern. If iMainThread_ is set, it packs its
 * arguments in parameter order into a GenericMessage, usually one with as many fields as the
 * method has parameters, or passes null when there are none. It then posts that payload with this
 * instance and a JabberMessageType id. No request method sends anything itself, checks its
 * arguments or returns a result, so replies can only come back through the events wired in
 * InitListeners.
 */
using TeenPatti.Structs;
using TeenPatti.Tasks;
using Poker.Tasks;
using Poker.Structs;

using libjingleCSharp.Source.engine;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace TeenPatti.NetworkInterface
{
	internal partial class TeenPattiJabber :
		libjingleCSharp.Source.engine.Jabber
	{
		#region Actions

		/// <summary>
		/// Packs version, platform, playerId and amount in that order into a four-field message
		/// under MSG_CREDIT_USE. The amount stays a string and is neither parsed nor range-checked
		/// here, so an empty or non-numeric value is posted as given.
		/// </summary>
		public void getPlayerCreditUse(string version, string platform, string playerId, string amount)
		{
			// The null check on iMainThread_ guards every request in this file. While it is null,
			// requests are dropped without any error or return value, so a caller cannot tell a
			// skipped request from a posted one.
			if (iMainThread_ != null) {
				var data = new GenericMessage4<string, string, string, string>(version, platform, playerId, amount);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CREDIT_USE, data);
			}
		}

        /// <summary>
        /// Posts MSG_LEAVE_TABLE with only the table id in a one-field message. Nothing here checks
        /// that the player is actually at that table.
        /// </summary>
        public void LeaveTeenPattiTable(string tableId)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage1<string>(tableId);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_LEAVE_TABLE, data);
            }
        }

		/// <summary>
		/// The only payload is the current table id; this method gives no destination table.
		/// </summary>
		public void switchTable(string currentTableId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage1<string>(currentTableId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_SWITCH_TABLE, data);
			}
		}

        /// <summary>
        /// Puts tableId, now and set in that order into a three-field message typed string, bool,
        /// int. The code that reads MSG_STAND_UP has to expect exactly these types in this order,
        /// because the payload carries positions, not names.
        /// </summary>
        public void PlayerStandupFromTable(string tableId,bool now, int set)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage3<string, bool, int>(tableId, now, set);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_STAND_UP, data);
            }
        }

        /// <summary>
        /// Sends accept as a bool beside the table id under MSG_REPLY_GAME_REQUEST, so one message
        /// id covers both accepting and declining.
        /// </summary>
        public void replyInviteToPrivateTable(string tableId,bool accept)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string, bool>(tableId,accept);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_REPLY_GAME_REQUEST, data);
            }
        }

        /// <summary>
        /// Carries just the table id under MSG_SEE_TEENPATTI_CARDS; this call does not return the
        /// cards.
        /// </summary>
        public void SeeMyTeenPattiCards(string tableId)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage1<string>(tableId);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_SEE_TEENPATTI_CARDS, data);
            }
        }

        /// <summary>
        /// The seat index goes out as a string, not an int, so the caller formats it before
        /// calling; for example, seat 3 is passed and posted as "3".
        /// </summary>
        public void SelectMySeat(string tableId ,string index)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string, string>(tableId, index);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_SELECT_DESIRED_SEAT, data);
            }
        }

        /// <summary>
        /// gameShow and gameSideShow build the same two-string payload of table id and bet. Only
        /// the message id, MSG_SHOW_TEENPATTI_CARDS here, tells the two requests apart.
        /// </summary>
        public void gameShow(string tableId, string bet)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string, string>(tableId, bet);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_SHOW_TEENPATTI_CARDS, data);
            }
        }

        /// <summary>
        /// Wraps the whole ShowReplyData value as the single field under
        /// MSG_SIDESHOW_REPLY_TEENPATTI_CARDS. The parameter is already named data, so the wrapper
        /// is called data1 to avoid a name clash.
        /// </summary>
        public void gameSideShowReply(ShowReplyData data)
        {
            if (iMainThread_ != null)
            {
                var data1 = new GenericMessage1<ShowReplyData>(data);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_SIDESHOW_REPLY_TEENPATTI_CARDS, data1);
            }
        }
       
        /// <summary>
        /// Same payload shape as gameShow, posted under MSG_SIDE_SHOW_TEENPATTI_CARDS instead.
        /// </summary>
        public void gameSideShow(string tableId, string bet)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string, string>(tableId, bet);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_SIDE_SHOW_TEENPATTI_CARDS, data);
            }
        }

        /// <summary>
        /// Only the platform string goes with MSG_GET_INAPP_PRODUCTS_LIST; no version is sent,
        /// unlike the credit and casino requests.
        /// </summary>
        public void getInAppProductList(string platform)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage1<string>(platform);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_INAPP_PRODUCTS_LIST, data);
            }
        }

        /// <summary>
        /// Posts MSG_GET_GIFTS_STORE_HASH with a null payload, so whatever reads this id must not
        /// expect a GenericMessage to be attached.
        /// </summary>
        public void getGiftsStoreHash()
        {
            if (iMainThread_ != null)
            {
                iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_GIFTS_STORE_HASH, null);
            }
        }

        /// <summary>
        /// Sends the hash string unchanged under MSG_GET_GIFTS_STORE_ITEMS; an empty hash is passed
        /// on as given.
        /// </summary>
        public void getGiftsStoreItems(string giftsHash)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage1<string>(giftsHash);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_GIFTS_STORE_ITEMS, data);
            }
        }

        /// <summary>
        /// Wraps sendGiftInfo as the single field under MSG_BUY_GIFT. InitListeners wires the
        /// purchase response into two separate handlers, BuyGiftSuccess and BuyGiftError.
        /// </summary>
        public void buyGiftItem(SendGiftInfo sendGiftInfo)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage1<SendGiftInfo>(sendGiftInfo);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_BUY_GIFT, data);
            }
        }	

        public void getVariationModes(string version)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage1<string>(version);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_VARIATION_LIST, data);
            }
        }

        /// <summary>
        /// The order here is platform, then version. selectVariation instead puts tableId and
        /// variation first and version last, and each payload mirrors its own method's parameter
        /// order exactly.
        /// </summary>
        public void joinVariationTable(string platform, string version)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string, string>(platform, version);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_JOIN_VARIATION_TABLE, data);
            }
        }

        public void selectVariation(string tableId, string variation, string platform, string version)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage4<string, string, string, string>(tableId ,variation, platform, version);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_SELECT_VARIATION, data);
            }
        }

		/// <summary>
		/// getTableLevels and getGameStuff take no arguments and post a null payload. Nothing is
		/// handed back to the caller.
		/// </summary>
		public void getTableLevels()
		{
			if (iMainThread_ != null)
			{
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_TEENPATTI_LEVELS, null);
			}
		}

        public void getGameStuff()
		{
			if (iMainThread_ != null)
			{
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_GAMESTUFF, null);
			}
		}

        /// <summary>
        /// The int count is converted with ToString before packing, so both fields are strings;
        /// getDiamonds(50, "t1") posts "50" then "t1". The count comes first here, while most table
        /// requests put the table id first.
        /// </summary>
        public void getDiamonds(int diamonds,string tableId)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string,string>(diamonds.ToString(), tableId);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_REDEEM_DIAMONDS, data);
            }
        }

		/// <summary>
		/// Posts table id then tip amount, both strings, under MSG_TIP_DEALER without validating
		/// the amount. The tip listener is wired to TipDealerReceived in InitListeners.
		/// </summary>
		public void tipDealer(string tableId, string tipAmount)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage2<string, string>(tableId,tipAmount);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_TIP_DEALER, data);
			}
		}

		/// <summary>
		/// Sends table id, dealer cost and dealer index as three strings under MSG_CHANGE_DEALER.
		/// The cost comes from the caller and is not looked up here.
		/// </summary>
		public void changeDealer(string tableId, string dealerCost, string index)
		{
            if (iMainThread_ != null)
            {
                var data = new GenericMessage3<string, string, string>(tableId, dealerCost, index);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CHANGE_DEALER, data);
            }
		}

		/// <summary>
		/// The three strings tableId, playerId and action go under MSG_GAME_CHAT_ACTION, and the
		/// action text is not checked.
		/// </summary>
		public void setGameChatAction(string tableId, string playerId, string action)
		{
			if (iMainThread_ != null) {
				var data = new GenericMessage3<string, string, string>(tableId, playerId, action);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GAME_CHAT_ACTION, data);
			}
		}

		/// <summary>
		/// Follows the same hash-then-items pattern as the gift and theme stores: a hash request
		/// with a null payload, then an items request that takes the hash string.
		/// </summary>
		public void getDealerStoreHash()
		{
			if (iMainThread_ != null)
			{
				iMainThread_.Post(this, (int)JabberMessageType.MSG_DEALER_STORE_HASH, null);
			}
		}

		public void getDealerStoreItems(string storeHash)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage1<string>(storeHash);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_DEALER_STORE_ITEMS, data);
			}
		}

		/// <summary>
		/// Takes a jabber id, not a table id, and posts it under MSG_FRIEND_TABLE_INFO.
		/// </summary>
		public void getLeaderboardFriendTableInfo(string jabberId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage1<string>(jabberId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_FRIEND_TABLE_INFO, data);
			}
		}

		/// <summary>
		/// The casino-admin requests that follow start with version and platform, then add group
		/// and value fields. The order differs between methods, and each payload is read by
		/// position, so this order has to stay as it is.
		/// </summary>
		public void getAdminGroupInfo(string version, string platform, string infoType, string groupId )
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage4<string,string, string, string>(version, platform, infoType, groupId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CASINO_ADMIN_GROUP_INFO, data);
			}
		}

		/// <summary>
		/// getAdminGroupCreateCoupon and getAdminGroupCreateBulkCouponCode build identical
		/// three-string payloads; only their message ids differ.
		/// </summary>
		public void getAdminGroupCreateCoupon(string version, string platform, string groupId )
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage3<string, string, string>(version, platform, groupId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CASINO_ADMIN_GROUP_CREATE_COUPON, data);
			}
		}
		
		public void getAdminGroupCreateBulkCouponCode(string version, string platform, string groupId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage3<string, string, string>(version, platform, groupId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CASINO_ADMIN_GROUP_CREATE_BULK_COUPON_CODE, data);
			}
		}

		/// <summary>
		/// Adds the coupon code as the fourth field, after groupId.
		/// </summary>
		public void getAdminRegenerateCouponCode(string version, string platform, string groupId, string couponCode)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage4<string, string, string, string>(version, platform, groupId, couponCode);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CASINO_ADMIN_REGENERATE_COUPON_CODE, data);
			}
		}

		/// <summary>
		/// blockUser, unblockUser and settlePlayerCreditUsed share the payload version, platform,
		/// groupId, userId. Only the message id chooses the action.
		/// </summary>
		public void blockUser(string version, string platform, string groupId, string userId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage4<string, string, string, string>(version, platform, groupId, userId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CASINO_ADMIN_BLOCK_USER, data);
			}
		}
		
		public void unblockUser(string version, string platform, string groupId, string userId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage4<string, string, string, string>(version, platform, groupId, userId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CASINO_ADMIN_UNBLOCK_USER, data);
			}
		}

		public void settlePlayerCreditUsed(string version, string platform, string groupId, string userId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage4<string, string, string, string>(version, platform, groupId, userId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CASINO_ADMIN_SETTLE_USER_CREDIT_USED, data);
			}
		}
		
		/// <summary>
		/// groupId is the last of five fields here, after diamonds and amount; setCasinoBalance(v,
		/// p, "10", "500", g) posts v, p, "10", "500", g in that order.
		/// </summary>
		public void setCasinoBalance(string version, string platform, string diamonds, string amount, string groupId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage5<string, string, string, string, string>(version, platform, diamonds, amount, groupId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_ADD_CASINO_BALANCE, data);
			}
		}
		
		/// <summary>
		/// groupId again comes last, after the amount, under MSG_ADD_SEAT.
		/// </summary>
		public void addUserseat(string version, string platform, string amount, string groupId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage4<string, string, string, string>(version, platform, amount, groupId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_ADD_SEAT, data);
			}
		}

		/// <summary>
		/// Only version, platform and groupId are sent for MSG_ADMIN_SETTLE_FEE; this method gives
		/// no amount.
		/// </summary>
		public void adminSettleCasinofee(string version, string platform, string groupId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage3<string, string, string>(version, platform, groupId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_ADMIN_SETTLE_FEE, data);
			}
		}
		
		/// <summary>
		/// setUserBalance and setUserCreditLimit put groupId and userId before the value. That is
		/// the reverse of setCasinoBalance and addUserseat, where the value comes before groupId.
		/// </summary>
		public void setUserBalance(string version, string platform, string groupId, string userId, string userBalance)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage5<string, string, string, string, string>(version, platform, groupId, userId, userBalance);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_ADD_USER_BALANCE, data);
			}
		}

		public void setUserCreditLimit(string version, string platform, string groupId, string userId, string userCreitLimit)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage5<string, string, string, string, string>(version, platform, groupId, userId, userCreitLimit);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_ADD_USER_CREDIT_LIMIT, data);
			}
		}
		
		/// <summary>
		/// Sends only version and platform. No group id is passed, so this code does not limit the
		/// request to one group.
		/// </summary>
		public void getUserGroupInfo(string version, string platform)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage2<string, string>(version, platform);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CASINO_USER_GROUP_INFO, data);
			}
		}

		/// <summary>
		/// Six strings in the order version, platform, groupName, players, adminRake, groupType.
		/// Player count and rake are strings, so numeric formatting is left to the caller.
		/// </summary>
		public void setCreateGroupInfo(string version, string platform, string groupName, string players, string adminRake, string groupType)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage6<string, string, string, string, string, string>(version, platform, groupName, players, adminRake, groupType);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CASINO_CREATE_GROUP_INFO, data);
			}
		}

        public void getThemeStoreHash()
        {
            if (iMainThread_ != null)
            {
                iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_THEME_STORE_HASH, null);
            }
        }

        public void getThemeStoreItems(string themeHash)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage1<string>(themeHash);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_THEME_STORE_ITEMS, data);
            }
        }

        /// <summary>
        /// The theme index stays an int in the payload, unlike SelectMySeat and changeDealer, which
        /// send their indexes as strings.
        /// </summary>
        public void purchaseTheme(string tableId, int index)
		{
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string, int>(tableId, index);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_PURCHASE_THEME, data);
            }
		}

		/// <summary>
		/// The betting requests take a server string first and then, where needed, the match id.
		/// Each call names the server explicitly rather than reading it from stored state.
		/// </summary>
		public void getBetHistory(string server, string matchId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage2<string, string>(server, matchId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_BET_HISTORY, data);
			}
		}

		public void getFriendsBetHistory(string server, string matchId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage2<string, string>(server, matchId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_FRND_BET_HISTORY, data);
			}
		}

		public void getBetMatches(string server)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage1<string>(server);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_BET_MATCHES, data);
			}
		}

		/// <summary>
		/// getBetNotificationCount and getBetNotification send the same one-string payload and
		/// differ only in message id.
		/// </summary>
		public void getBetNotificationCount(string server)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage1<string>(server);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_BET_NOTIFICATION_COUNT, data);
			}
		}

		public void getBetNotification(string server)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage1<string>(server);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_BET_NOTIFICATION, data);
			}
		}

		/// <summary>
		/// Posts MSG_GET_BET_STUFF with a null payload; the handler wired for bet-stuff events in
		/// InitListeners is GetBetStuffReceived.
		/// </summary>
		public void getBetStuff()
		{
			if (iMainThread_ != null)
			{
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_BET_STUFF, null);
			}
		}

		public void getMatchInfo(string server, string matchId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage2<string, string>(server, matchId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_MATCH_INFO, data);
			}
		}

		/// <summary>
		/// Unlike the other requests, the five bet values go into an object array wrapped in a
		/// one-field message. The reader must index it: 0 server, 1 matchId, 2 teamId, 3 betOdds, 4
		/// betAmount. Because the element type is object, reordering the array gives no
		/// compile-time error.
		/// </summary>
		public void placeBet(string server, string matchId, string teamId, string betOdds, string betAmount)
		{
			if (iMainThread_ != null)
			{
				var obj = new object[] {server, matchId, teamId, betOdds, betAmount};
				var args = new GenericMessage1<object[]>(obj);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_SET_BET, args);
			}
		}

		public void getMatchOdds(string server, string matchId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage2<string, string>(server, matchId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_MATCH_ODDS, data);
			}
		}

		/// <summary>
		/// The BetNotificationStruct is the second field, after the server. withdrawMoney and
		/// clearNotification build the same payload shape and differ only in message id.
		/// </summary>
		public void withdrawMoney(string server, BetNotificationStruct betNotifications)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage2<string, BetNotificationStruct>(server, betNotifications);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_WITHDRAW_MONEY, data);
			}
		}

		public void clearNotification(string server, BetNotificationStruct mBetNotifications)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage2<string, BetNotificationStruct>(server, mBetNotifications);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CLEAR_NOTIFICATION, data);
			}
		}

		/// <summary>
		/// Both crick poker requests post a null payload, so their readers must not expect attached
		/// data.
		/// </summary>
		public void getCrickPokerGameInfo()
		{
			if (iMainThread_ != null)
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_CRICK_POKER_GAME_INFO, null);
		}

		public void playCrickPoker()
		{
			if (iMainThread_ != null)
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CRICK_POKER_PLAY, null);
		}

		/// <summary>
		/// Wraps the CricketWinStruct as the single field under MSG_CRICK_POKER_WIN.
		/// </summary>
		public void sendCrickPokerResult(CricketWinStruct cricketWinStruct)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage1<CricketWinStruct>(cricketWinStruct);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CRICK_POKER_WIN, data);
			}
		}
		#endregion

		#region listeners
		/// <summary>
		/// Adds game listeners on top of those the base class registers. base.InitListeners runs
		/// first, so its listeners are in place before any of these are created or started.
		/// </summary>
		protected override void InitListeners()
		{
			base.InitListeners();

			// Each listener goes through the same three steps: create it on iXmppClient_, attach
			// handlers, then Start. Attaching before Start means none of a task's events can be
			// raised before its handler is subscribed. The tasks live only in locals, and this
			// method keeps no handle for stopping them or unsubscribing.
			var friendInvitationListener = new FriendInvitationListenerTask(iXmppClient_);
			friendInvitationListener.OnFriendInvitationReceived += FriendInvitationReceived;
			friendInvitationListener.Start();

			var leaderPlayerListener = new LeaderPlayerListenerTask(iXmppClient_);
			leaderPlayerListener.OnLeaderPlayerReceived += LeaderPlayerReceived;
			leaderPlayerListener.Start();

			var moneyDistributionListener = new MoneyDistributionListenerTask(iXmppClient_);
			moneyDistributionListener.OnMoneyDistributionReceived += MoneyDistributionReceived;
			moneyDistributionListener.Start();

			var playerForceBetListener = new PlayerForceBetListenerTask(iXmppClient_);
			playerForceBetListener.OnForceBetReceived += ForceBetReceived;
			playerForceBetListener.Start();

			var playerBetReceivedListener = new PlayerBetReceivedListenerTask(iXmppClient_);
			playerBetReceivedListener.OnPlayerBetReceived += PlayerBetReceived;
			playerBetReceivedListener.Start();

			var playerTurnListener = new PlayerTurnListenerTask(iXmppClient_);
			playerTurnListener.OnPlayerTurnReceived += PlayerTurnReceived;
			playerTurnListener.Start();

			var playerUpdateMoneyListener = new PlayerUpdateMoneyListenerTask(iXmppClient_);
			playerUpdateMoneyListener.OnPlayerUpdateMoneyReceived += PlayerUpdateMoneyReceived;
			playerUpdateMoneyListener.Start();

			var tableInformationListener = new TableInformationListenerTask(iXmppClient_);
			tableInformationListener.OnTableInformationReceived += TableInformationReceived;
			tableInformationListener.Start();

			// This one task raises two events, so TableLeaveReceived and TableSeatUpdateReceived
			// are both attached before its Start call.
			var tableUpdateListener = new TableUpdateListenerTask(iXmppClient_);
			tableUpdateListener.OnTableLeaveReceived += TableLeaveReceived;
			tableUpdateListener.OnTableSeatUpdateReceived += TableSeatUpdateReceived;
			tableUpdateListener.Start();

			var teenPattiBootListener = new TeenPattiBootListenerTask(iXmppClient_);
			teenPattiBootListener.OnBootReceived += BootReceived;
			teenPattiBootListener.Start();

			var teenPattiCardsSeenListener = new TeenPattiCardsSeenListenerTask(iXmppClient_);
			teenPattiCardsSeenListener.OnCardsSeenReceived += CardsSeenReceived;
			teenPattiCardsSeenListener.Start();

			var teenPattiShowListener = new TeenPattiShowListenerTask(iXmppClient_);
			teenPattiShowListener.OnShowReceived += ShowReceived;
			teenPattiShowListener.Start();

			var teenPattiSixCardsListener = new TeenPattiSixCardsListenerTask(iXmppClient_);
			teenPattiSixCardsListener.OnPlayerCardReceived += PlayerCardReceived;
			teenPattiSixCardsListener.Start();

			var teenPattiSideShowListener = new TeenPattiSideShowListenerTask(iXmppClient_);
			teenPattiSideShowListener.OnSideShowReceived += SideShowReceived;
			teenPattiSideShowListener.Start();

			var teenPattiSideShowReplyListener = new TeenPattiSideShowReplyListenerTask(iXmppClient_);
			teenPattiSideShowReplyListener.OnSideShowReplyReceived += SideShowReplyReceived;
			teenPattiSideShowReplyListener.Start();

			var teenPattiSideShowResultListener = new TeenPattiSideShowResultListenerTask(iXmppClient_);
			teenPattiSideShowResultListener.OnSideShowResultReceived += SideShowResultReceived;
			teenPattiSideShowResultListener.Start();

			var teenPattiWinnerListener = new TeenPattiWinnerListenerTask(iXmppClient_);
			teenPattiWinnerListener.OnWinnerReceived += WinnerReceived;
			teenPattiWinnerListener.Start();

			var dealerMessageListener = new DealerMessageListenerTask(iXmppClient_);
			dealerMessageListener.OnDealerMessageReceived += DealerMessageReceived;
			dealerMessageListener.Start();

			var gameChangeDealerListener = new GameChangeDealerListenerTask(iXmppClient_);
			gameChangeDealerListener.OnChangeDealerReceived += ChangeDealerReceived;
			gameChangeDealerListener.Start();

			var tipDealerListener = new TipDealerListenerTask(iXmppClient_);
			tipDealerListener.OnTipDealerReceived += TipDealerReceived;
			tipDealerListener.Start();

			var teenPattiDistributeCardsListener = new TeenPattiDistributeCardsListenerTask(iXmppClient_);
			teenPattiDistributeCardsListener.OnDistributeCardsReceived += DistributeCardsReceived;
			teenPattiDistributeCardsListener.Start();

			// The gift purchase response is split into an error event and a success event on one
			// task. Both are subscribed, so either outcome has a handler.
			var buyGiftItemResponseListener = new BuyGiftItemResponseListenerTask(iXmppClient_);
			buyGiftItemResponseListener.OnBuyGiftError += BuyGiftError;
			buyGiftItemResponseListener.OnBuyGiftSuccess += BuyGiftSuccess;
			buyGiftItemResponseListener.Start();

			var receiveGiftItemListener = new ReceiveGiftItemListenerTask(iXmppClient_);
			receiveGiftItemListener.OnRecvGiftItemSuccess += RecvGiftItemSuccess;
			receiveGiftItemListener.Start();

			// Event and handler names differ here: OnRedeemDiamondReceived is routed to
			// RecvRedeemDiamondSuccess.
			var redeemDiamondListener = new RedeemDiamondListenerTask(iXmppClient_);
			redeemDiamondListener.OnRedeemDiamondReceived += RecvRedeemDiamondSuccess;
			redeemDiamondListener.Start();

			var playerTurnUpdateListener = new PlayerTurnUpdateListenerTask(iXmppClient_);
			playerTurnUpdateListener.OnPlayerTurnUpdateReceived += PlayerTurnUpdateReceived;
			playerTurnUpdateListener.Start();

			var tablePlayerMoneyUpdateListener = new TablePlayerMoneyUpdateListenerTask(iXmppClient_);
			tablePlayerMoneyUpdateListener.OnTablePlayerMoneyUpdateReceived += TablePlayerMoneyUpdateReceived;
			tablePlayerMoneyUpdateListener.Start();

			var miniCasinoGroupInformationUpdateListener = new MiniCasinoGroupInformationUpdateListenerTask(iXmppClient_);
			miniCasinoGroupInformationUpdateListener.OnGroupMoneyUpdateReceived += GroupMoneyUpdateReceived;
			miniCasinoGroupInformationUpdateListener.Start();

			var tournamentInfoListener = new TournamentInfoListenerTask(iXmppClient_);
			tournamentInfoListener.OnTournamentUpdateInfoReceived += TournamentInfoReceived;
			tournamentInfoListener.Start();

			var buttonsOrderListener = new ButtonsOrderListenerTask(iXmppClient_);
			buttonsOrderListener.OnGetButtonsIndexReceived += GetButtonsIndexReceived;
			buttonsOrderListener.Start();

			var variationModeSelectionListener = new VariationModeSelectionListenerTask(iXmppClient_);
			variationModeSelectionListener.OnVariationModeSelectionReceived += VariationModeSelectionReceived;
			variationModeSelectionListener.Start();

			var chooseVariationModesListener = new ChooseVariationModesListenerTask(iXmppClient_);
			chooseVariationModesListener.OnChooseVariation += ChooseVariation;
			chooseVariationModesListener.Start();

			var betStuffListener = new BetStuffListenerTask(iXmppClient_);
			betStuffListener.OnGetBetStuffReceived += GetBetStuffReceived;
			betStuffListener.Start();

			var payPerEventListener = new PayPerEventListenerTask(iXmppClient_);
			payPerEventListener.OnPayPerEventReceived += PayPerEventReceived;
			payPerEventListener.Start();

			// This listener's event follows a different naming scheme,
			// IncomingRedeemCouponNotification, but it is wired and started the same way as the
			// others.
			var redeemCouponListenerTask = new RedeemCouponListenerTask(iXmppClient_);
			redeemCouponListenerTask.IncomingRedeemCouponNotification+=IncomingRedeemCouponNotification;
			redeemCouponListenerTask.Start();
		}
		#endregion
	}
}
