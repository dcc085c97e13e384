/*
 * Adds game-specific behaviour on top of the Jabber base class. It supplies a fixed game server
 * Jid through getGameServer, declares the success, error and received events that callers
 * subscribe to, and offers request methods. Each request method bundles its arguments into a
 * GenericMessage object and posts it to iMainThread_ together with this object and a numeric id,
 * rather than doing the work in the caller. Every request method returns void and does nothing
 * when iMainThread_ is null, so the call itself never tells the caller whether anything was sent.
 */
namespace TeenPatti.NetworkInterface
{
    using libjingleCSharp.Source.engine;
    using libjingleCSharp.Source.talk_base;
    using libjingleCSharp.Source.talk_base.TalkEventArgs;
    using libjingleCSharp.Source.XMPP;
    using NetworkInterface;
    using Poker.Structs;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using TeenPatti.Structs;

    internal partial class TeenPattiJabber : Jabber
    {
        /// <summary>
        /// Built once when the type is initialised and shared by every instance, so getGameServer
        /// hands back the same Jid object on each call instead of building a new one.
        /// </summary>
        private static readonly Jid GAME_SERVER = new Jid("gameserver.example");

        /// <summary>
        /// Passes the settings straight to Jabber and adds no state of its own; iMainThread_, which
        /// every request method below depends on, is not set by this constructor.
        /// </summary>
        public TeenPattiJabber(XmppClientSettings settings) : base(settings)
        {
        }

        /// <summary>
        /// Override that supplies the game server Jid; the result does not depend on the settings
        /// given to the constructor, since it is always the single static instance.
        /// </summary>
        protected override Jid getGameServer()
        {
            return GAME_SERVER;
        }

        /// <summary>
        /// The gift items error event is a plain EventHandler with no payload, while its success
        /// event carries a VirtualGiftsStore and a string, so error subscribers learn only that the
        /// request failed.
        /// </summary>
        public event EventHandler OnGetGiftsItemsError;

        public event EventHandler<GenericEventArgs2<VirtualGiftsStore, string>> OnGetGiftsItemsSuccess;

        public event EventHandler OnGetGiftsHashError;

        public event EventHandler<GenericEventArgs1<string>> OnGetGiftsHashSuccess;

        /// <summary>
        /// Unlike most features here, the in-app product list has a single event and no matching
        /// error event.
        /// </summary>
        public event EventHandler<GenericEventArgs1<ProductListStruct>> OnGetInAppProductList;

        public event EventHandler<GenericEventArgs2<string, string>> OnSideShowReplyError;

        /// <summary>
        /// Side show reply success carries three strings followed by a bool, whereas its error
        /// event carries only two strings, so the two handlers cannot share a signature.
        /// </summary>
        public event EventHandler<GenericEventArgs4<string, string, string, bool>> OnSideShowReplySuccess;

        public event EventHandler<GenericEventArgs3<string, string, string>> OnSideShowError;

        public event EventHandler<GenericEventArgs4<string, string, string, string>> OnSideShowSuccess;

        public event EventHandler<GenericEventArgs3<string, string, string>> OnShowError;

        public event EventHandler<GenericEventArgs2<string, string>> OnShowSuccess;

        public event EventHandler<GenericEventArgs3<string, string, string>> OnSelectDesiredSeatError;

        public event EventHandler<GenericEventArgs2<string, string>> OnSelectDesiredSeatSuccess;

        public event EventHandler<GenericEventArgs2<string, string>> OnSeeMyCardsError;

        public event EventHandler<GenericEventArgs1<string>> OnSeeMyCardsSuccess;

        public event EventHandler<GenericEventArgs2<string, string>> OnReplyInviteToPrivateTableError;

        public event EventHandler<GenericEventArgs1<string>> OnReplyInviteToPrivateTableSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnPlayerStandUpFromTableError;

        /// <summary>
        /// Stand-up success adds a bool to the string that the error event carries alone.
        /// </summary>
        public event EventHandler<GenericEventArgs2<string, bool>> OnPlayerStandUpFromTableSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnPlayerLeaveTableError;

