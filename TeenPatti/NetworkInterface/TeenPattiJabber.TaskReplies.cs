using System;
using System.Collections.Generic;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Structs;

#if UNITY
using UnityEngine;
#endif

namespace TeenPatti.NetworkInterface
{
    internal partial class TeenPattiJabber : libjingleCSharp.Source.engine.Jabber
    {

        #region  RedeemCoupon

        private void IncomingRedeemCouponNotification(object sender,
            libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<Structs.RedeemCouponInfoStruct> e)
        {
            if (OnIncomingRedeemCouponNotification != null)
            {
                OnIncomingRedeemCouponNotification(this, e);
            }
        }
        private void PayPerEventReceived(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string> e)
        {
            if (OnPayPerEventReceived != null)
            {
                OnPayPerEventReceived(this, e);
            }
        }

        private void JoinPremiumTableError(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs2<string, bool> e)
        {
            if (OnJoinPremiumTableError != null)
            {
                OnJoinPremiumTableError(this, e);
            }
        }
        private void JoinPremiumTableSuccess(object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string> e)
        {
            if (OnJoinPremiumTableSuccess != null)
            {
                OnJoinPremiumTableSuccess(this, e);
            }
        }

        private void CreatePriveteTableSuccess(object sender, GenericEventArgs1<TableData> e)
        {
            if (OnCreatePriveteTableSuccess != null)
            {
                OnCreatePriveteTableSuccess(this, e);
            }
        }
        private void RedeemCouponSuccess(object sender, GenericEventArgs1<string> e)
        {
            if (OnRedeemCouponSuccess != null)
            {
                OnRedeemCouponSuccess(this, e);
            }
        }

        private void RedeemCouponError(object sender, GenericEventArgs1<string> e)
        {
            if (OnRedeemCouponError != null)
            {
                OnRedeemCouponError(this, e);
            }
        }
        private void CreatePriveteTableError(object sender, GenericEventArgs2<string, Boolean> e)
        {
            if (OnCreatePriveteTableError != null)
            {
                OnCreatePriveteTableError(this, e);
            }
        }
        #endregion.

        #region  VirtualGifts

        private void GetGiftsItemsError(object sender, EventArgs e)
        {
            if (OnGetGiftsItemsError != null)
            {
                OnGetGiftsItemsError(this, e);
            }
        }
        private void GetGiftsItemsSuccess(object sender, GenericEventArgs2<VirtualGiftsStore, string> e)
        {
            if (OnGetGiftsItemsSuccess != null)
            {
                OnGetGiftsItemsSuccess(this, e);
            }
        }
        private void GetGiftsHashError(object sender, EventArgs e)
        {
            if (OnGetGiftsHashError != null)
            {
                OnGetGiftsHashError(this, e);
            }
        }
        private void GetGiftsHashSuccess(object sender, GenericEventArgs1<string> e)
        {
            if (OnGetGiftsHashSuccess != null)
            {
                OnGetGiftsHashSuccess(this, e);
            }
        }
        #endregion .

        #region  Variation

        private void GetVariationModeError(object sender, GenericEventArgs1<string> e)
        {
            if (OnGetVariationModeError != null)
            {
                OnGetVariationModeError(this, e);
            }
        }
        private void GetButtonsIndexReceived(object sender, GenericEventArgs1<List<TeenPattiButtonsOrderStruct>> e)
        {
            if (OnGetButtonsIndexReceived != null)
            {
                OnGetButtonsIndexReceived(this, e);
            }
        }
        private void VariationModeSelectionReceived(object sender, GenericEventArgs1<SelectedVariation> e)
        {
            if (OnVariationModeSelectionReceived != null)
            {
                OnVariationModeSelectionReceived(this, e);
            }
        }

        private void JoinVariationTableSuccess(object sender, EventArgs e)
        {
            if (OnJoinVariationTableSuccess != null)
            {
                OnJoinVariationTableSuccess(this, e);
            }
        }
        private void JoinVariationTableError(object sender, GenericEventArgs2<string, Boolean> e)
        {
            if (OnJoinVariationTableError != null)
            {
                OnJoinVariationTableError(this, e);
            }
        }
        private void JoinPremiumVariationTableSuccess(object sender, EventArgs e)
        {
            if (OnJoinPremiumVariationTableSuccess != null)
            {
                OnJoinPremiumVariationTableSuccess(this, e);
            }
        }
        private void JoinPremiumVariationTableError(object sender, GenericEventArgs2<string, Boolean> e)
        {
            if (OnJoinPremiumVariationTableError != null)
            {
                OnJoinPremiumVariationTableError(this, e);
            }
        }
        private void SelectVariationSuccess(object sender, GenericEventArgs1<string> e)
        {
            if (OnSelectVariationSuccess != null)
            {
                OnSelectVariationSuccess(this, e);
            }
        }
        private void SelectVariationError(object sender, GenericEventArgs1<string> e)
        {
            if (OnSelectVariationError != null)
            {
                OnSelectVariationError(this, e);
            }
        }
        private void ChooseVariation(object sender, GenericEventArgs1<ChooseVariationStruct> e)
        {
            if (OnChooseVariation != null)
            {
                OnChooseVariation(this, e);
            }
        }
        private void GetVariationModeSuccess(object sender, GenericEventArgs1<List<Variation>> e)
        {
            if (OnGetVariationModeSuccess != null)
            {
                OnGetVariationModeSuccess(this, e);
            }
        }

