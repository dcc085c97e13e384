/*
 * Forwards event callbacks into one dispatch path. Each handler builds an object array whose
 * element 0 is a CallbackMessages code and whose later elements are the event's data fields, then
 * passes it to Dispatcher.BeginInvoke inside a one-element outer array. No handler reads sender,
 * returns a value or keeps state of its own, so the Dispatcher is the only thing they share. The
 * handlers cover login state, friends and vCards, server notices, tables and tournaments,
 * variation modes, payments, the turn-by-turn game flow, gifts, themes and group admin actions.
 * The payload has no field names, so the element order in each handler is the contract with
 * whatever reads that code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using UnityEngine;
using libjingleCSharp.Source.engine;
using libjingleCSharp.Source.MessagingTasks;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Structs;
using Poker.Structs;

namespace TeenPatti.NetworkInterface
{
	public sealed partial class MainApp : MonoBehaviour, INotifyPropertyChanged
	{
		// Communication methods with the client
		private void OnLoggedIn(object sender, EventArgs e)
		{
            // The inner array is the payload, and the outer array holds it as its single element,
            // so the payload reaches BeginInvoke as one value. Base EventArgs carries no data, so
            // here the payload is just the code at index 0, and a reader must not index past it.
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_LOGGEDIN } });
		}

		/// <summary>
		/// The payload is code, error, subcode and checkMaintainance at indices 0 to 3. Each field
		/// is read out of e when the event fires, so the reader never needs the LoggedOutEventArgs
		/// type itself.
		/// </summary>
		private void OnLoggedOut(object sender, TalkEventArgs.LoggedOutEventArgs e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_LOGGEDOUT, e.error , e.subcode , e.checkMaintainance } });
		}

		/// <summary>
		/// This handler is public, like OnMessageRecieved below, but it queues only its code. No
		/// state value is part of the payload.
		/// </summary>
		public void OnStateChange(object sender, EventArgs e)
		{
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_STATE_CHANGE } });			
		}

		/// <summary>
		/// Unlike the other handlers, this one places the whole MessageEventArgs at index 1 instead
		/// of unpacking fields. The reader casts that element back to
		/// TalkEventArgs.MessageEventArgs.
		/// </summary>
		public void OnMessageRecieved(object sender, TalkEventArgs.MessageEventArgs e)
		{            
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_MESSAGE_RECEIVED, e } });
		}        

		/// <summary>
		/// Index 1 holds e.data, the Status from the typed args.
		/// </summary>
		private void OnStatusUpdate(object sender, TalkEventArgs.TypedEventArgs<Status> e)
		{
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_STATUS_UPDATE, e.data } });
		}

		/// <summary>
		/// List&lt;FriendInfo&gt; is a reference type, so index 1 holds the same list object the
		/// event carried, and any later change to that list is visible to the reader. The bool at
		/// index 2 is boxed and must be unboxed as bool.
		/// </summary>
		private void OnFriendsList(object sender, TalkEventArgs.GenericEventArgs2<List<FriendInfo>,bool> e)
		{
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_FRIEND_LIST, e.data1_ , e.data2_ } });
		}

		private void OnVCardSet(object sender, TalkEventArgs.GenericEventArgs1<VCardInfoStrt> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_SET_VCARD, e.data_ } });
		}

		/// <summary>
		/// The payload is code, FBId, Hash, FileName and image at indices 0 to 4.
		/// </summary>
		private void OnVCardUpdated(object sender, FriendVCardEventArgs e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_FRIEND_VCARD, e.FBId,e.Hash,e.FileName,e.image } });
		}        

		/// <summary>
		/// The error variant omits image, so its array ends at index 3. A reader shared by both
		/// vCard codes must check the code or the length before reading index 4.
		/// </summary>
		private void OnVCardError(object sender, FriendVCardEventArgs e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_FRIEND_VCARD_ERROR, e.FBId, e.Hash, e.FileName } });
		}

		private void OnIncomingServerNotification(object sender, TalkEventArgs.GenericEventArgs1<AdminMessageStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_ADMIN_MESSAGE, e.data_ } });
		}

        /// <summary>
        /// This handler queues under MSG_INVITE_CODE_MESSAGE, so readers of this payload match on
        /// that code.
        /// </summary>
        private void OnIncomingRedeemCouponNotification(object sender, TalkEventArgs.GenericEventArgs1<RedeemCouponInfoStruct> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_INVITE_CODE_MESSAGE, e.data_ } });
        }

        /// <summary>
        /// Success carries a Jid and the paired error handler carries a string under a separate
        /// code. The reader tells the outcome from index 0 alone, not from the type at index 1.
        /// </summary>
        private void OnActiveTableRetrieved(object sender, TalkEventArgs.GenericEventArgs1<Jid> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_ACTIVE_TABLES, e.data_ } });
		}

		private void OnActiveTableRetrievError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_ACTIVE_TABLES_ERROR, e.data_ } });
		}

		/// <summary>
		/// The list at index 1 is passed by reference, the same as the friends list above.
		/// </summary>
		private void OnPromotionalGamesSuccess(object sender, TalkEventArgs.GenericEventArgs1<List<PromotionalGame>> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_PROMOTIONAL_GAMES_SUCCESS, e.data_ } });
		}

		private void OnPromotionalGamesError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_PROMOTIONAL_GAMES_ERROR, e.data_ } });
		}

		/// <summary>
		/// The pdms success and error handlers follow the same pattern: the same slot, different
		/// codes and different types at index 1.
		/// </summary>
		private void OnGetPdmsListSuccess(object sender,TalkEventArgs.GenericEventArgs1<List<string>> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_GET_PDMS_LIST_SUCCESS, e.data_ } });
		}

		private void OnGetPdmsListError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_GET_PDMS_LIST_ERROR, e.data_ } });
		}		

		/// <summary>
		/// Index 1 holds the TableData returned for the created table.
		/// </summary>
		private void OnCreatePriveteTableSuccess(object sender, TalkEventArgs.GenericEventArgs1<TableData> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CREATE_TABLE_SUCCESS, e.data_ } });
		}

		/// <summary>
		/// Unlike most error handlers here, this one also carries a bool at index 2, after the
		/// string at index 1.
		/// </summary>
		private void OnCreatePriveteTableError(object sender, TalkEventArgs.GenericEventArgs2<string, bool> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CREATE_TABLE_ERROR, e.data1_ , e.data2_ } });
		}

		private void OnRedeemCouponSuccess(object sender, TalkEventArgs.GenericEventArgs1<string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_REDEEM_CODE_SUCCESS, e.data_ } });
		}

		private void OnRedeemCouponError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_REDEEM_CODE_ERROR, e.data_ } });
		}

		/// <summary>
		/// Success carries two strings at indices 1 and 2, while the error handler below carries
		/// one string, so the payload lengths differ between the two codes.
		/// </summary>
		private void OnJoinTournamentSuccess(object sender, TalkEventArgs.GenericEventArgs2<string,string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_JOIN_TOURNAMENT_SUCCESS, e.data1_, e.data2_ } });
		}

		private void OnJoinTournamentError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_JOIN_TOURNAMENT_ERROR, e.data_ } });
		}

		/// <summary>
		/// The 6Patti tournament handlers mirror the regular tournament pair with their own codes
		/// and the same shapes: two strings on success, one string on error.
		/// </summary>
		private void OnJoin6PattiTournamentSuccess(object sender, TalkEventArgs.GenericEventArgs2<string,string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_JOIN_6PATTI_TOURNAMENT_SUCCESS, e.data1_ , e.data2_ } });
		}

		private void OnJoin6PattiTournamentError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_JOIN_6PATTI_TOURNAMENT_ERROR, e.data_ } });
		}

		/// <summary>
		/// Index 1 holds the TournamentInfoStruct as delivered.
		/// </summary>
		private void OnTournamentInfoReceived(object sender, TalkEventArgs.GenericEventArgs1<TournamentInfoStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_TOURNAMENT_INFO, e.data_ } });
		}

		/// <summary>
		/// Index 1 holds the variation list by reference; the paired error handler carries a string
		/// instead.
		/// </summary>
		private void OnGetVariationModeSuccess(object sender, TalkEventArgs.GenericEventArgs1<List<Variation>> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_GET_VARIATION_MODES_SUCCESS, e.data_ } });
		}

		private void OnGetVariationModeError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_GET_VARIATION_MODES_ERROR, e.data_ } });
		}

		/// <summary>
		/// The button ordering arrives as a list of TeenPattiButtonsOrderStruct at index 1.
		/// </summary>
		private void OnGetButtonsIndexReceived(object sender, TalkEventArgs.GenericEventArgs1<List<TeenPattiButtonsOrderStruct>> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_BUTTON_ORDER_RECEIVED, e.data_ } });
        }

		private void OnVariationModeSelectionReceived(object sender, TalkEventArgs.GenericEventArgs1<SelectedVariation> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_VARIATION_SELECTION_RECEIVED, e.data_ } });
        }
        
		/// <summary>
		/// Joining a variation table succeeds with no data, so the payload is only the code, the
		/// same as the premium success handler.
		/// </summary>
		private void OnJoinVariationTableSuccess(object sender, EventArgs e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_JOIN_VARIATION_SUCCESS } });
		}

		/// <summary>
		/// The error payload is a string at index 1 and a boxed bool at index 2. The premium error
		/// handler uses the same shape under MSG_JOIN_PREMIUM_VARIATION_ERROR.
		/// </summary>
		private void OnJoinVariationTableError(object sender, TalkEventArgs.GenericEventArgs2<string,bool> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_JOIN_VARIATION_ERROR , e.data1_ , e.data2_ } });
		}

		private void OnJoinPremiumVariationTableSuccess(object sender, EventArgs e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_JOIN_PREMIUM_VARIATION_SUCCESS } });
		}

		private void OnJoinPremiumVariationTableError(object sender, TalkEventArgs.GenericEventArgs2<string,bool> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_JOIN_PREMIUM_VARIATION_ERROR,e.data1_ , e.data2_ } });
		}

		/// <summary>
		/// Selection success and error each carry one string at index 1 and differ only in code.
		/// </summary>
		private void OnSelectVariationSuccess(object sender, TalkEventArgs.GenericEventArgs1<string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_SELECT_VARIATION_SUCCESS, e.data_ } });
		}

		private void OnSelectVariationError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_SELECT_VARIATION_ERROR, e.data_ } });
		}		

		/// <summary>
		/// Index 1 holds the ChooseVariationStruct.
		/// </summary>
		private void OnChooseVariation(object sender, TalkEventArgs.GenericEventArgs1<ChooseVariationStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CHOOSE_VARIATION_RECEIVED, e.data_ } });
		}

		private void OnPaymentReceiptSuccess(object sender, TalkEventArgs.GenericEventArgs1<string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_PAYMENT_SUCCESS, e.data_ } });
		}

		/// <summary>
		/// A payment failure carries three strings at indices 1 to 3, while success carries one
		/// string, so readers must branch on the code before indexing.
		/// </summary>
		private void OnPaymentReceiptError(object sender, TalkEventArgs.GenericEventArgs3<string,string,string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_PAYMENT_ERROR, e.data1_ , e.data2_ , e.data3_ } });
		}

		/// <summary>
		/// The payload has six elements: the code, four strings at indices 1 to 4, and a boxed bool
		/// at index 5.
		/// </summary>
		private void OnFriendInvitationReceived(object sender, TalkEventArgs.GenericEventArgs5<string, string, string,string, bool> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_FRIEND_INVITATION_RECEIVED, e.data1_ , e.data2_ , e.data3_ , e.data4_ , e.data5_ } });
		}
		
		private void OnLeaderPlayerReceived(object sender, TalkEventArgs.GenericEventArgs2<string,string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_LEADER_PLAYER_RECEIVED, e.data1_ , e.data2_ } });
		}

		/// <summary>
		/// Index 1 holds the TeenPattiBetInfoStruct for the bet.
		/// </summary>
		private void OnPlayerBetReceived(object sender, TalkEventArgs.GenericEventArgs1<TeenPattiBetInfoStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_PLAYER_BET_RECEIVED, e.data_ } });
		}

		/// <summary>
		/// This handler and OnPlayerTurnUpdateReceived carry the same TeenPattiPlayerTurnStruct
		/// type. Only the code at index 0 separates a new turn from a turn update.
		/// </summary>
		private void OnPlayerTurnReceived(object sender, TalkEventArgs.GenericEventArgs1<TeenPattiPlayerTurnStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_PLAYER_TURN_RECEIVED, e.data_ } });
		}

		private void OnMoneyDistributionReceived(object sender, TalkEventArgs.GenericEventArgs1<MoneyDistributionStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_MONEY_DISTRIBUTION_RECEIVED, e.data_ } });
		}

		/// <summary>
		/// Index 1 holds the BetInfo for the forced bet.
		/// </summary>
		private void OnForceBetReceived(object sender, TalkEventArgs.GenericEventArgs1<BetInfo> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_FORCE_BET_RECEIVED, e.data_ } });
        }

		private void OnPlayerUpdateMoneyReceived(object sender, TalkEventArgs.GenericEventArgs1<PlayerInfoData> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_PLAYER_MONEY_UPDATE_RECEIVED, e.data_ } });
        }

		/// <summary>
		/// Index 1 holds the TeenPattiTableInfoStruct.
		/// </summary>
		private void OnTableInformationReceived(object sender, TalkEventArgs.GenericEventArgs1<TeenPattiTableInfoStruct> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_TABLE_INFORMATION_RECEIVED, e.data_ } });
        }

		/// <summary>
		/// A table leave carries two strings at indices 1 and 2.
		/// </summary>
		private void OnTableLeaveReceived(object sender, TalkEventArgs.GenericEventArgs2<string, string> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_TABLE_LEAVE_RECEIVED, e.data1_ , e.data2_ } });
        }

		/// <summary>
		/// The payload is a string at index 1, a SeatInfoStruct at index 2 and a boxed bool at
		/// index 3.
		/// </summary>
		private void OnTableSeatUpdateReceived(object sender, TalkEventArgs.GenericEventArgs3<string, SeatInfoStruct, bool> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_TABLE_SEAT_UPDATE_RECEIVED, e.data1_ , e.data2_ , e.data3_ } });
        }

        /// <summary>
        /// Three strings fill indices 1 to 3, and the List&lt;string&gt; at index 4 is passed by
        /// reference.
        /// </summary>
        private void OnBootReceived(object sender, TalkEventArgs.GenericEventArgs4<string, string, string, List<string>> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_BOOT_RECEIVED, e.data1_ , e.data2_ , e.data3_ , e.data4_ } });
        }

        /// <summary>
        /// The SixCardInfo at index 1 is queued under MSG_SIX_CARD_RECEIVED.
        /// </summary>
        private void OnPlayerCardReceived(object sender, TalkEventArgs.GenericEventArgs1<SixCardInfo> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_SIX_CARD_RECEIVED, e.data_ } });
        }

		/// <summary>
		/// This is the widest payload in the file, with eight elements: the code at 0, strings at 1
		/// and 2, the List&lt;string&gt; at 3, three boxed ints at 4, 5 and 6, and the
		/// ShowSideShowState at 7. Each int must be unboxed as int, for example (int)payload[5].
		/// </summary>
		private void OnCardsSeenReceived(object sender, TalkEventArgs.GenericEventArgs7<string, string, List<string>,int,int,int,ShowSideShowState> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CARDS_SEEN_RECEIVED, e.data1_ , e.data2_ , e.data3_ , e.data4_ , e.data5_, e.data6_, e.data7_ } });
        }

        /// <summary>
        /// A show request carries four strings at indices 1 to 4.
        /// </summary>
        private void OnShowReceived(object sender, TalkEventArgs.GenericEventArgs4<string, string, string, string> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_SHOW_RECEIVED, e.data1_ , e.data2_ , e.data3_ , e.data4_ } });
        }

		/// <summary>
		/// A show reply carries three strings and then a boxed bool at index 4. The side-show reply
		/// handler has the same shape under its own code.
		/// </summary>
		private void OnShowReplyReceived(object sender, TalkEventArgs.GenericEventArgs4<string, string, string,bool> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_SHOW_REPLY_RECEIVED, e.data1_ , e.data2_ , e.data3_ , e.data4_ } });
        }

		/// <summary>
		/// Show result, side-show result and winner all carry a TeenPattiResultStruct at index 1.
		/// Index 0 is the only thing that tells them apart.
		/// </summary>
		private void OnShowResultReceived(object sender, TalkEventArgs.GenericEventArgs1<TeenPattiResultStruct> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_SHOW_RESULT_RECEIVED, e.data_ } });
        }

		/// <summary>
		/// The value at index 5 is a boxed long. Unboxing requires the exact type, so
		/// (long)payload[5] works, while (int)payload[5] throws InvalidCastException even for a
		/// small value such as 500.
		/// </summary>
		private void OnSideShowReceived(object sender, TalkEventArgs.GenericEventArgs5<string, string, string, string, long> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_SIDE_SHOW_RECEIVED, e.data1_ , e.data2_ , e.data3_ , e.data4_ , e.data5_ } });
        }

		private void OnSideShowReplyReceived(object sender, TalkEventArgs.GenericEventArgs4<string, string, string, bool> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_SIDE_SHOW_REPLY_RECEIVED, e.data1_ , e.data2_ , e.data3_ , e.data4_ } });
        }

        private void OnSideShowResultReceived(object sender, TalkEventArgs.GenericEventArgs1<TeenPattiResultStruct> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_SIDE_SHOW_RESULT_RECEIVED, e.data_ } });
        }

		private void OnWinnerReceived(object sender, TalkEventArgs.GenericEventArgs1<TeenPattiResultStruct> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_WINNER_RECEIVED, e.data_ } });
        }

        /// <summary>
        /// The dealer message, change-dealer and tip-dealer handlers all queue a GameDealerInfo at
        /// index 1, distinguished only by their codes.
        /// </summary>
        private void OnDealerMessageReceived(object sender, TalkEventArgs.GenericEventArgs1<GameDealerInfo> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_DEALER_MESSAGE_RECEIVED, e.data_ } });
        }

        private void OnChangeDealerReceived(object sender, TalkEventArgs.GenericEventArgs1<GameDealerInfo> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CHANGE_DEALER_RECEIVED, e.data_ } });
        }

        private void OnTipDealerReceived(object sender, TalkEventArgs.GenericEventArgs1<GameDealerInfo> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_TIP_DEALER_RECEIVED, e.data_ } });
        }

        /// <summary>
        /// Index 1 holds the DistributeCards data.
        /// </summary>
        private void OnDistributeCardsReceived(object sender, TalkEventArgs.GenericEventArgs1<DistributeCards> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_DISTRIBUTE_CARDS_RECEIVED, e.data_ } });
        }

		/// <summary>
		/// A gift purchase failure carries no details, so the payload is only the code, unlike the
		/// string payload on success.
		/// </summary>
		private void OnBuyGiftError(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_BUY_GIFT_ERROR } });
        }

		private void OnBuyGiftSuccess(object sender, TalkEventArgs.GenericEventArgs1<string> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_BUY_GIFT_SUCCESS, e.data_ } });
		}

		/// <summary>
		/// The payload is strings at indices 1, 2 and 4 and a boxed int at index 3. A reader that
		/// assumes all strings will fail when it casts index 3.
		/// </summary>
		private void OnRecvGiftItemSuccess(object sender, TalkEventArgs.GenericEventArgs4<string, string, int, string> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_RECEIVED_GIFT_ITEM_SUCCESS, e.data1_, e.data2_, e.data3_, e.data4_ } });
        }

		/// <summary>
		/// Three strings fill indices 1 to 3.
		/// </summary>
		private void OnRecvRedeemDiamondSuccess(object sender, TalkEventArgs.GenericEventArgs3<string, string, string> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_RECEIVED_REDEEM_DIAMOND_SUCCESS, e.data1_, e.data2_, e.data3_ } });
        }

		private void OnPlayerTurnUpdateReceived(object sender, TalkEventArgs.GenericEventArgs1<TeenPattiPlayerTurnStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_PLAYER_TURN_UPDATE_RECEIVED, e.data_ } });
		}

		/// <summary>
		/// Four strings follow the code, at indices 1 to 4.
		/// </summary>
		private void OnTablePlayerMoneyUpdateReceived(object sender, TalkEventArgs.GenericEventArgs4<string, string, string,string> e)
		{
			Debug.LogError("inside TablePlayerMoneyUpdateReceived=======================");
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_TABLE_PLAYER_MONEY_UPDATE_RECEIVED, e.data1_ , e.data2_, e.data3_,e.data4_ } });
		}		

		// MiniCasino

		private void OnGroupMoneyUpdateReceived(object sender, TalkEventArgs.GenericEventArgs1<MiniCasinoGroupInformationUpdateStruct> e)
		{
			Debug.LogError("inside TablePlayerMoneyUpdateReceived=======================");
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_GROUP_MONEY_UPDATE_RECEIVED, e.data_ } });
		}

		/// <summary>
		/// The theme store hash success and error handlers each carry one string at index 1 and
		/// differ only in code.
		/// </summary>
		private void OnThemeStoreHashSuccess(object sender, TalkEventArgs.GenericEventArgs1<string> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_THEME_STORE_HASH_SUCCESS, e.data_ } });
        }

		private void OnThemeStoreHashError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_THEME_STORE_HASH_ERROR, e.data_ } });
        }

		/// <summary>
		/// The payload is a string at index 1 and a VirtualThemeStore at index 2. The items error
		/// handler carries only a string.
		/// </summary>
		private void OnThemeStoreItemsSuccess(object sender, TalkEventArgs.GenericEventArgs2<string,VirtualThemeStore> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_THEME_STORE_ITEMS_SUCCESS, e.data1_, e.data2_ } });
        }

		private void OnThemeStoreItemsError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_THEME_STORE_ITEMS_ERROR, e.data_ } });
        }

        /// <summary>
        /// Here the int comes first, at index 1 and boxed, followed by three strings at indices 2
        /// to 4.
        /// </summary>
        private void OnBuyThemeSuccess(object sender, TalkEventArgs.GenericEventArgs4<int, string, string, string> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_BUY_THEME_SUCCESS, e.data1_, e.data2_, e.data3_, e.data4_ } });
        }

		private void OnBuyThemeError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_BUY_THEME_ERROR, e.data_ } });
        }

		/// <summary>
		/// Index 1 holds the PlayerTableInfo for the leaderboard friend.
		/// </summary>
		private void OnGetLeaderboardFriendInfoSuccess(object sender, TalkEventArgs.GenericEventArgs1<PlayerTableInfo> e)
        {
            Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_LEADER_BOARD_FRIEND_INFO_SUCCESS, e.data_ } });
        }

		/// <summary>
		/// This handler and every admin handler after it have a success path only, each queuing one
		/// struct at index 1 under its own code.
		/// </summary>
		private void OnGetCasinoAdminGroupInfoSuccess(object sender, TalkEventArgs.GenericEventArgs1<miniCasinoAdminInfoStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CASINO_ADMIN_GROUP_INFO_SUCCESS, e.data_ } });
		}

		private void OnGetCasinoAdminGroupCouponCodeInfoSuccess(object sender, TalkEventArgs.GenericEventArgs1<MiniCasinoAdminAllUsersInviteInfoStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CASINO_ADMIN_GROUP_COUPON_CODE_INFO_SUCCESS, e.data_ } });
		}

		private void OnGetCasinoRegenerateCouponCodeInfoSuccess(object sender, TalkEventArgs.GenericEventArgs1<MiniCasinoRegenerateCouponStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CASINO_ADMIN_REGENERATE_COUPON_CODE_INFO_SUCCESS, e.data_ } });
		}

		/// <summary>
		/// Block and unblock share the MiniCasinoGroupAdminBlockUserStruct type, so the reader must
		/// rely on the code to know which action completed.
		/// </summary>
		private void OnGetAdminBlockUserInfoSuccess(object sender, TalkEventArgs.GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CASINO_ADMIN_BLOCK_USER_INFO_SUCCESS, e.data_ } });
		}

		private void OnGetAdminUnBlockUserInfoSuccess(object sender, TalkEventArgs.GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CASINO_ADMIN_UNBLOCK_USER_INFO_SUCCESS, e.data_ } });
		}

		private void OnGetAdminSettleUserCreditUsedInfoSuccess(object sender, TalkEventArgs.GenericEventArgs1<MiniCasinoSettleCreditUsedStruct> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CASINO_ADMIN_SETTLE_USER_CREDIT_USED_INFO_SUCCESS, e.data_ } });
		}

		/// <summary>
		/// Group balance, user balance and user seat updates each queue their own update struct at
		/// index 1.
		/// </summary>
		private void OnGetCasinoAdminAddGroupBalInfoSuccess(object sender, TalkEventArgs.GenericEventArgs1<MiniCasinoUpdateGroupBalance> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CASINO_ADMIN_ADD_GROUP_BAL_INFO_SUCCESS, e.data_ } });
		}

		private void OnGetCasinoAdminAddUserBalInfoSuccess(object sender, TalkEventArgs.GenericEventArgs1<MiniCasinoUpdateUserBalance> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CASINO_ADMIN_ADD_USER_BAL_INFO_SUCCESS, e.data_ } });
		}

		private void OnGetCasinoAdminAddUserSeatInfoSuccess(object sender, TalkEventArgs.GenericEventArgs1<MiniCasinoUpdateUserSeats> e)
		{
			Dispatcher.BeginInvoke(new object[] { new object[] { CallbackMessages.MSG_CASINO_ADMIN_ADD_USER_SEAT_INFO_SUCCESS, e.data_ } });
		}		
	}
}
