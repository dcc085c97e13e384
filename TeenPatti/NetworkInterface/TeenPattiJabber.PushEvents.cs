/*
 * Re-raises events for the admin group, theme store, table, game and betting features as public
 * events of this Jabber subclass. Each private method has the (sender, args) shape of an event
 * handler, so it can be attached to an event elsewhere. When it is called, it drops the incoming
 * sender and raises one public event of this class, with this instance as sender and the same args
 * object. No state is kept between calls apart from the public event fields, and calls may arrive
 * in any order. When nobody has subscribed to the target event, a call does nothing.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

using Jabber = libjingleCSharp.Source.engine.Jabber;



using Poker;
using Poker.Structs;

using TeenPatti.Structs;

namespace TeenPatti.NetworkInterface
{
	internal partial class TeenPattiJabber : Jabber
	{
		#region ADMIN MANAGEMENT FEATURE - Event raising

		private void GetCasinoAdminGroupInfoSuccess(object sender, GenericEventArgs1<miniCasinoAdminInfoStruct> e)
		{
			// The event field is copied into a local before the null test. Delegates are
			// immutable, so if a handler is removed between the test and the call, the local still
			// holds the invocation list as it was read and cannot turn null under the invocation.
			EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>> del = this.OnGetCasinoAdminGroupInfoSuccess;
			// A null delegate means no subscribers, and invoking it would throw
			// NullReferenceException. So the call is skipped and the args are silently dropped.
			if (del != null)
			{
				// The sender is replaced by this, so listeners see this TeenPattiJabber as the
				// source, and e is handed on unchanged. Multicast handlers run synchronously in
				// subscription order, and an exception in one stops the rest and propagates back
				// to whoever raised the incoming event.
				del(this, e);
			}
		}

		/// <summary>
		/// Relays a MiniCasinoAdminAllUsersInviteInfoStruct payload to
		/// OnGetCasinoAdminGroupCouponCodeInfoSuccess. The relay name and the event name differ, so
		/// trace subscribers by the event field.
		/// </summary>
		private void GetCasinoAdminGroupCouponCodeInfoSuccess(object sender, GenericEventArgs1<MiniCasinoAdminAllUsersInviteInfoStruct> e)
		{
			EventHandler<GenericEventArgs1<MiniCasinoAdminAllUsersInviteInfoStruct>> del = this.OnGetCasinoAdminGroupCouponCodeInfoSuccess;
			if (del != null)
			{
				del(this, e);
			}
		}
		/// <summary>
		/// Although it starts with On like the public events, this is a private relay. It feeds
		/// OnGetCasinoRegenerateCouponCodeInfoSuccess.
		/// </summary>
		private void OnGetRegenerateCouponCodeSuccess(object sender, GenericEventArgs1<MiniCasinoRegenerateCouponStruct> e)
		{
			EventHandler<GenericEventArgs1<MiniCasinoRegenerateCouponStruct>> del = this.OnGetCasinoRegenerateCouponCodeInfoSuccess;
			if (del != null)
			{
				del(this, e);
			}
		}
		/// <summary>
		///  For block User from Group
		/// </summary>
		private void OnGetBlockUserInfoSuccess_(object sender, GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct> e)
		{
			// The unblock relay below carries the same MiniCasinoGroupAdminBlockUserStruct type,
			// so listeners tell a block from an unblock only by which event fired.
			EventHandler<GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct>> del = this.OnGetAdminBlockUserInfoSuccess;
			if (del != null)
			{
				del(this, e);
			}
		}


		/// <summary>
		///  For UnBlock User from Group
		/// </summary>
		private void OnGetUnBlockUserInfoSuccess_(object sender, GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct> e)
		{
			EventHandler<GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct>> del = this.OnGetAdminUnBlockUserInfoSuccess;
			if (del != null)
			{
				del(this, e);
			}
		}

		/// <summary>
		/// Relays the MiniCasinoSettleCreditUsedStruct payload to
		/// OnGetAdminSettlekUserCreditUsedInfoSuccess, and subscribers attach to that exact field
		/// name.
		/// </summary>
		private void OnGetSettleUserCreditUsedInfoSuccess_(object sender, GenericEventArgs1<MiniCasinoSettleCreditUsedStruct> e)
		{
			EventHandler<GenericEventArgs1<MiniCasinoSettleCreditUsedStruct>> del = this.OnGetAdminSettlekUserCreditUsedInfoSuccess;
			if (del != null)
			{
				del(this, e);
			}
		}

		/// <summary>
		/// Group and user balance updates travel as different struct types,
		/// MiniCasinoUpdateGroupBalance here and MiniCasinoUpdateUserBalance in the next relay,
		/// each to its own event.
		/// </summary>
		private void GetCasinoAdminAddGroupBalInfoSuccess(object sender, GenericEventArgs1<MiniCasinoUpdateGroupBalance> e)
		{
			EventHandler<GenericEventArgs1<MiniCasinoUpdateGroupBalance>> del = this.OnGetCasinoAdminAddGroupBalInfoSuccess;
			if (del != null)
			{
				del(this, e);
			}
		}
		private void GetCasinoAdminAddUserBalInfoSuccess(object sender, GenericEventArgs1<MiniCasinoUpdateUserBalance> e)
		{
			EventHandler<GenericEventArgs1<MiniCasinoUpdateUserBalance>> del = this.OnGetCasinoAdminAddUserBalInfoSuccess;
			if (del != null)
			{
				del(this, e);
			}
		}

		/// <summary>
		/// Although named for group seats, this relay raises OnGetCasinoAdminAddUserSeatInfoSuccess
		/// with a MiniCasinoUpdateUserSeats payload.
		/// </summary>
		private void GetCasinoAdminAddGroupSeatInfoSuccess(object sender, GenericEventArgs1<MiniCasinoUpdateUserSeats> e)
		{
			EventHandler<GenericEventArgs1<MiniCasinoUpdateUserSeats>> del = this.OnGetCasinoAdminAddUserSeatInfoSuccess;
			if (del != null)
			{
				del(this, e);
			}
		}

		private void GetCasinoAdminSettleRakeInfoSuccess(object sender, GenericEventArgs1<MiniCasinoSettleRakeStruct> e)
		{
			EventHandler<GenericEventArgs1<MiniCasinoSettleRakeStruct>> del = this.OnGetCasinoAdminSettleRakeInfoSuccess;
			if (del != null)
			{
				del(this, e);
			}
		}

		private void GetCasinoAdminAddUserCreditLimitInfoSuccess(object sender, GenericEventArgs1<MiniCasinoUpdateCreditLimitStruct> e)
		{
			EventHandler<GenericEventArgs1<MiniCasinoUpdateCreditLimitStruct>> del = this.OnGetCasinoAdminAddUserCreditLimitInfoSuccess;
			if (del != null)
			{
				del(this, e);
			}
		}

		/// <summary>
		/// The whole user list arrives as one MiniCasinoUserInfoVectorStruct, so each call raises
		/// one event for the list rather than one per user.
		/// </summary>
		private void GetCasinoUserGroupInfoSuccess(object sender, GenericEventArgs1<MiniCasinoUserInfoVectorStruct> e)
		{
			EventHandler<GenericEventArgs1<MiniCasinoUserInfoVectorStruct>> del = this.OnGetCasinoUserGroupInfoSuccess;
			if (del != null)
			{
				del(this, e);
			}
		}

		private void GetCreateGroupInfoSuccess(object sender, GenericEventArgs1<string> e)
		{
			// The log is written before the subscriber check, so it appears as an error-level
			// entry in the Unity console on every call, whether or not anyone listens.
			Debug.LogError("inside teen aptti jabber====GetCreateGroupInfoSuccess");
			// Unlike the other admin relays, the payload here is a bare string rather than a
			// struct.
			EventHandler<GenericEventArgs1<string>> del = this.OnGetCreateGroupInfoSuccess;
			if (del != null)
			{
				del(this, e);
			}
		}

		#endregion

		#region PUBLIC events - raising

		/// <summary>
		/// Error relays in this region carry their message as GenericEventArgs1&lt;string&gt; and
		/// pair with a success relay. Each side raises only its own event, so a listener needs both
		/// to see every outcome.
		/// </summary>
		private void BuyThemeError(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnBuyThemeError;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// The four values (an int and three strings) pass through without being read here. Their
		/// meaning is set by whoever raised the incoming event and whoever handles
		/// OnBuyThemeSuccess.
		/// </summary>
		private void BuyThemeSuccess(object sender, GenericEventArgs4<int, string, string, string> e)
		{
			EventHandler<GenericEventArgs4<int, string, string, string>> del = this.OnBuyThemeSuccess;
			if (del != null)
				del(this, e);
		}

		private void ThemeStoreItemsError(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnThemeStoreItemsError;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// A string and the VirtualThemeStore contents travel together in one GenericEventArgs2.
		/// </summary>
		private void ThemeStoreItemsSuccess(object sender, GenericEventArgs2<string, VirtualThemeStore> e)
		{
			EventHandler<GenericEventArgs2<string, VirtualThemeStore>> del = this.OnThemeStoreItemsSuccess;
			if (del != null)
				this.OnThemeStoreItemsSuccess(this, e);
		}

		private void ThemeStoreHashError(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnThemeStoreHashError;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// The store hash arrives alone as a string and raises a separate event from the store
		/// items.
		/// </summary>
		private void ThemeStoreHashSuccess(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnThemeStoreHashSuccess;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// All four values are strings and none are parsed here, so any numeric conversion of money
		/// happens in subscribers.
		/// </summary>
		private void TablePlayerMoneyUpdateReceived(object sender, GenericEventArgs4<string, string, string, string> e)
		{
			// Logged at error level before the subscriber check, so each table money update leaves
			// a console entry.
			Debug.LogError("inside TablePlayerMoneyUpdateReceived=======================");
			EventHandler<GenericEventArgs4<string, string, string, string>> del = this.OnTablePlayerMoneyUpdateReceived;
			if (del != null)
				del(this, e);
		}
		/// <summary>
		/// Group money updates come as MiniCasinoGroupInformationUpdateStruct and go to
		/// OnGroupMoneyUpdateReceived. The log line here has the same text as the table money relay
		/// above, so the console alone does not tell the two apart.
		/// </summary>
		private void GroupMoneyUpdateReceived(object sender, GenericEventArgs1<MiniCasinoGroupInformationUpdateStruct> e)
		{
			Debug.LogError("inside TablePlayerMoneyUpdateReceived=======================");
			EventHandler<GenericEventArgs1<MiniCasinoGroupInformationUpdateStruct>> del = this.OnGroupMoneyUpdateReceived;
			if (del != null)
				del(this, e);
		}

		private void TournamentInfoReceived(object sender, GenericEventArgs1<TournamentInfoStruct> e)
		{
			EventHandler<GenericEventArgs1<TournamentInfoStruct>> del = this.OnTournamentInfoReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// Two relays share TeenPattiPlayerTurnStruct. This one raises OnPlayerTurnUpdateReceived,
		/// while PlayerTurnReceived further down raises OnPlayerTurnReceived, so subscribers must
		/// pick the event they need.
		/// </summary>
		private void PlayerTurnUpdateReceived(object sender, GenericEventArgs1<TeenPattiPlayerTurnStruct> e)
		{
			EventHandler<GenericEventArgs1<TeenPattiPlayerTurnStruct>> del = this.OnPlayerTurnUpdateReceived;
			if (del != null)
				this.OnPlayerTurnUpdateReceived(this, e);
		}

		/// <summary>
		/// The int in third position is the only non-string value in this gift payload.
		/// </summary>
		private void RecvGiftItemSuccess(object sender, GenericEventArgs4<string, string, int, string> e)
		{
			EventHandler<GenericEventArgs4<string, string, int, string>> del = this.OnRecvGiftItemSuccess;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// Three strings for a diamond redemption, handed on unread.
		/// </summary>
		private void RecvRedeemDiamondSuccess(object sender, GenericEventArgs3<string, string, string> e)
		{
			EventHandler<GenericEventArgs3<string, string, string>> del = this.OnRecvRedeemDiamondSuccess;
			if (del != null)
				del(this, e);
		}

		private void BuyGiftSuccess(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnBuyGiftSuccess;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// This is the only relay here using plain EventHandler and EventArgs, so the failure
		/// carries no message and subscribers learn only that it happened.
		/// </summary>
		private void BuyGiftError(object sender, EventArgs e)
		{
			EventHandler del = this.OnBuyGiftError;
			if (del != null)
				del(this, e);
		}

		private void DistributeCardsReceived(object sender, GenericEventArgs1<DistributeCards> e)
		{
			EventHandler<GenericEventArgs1<DistributeCards>> del = this.OnDistributeCardsReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// Tip, dealer change and dealer message all carry GameDealerInfo but go to three separate
		/// events, so the event raised is what tells the kind of dealer update.
		/// </summary>
		private void TipDealerReceived(object sender, GenericEventArgs1<GameDealerInfo> e)
		{
			EventHandler<GenericEventArgs1<GameDealerInfo>> del = this.OnTipDealerReceived;
			if (del != null)
				del(this, e);
		}

		private void ChangeDealerReceived(object sender, GenericEventArgs1<GameDealerInfo> e)
		{
			EventHandler<GenericEventArgs1<GameDealerInfo>> del = this.OnChangeDealerReceived;
			if (del != null)
				del(this, e);
		}

		private void DealerMessageReceived(object sender, GenericEventArgs1<GameDealerInfo> e)
		{
			EventHandler<GenericEventArgs1<GameDealerInfo>> del = this.OnDealerMessageReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// Winner, side show result and show result share TeenPattiResultStruct, and each has its
		/// own event.
		/// </summary>
		private void WinnerReceived(object sender, GenericEventArgs1<TeenPattiResultStruct> e)
		{
			EventHandler<GenericEventArgs1<TeenPattiResultStruct>> del = this.OnWinnerReceived;
			if (del != null)
				del(this, e);
		}

		private void SideShowResultReceived(object sender, GenericEventArgs1<TeenPattiResultStruct> e)
		{
			EventHandler<GenericEventArgs1<TeenPattiResultStruct>> del = this.OnSideShowResultReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// Show and side show replies share a four-value shape ending in a bool, and the bool is
		/// passed on without inspection.
		/// </summary>
		private void SideShowReplyReceived(object sender, GenericEventArgs4<string, string, string, bool> e)
		{
			EventHandler<GenericEventArgs4<string, string, string, bool>> del = this.OnSideShowReplyReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// Side show requests add a long as the fifth value, the only long among these payloads.
		/// </summary>
		private void SideShowReceived(object sender, GenericEventArgs5<string, string, string, string, long> e)
		{
			EventHandler<GenericEventArgs5<string, string, string, string, long>> del = this.OnSideShowReceived;
			if (del != null)
				del(this, e);
		}

		private void ShowResultReceived(object sender, GenericEventArgs1<TeenPattiResultStruct> e)
		{
			EventHandler<GenericEventArgs1<TeenPattiResultStruct>> del = this.OnShowResultReceived;
			if (del != null)
				del(this, e);
		}

		private void ShowReplyReceived(object sender, GenericEventArgs4<string, string, string, bool> e)
		{
			EventHandler<GenericEventArgs4<string, string, string, bool>> del = this.OnShowReplyReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// A show request carries four strings, unlike the side show request with its trailing
		/// long.
		/// </summary>
		private void ShowReceived(object sender, GenericEventArgs4<string, string, string, string> e)
		{
			EventHandler<GenericEventArgs4<string, string, string, string>> del = this.OnShowReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// This is the widest payload: seven values, including a List&lt;string&gt; and a
		/// ShowSideShowState. The list is a reference, so a subscriber that changes it changes what
		/// later subscribers see.
		/// </summary>
		private void CardsSeenReceived(object sender, GenericEventArgs7<string, string, List<string>, int, int, int, ShowSideShowState> e)
		{
			EventHandler<GenericEventArgs7<string, string, List<string>, int, int, int, ShowSideShowState>> del = this.OnCardsSeenReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// The fourth value is a List&lt;string&gt;, shared the same way across all subscribers of
		/// OnBootReceived.
		/// </summary>
		private void BootReceived(object sender, GenericEventArgs4<string, string, string, List<string>> e)
		{
			EventHandler<GenericEventArgs4<string, string, string, List<string>>> del = this.OnBootReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// Card data comes as a single SixCardInfo object per event.
		/// </summary>
		private void PlayerCardReceived(object sender, GenericEventArgs1<SixCardInfo> e)
		{
			EventHandler<GenericEventArgs1<SixCardInfo>> del = this.OnPlayerCardReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// The bool travels with the seat info, and this relay neither reads nor checks it.
		/// </summary>
		private void TableSeatUpdateReceived(object sender, GenericEventArgs3<string, SeatInfoStruct, bool> e)
		{
			EventHandler<GenericEventArgs3<string, SeatInfoStruct, bool>> del = this.OnTableSeatUpdateReceived;
			if (del != null)
				del(this, e);
		}

		private void TableLeaveReceived(object sender, GenericEventArgs2<string, string> e)
		{
			EventHandler<GenericEventArgs2<string, string>> del = this.OnTableLeaveReceived;
			if (del != null)
				del(this, e);
		}

		private void TableInformationReceived(object sender, GenericEventArgs1<TeenPattiTableInfoStruct> e)
		{
			EventHandler<GenericEventArgs1<TeenPattiTableInfoStruct>> del = this.OnTableInformationReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// The fully qualified TeenPatti.Structs.PlayerInfoData pins the type to that namespace
		/// regardless of the other using directives.
		/// </summary>
		private void PlayerUpdateMoneyReceived(object sender, GenericEventArgs1<TeenPatti.Structs.PlayerInfoData> e)
		{
			EventHandler<GenericEventArgs1<TeenPatti.Structs.PlayerInfoData>> del = this.OnPlayerUpdateMoneyReceived;
			if (del != null)
				del(this, e);
		}

		private void PlayerTurnReceived(object sender, GenericEventArgs1<TeenPattiPlayerTurnStruct> e)
		{
			EventHandler<GenericEventArgs1<TeenPattiPlayerTurnStruct>> del = this.OnPlayerTurnReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// Ordinary bets use TeenPattiBetInfoStruct, while the forced bet relay below uses BetInfo
		/// and its own event.
		/// </summary>
		private void PlayerBetReceived(object sender, GenericEventArgs1<TeenPattiBetInfoStruct> e)
		{
			EventHandler<GenericEventArgs1<TeenPattiBetInfoStruct>> del = this.OnPlayerBetReceived;
			if (del != null)
				del(this, e);
		}

		private void MoneyDistributionReceived(object sender, GenericEventArgs1<MoneyDistributionStruct> e)
		{
			EventHandler<GenericEventArgs1<MoneyDistributionStruct>> del = this.OnMoneyDistributionReceived;
			if (del != null)
				del(this, e);
		}


		/// <summary>
		/// Forced bets are kept apart from OnPlayerBetReceived, so a listener that needs both must
		/// subscribe to both events.
		/// </summary>
		private void ForceBetReceived(object sender, GenericEventArgs1<BetInfo> e)
		{
			EventHandler<GenericEventArgs1<BetInfo>> del = this.OnForceBetReceived;
			if (del != null)
				del(this, e);
		}
		private void LeaderPlayerReceived(object sender, GenericEventArgs2<string, string> e)
		{
			EventHandler<GenericEventArgs2<string, string>> del = this.OnLeaderPlayerReceived;
			if (del != null)
				del(this, e);
		}
		/// <summary>
		/// Five values ending in a bool, handed to OnFriendInvitationReceived unread.
		/// </summary>
		private void FriendInvitationReceived(object sender, GenericEventArgs5<string, string, string, string, bool> e)
		{
			EventHandler<GenericEventArgs5<string, string, string, string, bool>> del = this.OnFriendInvitationReceived;
			if (del != null)
				del(this, e);
		}

		#region BetScript event raisers

		/// <summary>
		/// GetBetStuffReceived and GetBetStuffSuccess both carry BetStuffStruct but raise different
		/// events, OnGetBetStuffReceived and OnGetBetStuffSuccess, and only the latter has a
		/// matching error relay.
		/// </summary>
		private void GetBetStuffReceived(object sender, GenericEventArgs1<BetStuffStruct> e)
		{
			EventHandler<GenericEventArgs1<BetStuffStruct>> del = this.OnGetBetStuffReceived;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// History arrives as a List&lt;BetHistoryInfoStruct&gt;. An empty list is still raised as
		/// success, since the relay does not look inside.
		/// </summary>
		private void GetBetHistorySuccess(object sender, GenericEventArgs1<List<BetHistoryInfoStruct>> e)
		{
			EventHandler<GenericEventArgs1<List<BetHistoryInfoStruct>>> del = this.OnGetBetHistorySuccess;
			if (del != null)
				del(this, e);
		}

		private void GetBetHistoryError(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnGetBetHistoryError;
			if (del != null)
				del(this, e);
		}

		private void GetBetMatchesSuccess(object sender, GenericEventArgs1<BetMatchIdsStruct> e)
		{
			EventHandler<GenericEventArgs1<BetMatchIdsStruct>> del = this.OnGetBetMatchesSuccess;
			if (del != null)
				del(this, e);
		}

		private void GetBetMatchesError(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnGetBetMatchesError;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// The notification count comes as a string, not a number, so any parsing and its failure
		/// handling are up to subscribers.
		/// </summary>
		private void GetBetNotificationCountSuccess(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnGetBetNotificationCountSuccess;
			if (del != null)
				del(this, e);
		}

		private void GetBetNotificationCountError(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnGetBetNotificationCountError;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// One BetNotificationStruct per event, separate from the count event above.
		/// </summary>
		private void GetBetNotificationSuccess(object sender, GenericEventArgs1<BetNotificationStruct> e)
		{
			EventHandler<GenericEventArgs1<BetNotificationStruct>> del = this.OnGetBetNotificationSuccess;
			if (del != null)
				del(this, e);
		}

		private void GetBetNotificationError(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnGetBetNotificationError;
			if (del != null)
				del(this, e);
		}

		private void GetBetStuffSuccess(object sender, GenericEventArgs1<BetStuffStruct> e)
		{
			EventHandler<GenericEventArgs1<BetStuffStruct>> del = this.OnGetBetStuffSuccess;
			if (del != null)
				del(this, e);
		}

		private void GetBetStuffError(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnGetBetStuffError;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// Friends' bet history is a List&lt;FriendBetStruct&gt;, a different element type from the
		/// user's own BetHistoryInfoStruct list.
		/// </summary>
		private void GetFrndsBetHistorySuccess(object sender, GenericEventArgs1<List<FriendBetStruct>> e)
		{
			EventHandler<GenericEventArgs1<List<FriendBetStruct>>> del = this.OnGetFrndsBetHistorySuccess;
			if (del != null)
				del(this, e);
		}

		private void GetFrndsBetHistoryError(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnGetFrndsBetHistoryError;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// Match info and match odds each come as a success and error pair with distinct payload
		/// structs, MatchInfoStruct here and MatchOddsStruct below.
		/// </summary>
		private void GetMatchInfoSuccess(object sender, GenericEventArgs1<MatchInfoStruct> e)
		{
			EventHandler<GenericEventArgs1<MatchInfoStruct>> del = this.OnGetMatchInfoSuccess;
			if (del != null)
				del(this, e);
		}

		private void GetMatchInfoError(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnGetMatchInfoError;
			if (del != null)
				del(this, e);
		}

		private void GetMatchOddsSuccess(object sender, GenericEventArgs1<MatchOddsStruct> e)
		{
			EventHandler<GenericEventArgs1<MatchOddsStruct>> del = this.OnGetMatchOddsSuccess;
			if (del != null)
				del(this, e);
		}

		/// <summary>
		/// Like every relay in this class, the error is raised only if a subscriber exists;
		/// otherwise the message is lost.
		/// </summary>
		private void GetMatchOddsError(object sender, GenericEventArgs1<string> e)
		{
			EventHandler<GenericEventArgs1<string>> del = this.OnGetMatchOddsError;
			if (del != null)
				del(this, e);
		}

		#endregion

		#endregion
	}
}
