using System;
using UnityEngine;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

#if UNITY_WINRT && (!UNITY_EDITOR)
using P31WinPhoneStore;
using Microsoft.Devices;
#elif UNITY_ANDROID && (!UNITY_EDITOR)
using Tapjoy;
#else
#endif

using ICSharpCode.SharpZipLib.Zip;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;
using libjingleCSharp.Source.MessagingTasks;
using libjingleCSharp.Source.XMPP;
using Poker.Structs;
using ImagePickerLibrary;
using libjingleCSharp.Source;
using libjingleCSharp.Source.engine;
using UnityEngine.SocialPlatforms;

namespace TeenPatti.NetworkInterface
{
    public sealed partial class MainApp : MonoBehaviour, INotifyPropertyChanged {
        
        #region AppInitialization

        private void InitJabber() {
            if (m_jabber != null)
                return;
            m_jabber = new TeenPattiJabber(m_config);
            m_jabber.LoggedIn += new System.EventHandler(OnLoggedIn);
            m_jabber.LoggedOut += new System.EventHandler<LoggedOutEventArgs>(OnLoggedOut);
            m_jabber.StateChange += new System.EventHandler(OnStateChange);
            m_jabber.MessageRecieved += new System.EventHandler<MessageEventArgs>(OnMessageRecieved);
            m_jabber.StatusUpdate += new System.EventHandler<TypedEventArgs<Status>>(OnStatusUpdate);
            m_jabber.FriendsList += new System.EventHandler<GenericEventArgs2<List<FriendInfo>, bool>>(OnFriendsList);
            m_jabber.VCardUpdated += new System.EventHandler<FriendVCardEventArgs>(OnVCardUpdated);
            m_jabber.VCardError += new System.EventHandler<FriendVCardEventArgs>(OnVCardError);

            m_jabber.OnPlayerUpdateMoneyReceived += new System.EventHandler<GenericEventArgs1<PlayerInfoData>>(OnPlayerUpdateMoneyReceived);
            m_jabber.IncomingServerNotification += new System.EventHandler<GenericEventArgs1<AdminMessageStruct>>(OnIncomingServerNotification);

            m_jabber.OnActiveTableRetrieved += new System.EventHandler<GenericEventArgs1<Jid>>(OnActiveTableRetrieved);
            m_jabber.OnActiveTableRetrieveError += new System.EventHandler<GenericEventArgs1<string>>(OnActiveTableRetrievError);
            m_jabber.OnPromotionalGamesSuccess += new System.EventHandler<GenericEventArgs1<List<PromotionalGame>>>(OnPromotionalGamesSuccess);
            m_jabber.OnPromotionalGamesError += new System.EventHandler<GenericEventArgs1<string>>(OnPromotionalGamesError);
            m_jabber.OnGetPdmsListSuccess += new System.EventHandler<GenericEventArgs1<List<string>>>(OnGetPdmsListSuccess);
            m_jabber.OnGetPdmsListError += new System.EventHandler<GenericEventArgs1<string>>(OnGetPdmsListError);

            m_jabber.VCardSet += new System.EventHandler<GenericEventArgs1<VCardInfoStrt>>(OnVCardSet);
            m_jabber.OnGetGiftsItemsError += new System.EventHandler(OnGetGiftsItemsError);
            m_jabber.OnGetGiftsItemsSuccess += new System.EventHandler<GenericEventArgs2<VirtualGiftsStore, string>>(OnGetGiftsItemsSuccess);
            m_jabber.OnGetGiftsHashError += new System.EventHandler(OnGetGiftsHashError);
            m_jabber.OnGetGiftsHashSuccess += new System.EventHandler<GenericEventArgs1<string>>(OnGetGiftsHashSuccess);
            m_jabber.OnRecvGiftItemSuccess += new System.EventHandler<GenericEventArgs4<string, string, int, string>>(OnRecvGiftItemSuccess);
            m_jabber.OnRecvRedeemDiamondSuccess += new System.EventHandler<GenericEventArgs3<string, string, string>>(OnRecvRedeemDiamondSuccess);
            m_jabber.OnBuyGiftSuccess += new System.EventHandler<GenericEventArgs1<string>>(OnBuyGiftSuccess);
            m_jabber.OnBuyGiftError += new System.EventHandler(OnBuyGiftError);

            m_jabber.OnDistributeCardsReceived += new System.EventHandler<GenericEventArgs1<DistributeCards>>(OnDistributeCardsReceived);
            m_jabber.OnGetInvitationListSuccess += new System.EventHandler<GenericEventArgs1<List<GameInvitationData>>>(OnGetInvitationListSuccess);
            m_jabber.OnGetInvitationListError += new System.EventHandler<GenericEventArgs1<string>>(OnGetInvitationListError);
            m_jabber.OnGetInAppProductList += new System.EventHandler<GenericEventArgs1<ProductListStruct>>(OnGetInAppProductList);
            m_jabber.OnPaymentReceiptSuccess += new System.EventHandler<GenericEventArgs1<string>>(OnPaymentReceiptSuccess);
            m_jabber.OnPaymentReceiptError += new System.EventHandler<GenericEventArgs3<string, string, string>>(OnPaymentReceiptError);
            
            //on invite friends event handlers
            m_jabber.OnInviteFriendsToPrivateTableError += new System.EventHandler<GenericEventArgs2<string, string>>(OnInviteFriendsToPrivateTableError);
            m_jabber.OnInviteFriendsToPrivateTableSuccess += new System.EventHandler<GenericEventArgs2<string, List<Jid>>>(OnInviteFriendsToPrivateTableSuccess);
            m_jabber.OnFriendInvitationReceived += new System.EventHandler<GenericEventArgs5<string, string, string, string, bool>>(OnFriendInvitationReceived);

            //on side show event handlers
            m_jabber.OnSideShowReplyError += new System.EventHandler<GenericEventArgs2<string, string>>(OnSideShowReplyError);
            m_jabber.OnSideShowReplySuccess += new System.EventHandler<GenericEventArgs4<string, string, string, bool>>(OnSideShowReplySuccess);

            //side show requesting Event handlers
            m_jabber.OnSideShowError += new System.EventHandler<GenericEventArgs3<string, string, string>>(OnSideShowError);
            m_jabber.OnSideShowSuccess += new System.EventHandler<GenericEventArgs4<string, string, string, string>>(OnSideShowSuccess);

            //On Show action event handlers
            m_jabber.OnShowError += new System.EventHandler<GenericEventArgs3<string, string, string>>(OnShowError);
            m_jabber.OnShowSuccess += new System.EventHandler<GenericEventArgs2<string, string>>(OnShowSuccess);

            //on select seat event handlers
            m_jabber.OnSelectDesiredSeatError += new System.EventHandler<GenericEventArgs3<string, string, string>>(OnSelectDesiredSeatError);
            m_jabber.OnSelectDesiredSeatSuccess += new System.EventHandler<GenericEventArgs2<string, string>>(OnSelectDesiredSeatSuccess);

            //on see my cards event handlers
            m_jabber.OnSeeMyCardsError += new System.EventHandler<GenericEventArgs2<string, string>>(OnSeeMyCardsError);
            m_jabber.OnSeeMyCardsSuccess += new System.EventHandler<GenericEventArgs1<string>>(OnSeeMyCardsSuccess);

            //on invite tp priveate
            m_jabber.OnReplyInviteToPrivateTableError += new System.EventHandler<GenericEventArgs2<string, string>>(OnReplyInviteToPrivateTableError);
            m_jabber.OnReplyInviteToPrivateTableSuccess += new System.EventHandler<GenericEventArgs1<string>>(OnReplyInviteToPrivateTableSuccess);

            //on player standup from table
            m_jabber.OnPlayerStandUpFromTableError += new System.EventHandler<GenericEventArgs1<string>>(OnPlayerStandUpFromTableError);
            m_jabber.OnPlayerStandUpFromTableSuccess += new System.EventHandler<GenericEventArgs2<string, bool>>(OnPlayerStandUpFromTableSuccess);

            //on player leave table
            m_jabber.OnPlayerLeaveTableError += new System.EventHandler<GenericEventArgs1<string>>(OnPlayerLeaveTableError);
            m_jabber.OnPlayerLeaveTableSuccess += new System.EventHandler<GenericEventArgs1<string>>(OnPlayerLeaveTableSuccess);

            //on player bet set event handler
            m_jabber.OnPlayerBetSetError += new System.EventHandler<GenericEventArgs1<BetInfo>>(OnPlayerBetSetError);
            m_jabber.OnPlayerBetSetSuccess += new System.EventHandler<GenericEventArgs2<BetInfo, bool>>(OnPlayerBetSetSuccess);

            //on player use credit event handler
            m_jabber.OnPlayerUseCreditError += new System.EventHandler<GenericEventArgs1<String>>(OnPlayerUseCreditError);
            m_jabber.OnPlayerUseCreditSuccess += new System.EventHandler<GenericEventArgs1<MiniCasinoUseCreditLimitStruct>>(OnPlayerUseCreditSuccess);


			//on get diamonds event handlers
			m_jabber.OnDiamondConvertError += new System.EventHandler<GenericEventArgs2<string, string>>(OnDiamondConvertError);
			m_jabber.OnDiamondConvertSuccess += new System.EventHandler<GenericEventArgs2<string, string>>(OnDiamondConvertSuccess);

			//on get level list event handler
			m_jabber.OnLevelListError += new System.EventHandler<GenericEventArgs1<string>>(OnLevelListError);
			m_jabber.OnLevelListSuccess += new System.EventHandler<GenericEventArgs1<List<TeenPattiLevelStruct>>>(OnLevelListSuccess);

			//on get game stuff event handlers
			m_jabber.OnGameStuffError += new System.EventHandler<GenericEventArgs1<string>>(OnGameStuffError);
			m_jabber.OnGameStuffSuccess += new System.EventHandler<GenericEventArgs1<GameStuffData>>(OnGameStuffSuccess);

			//on GetLeaderboard event handlers
			m_jabber.OnGetLeaderBoardError += new System.EventHandler<GenericEventArgs1<string>>(OnGetLeaderBoardError);
			m_jabber.OnGetLeaderBoardSuccess += new System.EventHandler<GenericEventArgs1<List<LeaderboardItemInfo>>>(OnGetLeaderBoardSuccess);

			//on GetPlayerInfo event handlers
			m_jabber.OnPlayerInfoError += new System.EventHandler<GenericEventArgs1<GetPlayerInfoTaskData>>(OnPlayerInfoError);
			m_jabber.OnPlayerInfoSuccess += new System.EventHandler<GenericEventArgs1<GetPlayerInfoTaskData>>(OnPlayerInfoSuccess);

			//on tip and change dealer event handler
			m_jabber.OnTipDealerError += new System.EventHandler<GenericEventArgs1<GameDealerInfo>>(OnTipDealerError);
			m_jabber.OnTipDealerSuccess += new System.EventHandler<GenericEventArgs1<GameDealerInfo>>(OnTipDealerSuccess);

			m_jabber.OnChangeDealerError += new System.EventHandler<GenericEventArgs3<string, string, string>>(OnChangeDealerError);
			m_jabber.OnChangeDealerSuccess += new System.EventHandler<GenericEventArgs2<string, string>>(OnChangeDealerSuccess);

			//on chat event handlers
			m_jabber.OnChatActionError += new System.EventHandler<GenericEventArgs1<GameChatActionStruct>>(OnChatActionError);
			m_jabber.OnChatActionSuccess += new System.EventHandler<GenericEventArgs1<GameChatActionStruct>>(OnChatActionSuccess);

			//on DealerStore event handler
			m_jabber.OnDealerStoreHashError += new System.EventHandler<GenericEventArgs1<string>>(OnDealerStoreHashError);
			m_jabber.OnDealerStoreHashSuccess += new System.EventHandler<GenericEventArgs1<string>>(OnDealerStoreHashSuccess);

			m_jabber.OnDealerStoreItemsRetrieveError += new System.EventHandler<GenericEventArgs1<string>>(OnDealerStoreItemsRetrieveError);
			m_jabber.OnDealerStoreItemsRetrieveSuccess += new System.EventHandler<GenericEventArgs1<GameDealerStoreStruct>>(OnDealerStoreItemsRetrieveSuccess);

			//on leaderboard firned error and success event handler
			m_jabber.OnGetLeaderboardFriendInfoError += new System.EventHandler<GenericEventArgs1<string>>(OnGetLeaderboardFriendInfoError);
			m_jabber.OnGetLeaderboardFriendInfoSuccess += new System.EventHandler<GenericEventArgs1<PlayerTableInfo>>(OnGetLeaderboardFriendInfoSuccess);

			//handlers for mini casino
			m_jabber.OnGetCasinoAdminGroupInfoSuccess += new EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>>(OnGetCasinoAdminGroupInfoSuccess);
			m_jabber.OnGetCasinoAdminGroupCouponCodeInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoAdminAllUsersInviteInfoStruct>>(OnGetCasinoAdminGroupCouponCodeInfoSuccess);
			m_jabber.OnGetCasinoRegenerateCouponCodeInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoRegenerateCouponStruct>>(OnGetCasinoRegenerateCouponCodeInfoSuccess);
			m_jabber.OnGetAdminBlockUserInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct>>(OnGetAdminBlockUserInfoSuccess);
			m_jabber.OnGetAdminUnBlockUserInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct>>(OnGetAdminUnBlockUserInfoSuccess);
			m_jabber.OnGetAdminSettlekUserCreditUsedInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoSettleCreditUsedStruct>>(OnGetAdminSettleUserCreditUsedInfoSuccess);
			m_jabber.OnGetCasinoAdminAddGroupBalInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoUpdateGroupBalance>>(OnGetCasinoAdminAddGroupBalInfoSuccess);
			m_jabber.OnGetCasinoAdminAddUserBalInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoUpdateUserBalance>>(OnGetCasinoAdminAddUserBalInfoSuccess);
			m_jabber.OnGetCasinoAdminAddUserSeatInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoUpdateUserSeats>>(OnGetCasinoAdminAddUserSeatInfoSuccess);
			m_jabber.OnGetCasinoAdminSettleRakeInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoSettleRakeStruct>>(OnGetCasinoAdminSettleInfoSuccess);
			m_jabber.OnGetCasinoAdminAddUserCreditLimitInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoUpdateCreditLimitStruct>>(OnGetCasinoAdminAddUserCreditLimitInfoSuccess);
			m_jabber.OnGetCasinoUserGroupInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoUserInfoVectorStruct>>(OnGetCasinoUserGroupInfoSuccess);
			m_jabber.OnGetCreateGroupInfoSuccess += new EventHandler<GenericEventArgs1<String>>(OnGetCreateGroupInfoSuccess);
			

			//on buy theme listeners
			m_jabber.OnBuyThemeError += new System.EventHandler<GenericEventArgs1<string>>(OnBuyThemeError);
			m_jabber.OnBuyThemeSuccess += new System.EventHandler<GenericEventArgs4<int, string, string, string>>(OnBuyThemeSuccess);

			m_jabber.OnThemeStoreItemsError += new System.EventHandler<GenericEventArgs1<string>>(OnThemeStoreItemsError);
			m_jabber.OnThemeStoreItemsSuccess += new System.EventHandler<GenericEventArgs2<string, VirtualThemeStore>>(OnThemeStoreItemsSuccess);
			m_jabber.OnThemeStoreHashError += new System.EventHandler<GenericEventArgs1<string>>(OnThemeStoreHashError);
			m_jabber.OnThemeStoreHashSuccess += new System.EventHandler<GenericEventArgs1<string>>(OnThemeStoreHashSuccess);


			//Teen Patti Engine
			//on th money update
			m_jabber.OnTablePlayerMoneyUpdateReceived += new System.EventHandler<GenericEventArgs4<string, string, string, string>>(OnTablePlayerMoneyUpdateReceived);
			
			//on th group money update
			m_jabber.OnGroupMoneyUpdateReceived += new System.EventHandler<GenericEventArgs1<MiniCasinoGroupInformationUpdateStruct>>(OnGroupMoneyUpdateReceived);

			//player turn update event handler
			m_jabber.OnPlayerTurnUpdateReceived += new EventHandler<GenericEventArgs1<TeenPattiPlayerTurnStruct>>(OnPlayerTurnUpdateReceived);

            //on tip dealer event handler
            m_jabber.OnTipDealerReceived += new System.EventHandler<GenericEventArgs1<GameDealerInfo>>(OnTipDealerReceived);
            //on change dealer event handler
            m_jabber.OnChangeDealerReceived += new System.EventHandler<GenericEventArgs1<GameDealerInfo>>(OnChangeDealerReceived);
            //on dealer message event handler
            m_jabber.OnDealerMessageReceived += new System.EventHandler<GenericEventArgs1<GameDealerInfo>>(OnDealerMessageReceived);

            //on winner message event handler
            m_jabber.OnWinnerReceived += new System.EventHandler<GenericEventArgs1<TeenPattiResultStruct>>(OnWinnerReceived);
            //on sidshow result message
            m_jabber.OnSideShowResultReceived += new System.EventHandler<GenericEventArgs1<TeenPattiResultStruct>>(OnSideShowResultReceived);
            //on side show reply received
            m_jabber.OnSideShowReplyReceived += new System.EventHandler<GenericEventArgs4<string, string, string, bool>>(OnSideShowReplyReceived);
            //on side show reception
            m_jabber.OnSideShowReceived += new System.EventHandler<GenericEventArgs5<string, string, string, string, long>>(OnSideShowReceived);
            //on show result message
            m_jabber.OnShowResultReceived += new System.EventHandler<GenericEventArgs1<TeenPattiResultStruct>>(OnShowResultReceived);
            //on show reply received
            m_jabber.OnShowReplyReceived += new System.EventHandler<GenericEventArgs4<string, string, string, bool>>(OnShowReplyReceived);
            //on show reception
            m_jabber.OnShowReceived += new System.EventHandler<GenericEventArgs4<string, string, string, string>>(OnShowReceived);

            //on card seen reception
            m_jabber.OnCardsSeenReceived += new System.EventHandler<GenericEventArgs7<string, string, List<string>, int, int, int, ShowSideShowState>>(OnCardsSeenReceived);

            //on boot
            m_jabber.OnBootReceived += new System.EventHandler<GenericEventArgs4<string, string, string, List<string>>>(OnBootReceived);

            //on distribute six cards event handler
            m_jabber.OnPlayerCardReceived += new EventHandler<GenericEventArgs1<SixCardInfo>>(OnPlayerCardReceived);


            m_jabber.OnTableSeatUpdateReceived += new EventHandler<GenericEventArgs3<string, SeatInfoStruct, bool>>(OnTableSeatUpdateReceived);
            m_jabber.OnTableLeaveReceived += new System.EventHandler<GenericEventArgs2<string, string>>(OnTableLeaveReceived);
            m_jabber.OnTableInformationReceived += new System.EventHandler<GenericEventArgs1<TeenPattiTableInfoStruct>>(OnTableInformationReceived);
            m_jabber.OnPlayerTurnReceived += new System.EventHandler<GenericEventArgs1<TeenPattiPlayerTurnStruct>>(OnPlayerTurnReceived);
            m_jabber.OnMoneyDistributionReceived += new System.EventHandler<GenericEventArgs1<MoneyDistributionStruct>>(OnMoneyDistributionReceived);
            
            m_jabber.OnForceBetReceived += new System.EventHandler<GenericEventArgs1<BetInfo>>(OnForceBetReceived);

            m_jabber.OnPlayerBetReceived += new System.EventHandler<GenericEventArgs1<TeenPattiBetInfoStruct>>(OnPlayerBetReceived);


            m_jabber.OnLeaderPlayerReceived += new System.EventHandler<GenericEventArgs2<string, string>>(OnLeaderPlayerReceived);

            //on join event handler
            m_jabber.OnJoinSuccess += new EventHandler<GenericEventArgs1<string>>(OnJoinTableSuccess);
            m_jabber.OnJoinError += new System.EventHandler<GenericEventArgs2<string, bool>>(OnJoinError);

            //on premium join event handler
            m_jabber.OnJoinPremiumTableSuccess += new EventHandler<GenericEventArgs1<string>>(OnJoinPremiumTableSuccess);
            m_jabber.OnJoinPremiumTableError += new System.EventHandler<GenericEventArgs2<string, bool>>(OnJoinPremiumTableError);

            //on private table event handler
            m_jabber.OnCreatePriveteTableSuccess += new System.EventHandler<GenericEventArgs1<TableData>>(OnCreatePriveteTableSuccess);
            m_jabber.OnCreatePriveteTableError += new System.EventHandler<GenericEventArgs2<string, bool>>(OnCreatePriveteTableError);

            //on coupon redeem event handler
            m_jabber.OnRedeemCouponSuccess += new System.EventHandler<GenericEventArgs1<string>>(OnRedeemCouponSuccess);
            m_jabber.OnRedeemCouponError += new System.EventHandler<GenericEventArgs1<string>>(OnRedeemCouponError);

            //on join tournament handler
            m_jabber.OnJoinTournamentSuccess += new System.EventHandler<GenericEventArgs2<string, string>>(OnJoinTournamentSuccess);
            m_jabber.OnJoinTournamentError += new System.EventHandler<GenericEventArgs1<string>>(OnJoinTournamentError);

            //on Join6PattiTournament handler
            m_jabber.OnJoin6PattiTournamentSuccess += new System.EventHandler<GenericEventArgs2<string, string>>(OnJoin6PattiTournamentSuccess);
            m_jabber.OnJoin6PattiTournamentError += new System.EventHandler<GenericEventArgs1<string>>(OnJoin6PattiTournamentError);

            //on tournament handler
            m_jabber.OnTournamentInfoReceived += new System.EventHandler<GenericEventArgs1<TournamentInfoStruct>>(OnTournamentInfoReceived);


            m_jabber.OnGetVariationModeSuccess += new System.EventHandler<GenericEventArgs1<List<Variation>>>(OnGetVariationModeSuccess);
            m_jabber.OnGetVariationModeError += new System.EventHandler<GenericEventArgs1<string>>(OnGetVariationModeError);
            //listeners to handle buttons order response
            m_jabber.OnGetButtonsIndexReceived += new EventHandler<GenericEventArgs1<List<TeenPattiButtonsOrderStruct>>>(OnGetButtonsIndexReceived);

            //on variation selection received listener
            m_jabber.OnVariationModeSelectionReceived += new System.EventHandler<GenericEventArgs1<SelectedVariation>>(OnVariationModeSelectionReceived);

            //event handling for JoinVariationTable
            m_jabber.OnJoinVariationTableSuccess += new System.EventHandler(OnJoinVariationTableSuccess);
            m_jabber.OnJoinVariationTableError += new System.EventHandler<GenericEventArgs2<String, Boolean>>(OnJoinVariationTableError);

            //event handling for JoinPremiumVariationTable
            m_jabber.OnJoinPremiumVariationTableSuccess += new System.EventHandler(OnJoinPremiumVariationTableSuccess);
            m_jabber.OnJoinPremiumVariationTableError += new System.EventHandler<GenericEventArgs2<String, Boolean>>(OnJoinPremiumVariationTableError);

            //event handling for select variation
            m_jabber.OnSelectVariationSuccess += new System.EventHandler<GenericEventArgs1<String>>(OnSelectVariationSuccess);
            m_jabber.OnSelectVariationError += new System.EventHandler<GenericEventArgs1<String>>(OnSelectVariationError);

            //listerners on receive choose variations
            m_jabber.OnChooseVariation += new System.EventHandler<GenericEventArgs1<ChooseVariationStruct>>(OnChooseVariation);

            //rejoin callbacks
            m_jabber.OnRejoinTableError += new System.EventHandler<GenericEventArgs3<Jid, Boolean, String>>(OnReJoinTableError);
            m_jabber.OnRejoinTableSuccess += new System.EventHandler<GenericEventArgs2<Jid, Boolean>>(OnReJoinTableSuccess);


            // callback for bet stuff
            m_jabber.OnGetBetStuffReceived += new System.EventHandler<GenericEventArgs1<BetStuffStruct>>(OnGetBetStuffReceived);

            // callback for bet history
            m_jabber.OnGetBetHistorySuccess += new System.EventHandler<GenericEventArgs1<List<BetHistoryInfoStruct>>>(OnGetBetHistorySuccess);
            m_jabber.OnGetBetHistoryError += new System.EventHandler<GenericEventArgs1<String>>(OnGetBetHistoryError);


            //on get bet matches event handlers
            m_jabber.OnGetBetMatchesSuccess += new System.EventHandler<GenericEventArgs1<BetMatchIdsStruct>>(OnGetBetMatchesSuccess);
            m_jabber.OnGetBetMatchesError += new System.EventHandler<GenericEventArgs1<String>>(OnGetBetMatchesError);

            //on get bet notification count event handlers
            m_jabber.OnGetBetNotificationCountSuccess += new System.EventHandler<GenericEventArgs1<String>>(OnGetBetNotificationCountSuccess);
            m_jabber.OnGetBetNotificationCountError += new System.EventHandler<GenericEventArgs1<String>>(OnGetBetNotificationCountError);

            //on get bet notification event handlers
            m_jabber.OnGetBetNotificationSuccess += new System.EventHandler<GenericEventArgs1<BetNotificationStruct>>(OnGetBetNotificationSuccess);
            m_jabber.OnGetBetNotificationError += new System.EventHandler<GenericEventArgs1<String>>(OnGetBetNotificationError);

            //on get bet stuff event handlers
            m_jabber.OnGetBetStuffSuccess += new System.EventHandler<GenericEventArgs1<BetStuffStruct>>(OnGetBetStuffSuccess);
            m_jabber.OnGetBetStuffError += new System.EventHandler<GenericEventArgs1<String>>(OnGetBetStuffError);

            //on get friends bets event handlers
            m_jabber.OnGetFrndsBetHistorySuccess += new System.EventHandler<GenericEventArgs1<List<FriendBetStruct>>>(OnGetFrndsBetHistorySuccess);
            m_jabber.OnGetFrndsBetHistoryError += new System.EventHandler<GenericEventArgs1<String>>(OnGetFrndsBetHistoryError);

            //on get matches bet info event handlers
            m_jabber.OnGetMatchInfoSuccess += new System.EventHandler<GenericEventArgs1<MatchInfoStruct>>(OnGetMatchInfoSuccess);
            m_jabber.OnGetMatchInfoError += new System.EventHandler<GenericEventArgs1<String>>(OnGetMatchInfoError);

            //get match odds bet event handlers
            m_jabber.OnGetMatchOddsSuccess += new System.EventHandler<GenericEventArgs1<MatchOddsStruct>>(OnGetMatchOddsSuccess);
            m_jabber.OnGetMatchOddsError += new System.EventHandler<GenericEventArgs1<String>>(OnGetMatchOddsError);


            //on withdraw money event handlers
            m_jabber.OnWithdrawMoneySuccess += new System.EventHandler<GenericEventArgs1<String>>(OnWithdrawMoneySuccess);
            m_jabber.OnWithdrawMoneyError += new System.EventHandler<GenericEventArgs1<String>>(OnWithdrawMoneyError);

            //on set bet event handlers
            m_jabber.OnSetBetSuccess += new System.EventHandler<GenericEventArgs1<SetBetResult>>(OnSetBetSuccess);
            m_jabber.OnSetBetError += new System.EventHandler<GenericEventArgs1<String>>(OnSetBetError);

            //on clear notifications event handlers
            m_jabber.OnClearNotificationsSuccess += new System.EventHandler<GenericEventArgs1<String>>(OnClearNotificationsSuccess);
            m_jabber.OnClearNotificationsError += new System.EventHandler<GenericEventArgs1<String>>(OnClearNotificationsError);

            // on PayPerEvent callback
            m_jabber.OnPayPerEventReceived += new System.EventHandler<GenericEventArgs1<String>>(OnGetPayPerEventReceived);
            m_jabber.OnIncomingRedeemCouponNotification += new System.EventHandler<GenericEventArgs1<RedeemCouponInfoStruct>>(OnIncomingRedeemCouponNotification);

            // on switchtable event handlers
            m_jabber.OnSwitchTableError += new System.EventHandler<GenericEventArgs1<String>>(OnSwitchTableError);

            // on crick poker event handlers
            m_jabber.OnGetCrickPokerGameInfoSuccess += new System.EventHandler<GenericEventArgs1<CricketInfoStruct>>(OnGetCrickPokerGameInfoSuccess);
            m_jabber.OnCrickPokerPlaySuccess += new System.EventHandler<GenericEventArgs1<CricketInfoStruct>>(OnCrickPokerPlaySuccess);
            m_jabber.OnCrickPokerWinSuccess += new System.EventHandler<GenericEventArgs1<CricketWinStruct>>(OnCrickPokerWinSuccess);
        }
        #endregion
    }
}