        #endregion.

        #region  InAppPurchase

        private void GetInAppProductList(object sender, GenericEventArgs1<ProductListStruct> e)
        {
            if (OnGetInAppProductList != null)
            {
                OnGetInAppProductList(this, e);
            }
        }

        #endregion .

        #region  Sideshow.

        private void SideShowReplyError(object Sender, GenericEventArgs2<string, string> e)
        {
            if (OnSideShowReplyError != null)
            {
                OnSideShowReplyError(this, e);
            }
        }
        private void SideShowReplySuccess(object Sender, GenericEventArgs4<string, string, string, Boolean> e)
        {
            if (OnSideShowReplySuccess != null)
            {
                OnSideShowReplySuccess(this, e);
            }
        }
        private void SideShowError(object Sender, GenericEventArgs3<string, string, string> e)
        {
            if (OnSideShowError != null)
            {
                OnSideShowError(this, e);
            }
        }
        private void SideShowSuccess(object Sender, GenericEventArgs4<string, string, string, string> e)
        {
            if (OnSideShowSuccess != null)
            {
                OnSideShowSuccess(this, e);
            }
        }
        private void ShowError(object Sender, GenericEventArgs3<string, string, string> e)
        {
            if (OnShowError != null)
            {
                OnShowError(this, e);
            }
        }
        private void ShowSuccess(object Sender, GenericEventArgs2<string, string> e)
        {
            if (OnShowSuccess != null)
            {
                OnShowSuccess(this, e);
            }
        }

        #endregion

        #region Desired Seat Methods

        private void SelectDesiredSeatError(object sender, GenericEventArgs3<string, string, string> e)
        {
            if (OnSelectDesiredSeatError != null)
            {
                OnSelectDesiredSeatError(this, e);
            }
        }
        private void SelectDesiredSeatSuccess(object sender, GenericEventArgs2<string, string> e)
        {
            if (OnSelectDesiredSeatSuccess != null)
            {
                OnSelectDesiredSeatSuccess(this, e);
            }
        }
        #endregion
        #region  Seeing Own Cards Methods

        private void SeeMyCardsError(object sender, GenericEventArgs2<string, string> e)
        {
            if (OnSeeMyCardsError != null)
            {
                OnSeeMyCardsError(this, e);
            }
        }
        private void SeeMyCardsSuccess(object sender, GenericEventArgs1<string> e)
        {
            if (OnSeeMyCardsSuccess != null)
            {
                OnSeeMyCardsSuccess(this, e);
            }
        }
        #endregion

        #region  InviteToPrivateTable

        private void ReplyInviteToPrivateTableError(object sender, GenericEventArgs2<string, string> e)
        {
            if (OnReplyInviteToPrivateTableError != null)
            {
                OnReplyInviteToPrivateTableError(this, e);
            }
        }
        private void ReplyInviteToPrivateTableSuccess(object Sender, GenericEventArgs1<string> e)
        {
            if (OnReplyInviteToPrivateTableSuccess != null)
            {
                OnReplyInviteToPrivateTableSuccess(this, e);
            }
        }




        #endregion.

        #region  TableStandUp

        private void PlayerStandUpFromTableError(object sender, GenericEventArgs1<string> e)
        {
            if (OnPlayerStandUpFromTableError != null)
            {
                OnPlayerStandUpFromTableError(this, e);
            }
        }

        private void PlayerStandUpFromTableSuccess(object sender, GenericEventArgs2<string, Boolean> e)
        {
            if (OnPlayerStandUpFromTableSuccess != null)
            {
                OnPlayerStandUpFromTableSuccess(this, e);
            }
        }
        #endregion

        #region  TableLeave

        private void PlayerLeaveTableError(object sender, GenericEventArgs1<string> e)
        {
            if (OnPlayerLeaveTableError != null)
            {
                OnPlayerLeaveTableError(this, e);
            }
        }