        public event EventHandler<GenericEventArgs1<string>> OnPlayerLeaveTableSuccess;

        public event EventHandler<GenericEventArgs1<BetInfo>> OnPlayerBetSetError;

        /// <summary>
        /// Bet set error and success both carry a BetInfo, and success adds a bool. A handler can
        /// therefore read the same BetInfo fields on either outcome.
        /// </summary>
        public event EventHandler<GenericEventArgs2<BetInfo, bool>> OnPlayerBetSetSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnPlayerUseCreditError;

        public event EventHandler<GenericEventArgs1<MiniCasinoUseCreditLimitStruct>> OnPlayerUseCreditSuccess;

        public event EventHandler<GenericEventArgs2<string, string>> OnDiamondConvertError;

        public event EventHandler<GenericEventArgs2<string, string>> OnDiamondConvertSuccess;

        /// <summary>
        /// Join error carries a string and a bool, while join success carries only a string.
        /// </summary>
        public event EventHandler<GenericEventArgs2<string, bool>> OnJoinError;

        public event EventHandler<GenericEventArgs1<string>> OnJoinSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnJoinPremiumTableSuccess;

        public event EventHandler<GenericEventArgs2<string, bool>> OnJoinPremiumTableError;

        public event EventHandler<GenericEventArgs2<string, string>> OnInviteFriendsToPrivateTableError;

        public event EventHandler<GenericEventArgs2<string, List<Jid>>> OnInviteFriendsToPrivateTableSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnLevelListError;

        public event EventHandler<GenericEventArgs1<List<TeenPattiLevelStruct>>> OnLevelListSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGameStuffError;

        public event EventHandler<GenericEventArgs1<GameStuffData>> OnGameStuffSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGetLeaderBoardError;

        public event EventHandler<GenericEventArgs1<List<LeaderboardItemInfo>>> OnGetLeaderBoardSuccess;

        /// <summary>
        /// Player info error and success use the same GetPlayerInfoTaskData payload type, so one
        /// handler method can be attached to both.
        /// </summary>
        public event EventHandler<GenericEventArgs1<GetPlayerInfoTaskData>> OnPlayerInfoError;

        public event EventHandler<GenericEventArgs1<GetPlayerInfoTaskData>> OnPlayerInfoSuccess;

        public event EventHandler<GenericEventArgs1<List<GameInvitationData>>> OnGetInvitationListSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGetInvitationListError;

        /// <summary>
        /// Tip dealer error and success both carry GameDealerInfo, just as the chat action pair
        /// both carry GameChatActionStruct.
        /// </summary>
        public event EventHandler<GenericEventArgs1<GameDealerInfo>> OnTipDealerError;

        public event EventHandler<GenericEventArgs1<GameDealerInfo>> OnTipDealerSuccess;

        public event EventHandler<GenericEventArgs3<string, string, string>> OnChangeDealerError;

        public event EventHandler<GenericEventArgs2<string, string>> OnChangeDealerSuccess;

        public event EventHandler<GenericEventArgs1<GameChatActionStruct>> OnChatActionError;

        public event EventHandler<GenericEventArgs1<GameChatActionStruct>> OnChatActionSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnDealerStoreHashError;

        public event EventHandler<GenericEventArgs1<string>> OnDealerStoreHashSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnDealerStoreItemsRetrieveError;

        public event EventHandler<GenericEventArgs1<GameDealerStoreStruct>> OnDealerStoreItemsRetrieveSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGetLeaderboardFriendInfoError;

        public event EventHandler<GenericEventArgs1<PlayerTableInfo>> OnGetLeaderboardFriendInfoSuccess;

        /// <summary>
        /// The mini casino admin events that follow are success-only; no error event is declared
        /// for any of them.
        /// </summary>
        public event EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>> OnGetCasinoAdminGroupInfoSuccess;

        public event EventHandler<GenericEventArgs1<MiniCasinoAdminAllUsersInviteInfoStruct>> OnGetCasinoAdminGroupCouponCodeInfoSuccess;

