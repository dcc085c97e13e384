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

		public void getPlayerCreditUse(string version, string platform, string playerId, string amount)
		{
			if (iMainThread_ != null) {
				var data = new GenericMessage4<string, string, string, string>(version, platform, playerId, amount);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CREDIT_USE, data);
			}
		}

        public void LeaveTeenPattiTable(string tableId)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage1<string>(tableId);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_LEAVE_TABLE, data);
            }
        }

		public void switchTable(string currentTableId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage1<string>(currentTableId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_SWITCH_TABLE, data);
			}
		}

        public void PlayerStandupFromTable(string tableId,bool now, int set)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage3<string, bool, int>(tableId, now, set);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_STAND_UP, data);
            }
        }

        public void replyInviteToPrivateTable(string tableId,bool accept)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string, bool>(tableId,accept);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_REPLY_GAME_REQUEST, data);
            }
        }

        public void SeeMyTeenPattiCards(string tableId)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage1<string>(tableId);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_SEE_TEENPATTI_CARDS, data);
            }
        }

        public void SelectMySeat(string tableId ,string index)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string, string>(tableId, index);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_SELECT_DESIRED_SEAT, data);
            }
        }

        public void gameShow(string tableId, string bet)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string, string>(tableId, bet);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_SHOW_TEENPATTI_CARDS, data);
            }
        }

        public void gameSideShowReply(ShowReplyData data)
        {
            if (iMainThread_ != null)
            {
                var data1 = new GenericMessage1<ShowReplyData>(data);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_SIDESHOW_REPLY_TEENPATTI_CARDS, data1);
            }
        }
       
        public void gameSideShow(string tableId, string bet)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string, string>(tableId, bet);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_SIDE_SHOW_TEENPATTI_CARDS, data);
            }
        }

        public void getInAppProductList(string platform)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage1<string>(platform);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_INAPP_PRODUCTS_LIST, data);
            }
        }

        public void getGiftsStoreHash()
        {
            if (iMainThread_ != null)
            {
                iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_GIFTS_STORE_HASH, null);
            }
        }

        public void getGiftsStoreItems(string giftsHash)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage1<string>(giftsHash);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_GET_GIFTS_STORE_ITEMS, data);
            }
        }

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

        public void getDiamonds(int diamonds,string tableId)
        {
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string,string>(diamonds.ToString(), tableId);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_REDEEM_DIAMONDS, data);
            }
        }

		public void tipDealer(string tableId, string tipAmount)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage2<string, string>(tableId,tipAmount);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_TIP_DEALER, data);
			}
		}

		public void changeDealer(string tableId, string dealerCost, string index)
		{
            if (iMainThread_ != null)
            {
                var data = new GenericMessage3<string, string, string>(tableId, dealerCost, index);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CHANGE_DEALER, data);
            }
		}

		public void setGameChatAction(string tableId, string playerId, string action)
		{
			if (iMainThread_ != null) {
				var data = new GenericMessage3<string, string, string>(tableId, playerId, action);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_GAME_CHAT_ACTION, data);
			}
		}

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

		public void getLeaderboardFriendTableInfo(string jabberId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage1<string>(jabberId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_FRIEND_TABLE_INFO, data);
			}
		}

		public void getAdminGroupInfo(string version, string platform, string infoType, string groupId )
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage4<string,string, string, string>(version, platform, infoType, groupId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CASINO_ADMIN_GROUP_INFO, data);
			}
		}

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

		public void getAdminRegenerateCouponCode(string version, string platform, string groupId, string couponCode)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage4<string, string, string, string>(version, platform, groupId, couponCode);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CASINO_ADMIN_REGENERATE_COUPON_CODE, data);
			}
		}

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
		
		public void setCasinoBalance(string version, string platform, string diamonds, string amount, string groupId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage5<string, string, string, string, string>(version, platform, diamonds, amount, groupId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_ADD_CASINO_BALANCE, data);
			}
		}
		
		public void addUserseat(string version, string platform, string amount, string groupId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage4<string, string, string, string>(version, platform, amount, groupId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_ADD_SEAT, data);
			}
		}

		public void adminSettleCasinofee(string version, string platform, string groupId)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage3<string, string, string>(version, platform, groupId);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_ADMIN_SETTLE_FEE, data);
			}
		}
		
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
		
		public void getUserGroupInfo(string version, string platform)
		{
			if (iMainThread_ != null)
			{
				var data = new GenericMessage2<string, string>(version, platform);
				iMainThread_.Post(this, (int)JabberMessageType.MSG_CASINO_USER_GROUP_INFO, data);
			}
		}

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

        public void purchaseTheme(string tableId, int index)
		{
            if (iMainThread_ != null)
            {
                var data = new GenericMessage2<string, int>(tableId, index);
                iMainThread_.Post(this, (int)JabberMessageType.MSG_PURCHASE_THEME, data);
            }
		}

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
		protected override void InitListeners()
		{
			base.InitListeners();

			var stask1 = new FriendInvitationListenerTask(iXmppClient_);
			stask1.OnFriendInvitationReceived += FriendInvitationReceived;
			stask1.Start();

			var stask2 = new LeaderPlayerListenerTask(iXmppClient_);
			stask2.OnLeaderPlayerReceived += LeaderPlayerReceived;
			stask2.Start();

			var stask3 = new MoneyDistributionListenerTask(iXmppClient_);
			stask3.OnMoneyDistributionReceived += MoneyDistributionReceived;
			stask3.Start();

			var stask4 = new PlayerForceBetListenerTask(iXmppClient_);
			stask4.OnForceBetReceived += ForceBetReceived;
			stask4.Start();

			var stask5 = new PlayerBetReceivedListenerTask(iXmppClient_);
			stask5.OnPlayerBetReceived += PlayerBetReceived;
			stask5.Start();

			var stask6 = new PlayerTurnListenerTask(iXmppClient_);
			stask6.OnPlayerTurnReceived += PlayerTurnReceived;
			stask6.Start();

			var stask7 = new PlayerUpdateMoneyListenerTask(iXmppClient_);
			stask7.OnPlayerUpdateMoneyReceived += PlayerUpdateMoneyReceived;
			stask7.Start();

			var stask8 = new TableInformationListenerTask(iXmppClient_);
			stask8.OnTableInformationReceived += TableInformationReceived;
			stask8.Start();

			var stask9 = new TableUpdateListenerTask(iXmppClient_);
			stask9.OnTableLeaveReceived += TableLeaveReceived;
			stask9.OnTableSeatUpdateReceived += TableSeatUpdateReceived;
			stask9.Start();

			var stask10 = new TeenPattiBootListenerTask(iXmppClient_);
			stask10.OnBootReceived += BootReceived;
			stask10.Start();

			var stask11 = new TeenPattiCardsSeenListenerTask(iXmppClient_);
			stask11.OnCardsSeenReceived += CardsSeenReceived;
			stask11.Start();

			var stask12 = new TeenPattiShowListenerTask(iXmppClient_);
			stask12.OnShowReceived += ShowReceived;
			stask12.Start();

			var stask13 = new TeenPattiSixCardsListenerTask(iXmppClient_);
			stask13.OnPlayerCardReceived += PlayerCardReceived;
			stask13.Start();

			var stask14 = new TeenPattiSideShowListenerTask(iXmppClient_);
			stask14.OnSideShowReceived += SideShowReceived;
			stask14.Start();

			var stask15 = new TeenPattiSideShowReplyListenerTask(iXmppClient_);
			stask15.OnSideShowReplyReceived += SideShowReplyReceived;
			stask15.Start();

			var stask16 = new TeenPattiSideShowResultListenerTask(iXmppClient_);
			stask16.OnSideShowResultReceived += SideShowResultReceived;
			stask16.Start();

			var stask17 = new TeenPattiWinnerListenerTask(iXmppClient_);
			stask17.OnWinnerReceived += WinnerReceived;
			stask17.Start();

			var s001 = new DealerMessageListenerTask(iXmppClient_);
			s001.OnDealerMessageReceived += DealerMessageReceived;
			s001.Start();

			var s002 = new GameChangeDealerListenerTask(iXmppClient_);
			s002.OnChangeDealerReceived += ChangeDealerReceived;
			s002.Start();

			var s003 = new TipDealerListenerTask(iXmppClient_);
			s003.OnTipDealerReceived += TipDealerReceived;
			s003.Start();

			var s004 = new TeenPattiDistributeCardsListenerTask(iXmppClient_);
			s004.OnDistributeCardsReceived += DistributeCardsReceived;
			s004.Start();

			var s005 = new BuyGiftItemResponseListenerTask(iXmppClient_);
			s005.OnBuyGiftError += BuyGiftError;
			s005.OnBuyGiftSuccess += BuyGiftSuccess;
			s005.Start();

			var s006 = new ReceiveGiftItemListenerTask(iXmppClient_);
			s006.OnRecvGiftItemSuccess += RecvGiftItemSuccess;
			s006.Start();

			var s007 = new RedeemDiamondListenerTask(iXmppClient_);
			s007.OnRedeemDiamondReceived += RecvRedeemDiamondSuccess;
			s007.Start();

			var s008 = new PlayerTurnUpdateListenerTask(iXmppClient_);
			s008.OnPlayerTurnUpdateReceived += PlayerTurnUpdateReceived;
			s008.Start();

			var task201 = new TablePlayerMoneyUpdateListenerTask(iXmppClient_);
			task201.OnTablePlayerMoneyUpdateReceived += TablePlayerMoneyUpdateReceived;
			task201.Start();

			var task202 = new MiniCasinoGroupInformationUpdateListenerTask(iXmppClient_);
			task202.OnGroupMoneyUpdateReceived += GroupMoneyUpdateReceived;
			task202.Start();

			var t301 = new TournamentInfoListenerTask(iXmppClient_);
			t301.OnTournamentUpdateInfoReceived += TournamentInfoReceived;
			t301.Start();

			var s101 = new ButtonsOrderListenerTask(iXmppClient_);
			s101.OnGetButtonsIndexReceived += GetButtonsIndexReceived;
			s101.Start();

			var s102 = new VariationModeSelectionListenerTask(iXmppClient_);
			s102.OnVariationModeSelectionReceived += VariationModeSelectionReceived;
			s102.Start();

			var s103 = new ChooseVariationModesListenerTask(iXmppClient_);
			s103.OnChooseVariation += ChooseVariation;
			s103.Start();

			var s104 = new BetStuffListenerTask(iXmppClient_);
			s104.OnGetBetStuffReceived += GetBetStuffReceived;
			s104.Start();

			var s105 = new PayPerEventListenerTask(iXmppClient_);
			s105.OnPayPerEventReceived += PayPerEventReceived;
			s105.Start();

			var redeemCouponListenerTask = new RedeemCouponListenerTask(iXmppClient_);
			redeemCouponListenerTask.IncomingRedeemCouponNotification+=IncomingRedeemCouponNotification;
			redeemCouponListenerTask.Start();
		}
		#endregion
	}
}