        private void PlayerLeaveTableSuccess(object sender, GenericEventArgs1<string> e)
        {
            if (OnPlayerLeaveTableSuccess != null)
            {
                OnPlayerLeaveTableSuccess(this, e);
            }
        }
        #endregion

        #region  Switch

        public void SwitchTableError(object sender, GenericEventArgs1<string> e)
        {
            if (OnSwitchTableError != null)
            {
                OnSwitchTableError(this, e);
            }
        }
        #endregion

        #region  Bet

        private void PlayerBetSetError(object sender, GenericEventArgs1<BetInfo> e)
        {
            if (OnPlayerBetSetError != null)
            {
                OnPlayerBetSetError(this, e);
            }
        }

        private void PlayerBetSetSuccess(object sender, GenericEventArgs2<BetInfo, Boolean> e)
        {
            if (OnPlayerBetSetSuccess != null)
            {
                OnPlayerBetSetSuccess(this, e);
            }
        }
        #endregion

        #region  Use Credit
        private void PlayerUseCreditError(object sender, GenericEventArgs1<string> e)
        {
            if (OnPlayerUseCreditError != null)
            {
                OnPlayerUseCreditError(this, e);
            }
        }

        private void PlayerUseCreditSuccess(object sender, GenericEventArgs1<Poker.Structs.MiniCasinoUseCreditLimitStruct> e)
        {
            if (OnPlayerUseCreditSuccess != null)
            {

                OnPlayerUseCreditSuccess(this, e);
            }
        }
        #endregion

        #region Diamond Convert
        private void DiamondConvertError(object sender, GenericEventArgs2<string, string> e)
        {
#if UNITY
            Debug.LogError ("teenpattiJabber : DiamondConvertError" + e);
#endif
            if (OnDiamondConvertError != null)
            {
                OnDiamondConvertError(this, e);
            }
        }
        private void DiamondConvertSuccess(object sender, GenericEventArgs2<string, string> e)
        {
#if UNITY
            Debug.LogError ("teenpattiJabber : DiamondConvertSuccess");
#endif
            if (OnDiamondConvertSuccess != null)
            {
                OnDiamondConvertSuccess(this, e);
            }
        }
        #endregion
        #region  Join
        private void JoinError(object sender, GenericEventArgs2<string, bool> e)
        {
            if (OnJoinError != null)
            {
                OnJoinError(this, e);
            }
        }
        private void JoinSuccess(object sender, GenericEventArgs1<string> e)
        {
            if (OnJoinSuccess != null)
            {
                OnJoinSuccess(this, e);
            }
        }

        #endregion

        #region Join Tournament

        private void JoinTournamentSuccess(object sender, GenericEventArgs2<string, string> e)
        {
            if (OnJoinTournamentSuccess != null)
            {
                OnJoinTournamentSuccess(this, e);
            }
        }

        private void JoinTournamentError(object sender, GenericEventArgs1<string> e)
        {
            if (OnJoinTournamentError != null)
            {
                OnJoinTournamentError(this, e);
            }
        }

        private void Join6PattiTournamentSuccess(object sender, GenericEventArgs2<string, string> e)
        {
            if (OnJoin6PattiTournamentSuccess != null)
            {
                OnJoin6PattiTournamentSuccess(this, e);
            }
        }

        private void Join6PattiTournamentError(object sender, GenericEventArgs1<string> e)
        {
            if (OnJoin6PattiTournamentError != null)
            {
                OnJoin6PattiTournamentError(this, e);
            }
        }

        #endregion

        #region  InviteFriendsToPrivateTable

        private void InviteFriendsToPrivateTableError(object sender, GenericEventArgs2<string, string> e)
        {
            if (OnInviteFriendsToPrivateTableError != null)
            {
                OnInviteFriendsToPrivateTableError(this, e);
            }
        }
        private void InviteFriendsToPrivateTableSuccess(object sender, GenericEventArgs2<string, List<Jid>> e)
        {
            if (OnInviteFriendsToPrivateTableSuccess != null)
            {
                OnInviteFriendsToPrivateTableSuccess(this, e);
            }
        }


        #endregion

        #region  LevelList

        private void LevelListError(object sender, GenericEventArgs1<string> e)
        {
            if (OnLevelListError != null)
            {
                OnLevelListError(this, e);
            }
        }

        private void LevelListSuccess(object sender, GenericEventArgs1<List<TeenPattiLevelStruct>> e)
        {
            if (OnLevelListSuccess != null)
            {
                OnLevelListSuccess(this, e);
            }
        }
        #endregion

        #region  GameJoinRequest

        private void GameStuffError(object sender, GenericEventArgs1<string> e)
        {
            if (OnGameStuffError != null)
            {
                OnGameStuffError(this, e);
            }
        }
        private void GameStuffSuccess(object sender, GenericEventArgs1<GameStuffData> e)
        {
            if (OnGameStuffSuccess != null)
            {
                OnGameStuffSuccess(this, e);
            }
        }
        #endregion

