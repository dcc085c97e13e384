/*
 * Forwards the results of networked tasks to the rest of the app. Each handler takes the event
 * args of a task's success or error event and builds an object array. The array's first element is
 * a CallbackMessages code, and the event's payload fields follow in their declared order. The
 * handler then passes that array to Dispatcher.BeginInvoke as the only element of a new outer
 * array. The handlers keep no state and check nothing, so payloads reach the dispatcher as they
 * arrive, nulls included. A coroutine at the end pings a fixed host with a ten-second limit and
 * reports changes of the shared NetworkAvailable flag through OnNetworkChange.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using TeenPatti.Structs;
using Poker.Structs;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using UnityEngine;

namespace TeenPatti.NetworkInterface
{
   public sealed partial class MainApp : MonoBehaviour, INotifyPropertyChanged
   {
       /// <summary>
       /// Handles a credit-limit update for a user: the MiniCasinoUpdateCreditLimitStruct goes at
       /// index 1, after the code. This handler, like every one below, wraps param in a fresh
       /// one-element object array, so the callee gets the whole message as a single item at index
       /// 0 of its argument.
       /// </summary>
       void OnGetCasinoAdminAddUserCreditLimitInfoSuccess(object sender, GenericEventArgs1<MiniCasinoUpdateCreditLimitStruct> e)
       {
           object[] param = { CallbackMessages.MSG_CASINO_ADMIN_ADD_USER_CREDIT_LIMIT_INFO_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Same two-element layout for the settle-rake reply: the code, then the
       /// MiniCasinoSettleRakeStruct.
       /// </summary>
       void OnGetCasinoAdminSettleInfoSuccess(object sender, GenericEventArgs1<MiniCasinoSettleRakeStruct> e)
       {
           object[] param = { CallbackMessages.MSG_CASINO_ADMIN_SETTLE_RAKE_INFO_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// The group's user list arrives as one MiniCasinoUserInfoVectorStruct and is passed whole,
       /// not split into entries, so the receiver finds the vector object at index 1.
       /// </summary>
       void OnGetCasinoUserGroupInfoSuccess(object sender, GenericEventArgs1<MiniCasinoUserInfoVectorStruct> e)
       {
           object[] param = { CallbackMessages.MSG_CASINO_USER_GROUP_INFO_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// The created group's reply is a single string, passed on without any parsing here.
       /// </summary>
       void OnGetCreateGroupInfoSuccess(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_CREATE_GROUP_INFO_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Only the error outcome of the friend leaderboard request has a handler in this file; its
       /// string goes at index 1.
       /// </summary>
       void OnGetLeaderboardFriendInfoError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_LEADER_BOARD_FRIEND_INFO_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Dealer store items and the dealer store hash travel as separate messages: item success
       /// carries a GameDealerStoreStruct, while the hash replies and both errors carry strings.
       /// </summary>
       void OnDealerStoreItemsRetrieveSuccess(object sender, GenericEventArgs1<GameDealerStoreStruct> e)
       {
           object[] param = { CallbackMessages.MSG_DEALER_STORE_ITEMS_RETRIEVE_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnDealerStoreItemsRetrieveError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_DEALER_STORE_ITEMS_RETRIEVE_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// The hash string is passed as received; any comparison with a stored hash happens in the
       /// receiver.
       /// </summary>
       void OnDealerStoreHashSuccess(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_DEALER_STORE_HASH_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnDealerStoreHashError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_DEALER_STORE_HASH_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Chat action error and success both carry a GameChatActionStruct, so a failed action
       /// reaches the receiver in the same shape as a successful one and only the code tells them
       /// apart.
       /// </summary>
       void OnChatActionError(object sender, GenericEventArgs1<GameChatActionStruct> e)
       {
           object[] param = { CallbackMessages.MSG_CHAT_ACTION_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnChatActionSuccess(object sender, GenericEventArgs1<GameChatActionStruct> e)
       {
           object[] param = { CallbackMessages.MSG_CHAT_ACTION_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Success sends two strings, giving an array of length 3; the matching error handler below
       /// sends three strings, length 4. A receiver switching on the code must read the lengths to
       /// match.
       /// </summary>
       void OnChangeDealerSuccess(object sender, GenericEventArgs2<string, string> e)
       {
           object[] param = { CallbackMessages.MSG_CHANGE_DEALER_SUCCESS ,e.data1_, e.data2_};
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnChangeDealerError(object sender, GenericEventArgs3<string, string, string> e)
       {
           object[] param = { CallbackMessages.MSG_CHANGE_DEALER_ERROR, e.data1_, e.data2_, e.data3_};
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Tip success and tip error both carry a GameDealerInfo, so the dealer involved is known in
       /// either case.
       /// </summary>
       void OnTipDealerSuccess(object sender, GenericEventArgs1<GameDealerInfo> e)
       {
           object[] param = { CallbackMessages.MSG_TIP_DEALER_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnTipDealerError(object sender, GenericEventArgs1<GameDealerInfo> e)
       {
           object[] param = { CallbackMessages.MSG_TIP_DEALER_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Invitation list error carries a string; success carries the
       /// List&lt;GameInvitationData&gt; reference itself, so an empty list arrives as an empty
       /// list and the receiver sees the same list object.
       /// </summary>
       void OnGetInvitationListError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_INVITATION_LIST_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGetInvitationListSuccess(object sender, GenericEventArgs1<List<GameInvitationData>> e)
       {
           object[] param = { CallbackMessages.MSG_INVITATION_LIST_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Both player-info outcomes carry a GetPlayerInfoTaskData, so the error message has the
       /// same length and type at index 1 as the success message.
       /// </summary>
       void OnPlayerInfoSuccess(object sender, GenericEventArgs1<GetPlayerInfoTaskData> e)
       {
           object[] param = { CallbackMessages.MSG_PLAYER_INFO_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnPlayerInfoError(object sender, GenericEventArgs1<GetPlayerInfoTaskData> e)
       {
           object[] param = { CallbackMessages.MSG_PLAYER_INFO_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Leaderboard success passes the List&lt;LeaderboardItemInfo&gt; whole; the error below
       /// passes a string at the same index.
       /// </summary>
       void OnGetLeaderBoardSuccess(object sender, GenericEventArgs1<List<LeaderboardItemInfo>> e)
       {
           object[] param = { CallbackMessages.MSG_LEADER_BOARD_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGetLeaderBoardError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_LEADER_BOARD_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// The level list arrives as a List&lt;TeenPattiLevelStruct&gt; and is passed on whole, not
       /// copied or filtered.
       /// </summary>
       void OnLevelListSuccess(object sender, GenericEventArgs1<List<TeenPattiLevelStruct>> e)
       {
           object[] param = { CallbackMessages.MSG_LEVEL_LIST_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnLevelListError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_LEVEL_LIST_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Game stuff success carries a GameStuffData at index 1; the error carries a string there
       /// instead.
       /// </summary>
       void OnGameStuffSuccess(object sender, GenericEventArgs1<GameStuffData> e)
       {
           object[] param = { CallbackMessages.MSG_GAMESTUFF_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGameStuffError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_GAMESTUFF_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Invite success has a string, then a List&lt;Jid&gt; at index 2; the error puts a second
       /// string at index 2, so the type at that index depends on the code.
       /// </summary>
       void OnInviteFriendsToPrivateTableSuccess(object sender, GenericEventArgs2<string, List<Jid>> e)
       {
           object[] param = { CallbackMessages.MSG_INVITE_TO_PRIVATE_TABLE_SUCCESS, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnInviteFriendsToPrivateTableError(object sender, GenericEventArgs2<string, string> e)
       {
           object[] param = { CallbackMessages.MSG_INVITE_TO_PRIVATE_TABLE_ERROR, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Bet success adds a bool after the BetInfo; the object array boxes it, so the receiver
       /// must unbox index 2 as bool. The bet error carries only the BetInfo, giving length 2.
       /// </summary>
       void OnPlayerBetSetSuccess(object sender, GenericEventArgs2<BetInfo, bool> e)
       {
           object[] param = { CallbackMessages.MSG_BET_SUCCESS, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnPlayerBetSetError(object sender, GenericEventArgs1<BetInfo> e)
       {
           object[] param = { CallbackMessages.MSG_BET_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Credit use success carries a MiniCasinoUseCreditLimitStruct; the error carries a string.
       /// </summary>
       void OnPlayerUseCreditSuccess(object sender, GenericEventArgs1<MiniCasinoUseCreditLimitStruct> e)
       {
           object[] param = { CallbackMessages.MSG_USE_CREDIT_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnPlayerUseCreditError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_USE_CREDIT_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Leaving a table reports a single string on both success and error; only the code differs.
       /// </summary>
       void OnPlayerLeaveTableSuccess(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_LEAVE_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnPlayerLeaveTableError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_LEAVE_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Stand-up success adds a boxed bool at index 2; the error below carries only a string,
       /// length 2.
       /// </summary>
       void OnPlayerStandUpFromTableSuccess(object sender, GenericEventArgs2<string, bool> e)
       {
           object[] param = { CallbackMessages.MSG_STAND_UP_SUCCESS, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnPlayerStandUpFromTableError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_STAND_UP_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Private-table invite reply: success has one string, length 2; error has two, length 3.
       /// </summary>
       void OnReplyInviteToPrivateTableSuccess(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_REPLY_INVITE_TO_PRIVATE_TABLE_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnReplyInviteToPrivateTableError(object sender, GenericEventArgs2<string, string> e)
       {
           object[] param = { CallbackMessages.MSG_REPLY_INVITE_TO_PRIVATE_TABLE_ERROR, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Seeing cards: success has one string, length 2; error has two strings, length 3.
       /// </summary>
       void OnSeeMyCardsSuccess(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_CARDS_SEE_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnSeeMyCardsError(object sender, GenericEventArgs2<string, string> e)
       {
           object[] param = { CallbackMessages.MSG_CARDS_SEE_ERROR, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Seat selection has the same shape as the dealer change: two strings on success, three on
       /// error.
       /// </summary>
       void OnSelectDesiredSeatSuccess(object sender, GenericEventArgs2<string, string> e)
       {
           object[] param = { CallbackMessages.MSG_CHOOSE_INDEX_SUCCESS, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnSelectDesiredSeatError(object sender, GenericEventArgs3<string, string, string> e)
       {
           object[] param = { CallbackMessages.MSG_CHOOSE_INDEX_ERROR, e.data1_, e.data2_, e.data3_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Show success has two strings and show error three, giving arrays of length 3 and 4.
       /// </summary>
       void OnShowSuccess(object sender, GenericEventArgs2<string, string> e)
       {
           object[] param = { CallbackMessages.MSG_SHOW_SUCCESS, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnShowError(object sender, GenericEventArgs3<string, string, string> e)
       {
           object[] param = { CallbackMessages.MSG_SHOW_ERROR, e.data1_, e.data2_, e.data3_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Side show error carries three strings; the success below carries four, the longest
       /// string-only message here at length 5.
       /// </summary>
       void OnSideShowError(object sender, GenericEventArgs3<string, string, string> e)
       {
           object[] param = { CallbackMessages.MSG_SIDE_SHOW_ERROR, e.data1_, e.data2_, e.data3_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnSideShowSuccess(object sender, GenericEventArgs4<string, string, string, string> e)
       {
           object[] param = { CallbackMessages.MSG_SIDE_SHOW_SUCCESS, e.data1_, e.data2_, e.data3_, e.data4_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Side show reply success has three strings, then a boxed bool at index 4; the reply error
       /// has two strings.
       /// </summary>
       void OnSideShowReplySuccess(object sender, GenericEventArgs4<string, string, string, bool> e)
       {
           object[] param = { CallbackMessages.MSG_SIDE_SHOW_REPLY_SUCCESS, e.data1_, e.data2_, e.data3_, e.data4_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnSideShowReplyError(object sender, GenericEventArgs2<string, string> e)
       {
           object[] param = { CallbackMessages.MSG_SIDE_SHOW_REPLY_ERROR, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// The in-app product list has only a success path in this file; the ProductListStruct goes
       /// at index 1.
       /// </summary>
       void OnGetInAppProductList(object sender, GenericEventArgs1<ProductListStruct> e)
       {
           object[] param = { CallbackMessages.MSG_INAPP_PRODUCT_LIST, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Gift hash success carries a string. The error below takes plain EventArgs, so its message
       /// is the code alone, length 1, and receivers must not read index 1.
       /// </summary>
       void OnGetGiftsHashSuccess(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_GIFT_HASH_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGetGiftsHashError(object sender, EventArgs e)
       {
           object[] param = { CallbackMessages.MSG_GIFT_HASH_ERROR };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Gift items success has a VirtualGiftsStore and then a string. The gift items error, like
       /// the hash error, sends only the code.
       /// </summary>
       void OnGetGiftsItemsSuccess(object sender, GenericEventArgs2<VirtualGiftsStore, string> e)
       {
           object[] param = { CallbackMessages.MSG_GIFT_ITEMS_SUCCESS, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGetGiftsItemsError(object sender, EventArgs e)
       {
           object[] param = { CallbackMessages.MSG_GIFT_ITEMS_ERROR };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Join error carries a string and a boxed bool; join success below carries only a string.
       /// </summary>
       void OnJoinError(object sender, GenericEventArgs2<string , bool> e)
       {
           object[] param = { CallbackMessages.MSG_JOIN_TABLE_ERROR, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnJoinTableSuccess(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_JOIN_TABLE_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Rejoin success carries a Jid and a boxed bool; the rejoin error keeps that pair and adds
       /// a string at index 3, length 4.
       /// </summary>
       void OnReJoinTableSuccess(object sender, GenericEventArgs2<Jid, bool> e)
       {
           object[] param = { CallbackMessages.MSG_REJOIN_TABLE_SUCCESS, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnReJoinTableError(object sender, GenericEventArgs3<Jid, bool, string> e)
       {
           object[] param = { CallbackMessages.MSG_REJOIN_TABLE_ERROR, e.data1_, e.data2_, e.data3_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Uses the same BetStuffStruct payload as OnGetBetStuffSuccess but a different code, so the
       /// receiver can tell the two sources apart.
       /// </summary>
       void OnGetBetStuffReceived(object sender, GenericEventArgs1<BetStuffStruct> e)
       {
           object[] param = { CallbackMessages.MSG_GET_BET_STUFF_RECEIVED ,e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Bet history success passes the List&lt;BetHistoryInfoStruct&gt; whole; the error passes a
       /// string.
       /// </summary>
       void OnGetBetHistorySuccess(object sender, GenericEventArgs1<List<BetHistoryInfoStruct>> e)
       {
           object[] param = { CallbackMessages.MSG_GET_BET_HISTORY_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGetBetHistoryError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_GET_BET_HISTORY_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Bet match ids arrive as one BetMatchIdsStruct at index 1.
       /// </summary>
       void OnGetBetMatchesSuccess(object sender, GenericEventArgs1<BetMatchIdsStruct> e)
       {
           object[] param = { CallbackMessages.MSG_GET_BET_MATCHES_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGetBetMatchesError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_GET_BET_MATCHES_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// The notification count arrives as a string, not a number; any parsing happens in the
       /// receiver.
       /// </summary>
       void OnGetBetNotificationCountSuccess(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_GET_BET_NOTIFICATION_COUNT_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGetBetNotificationCountError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_GET_BET_NOTIFICATION_COUNT_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Bet notifications arrive as one BetNotificationStruct; the error carries a string.
       /// </summary>
       void OnGetBetNotificationSuccess(object sender, GenericEventArgs1<BetNotificationStruct> e)
       {
           object[] param = { CallbackMessages.MSG_GET_BET_NOTIFICATION_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGetBetNotificationError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_GET_BET_NOTIFICATION_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Bet stuff success and error follow the two-element layout: the code, then a
       /// BetStuffStruct or a string.
       /// </summary>
       void OnGetBetStuffSuccess(object sender, GenericEventArgs1<BetStuffStruct> e)
       {
           object[] param = { CallbackMessages.MSG_GET_BET_STUFF_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGetBetStuffError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_GET_BET_STUFF_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Friends' bet history passes the List&lt;FriendBetStruct&gt; as received.
       /// </summary>
       void OnGetFrndsBetHistorySuccess(object sender, GenericEventArgs1<List<FriendBetStruct>> e)
       {
           object[] param = { CallbackMessages.MSG_GET_FRND_BET_HISTORY_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGetFrndsBetHistoryError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_GET_FRND_BET_HISTORY_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Match info success carries a MatchInfoStruct; the error carries a string.
       /// </summary>
       void OnGetMatchInfoSuccess(object sender, GenericEventArgs1<MatchInfoStruct> e)
       {
           object[] param = { CallbackMessages.MSG_GET_MATCH_INFO_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGetMatchInfoError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_GET_MATCH_INFO_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Match odds success carries a MatchOddsStruct; the error carries a string.
       /// </summary>
       void OnGetMatchOddsSuccess(object sender, GenericEventArgs1<MatchOddsStruct> e)
       {
           object[] param = { CallbackMessages.MSG_GET_MATCH_ODDS_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnGetMatchOddsError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_GET_MATCH_ODDS_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Withdrawal success and error each carry one string; only the code separates them.
       /// </summary>
       void OnWithdrawMoneySuccess(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_WITHDRAW_MONEY_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnWithdrawMoneyError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_WITHDRAW_MONEY_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Set bet success carries a SetBetResult, not the original bet data.
       /// </summary>
       void OnSetBetSuccess(object sender, GenericEventArgs1<SetBetResult> e)
       {
           object[] param = { CallbackMessages.MSG_SET_BET_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnSetBetError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_SET_BET_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Clearing notifications reports one string either way.
       /// </summary>
       void OnClearNotificationsSuccess(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_CLEAR_NOTIFICATION_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnClearNotificationsError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_CLEAR_NOTIFICATION_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Game info and play success share a CricketInfoStruct under different codes; the win
       /// handler below carries a CricketWinStruct. None of the three has an error handler in this
       /// file.
       /// </summary>
       void OnGetCrickPokerGameInfoSuccess(object sender, GenericEventArgs1<CricketInfoStruct> e)
       {
           object[] param = { CallbackMessages.MSG_CRICK_POKER_GAME_INFO_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnCrickPokerPlaySuccess(object sender, GenericEventArgs1<CricketInfoStruct> e)
       {
           object[] param = { CallbackMessages.MSG_CRICK_POKER_PLAY_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnCrickPokerWinSuccess(object sender, GenericEventArgs1<CricketWinStruct> e)
       {
           object[] param = { CallbackMessages.MSG_CRICK_POKER_WIN_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Joining a premium table has the same shape as a normal join: the error carries a string
       /// and a boxed bool, and success carries a string.
       /// </summary>
       void OnJoinPremiumTableError(object sender, GenericEventArgs2<string,bool> e)
       {
           object[] param = { CallbackMessages.MSG_JOIN_PREMIUM_TABLE_ERROR, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnJoinPremiumTableSuccess(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_JOIN_PREMIUM_TABLE_SUCCESS, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// The pay-per-event reply is a single string at index 1.
       /// </summary>
       void OnGetPayPerEventReceived(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_PAY_PER_EVENT_RECEIVED, e.data_};
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Switching tables has only an error handler in this file; its string goes at index 1.
       /// </summary>
       void OnSwitchTableError(object sender, GenericEventArgs1<string> e)
       {
           object[] param = { CallbackMessages.MSG_SWITCH_TABLE_ERROR, e.data_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       /// <summary>
       /// Writes an error-level log entry even on success, then sends the code and two strings.
       /// </summary>
       void OnDiamondConvertSuccess(object sender, GenericEventArgs2<string,string> e)
       {
           Debug.LogError("mainApp : OnDiamondConvertSuccess");
           object[] param = { CallbackMessages.MSG_REDEEM_DIAMONDS_SUCCESS, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
       void OnDiamondConvertError(object sender, GenericEventArgs2<string,string> e)
       {
           // The concatenation turns the event args object e itself into text, not its data1_ or
           // data2_ fields.
           Debug.LogError("mainApp : OnDiamondConvertError   "+e);
           object[] param = { CallbackMessages.MSG_REDEEM_DIAMONDS_ERROR, e.data1_, e.data2_ };
           Dispatcher.BeginInvoke(new object[] { param });
       }
#region Network Test
       /// <summary>
       /// Yields WaitForSeconds, so it runs as a Unity coroutine. It writes NetworkAvailable and
       /// calls OnNetworkChange only when reachability flips.
       /// </summary>
       IEnumerator CheckConnectionToMasterServer()
       {
           // The ping starts when the Ping is constructed; the loop below only polls its isDone
           // flag.
           Ping pingMasterServer = new Ping("192.168.1.159");
           // Time.time and WaitForSeconds both use scaled game time, so with a time scale of zero
           // the wait never advances.
           float startTime = Time.time;
           // Example: if the coroutine starts at 3.0 s, polling every 0.1 s stops when the ping
           // completes or by about 13.0 s, roughly 100 polls at most.
           while (!pingMasterServer.isDone && Time.time < startTime + 10.0f)
           {
               yield return new WaitForSeconds(0.1f);
           }

           // Only a completed ping counts as reachable; a ping still pending at the deadline falls
           // to the else branch.
           if (pingMasterServer.isDone)
           {
               // Reports only a transition: a second success while the flag is already true calls
               // nothing.
               if (!NetworkAvailable)
               {
                   // Passes the string "true", not a bool. It runs before the flag is set, so
                   // OnNetworkChange still sees NetworkAvailable as false.
                   OnNetworkChange("true");
                   NetworkAvailable = true;
               }
           }
           else if (NetworkAvailable)
           {
               // Reports loss only if the flag was true. A timeout while already offline does
               // nothing, and here too the call comes before the flag update.
               OnNetworkChange("false");
               NetworkAvailable = false;
           }
       }
       #endregion

   }
}
