/*
 * Drains a queue of XMPP callback events one at a time on Unity's frame loop and routes each one
 * to the MainApp method that handles that kind of event. Every queued event carries an object
 * array in its first parameter. Element 0 of that array says what kind of message it is, and the
 * later elements hold that message's payload in a fixed order for each kind. Update takes at most
 * one event per frame while holding the queue's lock. It casts the payload elements to the types
 * the matching case expects and calls a single handler. Whoever fills the queue must box each
 * payload value with exactly the type and at exactly the index read here, or the cast throws
 * inside Update.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TeenPatti.Structs;
using TeenPatti.Utils;
using System.ComponentModel;
using TeenPatti;
using TeenPatti.NetworkInterface;
using TeenPatti.Helpers;
using Prime31;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.engine;
using Poker.Structs;
using DeviceHelperLibrary;
using Facebook;

namespace TeenPatti.NetworkInterface
{
	public sealed partial class MainApp : MonoBehaviour, INotifyPropertyChanged
	{	
		/// <summary>
		/// Unity calls Update once per frame on its main thread, so each call handles at most one
		/// queued event. A burst of five events therefore takes five frames to drain. The whole
		/// dispatch runs inside the lock, including the chosen handler, so any other code that
		/// locks m_jabberMessagesQueue waits until that handler returns. If a cast or a handler
		/// throws, the event has already been dequeued and is not retried, and the lock statement
		/// still releases the monitor as the exception leaves.
		/// </summary>
		internal void Update()
		{
			// The lock is taken on the queue object itself. Code that adds events must lock this
			// same instance for the guard to cover both sides.
			lock (m_jabberMessagesQueue)
			{
				// When the queue is empty, Update returns at once. Leaving the lock block this way
				// releases the lock as usual.
				if (m_jabberMessagesQueue.Count < 1)
					return;

				// Only one event is removed per call. Any others stay queued for later frames, in
				// their arrival order.
				JabberEvent jabberEvent = m_jabberMessagesQueue.Dequeue();
				// parameters[0] must be an object array, or this cast throws. Index 0 holds the
				// kind and indices 1 and up hold the payload. For example, a logged-out event
				// arrives as {MSG_LOGGEDOUT, error, 1, true}.
				object[] retVal = (object[])jabberEvent.parameters[0];
				// This is an unboxing conversion. Element 0 must be a boxed CallbackMessages
				// value, or a boxed value of the enum's underlying integer type; anything else
				// raises InvalidCastException.
				CallbackMessages callBackType = (CallbackMessages)retVal[0];

				// Each case reads only the indices its message kind defines. All switch sections
				// share one declaration space, and names such as tableId, msg and reason recur
				// across cases. The braces around each case body are what keep those locals from
				// colliding.
				switch (callBackType)
				{
				case CallbackMessages.MSG_EXCEPTION:
				{
					// For an exception event, the Exception object sits at index 1 and nothing
					// else is read.
					Exception e = (Exception)retVal[1];
					HandleException(e);
				}
					break;
				case CallbackMessages.MSG_TRY_LOGIN:
				{
					// A new login starts only when the connection is closed or has never been
					// opened. In any other state, DoLogin is skipped so a second login is not
					// begun on top of the current one.
					XmppState state = m_jabber.GetJabberState ();
					if(state == XmppState.STATE_CLOSED || state == XmppState.STATE_NONE)
					DoLogin ();

					// The retry timer is stopped whether or not DoLogin ran, so this event never
					// leaves the timer running.
					m_loginRetryTimer.Stop ();
				}
					break;
				case CallbackMessages.MSG_LOGGEDIN:
				{
					HandleLoggedIn();
				}
					break;
				case CallbackMessages.MSG_STATE_CHANGE:
				{
					HandleStateChange();
				}
					break;
				case CallbackMessages.MSG_LOGGEDOUT:
				{
					// The logged-out payload is error, then serverLogout, then firstTime. Unboxing
					// with (int) and (bool) needs exactly those boxed types. A serverLogout boxed
					// as a long or short would throw here rather than convert.
					XmppError error = (XmppError)retVal[1];
					int serverLogout = (int)retVal[2];
					bool firstTime = (bool)retVal[3];
					HandleLoggedOut(error, serverLogout, firstTime);
				}
					break;

				case CallbackMessages.MSG_MESSAGE_RECEIVED:
				{
					// The library's message event arguments arrive whole at index 1. This case
					// unpacks sender jid, text, delay flag, delay and type into separate handler
					// arguments.
					libjingleCSharp.Source.talk_base.TalkEventArgs.MessageEventArgs args = (libjingleCSharp.Source.talk_base.TalkEventArgs.MessageEventArgs)retVal[1];					
					HandleMessageReceived(args.jid, args.text, args.delayed, args.delay, args.type);
				}
					break;
				case CallbackMessages.MSG_STATUS_UPDATE:
				{
					Status status = (Status)retVal[1];
					HandleStatusUpdate(status);
				}
					break;
				case CallbackMessages.MSG_FRIEND_LIST:
				{
					List<FriendInfo> friends = (List<FriendInfo>)retVal[1];
					// The friend list comes with a flag at index 2 that is passed through
					// unchanged to say whether vCards should be fetched.
					bool shouldFetchVCard = (bool)retVal[2];
					HandleFriendList(friends, shouldFetchVCard);
				}
					break;

				case CallbackMessages.MSG_SET_VCARD:
				{
					VCardInfoStrt vcardInfo = (VCardInfoStrt)retVal[1];
					HandleSetVCard(vcardInfo);
				}
					break;

				case CallbackMessages.MSG_FRIEND_VCARD:
				{
					string fbId = (string)retVal[1];
					string hash = (string)retVal[2];
					string fileName = (string)retVal[3];
					// A successful friend vCard carries four payload fields, with the image bytes
					// at index 4. The error variant below carries only the first three. This path
					// always passes false as the handler's last argument.
					byte[] imageBytes = (byte[])retVal[4];
					
					HandleFriendVCard(fbId, hash, fileName, imageBytes, false);
				}
					break;
				case CallbackMessages.MSG_FRIEND_VCARD_ERROR:
				{
					string fbId = (string)retVal[1];
					string hash = (string)retVal[2];
					string fileName = (string)retVal[3];
					HandleFriendVCardError(fbId, hash, fileName);
				}
					break;
				case CallbackMessages.MSG_ADMIN_MESSAGE:
				{
					AdminMessageStruct message = (AdminMessageStruct)retVal[1];
					HandleAdminMessage(message);
				}
					break;

				case CallbackMessages.MSG_INVITE_CODE_MESSAGE:
				{
					RedeemCouponInfoStruct message = (RedeemCouponInfoStruct)retVal[1];
					HandleInviteCodeMessage(message);
				}
					break;

				case CallbackMessages.MSG_ACTIVE_TABLES:
				{
					// Active-table results identify the table by a Jid object, whereas the
					// join-table results below carry the table id as a plain string.
					libjingleCSharp.Source.XMPP.Jid tableId = (libjingleCSharp.Source.XMPP.Jid)retVal[1];
					HandleActiveTableRetrieved(tableId);
				}
					break;

				case CallbackMessages.MSG_ACTIVE_TABLES_ERROR:
				{
					string msg = 	(string)retVal[1];
					HandleActiveTableRetrieveError(msg);
				}
					break;
				case CallbackMessages.MSG_PROMOTIONAL_GAMES_SUCCESS:
				{
					List<PromotionalGame> promoGames = (List<PromotionalGame>)retVal[1];
					HandlePromotionGamesSuccess(promoGames);
				}
					break;
				case CallbackMessages.MSG_PROMOTIONAL_GAMES_ERROR:
				{
					string msg = (string)retVal[1];
					HandlePromotionGamesError(msg);
				}
					break;
				case CallbackMessages.MSG_GET_PDMS_LIST_SUCCESS:
				{
					List<string> pdms = (List<string>)retVal[1];
					HandlePdmsList(pdms);
				}
					break;
				case CallbackMessages.MSG_GET_PDMS_LIST_ERROR:
				{
					string msg = (string)retVal[1];
					HandlePdmsListError(msg);
				}
					break;
				case CallbackMessages.MSG_JOIN_TABLE_SUCCESS:
				{
					// Join success carries only the table id string.
					string tableId = (string)retVal[1];	
					HandleJoinTableSuccess(tableId);
				}
					break;
				case CallbackMessages.MSG_JOIN_TABLE_ERROR:
				{
					string reason = (string)retVal[1];
					// Each join error carries a reason string and a quick flag at index 2. The
					// regular, premium and variation join errors all share this same two-field
					// layout.
					bool quick = (bool)retVal[2];
					HandleJoinTableError (reason, quick);
				}
					break;
				case CallbackMessages.MSG_JOIN_PREMIUM_TABLE_SUCCESS:
				{
					string tableId = (string)retVal[1];	
					HandleJoinPremiumTableSuccess(tableId);
				}
					break;
				case CallbackMessages.MSG_JOIN_PREMIUM_TABLE_ERROR:
				{
					string reason = (string)retVal[1];
					bool quick = (bool)retVal[2];
					HandleJoinPremiumTableError (reason, quick);
				}
					break;
				case CallbackMessages.MSG_REJOIN_TABLE_SUCCESS:
				{
					// A rejoin success carries the table Jid and an isSilent flag. The rejoin
					// error below uses the same two fields and adds a message string at index 3.
					libjingleCSharp.Source.XMPP.Jid tableJid = (libjingleCSharp.Source.XMPP.Jid)retVal[1];
					bool isSilent = (bool)retVal[2];
					HandleRejoinTableSuccess (tableJid, isSilent);
				}
					break;
				case CallbackMessages.MSG_REJOIN_TABLE_ERROR:
				{
					libjingleCSharp.Source.XMPP.Jid tableJid = (libjingleCSharp.Source.XMPP.Jid)retVal[1];
					bool isSilent = (bool)retVal[2];
					string msg = (string)retVal[3];
					HandleRejoinTableError (tableJid, isSilent, msg);
				}
					break;
				case CallbackMessages.MSG_CREATE_TABLE_SUCCESS:
				{
					TableData tableData = (TableData)retVal[1];	
					HandleCreateTableSuccess(tableData);
				}
					break;
				case CallbackMessages.MSG_CREATE_TABLE_ERROR:
				{
					string reason = (string)retVal[1];	
					// A create-table error carries the reason and a showAlert flag, which the
					// handler receives as they are.
					bool showAlert = (bool)retVal[2];
					HandleCreateTableError (reason, showAlert);
				}
					break;
				case CallbackMessages.MSG_JOIN_TOURNAMENT_SUCCESS:
				{
					// Tournament join success carries both table id and level as strings. The 6
					// Patti tournament variant below uses the identical layout.
					string tableId = (string)retVal[1];
					string level = (string)retVal[2];
					HandleJoinTournamentSuccess(tableId, level);
				}
					break;
				case CallbackMessages.MSG_JOIN_TOURNAMENT_ERROR:
				{
					string reason = (string)retVal[1];	
					HandleJoinTournamentError(reason);
				}
					break;
				case CallbackMessages.MSG_JOIN_6PATTI_TOURNAMENT_SUCCESS:
				{
					string tableId = (string)retVal[1];
					string level = (string)retVal[2];
					HandleJoin6PattiTournamentSuccess(tableId, level);
				}
					break;
				case CallbackMessages.MSG_JOIN_6PATTI_TOURNAMENT_ERROR:
				{
					string reason = (string)retVal[1];	
					HandleJoin6PattiTournamentError(reason);
				}					
					break;	
				case CallbackMessages.MSG_TOURNAMENT_INFO:
                {
					TournamentInfoStruct st = (TournamentInfoStruct)retVal[1];
                    HandleTournamentInfo(st);
                }                    
                    break;	
				case CallbackMessages.MSG_GET_VARIATION_MODES_SUCCESS:
				{
					// Variation modes arrive as a ready-made list at index 1.
					List<Variation> variations = (List<Variation>)retVal[1];
					HandleVariationListSuccess(variations);
				}
					break;	
					
					// The two redeem-code cases sit among the variation cases. Switch matching is
					// by value, so where a case appears has no effect on which one runs.
					case CallbackMessages.MSG_REDEEM_CODE_ERROR:
                    {
                        string msg = (string)retVal[1];
                        HandleRedeemCodeError(msg);
                    }
                        break;
					case CallbackMessages.MSG_REDEEM_CODE_SUCCESS:
                    {
                        // Redeem success has no payload. The message kind alone triggers the
                        // handler.
                        HandleRedeemCodeSuccess();
                    }
					break;					
				case CallbackMessages.MSG_GET_VARIATION_MODES_ERROR:

				{
					string msg = (string)retVal[1];
					HandleVariationListError(msg);
				}
					break;	
				case CallbackMessages.MSG_JOIN_VARIATION_SUCCESS:
				{
					// A variation join success reads no payload, unlike the regular and premium
					// join successes, which carry a table id.
					HandleJoinVariationTableSuccess();
				}
					break;	
				case CallbackMessages.MSG_JOIN_VARIATION_ERROR:
				{
					string reason = (string)retVal[1];
					bool quick = (bool)retVal[2];
					HandleJoinVariationTableError (reason, quick);
				}
					break;
				case CallbackMessages.MSG_JOIN_PREMIUM_VARIATION_SUCCESS:
				{
					HandleJoinPremiumVariationTableSuccess();
				}
					break;
				case CallbackMessages.MSG_JOIN_PREMIUM_VARIATION_ERROR:
				{
					string reason = (string)retVal[1];
					bool quick = (bool)retVal[2];
					HandleJoinPremiumVariationTableError (reason, quick);
				}
					break;
				case CallbackMessages.MSG_SELECT_VARIATION_SUCCESS:
				{
					string tableId = (string)retVal[1];
					HandleSelectVariationSuccess(tableId);
				}
					break;
				case CallbackMessages.MSG_SELECT_VARIATION_ERROR:
				{
					string tableId = (string)retVal[1];	
					HandleSelectVariationError(tableId);
				}
					break;
				case CallbackMessages.MSG_CHOOSE_VARIATION_RECEIVED:
				{
					// The choose-variation request and the selected-variation notice further down
					// each arrive as a single struct at index 1.
					ChooseVariationStruct vars = (ChooseVariationStruct)retVal[1];
					HandleChooseVariation(vars);
				}
					break;
				case CallbackMessages.MSG_BUTTON_ORDER_RECEIVED:
				{
					// Button orders arrive as a list of structs at index 1.
					List<TeenPattiButtonsOrderStruct> buttonOrders = (List<TeenPattiButtonsOrderStruct>)retVal[1];
					HandleButtonOrderReceived(buttonOrders);
				}
					break;
				case CallbackMessages.MSG_VARIATION_SELECTION_RECEIVED:
				{
					SelectedVariation vars = (SelectedVariation)retVal[1];
					HandleVariationSelected(vars);
				}
					break;
				case CallbackMessages.MSG_PAYMENT_SUCCESS:
				{
					string id = (string)retVal[1];
					HandlePaymentSuccess(id);
				}
					break;
				case CallbackMessages.MSG_PAYMENT_ERROR:
				{
					string id = (string)retVal[1];
					string error = (string)retVal[2];
					// A payment error carries three strings in order: payment id, error text and
					// error code.
					string errorCode = (string)retVal[3];
					
					HandlePaymentError(id, error, errorCode);
				}
					break;									
				case CallbackMessages.MSG_LEADER_PLAYER_RECEIVED:
				{
					string tableId = (string)retVal[1];
					string player = (string)retVal[2];
					HandleLeaderPlayerReceived(tableId, player);
				}
					break;	
				case CallbackMessages.MSG_FRIEND_INVITATION_RECEIVED:
				{
					string tableId = (string)retVal[1];
					string sender = (string)retVal[2];
					string tableType = (string)retVal[3];
					string pointValue = (string)retVal[4];
					// A friend invitation uses a six-element array: table id, sender, table type
					// and point value as strings, then a forDestroy flag at index 5 that must be
					// boxed as a bool.
					bool forDestroy = (bool)retVal[5];
					HandleFriendInvitationReceived(tableId, sender, tableType, pointValue, forDestroy);
				}
					break;
				case CallbackMessages.MSG_PLAYER_BET_RECEIVED:
				{
					TeenPattiBetInfoStruct playerBetInfo = (TeenPattiBetInfoStruct)retVal[1];
					HandlePlayerBetReceived(playerBetInfo);
				}		
					break;
				case CallbackMessages.MSG_PLAYER_TURN_RECEIVED:
				{
					TeenPattiPlayerTurnStruct playerTurnStruct = (TeenPattiPlayerTurnStruct)retVal[1];
					HandlePlayerTurn(playerTurnStruct);
				}
					break;
				case CallbackMessages.MSG_MONEY_DISTRIBUTION_RECEIVED:
				{
				}
					break;
				case CallbackMessages.MSG_FORCE_BET_RECEIVED:
				{
					// A forced bet carries a BetInfo. That is the same type used by the bet
					// success and bet error results later in this switch.
					BetInfo bi = (BetInfo)retVal[1];
					handleForceBet(bi);
				}
					break;
				case CallbackMessages.MSG_PLAYER_MONEY_UPDATE_RECEIVED:
				{
					PlayerInfoData data = (PlayerInfoData)retVal[1];	
					HandlePlayerMoneyUpdate(data);
				}
					break;
				case CallbackMessages.MSG_TABLE_INFORMATION_RECEIVED:
				{
					TeenPattiTableInfoStruct tableInfo = (TeenPattiTableInfoStruct)retVal[1];	
					HandleTableInformationReceived(tableInfo);
				}
					break;
				case CallbackMessages.MSG_TABLE_LEAVE_RECEIVED:
				{
					string tableId = (string)retVal[1];
					string player = (string)retVal[2];
					HandlePlayerLeaveReceived(tableId, player);
				}
					break;
				case CallbackMessages.MSG_TABLE_SEAT_UPDATE_RECEIVED:
				{
					string tableId = (string)retVal[1];	
					SeatInfoStruct st = (SeatInfoStruct)retVal[2];	
					// A seat update carries the table id, the seat struct and a destroy flag at
					// index 3.
					bool destroy = (bool)retVal[3];
					HandleTableSeatUpdate(tableId, st, destroy);
				}
					break;
				case CallbackMessages.MSG_BOOT_RECEIVED:
				{
					string tableId = (string)retVal[1];	
					string dealerIndex = (string)retVal[2];	
					string bootValue = (string)retVal[3];	
					// The boot payload carries dealer index and boot value as strings, not
					// numbers, followed by the list of player ids at index 4.
					List<string> playerIdsList = (List<string>)retVal[4];
					HandleBootReceived(tableId, dealerIndex, bootValue, playerIdsList);
				}
					break;
				case CallbackMessages.MSG_SIX_CARD_RECEIVED:
				{
					TeenPatti.Structs.SixCardInfo teenPattiDetailInfo = (TeenPatti.Structs.SixCardInfo)retVal[1];
					HandleSixCardReceived(teenPattiDetailInfo);
				}		
					break;
				case CallbackMessages.MSG_CARDS_SEEN_RECEIVED:
				{
					string tableId = (string)retVal[1];
					string playerId = (string)retVal[2];
					List<string> cards = (List<string>)retVal[3];
					int chaalMin = (int)retVal[4];
					int chaalInc  = (int)retVal[5];
					int chaalMax = (int)retVal[6];
					// Cards-seen uses the longest array here, eight elements. Table id and player
					// id come first, then the card list, then three chaal values that must be
					// boxed ints, then the show or side-show state at index 7. For example:
					// {MSG_CARDS_SEEN_RECEIVED, "t1", "p2", cards, 10, 10, 40, state}.
					ShowSideShowState state = (ShowSideShowState)retVal[7];
					HandleCardsSeendReceived(tableId, playerId, cards, chaalMin, chaalInc, chaalMax, state);
				}
					break;
				case CallbackMessages.MSG_SHOW_RECEIVED:
				{
					string id = (string)retVal[1];
					string toPlayer = (string)retVal[2];
					string fromPlayer = (string)retVal[3];
					// An incoming show request is ordered id, toPlayer, fromPlayer, bet, all
					// strings.
					string bet = (string)retVal[4];
					
					HandleShowReceived(id, toPlayer, fromPlayer, bet);
				}		
					break;
				case CallbackMessages.MSG_SIDE_SHOW_RECEIVED:
				{
					string id = (string)retVal[1];
					string toPlayer = (string)retVal[2];
					string fromPlayer = (string)retVal[3];
					string bet = (string)retVal[4];
					// The side-show timeout is unboxed as a long. A timeout boxed as the int 30
					// would throw InvalidCastException here, so the value must be boxed as 30L.
					long timeOut = (long)retVal[5];
					HandleSideShowReceived(id, toPlayer, fromPlayer, bet, timeOut);
				}		
					break;
				case CallbackMessages.MSG_SIDE_SHOW_REPLY_RECEIVED:
				{
					string id = (string)retVal[1];
					string toPlayer = (string)retVal[2];
					string fromPlayer = (string)retVal[3];
					// An incoming side-show reply is ordered id, toPlayer, fromPlayer, accepted.
					// The reply-success result further down puts fromPlayer before toPlayer.
					bool accepted = (bool)retVal[4];
					
					HandleSideShowReplyReceived(id, toPlayer, fromPlayer, accepted);
				}
					break;
				case CallbackMessages.MSG_SIDE_SHOW_RESULT_RECEIVED:
				{
					TeenPattiResultStruct sideShowResult = (TeenPattiResultStruct)retVal[1];
					HandleSideShowResultReceived(sideShowResult);
				}
					break;
				case CallbackMessages.MSG_WINNER_RECEIVED:
				{
					TeenPattiResultStruct result = (TeenPattiResultStruct)retVal[1];
					HandleWinnerReceived(result);
				}
					break;
				case CallbackMessages.MSG_DEALER_MESSAGE_RECEIVED:
				{
					GameDealerInfo dealerinfo = (GameDealerInfo)retVal[1];
					// The dealer message, dealer change and dealer tip notices all carry a
					// GameDealerInfo at index 1 and differ only in the handler they reach.
					HandleDealerMessage(dealerinfo);
				}
					break;
				case CallbackMessages.MSG_CHANGE_DEALER_RECEIVED:
				{
					GameDealerInfo newDealerinfo = (GameDealerInfo)retVal[1];
					HandleChangeDealerReceived(newDealerinfo);
				}
					break;
				case CallbackMessages.MSG_TIP_DEALER_RECEIVED:
				{
					GameDealerInfo tipDealerData = (GameDealerInfo)retVal[1];
					HandleTipDealerReceived(tipDealerData);
				}
					break;
				case CallbackMessages.MSG_DISTRIBUTE_CARDS_RECEIVED:
				{
					DistributeCards distributeCardData = (DistributeCards)retVal[1];
					HandleDistributeCardsReceived(distributeCardData);
					break;
				}
				case CallbackMessages.MSG_PLAYER_TURN_UPDATE_RECEIVED:
				{	
					TeenPattiPlayerTurnStruct playerTurnStruct = (TeenPattiPlayerTurnStruct)retVal[1];
					HandlePlayerTurnUpdateReceived(playerTurnStruct);
					break;
				}
					case CallbackMessages.MSG_TABLE_PLAYER_MONEY_UPDATE_RECEIVED:
				{	
					Debug.LogError("inside mainapp case=======================");
					// A per-player table money update carries four strings: table id, player id,
					// money and diamond. Money and diamond stay as text when passed to the
					// handler.
					string tableId = (string)retVal[1];
					string playerId = (string)retVal[2];
					string money = (string)retVal[3];
					string diamond = (string)retVal[4];
					HandleTablePlayerMoneyUpdateReceived(tableId, playerId, money, diamond);
					break;
				}
					
				case CallbackMessages.MSG_GROUP_MONEY_UPDATE_RECEIVED:
				{	
					Debug.LogError("inside mainapp case=======================");
					// A group money update carries one struct at index 1.
					MiniCasinoGroupInformationUpdateStruct  miniCasinoGroupInformationUpdate = (MiniCasinoGroupInformationUpdateStruct)retVal[1];
					HandleGroupMoneyUpdateReceived (miniCasinoGroupInformationUpdate);
					break;
				}

				case CallbackMessages.MSG_LEADER_BOARD_FRIEND_INFO_SUCCESS:
				{
					PlayerTableInfo playerTableInfo = (PlayerTableInfo)retVal[1];
					HandlePlayerLeaderBoardInfo ( playerTableInfo);
					break;
				}
			case CallbackMessages.MSG_CASINO_ADMIN_GROUP_INFO_SUCCESS:
				{
					// From here through the rake settlement case, each casino admin result carries
					// exactly one struct at index 1 and logs a line before calling its handler.
					miniCasinoAdminInfoStruct miniAdminGroupInfo = (miniCasinoAdminInfoStruct)retVal[1];
					Debug.LogError("inisde mainapp======MSG_CASINO_ADMIN_GROUP_INFO_SUCCESS");
					HandleCasinoAdminGroupInfo(miniAdminGroupInfo);
					break;
				}

						case CallbackMessages.MSG_CASINO_ADMIN_GROUP_COUPON_CODE_INFO_SUCCESS:
				{
					MiniCasinoAdminAllUsersInviteInfoStruct miniGameGroupCouponInfoStruct = (MiniCasinoAdminAllUsersInviteInfoStruct)retVal[1];
					Debug.LogError("inisde mainapp======MSG_CASINO_ADMIN_GROUP_COUPON_CODE_INFO_SUCCESS");
					HandleCasinoAdminGroupCouponCodeInfo(miniGameGroupCouponInfoStruct);
					break;
				}
			case CallbackMessages.MSG_CASINO_ADMIN_REGENERATE_COUPON_CODE_INFO_SUCCESS:
				{
					MiniCasinoRegenerateCouponStruct miniCasinoRegenerateCouponInfo = (MiniCasinoRegenerateCouponStruct)retVal[1];
					Debug.LogError("inisde mainapp======MSG_CASINO_ADMIN_GROUP_COUPON_CODE_INFO_SUCCESS");
					HandleCasinoAdminRegenerateCouponCodeInfo(miniCasinoRegenerateCouponInfo);
					break;
				}
	case CallbackMessages.MSG_CASINO_ADMIN_BLOCK_USER_INFO_SUCCESS:
				{
					MiniCasinoGroupAdminBlockUserStruct miniCasinoGroupBlockUser = (MiniCasinoGroupAdminBlockUserStruct)retVal[1];
					Debug.LogError("inisde mainapp======MSG_CASINO_ADMIN_BLOCK_USER_INFO_SUCCESS");
					HandleCasinoBlockUserInfo(miniCasinoGroupBlockUser);
					break;
				}
	case CallbackMessages.MSG_CASINO_ADMIN_UNBLOCK_USER_INFO_SUCCESS:
				{
					MiniCasinoGroupAdminBlockUserStruct miniCasinoGroupUnBlockUser = (MiniCasinoGroupAdminBlockUserStruct)retVal[1];
					Debug.LogError("inisde mainapp======MSG_CASINO_ADMIN_UNBLOCK_USER_INFO_SUCCESS");
					HandleCasinoUnBlockUserInfo(miniCasinoGroupUnBlockUser);
					break;
				}
	case CallbackMessages.MSG_CASINO_ADMIN_SETTLE_USER_CREDIT_USED_INFO_SUCCESS:
				{
					MiniCasinoSettleCreditUsedStruct settleGroupUser = (MiniCasinoSettleCreditUsedStruct)retVal[1];
					Debug.LogError("inisde mainapp======MSG_CASINO_ADMIN_UNBLOCK_USER_INFO_SUCCESS");
					HandleCasinoSettleUserInfo(settleGroupUser);
					break;
				}
		    case CallbackMessages.MSG_CASINO_ADMIN_ADD_GROUP_BAL_INFO_SUCCESS:
				{
					MiniCasinoUpdateGroupBalance miniCasinoInfo = (MiniCasinoUpdateGroupBalance)retVal[1];
					Debug.LogError("inisde mainapp======MSG_CASINO_ADMIN_ADD_GROUP_BAL_INFO_SUCCESS");
					HandleCasinoAdminAddGroupBalInfo(miniCasinoInfo);
					break;
				}
			case CallbackMessages.MSG_CASINO_ADMIN_ADD_USER_BAL_INFO_SUCCESS:
				{
					MiniCasinoUpdateUserBalance miniTeenPattiUserBalance = (MiniCasinoUpdateUserBalance)retVal[1];
					Debug.LogError("inisde mainapp======MSG_CASINO_ADMIN_ADD_USER_BAL_INFO_SUCCESS");
					HandleCasinoAdminAddUserBalInfo (miniTeenPattiUserBalance);
					break;
				}
				case CallbackMessages.MSG_CASINO_ADMIN_ADD_USER_SEAT_INFO_SUCCESS:
				{
					MiniCasinoUpdateUserSeats seatInfo = (MiniCasinoUpdateUserSeats)retVal[1];
					Debug.LogError("inisde mainapp======MSG_CASINO_ADMIN_ADD_USER_SEAT_INFO_SUCCESS");
					HandleCasinoAdminAddUserSeatInfo (seatInfo);
					break;
				}
			case CallbackMessages.MSG_CASINO_ADMIN_ADD_USER_CREDIT_LIMIT_INFO_SUCCESS:
				{
					MiniCasinoUpdateCreditLimitStruct updateLimitInfo = (MiniCasinoUpdateCreditLimitStruct)retVal[1];
					Debug.LogError("inisde mainapp======MSG_CASINO_ADMIN_ADD_USER_BAL_INFO_SUCCESS");
					HandleCasinoAdminAddUserCreditLimitInfo(updateLimitInfo);
					break;
				}
			case CallbackMessages.MSG_CASINO_ADMIN_SETTLE_RAKE_INFO_SUCCESS:
				{
					MiniCasinoSettleRakeStruct rakeInfo = (MiniCasinoSettleRakeStruct)retVal[1];
					Debug.LogError("inisde mainapp======MSG_CASINO_ADMIN_ADD_USER_BAL_INFO_SUCCESS");
					HandleCasinoAdminSettleRakeInfo(rakeInfo);
					break;
				}
				case CallbackMessages.MSG_CASINO_USER_GROUP_INFO_SUCCESS:
				{
					// The user's casino group info arrives as a single vector struct.
					MiniCasinoUserInfoVectorStruct userGroupInformation = (MiniCasinoUserInfoVectorStruct)retVal[1];
					HandleCasinoUserGroupInfo(userGroupInformation);
					break;
				}
		case CallbackMessages.MSG_CREATE_GROUP_INFO_SUCCESS:
				{
					{
						// Creating a group reads no payload from the event. Instead it immediately
						// requests admin group info using the running app's version, a fixed
						// package name, the "all_groups" selector and an empty last argument. It
						// then shows a loading dialog.
						string versionCode = DeviceHelper.GetApplicationVersion();
						string packagename = "teenpattiliveandroid";
						string groups = "all_groups";
						getAdminGroupInfo (versionCode, packagename, groups, String.Empty);
						Util.ShowSceneLoadingDialog ("Preparing Casino...");
					}
					break;
			}
				case CallbackMessages.MSG_DEALER_STORE_ITEMS_RETRIEVE_SUCCESS:
				{
					// Dealer store items arrive as a struct. The hash result in the next case is
					// just a string.
					GameDealerStoreStruct gameDealerStore = (GameDealerStoreStruct)retVal[1];
					HandleDealerStoreItemSuccess (gameDealerStore);
				}
					break;

				case CallbackMessages.MSG_DEALER_STORE_HASH_SUCCESS:
				{
					string hash = (string)retVal[1];
					HandleDealerStoreHash(hash);
				}
					break;

				case CallbackMessages.MSG_CHAT_ACTION_ERROR:
				{
					// The chat action error and success both carry the same GameChatActionStruct,
					// so each handler sees the action that was attempted.
					GameChatActionStruct chatInfo = (GameChatActionStruct)retVal[1];
					HandleGameChatActionError(chatInfo);
					break;
				}
				case CallbackMessages.MSG_CHAT_ACTION_SUCCESS:
				{
					GameChatActionStruct chatInfo = (GameChatActionStruct)retVal[1];
					HandleGameChatActionSuccess(chatInfo);
					break;
				}
				case CallbackMessages.MSG_CHANGE_DEALER_SUCCESS:
				{
					string tableId= (string)retVal[1];
					// A dealer-change success carries the table id and the dealer cost as strings.
					// The error case below adds a reason at index 3.
					string dealerCost = (string)retVal[2];
					HandleChangeDealerSuccess(tableId, dealerCost);
				}
					break;

				case CallbackMessages.MSG_CHANGE_DEALER_ERROR:
				{
					string tableId= (string)retVal[1];
					string dealerCost = (string)retVal[2];
					string reason = (string)retVal[3];
					HandleChangeDealerError(tableId, dealerCost, reason);
				}
					break;

				case CallbackMessages.MSG_TIP_DEALER_SUCCESS:
				{
					// Both tip-to-dealer results carry a GameDealerInfo rather than an error
					// string.
					GameDealerInfo gameDealerInfo= (GameDealerInfo)retVal[1];
					HandleTipToDealerSuccess(gameDealerInfo);
				}
					break;

				case CallbackMessages.MSG_TIP_DEALER_ERROR:
				{
					GameDealerInfo gameDealerInfo= (GameDealerInfo)retVal[1];
					HandleTipToDealerError(gameDealerInfo);
				}
					break;

				case CallbackMessages.MSG_INVITATION_LIST_ERROR:
				{
					HandleInvitationListRetrieveError();
				}
					break;
				case CallbackMessages.MSG_INVITATION_LIST_SUCCESS:
				{
					// Received invitations are appended to m_gameInvitationList before the handler
					// runs, so the handler sees them already in the list. The list is not cleared
					// here, so each success adds to whatever is already there. A null list at
					// index 1 would throw in the foreach.
					List<GameInvitationData> vect = (List<GameInvitationData>)retVal[1];
					foreach(GameInvitationData data in vect)
					{
						m_gameInvitationList.Add(data);				
					}
					HandleInvitationListRetrieved();
				}
					break;

				case CallbackMessages.MSG_PLAYER_INFO_SUCCESS:
				{
					// Player info success and error both carry the same task data type, so the
					// error handler still gets the request's context.
					GetPlayerInfoTaskData ds = (GetPlayerInfoTaskData)retVal[1];
					HandlePlayerInfoSuccess(ds);
				}
					break;

				case CallbackMessages.MSG_PLAYER_INFO_ERROR:
				{
					GetPlayerInfoTaskData ds = (GetPlayerInfoTaskData)retVal[1];
					HandlePlayerInfoError(ds);
				}                    
					break;

				case CallbackMessages.MSG_LEADER_BOARD_SUCCESS:
				{
					// Leaderboard items arrive as one list object, while the error case below
					// carries only a message string.
					LeaderboardItemInfoList items  = (LeaderboardItemInfoList)retVal[1];
					HandleLeaderBoardSuccess(items);	
				}
					break;

				case CallbackMessages.MSG_LEADER_BOARD_ERROR:
				{
					string msg = (string)retVal[1];	
					HandleLeaderBoardError(msg);	
				}
					break;
				case CallbackMessages.MSG_LEVEL_LIST_SUCCESS:
				{
					// Table levels arrive as a list of level structs at index 1.
					List<TeenPattiLevelStruct> lists = (List<TeenPattiLevelStruct>)retVal[1];	
					HandleTableLevelListSuccess(lists);	
				}
					break;

				case CallbackMessages.MSG_LEVEL_LIST_ERROR:
				{
					string msg = (string)retVal[1];	
					HandleTableLevelListError(msg);	
				}
					break;

				case CallbackMessages.MSG_GAMESTUFF_SUCCESS:
				{
					// Game stuff success carries a data object, while its error case carries a
					// plain string.
					GameStuffData data = (GameStuffData)retVal[1];
					HandleGameStuffSuccess(data);
				}
					break;

				case CallbackMessages.MSG_GAMESTUFF_ERROR:
				{
					string data = (string)retVal[1];
					HandleGameStuffError(data);
				}                    
				break;
			case CallbackMessages.MSG_REDEEM_DIAMONDS_SUCCESS:
                    {
                        // A diamond redemption success carries money then table id. Its error case
                        // below carries message then table id.
                        string money = (string)retVal[1];
                        string tableId = (string)retVal[2];
                        HandleRedeemDiamondSuccess(money, tableId);
                    }
                    break;
                case CallbackMessages.MSG_REDEEM_DIAMONDS_ERROR:
                    {
                        string msg = (string)retVal[1];
                        string tableId = (string)retVal[2];
                        HandleRedeemDiamondError(msg, tableId);
                    }
                    break;

				case CallbackMessages.MSG_BET_SUCCESS:
				{
					BetInfo data = (BetInfo)retVal[1];
					// A bet success carries the BetInfo plus an isFirst flag that must be boxed as
					// a bool. The bet error case carries the BetInfo alone.
					bool isFirst = (bool)retVal[2];
					HandlePlayerBetSuccess (data, isFirst);
				}
					break;
				case CallbackMessages.MSG_BET_ERROR:
				{
					BetInfo data = (BetInfo)retVal[1];
					HandlePlayerBetError (data);
				}
					break;
				case CallbackMessages.MSG_USE_CREDIT_SUCCESS:
				{
					// A use-credit success carries a struct, while its error case carries only an
					// info string.
					MiniCasinoUseCreditLimitStruct miCsData = (MiniCasinoUseCreditLimitStruct)retVal[1];
					HandlePlayerUseCreditSuccess (miCsData);
				}
					break;
				case CallbackMessages.MSG_USE_CREDIT_ERROR:
				{
					string info = (string)retVal[1];
					HandlePlayerUseCreditError (info);
				}
					break;
				case CallbackMessages.MSG_LEAVE_SUCCESS:
				{
					string jid = (string)retVal[1];
					HandleLeaveTableSuccess (jid);
				}
					break;
				case CallbackMessages.MSG_LEAVE_ERROR:
				{
					string tableId = (string)retVal[1];
					HandleLeaveTableError(tableId);
				}
					break;
				case CallbackMessages.MSG_STAND_UP_SUCCESS:
				{
					string id = (string)retVal[1];
					// A stand-up success carries the id and a sendThankYouMsg flag. The error case
					// carries only the id.
					bool sendThankYouMsg = (bool)retVal[2];
					HandleStandUpSuccess(id, sendThankYouMsg );
				}
					break;
				case CallbackMessages.MSG_STAND_UP_ERROR:
				{
					string id = (string)retVal[1];
					HandleStandUpError(id);
				}
					break;
				case CallbackMessages.MSG_CARDS_SEE_ERROR:
				{
					string tableId = (string)retVal[1];
					string error = (string)retVal[2];
					HandleCardsSeenError(tableId, error );
				}
					break;
				case CallbackMessages.MSG_CARDS_SEE_SUCCESS:
				{
					string jid = (string)retVal[1];
					HandleCardsSeenSuccess (jid );
				}
					break;
				case CallbackMessages.MSG_CHOOSE_INDEX_ERROR:
				{
					string tableId = (string)retVal[1];
					// A seat-choice error carries table id, seat index and error. The seat index
					// arrives as a string here and in the success case as well.
					string index = (string)retVal[2];
					string error = (string)retVal[3];
					HandleSelectDesiredSeatError (tableId, index, error);
				}

					break;
				case CallbackMessages.MSG_CHOOSE_INDEX_SUCCESS:
				{
					string jid = (string)retVal[1];
					string ind = (string)retVal[2];
					HandleChooseIndexSuccess (jid, ind);
				}
					break;
				case CallbackMessages.MSG_SHOW_SUCCESS:
				{
					string tableId = (string)retVal[1];
					// A show success carries table id and bet. The show error below adds an error
					// string at index 3.
					string bet = (string)retVal[2];
					HandleShowSuccess (tableId, bet);
				}

					break;
				case CallbackMessages.MSG_SHOW_ERROR:
                {
                    string tableId = (string)retVal[1];
                    string bet = (string)retVal[2];
                    string error = (string)retVal[3];
                    HandleShowError (tableId, bet, error);
                }
                    break;
                case CallbackMessages.MSG_SIDE_SHOW_ERROR:
                    {
                        string tableId = (string)retVal[1];
                        string bet = (string)retVal[2];
                        string error = (string)retVal[3];
                        HandleSideShowError (tableId, bet, error);
                    }
                    break;
                case CallbackMessages.MSG_SIDE_SHOW_SUCCESS:
                    {
                        string id = (string)retVal[1];
                        // The side-show success is ordered id, bet, toPlayer, fromPlayer. That
                        // differs from the incoming side-show request, which puts bet last, so
                        // each sender must match its own kind's order.
                        string bet = (string)retVal[2];
                        string toPlayer = (string)retVal[3];
                        string fromPlayer = (string)retVal[4];
                        HandleSideShowSuccess (id, bet, toPlayer, fromPlayer);
                    }
                    break;
                case CallbackMessages.MSG_SIDE_SHOW_REPLY_SUCCESS:
                    {
                        string id = (string)retVal[1];
                        // The reply success is ordered id, fromPlayerId, toPlayerId, accepted.
                        // That is the reverse of the to/from order in the incoming reply.
                        string fromPlayerId = (string)retVal[2];
                        string toPlayerId = (string)retVal[3];
                        bool accepted = (bool)retVal[4];
                        HandleSideShowReplySuccess (id, fromPlayerId, toPlayerId, accepted);
                    }
                    break;
                case CallbackMessages.MSG_SIDE_SHOW_REPLY_ERROR:
                    {
                        string tableId = (string)retVal[1];
                        string error = (string)retVal[2];
                        HandleSideShowReplyError (tableId, error);
                    }
                    break;
                case CallbackMessages.MSG_INAPP_PRODUCT_LIST:
                    {
                        // In-app product info arrives as one product list struct at index 1.
                        ProductListStruct productlist = (ProductListStruct)retVal[1];
                        HandleInAppProducts (productlist);
                    }
                    break;
				case CallbackMessages.MSG_GIFT_HASH_SUCCESS:
			{
				string hash = (string)retVal[1];
				HandleGiftsStoreHashSuccess (hash);
			}
				break;
			case CallbackMessages.MSG_GIFT_HASH_ERROR:
			{
				HandleGiftsStoreHashError ();
			}
				break;
			case CallbackMessages.MSG_GIFT_ITEMS_SUCCESS:
			{
				// Gift store items come as the store first and then its hash. Theme store items
				// below reverse that, with the hash first and the store second.
				VirtualGiftsStore vgstore = (VirtualGiftsStore)retVal[1];
				string hash = (string)retVal[2];
				HandleGiftsStoreItemsSuccess (vgstore, hash);
			}
				break;
			case CallbackMessages.MSG_GIFT_ITEMS_ERROR:
			{
				HandleGiftsStoreItemsError ();
			}
				break;

			case CallbackMessages.MSG_BUY_GIFT_ERROR:
			{
			}
				break;
			case CallbackMessages.MSG_BUY_GIFT_SUCCESS:
			{
				string cost = (string)retVal[1];
				HandleBuyGiftSuccess (cost);
			}
				break;
			case CallbackMessages.MSG_RECEIVED_GIFT_ITEM_SUCCESS:
			{
				string from = (string)retVal[1];
				string to = (string)retVal[2];
				// A received gift carries from, to, an index boxed as an int, and the buy amount
				// as a string.
				int giftIndex = (int)retVal[3];
				string buyAmount = (string)retVal[4];
				HandleReceivedGift (from, to, giftIndex, buyAmount);
			}
					break;
			case CallbackMessages.MSG_RECEIVED_REDEEM_DIAMOND_SUCCESS:
			{
				string playerId = (string)retVal[1];
				string playerName = (string)retVal[2];
				string diamond = (string)retVal[3];
				// A received diamond redemption carries player id, player name and diamond amount,
				// all as strings.
				HandleReceivedDiamond (playerId, playerName, diamond);
			}
					break;
			case CallbackMessages.MSG_THEME_STORE_HASH_SUCCESS:
			{
				string hash = (string)retVal[1];
				HandleThemeStoreHashSuccess (hash);
				break;
			}
			case CallbackMessages.MSG_THEME_STORE_HASH_ERROR:
			{
				string error = (string)retVal[1];
				HandleThemeStoreHashError (error);
				break;
			}

			case CallbackMessages.MSG_THEME_STORE_ITEMS_SUCCESS:
			{
				string hash = (string)retVal[1];
				// Theme store items are read with the hash at index 1 and the store at index 2.
				VirtualThemeStore vtstore = (VirtualThemeStore)retVal[2];
				HandleThemeStoreItemsSuccess (hash, vtstore);
				break;
			}
			case CallbackMessages.MSG_THEME_STORE_ITEMS_ERROR:
			{
				string error = (string)retVal[1];
				HandleThemeStoreItemsError (error);
				break;
			}
			case CallbackMessages.MSG_BUY_THEME_SUCCESS:
			{
				// A theme purchase carries the theme index as a boxed int, followed by url, cost
				// and hash strings.
				int idx = (int)retVal[1];
				string themeUrl = (string)retVal[2];
				string themeCost = (string)retVal[3];
				string themeHash = (string)retVal[4];
				HandleBuyThemeSuccess (idx, themeUrl, themeCost, themeHash);
				break;
			}

			case CallbackMessages.MSG_BUY_THEME_ERROR:
				{
					string error = (string)retVal[1];
					HandleBuyThemeError(error);
					break;
				}

			case CallbackMessages.MSG_REPLY_INVITE_TO_PRIVATE_TABLE_SUCCESS:
				{
				}
					break;

			case CallbackMessages.MSG_REPLY_INVITE_TO_PRIVATE_TABLE_ERROR:
				{
					string jid = (string)retVal[1];
					// This error carries the jid and an accept value that arrives as a string, not
					// a bool.
					string accept = (string)retVal[2];
					HandleReplyInviteToFriendError(jid, accept);
				}
					break;
	//GetBetStuff        
			case CallbackMessages.MSG_GET_BET_STUFF_RECEIVED:
			{
				// The bet-stuff "received" message and the bet-stuff success message both carry a
				// BetStuffStruct but go to different handlers.
				BetStuffStruct st = (BetStuffStruct)retVal[1];
				HandleBetStuffReceived(st);
			}
					break;
			case CallbackMessages.MSG_GET_BET_HISTORY_SUCCESS:
			{
				// Bet history arrives as a list of structs at index 1. Every bet-related error
				// case that follows carries only a message string.
				List<BetHistoryInfoStruct> betHistoryInfoStruct = (List<BetHistoryInfoStruct>)retVal[1];
				HandleGetBetHistorySuccess (betHistoryInfoStruct);
			}
					break;
			case CallbackMessages.MSG_GET_BET_HISTORY_ERROR:
				{
					string message = (string)retVal[1];
					HandleGetBetHistoryError (message);
				}
					break;
			case CallbackMessages.MSG_GET_BET_MATCHES_SUCCESS:
				{
					BetMatchIdsStruct m = (BetMatchIdsStruct)retVal[1];
					HandleGetBetMatchesSuccess (m);
				}
					break;
			case CallbackMessages.MSG_GET_BET_MATCHES_ERROR:
				{
					string message = (string)retVal[1];
					HandleGetBetMatchesError (message);
				}
					break;
			case CallbackMessages.MSG_GET_BET_NOTIFICATION_COUNT_SUCCESS:
				{
					// The bet notification count arrives as a string, not a number, and is passed
					// to the handler unparsed.
					string message = (string)retVal[1];
					HandleGetBetNotificationCountSuccess (message);
				}
					break;
			case CallbackMessages.MSG_GET_BET_NOTIFICATION_COUNT_ERROR:
				{
					string message = (string)retVal[1];
					HandleGetBetNotificationCountError (message);
				}
					break;
			case CallbackMessages.MSG_GET_BET_NOTIFICATION_SUCCESS:
				{
					BetNotificationStruct m = (BetNotificationStruct)retVal[1];
					HandleGetBetNotificationSuccess (m);
				}
					break;
			case CallbackMessages.MSG_GET_BET_NOTIFICATION_ERROR:
				{
					string m = (string)retVal[1];
					HandleGetBetNotificationError (m);
				}
					break;
			case CallbackMessages.MSG_GET_BET_STUFF_SUCCESS:
				{
					BetStuffStruct m = (BetStuffStruct)retVal[1];
					HandleGetBetStuffSuccess (m);
				}
					break;
			case CallbackMessages.MSG_GET_BET_STUFF_ERROR:
				{
					string message = (string)retVal[1];
					HandleGetBetStuffError (message);
				}
					break;
			case CallbackMessages.MSG_GET_FRND_BET_HISTORY_SUCCESS:
				{
					List<FriendBetStruct> list = (List<FriendBetStruct>)retVal[1];
					HandleGetFriendBetHistorySuccess (list);
				}
					break;
			case CallbackMessages.MSG_GET_FRND_BET_HISTORY_ERROR:
				{
					string message = (string)retVal[1];
					HandleGetFriendBetHistoryError (message);
				}
					break;
			case CallbackMessages.MSG_GET_MATCH_INFO_SUCCESS:
				{
					MatchInfoStruct message = (MatchInfoStruct)retVal[1];
					HandleGetMatchInfoSuccess (message);
				}
					break;
			case CallbackMessages.MSG_GET_MATCH_INFO_ERROR:
				{
					string message = (string)retVal[1];
					HandleGetMatchInfoError (message);
				}
					break;
			case CallbackMessages.MSG_GET_MATCH_ODDS_SUCCESS:
				{
					MatchOddsStruct message = (MatchOddsStruct)retVal[1];
					HandleGetMatchOddsSuccess (message);
				}
					break;
			case CallbackMessages.MSG_GET_MATCH_ODDS_ERROR:
				{
					string message = (string)retVal[1];
					HandleGetMatchOddsError (message);
				}
					break;
			case CallbackMessages.MSG_WITHDRAW_MONEY_SUCCESS:
				{
					// A withdrawal success carries the cash and play-chip amounts in one string.
					string cashAndPlayChips = (string)retVal[1];
					HandleWithdrawMoneySuccess (cashAndPlayChips);
				}
					break;
			case CallbackMessages.MSG_WITHDRAW_MONEY_ERROR:
				{
					string message = (string)retVal[1];
					HandleWithdrawMoneyError (message);
				}
					break;
			case CallbackMessages.MSG_SET_BET_SUCCESS:
				{
					// A set-bet success carries a SetBetResult object at index 1.
					SetBetResult message = (SetBetResult)retVal[1];
					HandleSetBetSuccess (message);
				}
				break;
			case CallbackMessages.MSG_SET_BET_ERROR:
				{
					string message = (string)retVal[1];
					HandleSetBetError (message);
				}
					break;
			case CallbackMessages.MSG_CLEAR_NOTIFICATION_SUCCESS:
				{
					string message = (string)retVal[1];
					HandleClearNotificationSuccess (message);
				}
					break;
			case CallbackMessages.MSG_CLEAR_NOTIFICATION_ERROR:
				{
					string message = (string)retVal[1];
					HandleClearNotificationError (message);
				}
					break;
			case CallbackMessages.MSG_PAY_PER_EVENT_RECEIVED:
				{
					// A pay-per-event notice carries only an id string.
					string id = (string)retVal[1];
					HandlePayPerEventReceived (id);
				}
					break;
			case CallbackMessages.MSG_SWITCH_TABLE_ERROR:
				{
					string reason = (string)retVal[1];
					HandleSwitchTableError (reason);
				}
					break;
			case CallbackMessages.MSG_CRICK_POKER_GAME_INFO_SUCCESS:
				// The cricket poker cases declare no locals, so they need no braces and cast the
				// payload inline. Game info and play both carry a CricketInfoStruct, while a win
				// carries a CricketWinStruct.
				HandleCrickPokerGameInfo ((CricketInfoStruct)retVal[1]);
					break;
			case CallbackMessages.MSG_CRICK_POKER_PLAY_SUCCESS:
				HandleCrickPokerPlay ((CricketInfoStruct)retVal[1]);
					break;
			case CallbackMessages.MSG_CRICK_POKER_WIN_SUCCESS:
				HandleCrickPokerWin ((CricketWinStruct)retVal[1]);
					break;
			case CallbackMessages.MSG_INVITE_TO_PRIVATE_TABLE_SUCCESS:
				{
				}
					break;

			case CallbackMessages.MSG_INVITE_TO_PRIVATE_TABLE_ERROR:
				{
				}
					break;
				case CallbackMessages.MSG_SHOW_REPLY_RECEIVED:
					{
					}
					break;
				case CallbackMessages.MSG_SHOW_RESULT_RECEIVED:
					{
					}
					break;
				case CallbackMessages.MSG_LEADER_BOARD_FRIEND_INFO_ERROR:
					{
					}
					break;
				case CallbackMessages.MSG_DEALER_STORE_ITEMS_RETRIEVE_ERROR:
					{
						break;
					}

				case CallbackMessages.MSG_DEALER_STORE_HASH_ERROR:
					{
						break;
					}
	// Message kinds without a case of their own end up here. They are dequeued and discarded, and,
	// like every other event, they still use up that frame's single dispatch.
	default:
		break;
				}
			}
		}
	}
}