        #region LeaderBoard


        private void GetLeaderBoardError(object sender, GenericEventArgs1<string> e)
        {
            if (OnGetLeaderBoardError != null)
            {
                OnGetLeaderBoardError(this, e);
            }
        }

        private void GetLeaderBoardSuccess(object sender, GenericEventArgs1<List<LeaderboardItemInfo>> e)
        {
            if (OnGetLeaderBoardSuccess != null)
            {
                OnGetLeaderBoardSuccess(this, e);
            }
        }

        #endregion

        #region GetPlayerInfo


        private void PlayerInfoError(object sender, GenericEventArgs1<GetPlayerInfoTaskData> e)
        {
            if (OnPlayerInfoError != null)
            {
                OnPlayerInfoError(this, e);
            }
        }

        private void PlayerInfoSuccess(object sender, GenericEventArgs1<GetPlayerInfoTaskData> e)
        {
            if (OnPlayerInfoSuccess != null)
            {
                OnPlayerInfoSuccess(this, e);
            }
        }
        #endregion

        #region InivtationList

        private void GetInvitationListSuccess(object sender, GenericEventArgs1<List<GameInvitationData>> e)
        {
            if (OnGetInvitationListSuccess != null)
            {
                OnGetInvitationListSuccess(this, e);
            }
        }
        private void GetInvitationListError(object sender, GenericEventArgs1<string> e)
        {
            if (OnGetInvitationListError != null)
            {
                OnGetInvitationListError(this, e);
            }
        }
        #endregion

        #region TipDealer
        private void TipDealerError(object sender, GenericEventArgs1<GameDealerInfo> e)
        {
            if (OnTipDealerError != null)
            {
                OnTipDealerError(this, e);
            }
        }
        private void TipDealerSuccess(object sender, GenericEventArgs1<GameDealerInfo> e)
        {
            if (OnTipDealerSuccess != null)
            {
                OnTipDealerSuccess(this, e);
            }
        }
        #endregion

        #region ChangeDealer - DealerChange
        private void ChangeDealerError(object sender, GenericEventArgs3<string, string, string> e)
        {
            if (OnChangeDealerError != null)
            {
                OnChangeDealerError(this, e);
            }
        }
        private void ChangeDealerSuccess(object sender, GenericEventArgs2<string, string> e)
        {
            if (OnChangeDealerSuccess != null)
            {
                OnChangeDealerSuccess(this, e);
            }
        }
        #endregion

        #region ChatAction - CommandHit
        private void ChatActionError(object sender, GenericEventArgs1<GameChatActionStruct> e)
        {
            if (OnChatActionError != null)
            {
                OnChatActionError(this, e);
            }
        }
        private void ChatActionSuccess(object sender, GenericEventArgs1<GameChatActionStruct> e)
        {
            if (OnChatActionSuccess != null)
            {
                OnChatActionSuccess(this, e);
            }
        }
        #endregion

        #region  DealerStore

        private void DealerStoreHashError(object sender, GenericEventArgs1<string> e)
        {
            if (OnDealerStoreHashError != null)
            {
                OnDealerStoreHashError(this, e);
            }
        }
        private void DealerStoreHashSuccess(object sender, GenericEventArgs1<string> e)
        {
            if (OnDealerStoreHashSuccess != null)
            {
                OnDealerStoreHashSuccess(this, e);
            }
        }
        private void DealerStoreItemsRetrieveError(object sender, GenericEventArgs1<string> e)
        {
            if (OnDealerStoreItemsRetrieveError != null)
            {
                OnDealerStoreItemsRetrieveError(this, e);
            }
        }
        private void DealerStoreItemsRetrieveSuccess(object sender, GenericEventArgs1<GameDealerStoreStruct> e)
        {
            if (OnDealerStoreItemsRetrieveSuccess != null)
            {
                OnDealerStoreItemsRetrieveSuccess(this, e);
            }
        }
        #endregion

        #region GetLeaderboardFriendInfo

        private void GetLeaderboardFriendInfoError(object sender, GenericEventArgs1<string> e)
        {
            if (OnGetLeaderboardFriendInfoError != null)
            {
                OnGetLeaderboardFriendInfoError(this, e);
            }
        }
        private void GetLeaderboardFriendInfoSuccess(object sender, GenericEventArgs1<PlayerTableInfo> e)
        {
            if (OnGetLeaderboardFriendInfoSuccess != null)
            {
                OnGetLeaderboardFriendInfoSuccess(this, e);
            }
        }
        #endregion
    }
}