        public event EventHandler<GenericEventArgs1<MiniCasinoRegenerateCouponStruct>> OnGetCasinoRegenerateCouponCodeInfoSuccess;

        public event EventHandler<GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct>> OnGetAdminBlockUserInfoSuccess;

        public event EventHandler<GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct>> OnGetAdminUnBlockUserInfoSuccess;

        public event EventHandler<GenericEventArgs1<MiniCasinoSettleCreditUsedStruct>> OnGetAdminSettlekUserCreditUsedInfoSuccess;

        public event EventHandler<GenericEventArgs1<MiniCasinoUpdateGroupBalance>> OnGetCasinoAdminAddGroupBalInfoSuccess;

        public event EventHandler<GenericEventArgs1<MiniCasinoUpdateUserBalance>> OnGetCasinoAdminAddUserBalInfoSuccess;

        public event EventHandler<GenericEventArgs1<MiniCasinoUpdateUserSeats>> OnGetCasinoAdminAddUserSeatInfoSuccess;

        public event EventHandler<GenericEventArgs1<MiniCasinoSettleRakeStruct>> OnGetCasinoAdminSettleRakeInfoSuccess;

        public event EventHandler<GenericEventArgs1<MiniCasinoUpdateCreditLimitStruct>> OnGetCasinoAdminAddUserCreditLimitInfoSuccess;

        public event EventHandler<GenericEventArgs1<MiniCasinoUserInfoVectorStruct>> OnGetCasinoUserGroupInfoSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGetCreateGroupInfoSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnBuyThemeError;

        /// <summary>
        /// Buy theme success is one of the few events whose payload starts with an int (followed by
        /// three strings), while its error event carries just one string.
        /// </summary>
        public event EventHandler<GenericEventArgs4<int, string, string, string>> OnBuyThemeSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnThemeStoreItemsError;

        public event EventHandler<GenericEventArgs2<string, VirtualThemeStore>> OnThemeStoreItemsSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnThemeStoreHashError;

        public event EventHandler<GenericEventArgs1<string>> OnThemeStoreHashSuccess;

        /// <summary>
        /// All four values arrive as strings, so subscribers must know their meaning by position
        /// and do any numeric parsing themselves.
        /// </summary>
        public event EventHandler<GenericEventArgs4<string, string, string, string>> OnTablePlayerMoneyUpdateReceived;

        public event EventHandler<GenericEventArgs1<MiniCasinoGroupInformationUpdateStruct>> OnGroupMoneyUpdateReceived;

        public event EventHandler<GenericEventArgs1<TournamentInfoStruct>> OnTournamentInfoReceived;

        public event EventHandler<GenericEventArgs1<TeenPattiPlayerTurnStruct>> OnPlayerTurnUpdateReceived;

        public event EventHandler<GenericEventArgs4<string, string, int, string>> OnRecvGiftItemSuccess;

        public event EventHandler<GenericEventArgs3<string, string, string>> OnRecvRedeemDiamondSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnBuyGiftSuccess;

        /// <summary>
        /// Like the gift items error, the buy gift error carries no payload, while its success
        /// carries a string.
        /// </summary>
        public event EventHandler OnBuyGiftError;

        public event EventHandler<GenericEventArgs1<DistributeCards>> OnDistributeCardsReceived;

        public event EventHandler<GenericEventArgs1<GameDealerInfo>> OnTipDealerReceived;

        public event EventHandler<GenericEventArgs1<GameDealerInfo>> OnChangeDealerReceived;

        public event EventHandler<GenericEventArgs1<GameDealerInfo>> OnDealerMessageReceived;

        public event EventHandler<GenericEventArgs1<TeenPattiResultStruct>> OnWinnerReceived;

        public event EventHandler<GenericEventArgs1<TeenPattiResultStruct>> OnSideShowResultReceived;

        public event EventHandler<GenericEventArgs4<string, string, string, bool>> OnSideShowReplyReceived;

        /// <summary>
        /// Carries four strings and a long; this is the only long-typed value in any event payload
        /// in this class.
        /// </summary>
        public event EventHandler<GenericEventArgs5<string, string, string, string, long>> OnSideShowReceived;

        public event EventHandler<GenericEventArgs1<TeenPattiResultStruct>> OnShowResultReceived;

        public event EventHandler<GenericEventArgs4<string, string, string, bool>> OnShowReplyReceived;

        public event EventHandler<GenericEventArgs4<string, string, string, string>> OnShowReceived;

        /// <summary>
        /// The largest payload here has seven values: two strings, a list of strings, three ints
        /// and a ShowSideShowState, all read by position.
        /// </summary>
        public event EventHandler<GenericEventArgs7<string, string, List<string>, int, int, int, ShowSideShowState>> OnCardsSeenReceived;

        public event EventHandler<GenericEventArgs4<string, string, string, List<string>>> OnBootReceived;

        public event EventHandler<GenericEventArgs1<SixCardInfo>> OnPlayerCardReceived;

        /// <summary>
        /// Table seat updates carry a string, a SeatInfoStruct and a bool flag.
        /// </summary>
        public event EventHandler<GenericEventArgs3<string, SeatInfoStruct, bool>> OnTableSeatUpdateReceived;

        public event EventHandler<GenericEventArgs2<string, string>> OnTableLeaveReceived;

        public event EventHandler<GenericEventArgs1<TeenPattiTableInfoStruct>> OnTableInformationReceived;

        public event EventHandler<GenericEventArgs1<PlayerInfoData>> OnPlayerUpdateMoneyReceived;

        public event EventHandler<GenericEventArgs1<TeenPattiPlayerTurnStruct>> OnPlayerTurnReceived;

        public event EventHandler<GenericEventArgs1<MoneyDistributionStruct>> OnMoneyDistributionReceived;

        public event EventHandler<GenericEventArgs1<BetInfo>> OnForceBetReceived;

        public event EventHandler<GenericEventArgs1<TeenPattiBetInfoStruct>> OnPlayerBetReceived;

        public event EventHandler<GenericEventArgs2<string, string>> OnLeaderPlayerReceived;

        public event EventHandler<GenericEventArgs5<string, string, string, string, bool>> OnFriendInvitationReceived;

        public event EventHandler<GenericEventArgs1<TableData>> OnCreatePriveteTableSuccess;

        /// <summary>
        /// Private table creation reports success with the TableData itself, but reports failure
        /// with a string and a bool.
        /// </summary>
        public event EventHandler<GenericEventArgs2<string, bool>> OnCreatePriveteTableError;

        public event EventHandler<GenericEventArgs1<string>> OnRedeemCouponSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnRedeemCouponError;

        public event EventHandler<GenericEventArgs2<string, string>> OnJoinTournamentSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnJoinTournamentError;

        public event EventHandler<GenericEventArgs2<string, string>> OnJoin6PattiTournamentSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnJoin6PattiTournamentError;

        public event EventHandler<GenericEventArgs1<string>> OnGetVariationModeError;

        public event EventHandler<GenericEventArgs1<List<Variation>>> OnGetVariationModeSuccess;

        public event EventHandler<GenericEventArgs1<List<TeenPattiButtonsOrderStruct>>> OnGetButtonsIndexReceived;

        public event EventHandler<GenericEventArgs1<SelectedVariation>> OnVariationModeSelectionReceived;

        /// <summary>
        /// The variation table success events are plain EventHandlers with no payload. Their error
        /// events carry a string and a bool.
        /// </summary>
        public event EventHandler OnJoinVariationTableSuccess;

        public event EventHandler<GenericEventArgs2<string, bool>> OnJoinVariationTableError;

        public event EventHandler OnJoinPremiumVariationTableSuccess;

        public event EventHandler<GenericEventArgs2<string, bool>> OnJoinPremiumVariationTableError;

        public event EventHandler<GenericEventArgs1<string>> OnSelectVariationSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnSelectVariationError;

        /// <summary>
        /// Unlike the Success/Error pairs around it, this variation event has no paired
        /// counterpart.
        /// </summary>
        public event EventHandler<GenericEventArgs1<ChooseVariationStruct>> OnChooseVariation;

        public event EventHandler<GenericEventArgs1<List<BetHistoryInfoStruct>>> OnGetBetHistorySuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGetBetHistoryError;

        public event EventHandler<GenericEventArgs1<BetMatchIdsStruct>> OnGetBetMatchesSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGetBetMatchesError;

        public event EventHandler<GenericEventArgs1<string>> OnGetBetNotificationCountSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGetBetNotificationCountError;

        public event EventHandler<GenericEventArgs1<BetNotificationStruct>> OnGetBetNotificationSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGetBetNotificationError;

        public event EventHandler<GenericEventArgs1<BetStuffStruct>> OnGetBetStuffSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGetBetStuffError;

        /// <summary>
        /// From here, the betting and match features each pair a typed success payload with a
        /// string-only error event.
        /// </summary>
        public event EventHandler<GenericEventArgs1<List<FriendBetStruct>>> OnGetFrndsBetHistorySuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGetFrndsBetHistoryError;

        public event EventHandler<GenericEventArgs1<MatchInfoStruct>> OnGetMatchInfoSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGetMatchInfoError;

        public event EventHandler<GenericEventArgs1<MatchOddsStruct>> OnGetMatchOddsSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnGetMatchOddsError;

        public event EventHandler<GenericEventArgs1<string>> OnWithdrawMoneySuccess;

        public event EventHandler<GenericEventArgs1<string>> OnWithdrawMoneyError;

        public event EventHandler<GenericEventArgs1<SetBetResult>> OnSetBetSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnSetBetError;

        public event EventHandler<GenericEventArgs1<string>> OnClearNotificationsSuccess;

        public event EventHandler<GenericEventArgs1<string>> OnClearNotificationsError;

        public event EventHandler<GenericEventArgs1<BetStuffStruct>> OnGetBetStuffReceived;

        public event EventHandler<GenericEventArgs1<string>> OnPayPerEventReceived;

        public event EventHandler<GenericEventArgs1<RedeemCouponInfoStruct>> OnIncomingRedeemCouponNotification;

        /// <summary>
        /// Switch table has an error event but no matching success event.
        /// </summary>
        public event EventHandler<GenericEventArgs1<string>> OnSwitchTableError;

        public event EventHandler<GenericEventArgs1<CricketInfoStruct>> OnGetCrickPokerGameInfoSuccess;

        public event EventHandler<GenericEventArgs1<CricketInfoStruct>> OnCrickPokerPlaySuccess;

        /// <summary>
        /// The cricket events are success-only, and two of them share CricketInfoStruct as their
        /// payload.
        /// </summary>
        public event EventHandler<GenericEventArgs1<CricketWinStruct>> OnCrickPokerWinSuccess;

        /// <summary>
        /// Packs the table data together with the platform and version strings into one three-value
        /// message. None of the arguments is checked in this method.
        /// </summary>
        public void CreateTeenPattiTable(TableData data, string platform, string version)
        {
            // Guard repeated in every request method: when there is no thread to post to, the
            // request is dropped without an exception and without any event being raised here.
            if (iMainThread_ != null)
            {
                GenericMessage3<TableData, string, string> message = new GenericMessage3<TableData, string, string>(data, platform, version);
                // Posting returns immediately, so this method yields no result to the caller.
                iMainThread_.Post(this, 0x27, message);
            }
        }

        /// <summary>
        /// No data travels with this request, so the message argument is null and the id alone
        /// identifies it.
        /// </summary>
        public void getInvitationList()
        {
            if (iMainThread_ != null)
            {
                iMainThread_.Post(this, 0x42, null);
            }
        }

        /// <summary>
        /// Like getInvitationList, this posts a null message and relies only on its id.
        /// </summary>
        public void getLeaderBoard()
        {
            if (iMainThread_ != null)
            {
                iMainThread_.Post(this, 0x2b, null);
            }
        }

        /// <summary>
        /// Wraps the coupon struct in a one-value message and passes it on without inspecting any
        /// of its fields.
        /// </summary>
        public void applyInviteCode(RedeemCouponStruct inviteCode)
        {
            if (iMainThread_ != null)
            {
                GenericMessage1<RedeemCouponStruct> message = new GenericMessage1<RedeemCouponStruct>(inviteCode);
                iMainThread_.Post(this, 0x2c, message);
            }
        }

        /// <summary>
        /// Takes the table id as a Jid, whereas InviteFriendToPrivateTable and JoinPublicTable take
        /// table ids as strings, so callers must hold the matching form.
        /// </summary>
        public void PlayerInfo(Jid tableId, string player)
        {
            if (iMainThread_ != null)
            {
                GenericMessage2<Jid, string> message = new GenericMessage2<Jid, string>(tableId, player);
                iMainThread_.Post(this, 0x24, message);
            }
        }

        /// <summary>
        /// The friend list is placed into the message as given; an empty or null list is not
        /// rejected in this method.
        /// </summary>
        public void InviteFriendToPrivateTable(string tableId, List<Jid> frndList)
        {
            if (iMainThread_ != null)
            {
                GenericMessage2<string, List<Jid>> message = new GenericMessage2<string, List<Jid>>(tableId, frndList);
                iMainThread_.Post(this, 0x25, message);
            }
        }

        public void JoinPublicTable(string tableId, string groupId, string platform)
        {
            if (iMainThread_ != null)
            {
                GenericMessage3<string, string, string> message = new GenericMessage3<string, string, string>(tableId, groupId, platform);
                // This id is written in decimal while its neighbours use hex: 40 equals 0x28,
                // which falls between CreateTeenPattiTable's 0x27 and JoinTournament's 0x29.
                iMainThread_.Post(this, 40, message);
            }
        }

        /// <summary>
        /// JoinTournament and Join6PattiTournament build identical GenericMessage2&lt;int,
        /// string&gt; messages from the same arguments. Only their ids, 0x29 and 0x2a, differ, so
        /// the id is the only thing that tells the two posted messages apart.
        /// </summary>
        public void JoinTournament(int level, string version)
        {
            if (iMainThread_ != null)
            {
                GenericMessage2<int, string> message = new GenericMessage2<int, string>(level, version);
                iMainThread_.Post(this, 0x29, message);
            }
        }

        /// <summary>
        /// Same shape as JoinTournament. Swapping the id between the two methods would make each
        /// post look exactly like the other.
        /// </summary>
        public void Join6PattiTournament(int level, string version)
        {
            if (iMainThread_ != null)
            {
                GenericMessage2<int, string> message = new GenericMessage2<int, string>(level, version);
                iMainThread_.Post(this, 0x2a, message);
            }
        }

        /// <summary>
        /// Posts TableInfoDialog first and platform second. JoinPremiumVariationTable posts the
        /// same two-string message type with platform first, so argument positions differ between
        /// these two premium joins.
        /// </summary>
        public void JoinPublicPremiumTable(string TableInfoDialog, string platform)
        {
            if (iMainThread_ != null)
            {
                GenericMessage2<string, string> message = new GenericMessage2<string, string>(TableInfoDialog, platform);
                iMainThread_.Post(this, 0x6f, message);
            }
        }

        public void JoinPremiumVariationTable(string platform, string version)
        {
            if (iMainThread_ != null)
            {
                GenericMessage2<string, string> message = new GenericMessage2<string, string>(platform, version);
                // Decimal 110 equals 0x6e, one below the 0x6f that JoinPublicPremiumTable uses.
                iMainThread_.Post(this, 110, message);
            }
        }

        /// <summary>
        /// The bet travels as a string, so no parsing or range check happens here. The cards
        /// parameter defaults to null and is posted as given; for example, getPlayerBetset(id,
        /// "100", false) posts the values id, "100", false and null.
        /// </summary>
        public void getPlayerBetset(string tableId, string bet, bool isRaised, List<string> cards = null)
        {
            if (iMainThread_ != null)
            {
                GenericMessage4<string, string, bool, List<string>> message = new GenericMessage4<string, string, bool, List<string>>(tableId, bet, isRaised, cards);
                iMainThread_.Post(this, 0x36, message);
            }
        }
    }
}
