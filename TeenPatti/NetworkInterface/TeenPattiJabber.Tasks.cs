/*
 * Routes each incoming message to a new server request task chosen by the message ID, and sends
 * the task's results back to handler methods on this jabber. The message's pdata carries a
 * positional tuple (GenericMessage1 to GenericMessage6, or a single struct) whose shape is fixed
 * per ID, and each case unpacks it by position. A case builds the task on the shared iXmppClient_,
 * subscribes its success, error and Timeout events, passes it the request parameters, and calls
 * Start last. Most cases address the game server through getGameServer(), while the bet and match
 * cases build a Jid from a string in the payload. IDs with no case here go to the base
 * Jabber.OnMessage.
 */
using System;
using UnityEngine;
using libjingleCSharp.Source.engine;
using System.Collections.Generic;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using System.Threading;
using Poker.Tasks;
using TeenPatti.Structs;
using TeenPatti.Tasks;
using Poker.Structs;

/// <summary>
/// Specialized jabber which overides the OnMessage and CreateXmlTaskMessageListener for passing the jabber messages to the teen patti specific tasks
/// Consumed by : Teenpatti application
/// </summary>
namespace TeenPatti.NetworkInterface
{
	internal partial class TeenPattiJabber : Jabber
	{
		/// <summary>
		/// On the event of receiving a message. Creates the corresponding task for the job and sends the data to the message recipients
		/// </summary>
		/// <param name="msg"></param>
		public override void OnMessage(global::libjingleCSharp.Source.talk_base.Message msg)
		{
			// The cast to JabberMessageType does no range check. An ID with no case below,
			// including a value that is not a named enum member, reaches the default branch and is
			// passed to the base class unchanged.
			switch ((JabberMessageType)msg.messageID)
			{
					// This request takes no payload and never reads msg.pdata. The only input is
					// the game server Jid from getGameServer(), which is passed to the task as a
					// Jid rather than as a string.
					case JabberMessageType.MSG_GET_THEME_STORE_HASH:
						// Each message gets a new task object. Tasks are not reused across
						// messages, so two hash requests that arrive back to back run as two
						// independent tasks, each with its own set of subscriptions.
						GetThemeStoreHashTask getThemeStoreHashTask = new TeenPatti.Tasks.GetThemeStoreHashTask(this.iXmppClient_);
						// Handlers are attached before Start. An event raised before anyone
						// subscribes reaches nobody, so moving these lines after Start could lose
						// a fast reply. This order is kept in the cases below wherever
						// subscription comes first.
						getThemeStoreHashTask.OnThemeStoreHashSuccess	   += new EventHandler<GenericEventArgs1<string>>				(this.ThemeStoreHashSuccess);
						getThemeStoreHashTask.OnThemeStoreHashError		   += new EventHandler<GenericEventArgs1<string>>				(this.ThemeStoreHashError);
						// Each task that subscribes to Timeout uses the same onTimeout handler.
						// That handler therefore serves many kinds of request, and only the sender
						// argument of the EventHandler identifies which task timed out.
						getThemeStoreHashTask.Timeout						   += new	EventHandler(onTimeout);
						// The server is given to the task before Start. In every case that builds
						// a task, Start is the final call, after all parameters and handlers are
						// in place.
						getThemeStoreHashTask.getThemeStoreHash(getGameServer());
						getThemeStoreHashTask.Start();
						break;
						
					case JabberMessageType.MSG_GET_THEME_STORE_ITEMS:
						// This is the first payload cast. If pdata is not a
						// GenericMessage1<string>, the cast throws InvalidCastException. If pdata
						// is null, either the cast or the Data read on the next use throws. Either
						// way the exception leaves OnMessage and no task is started. The same
						// holds for every payload cast below.
						GenericMessage1<string> getThemeStoreItemsMessage = (GenericMessage1<string>)(msg.pdata);
						GetThemeStoreItemsTask getThemeStoreItemsTask = new TeenPatti.Tasks.GetThemeStoreItemsTask(this.iXmppClient_);
						// The success handler receives a pair: a string and a VirtualThemeStore.
						// Errors arrive as a single string.
						getThemeStoreItemsTask.OnThemeStoreItemsSuccess    += new EventHandler<GenericEventArgs2<string, VirtualThemeStore>>		(this.ThemeStoreItemsSuccess);
						getThemeStoreItemsTask.OnThemeStoreItemsError	   += new EventHandler<GenericEventArgs1<string>>				(this.ThemeStoreItemsError);
						getThemeStoreItemsTask.Timeout						   += new	EventHandler(onTimeout);
						// The server Jid comes first and the payload string second. The
						// leaderboard friend case reverses this order, so check each task's
						// parameter order when copying a case.
						getThemeStoreItemsTask.getThemeStoreItems(getGameServer(), getThemeStoreItemsMessage.Data);
						getThemeStoreItemsTask.Start();
						break;
						
					case JabberMessageType.MSG_PURCHASE_THEME:
						// The payload is a string followed by an int, and both are forwarded to
						// PurchaseTheme in that order. The int stays typed, so no parsing happens
						// in this case.
						GenericMessage2<string, int> purchaseThemeMessage = (GenericMessage2<string, int>)(msg.pdata);
						ThemePurchaseTask themePurchaseTask = new TeenPatti.Tasks.ThemePurchaseTask(this.iXmppClient_);
						// A successful purchase reports an int and three strings. The error event
						// carries only one string.
						themePurchaseTask.OnBuyThemeSuccess	   += new EventHandler<GenericEventArgs4<int, string, string, string>>			(this.BuyThemeSuccess);
						themePurchaseTask.OnBuyThemeError	   += new EventHandler<GenericEventArgs1<string>>								(this.BuyThemeError);
						themePurchaseTask.Timeout					+= new	EventHandler(onTimeout);
						themePurchaseTask.PurchaseTheme(purchaseThemeMessage.Data,purchaseThemeMessage.Data2);
						themePurchaseTask.Start();
						break;
						
					case JabberMessageType.MSG_FRIEND_TABLE_INFO:
						// The payload's single string is passed before the server Jid, which is
						// the reverse of the theme store item request. The result arrives as a
						// PlayerTableInfo.
						GenericMessage1<string> LeaderboardFriendInfoMessage = (GenericMessage1<string>)(msg.pdata);
						LeaderboardFriendInfoTask LeaderboardFriendInfoTask = new TeenPatti.Tasks.LeaderboardFriendInfoTask(this.iXmppClient_);
						LeaderboardFriendInfoTask.OnGetLeaderboardFriendInfoSuccess	   += new EventHandler<GenericEventArgs1<PlayerTableInfo>>												(this.GetLeaderboardFriendInfoSuccess);
						LeaderboardFriendInfoTask.OnGetLeaderboardFriendInfoError	   += new EventHandler<GenericEventArgs1<string>>														(this.GetLeaderboardFriendInfoError);
						LeaderboardFriendInfoTask.Timeout																	+= new	EventHandler(onTimeout);
						LeaderboardFriendInfoTask.getLeaderboardFriendInfo(LeaderboardFriendInfoMessage.Data, getGameServer());
						LeaderboardFriendInfoTask.Start();
						break;
						
					case JabberMessageType.MSG_CASINO_ADMIN_GROUP_INFO:
						// The four strings are unpacked strictly by position: Data is the version,
						// Data2 the platform, Data3 the info type and Data4 the group id. They are
						// forwarded in the same order, with the server appended last.
						GenericMessage4<string, string, string, string> adminInfoMessage = (GenericMessage4<string, string, string, string>)(msg.pdata);
						string version = adminInfoMessage.Data;
						string platform = adminInfoMessage.Data2;
						string infoType = adminInfoMessage.Data3;
						string groupId = adminInfoMessage.Data4;
						TeenPatti.Tasks.MiniCasinoAdminGroupInfoTask adminInfoTask = new TeenPatti.Tasks.MiniCasinoAdminGroupInfoTask(this.iXmppClient_);
						// The result is delivered as a miniCasinoAdminInfoStruct. The task class
						// comes from TeenPatti.Tasks, while several neighbouring admin tasks come
						// from Poker.Tasks.
						adminInfoTask.OnGetAdminGroupInfoInfoSuccess += new EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>>                                                     (this.GetCasinoAdminGroupInfoSuccess);
						adminInfoTask.Timeout += new	EventHandler(onTimeout);
						adminInfoTask.adminGroupInfo(version, platform, infoType, groupId, getGameServer());
						adminInfoTask.Start();
						break;
						
					case JabberMessageType.MSG_CASINO_ADMIN_GROUP_CREATE_COUPON:
						// The three-string payload holds the version, platform and group id, in
						// that order. The bulk coupon case below uses the same three-field layout
						// but sends its values to a different task.
						GenericMessage3<string, string, string> adminCreateCouponMessage = (GenericMessage3<string, string, string>)(msg.pdata);
						string couponVersion = adminCreateCouponMessage.Data;
						string couponPlatform = adminCreateCouponMessage.Data2;
						string couponGroupId = adminCreateCouponMessage.Data3;
						// The task type comes from the lower-case teenpatti.Tasks namespace. That
						// namespace is distinct from TeenPatti.Tasks, so both namespaces must
						// resolve for this file to compile.
						teenpatti.Tasks.MiniCasinoAdminGroupCreateCouponTask adminCreateCouponTask = new  teenpatti.Tasks.MiniCasinoAdminGroupCreateCouponTask(this.iXmppClient_);
						adminCreateCouponTask.OnGetAdminGroupCouponCodeSuccess += new EventHandler<GenericEventArgs1<MiniCasinoAdminAllUsersInviteInfoStruct>>                (this.GetCasinoAdminGroupCouponCodeInfoSuccess);
						adminCreateCouponTask.Timeout += new	EventHandler(onTimeout);
						adminCreateCouponTask.adminCouponCode(couponVersion, couponPlatform, couponGroupId, getGameServer());
						adminCreateCouponTask.Start();
						break;
						
					case JabberMessageType.MSG_CASINO_ADMIN_GROUP_CREATE_BULK_COUPON_CODE:
						// The payload has the same three-string layout as the single coupon
						// request: version, platform and group id. Here it is forwarded to the
						// Poker.Tasks bulk invite task.
						GenericMessage3<string, string, string> adminCreateBulkCoupon = (GenericMessage3<string, string, string>)(msg.pdata);
						string bulkCouponVersion = adminCreateBulkCoupon.Data;
						string bulkCouponPlatform = adminCreateBulkCoupon.Data2;
						string bulkCouponGroupId = adminCreateBulkCoupon.Data3;
						Poker.Tasks.MiniCasinoGroupAdminBulkInviteTask adminBulkInviteTask = new Poker.Tasks.MiniCasinoGroupAdminBulkInviteTask(this.iXmppClient_);
						adminBulkInviteTask.Timeout += new EventHandler(onTimeout);
						// The arguments go in the payload's order, followed by the server. Only
						// Timeout is subscribed before Start in this case.
						adminBulkInviteTask.adminBulkInvite(bulkCouponVersion, bulkCouponPlatform, bulkCouponGroupId, getGameServer());
						adminBulkInviteTask.Start();
						break;
						
					case JabberMessageType.MSG_CASINO_ADMIN_REGENERATE_COUPON_CODE:
						// The first three fields match the other admin cases: version, platform
						// and group id. The fourth field is a coupon code, passed to
						// regenerateCoupon after the group id.
						GenericMessage4<string, string, string, string> adminReGenCouponMessage = (GenericMessage4<string, string, string, string>)(msg.pdata);
						string regenVersion = adminReGenCouponMessage.Data;
						string regenPlatform = adminReGenCouponMessage.Data2;
						string regenGroupId = adminReGenCouponMessage.Data3;
						string couponCode = adminReGenCouponMessage.Data4;
						teenpatti.Tasks.MiniCasinoAdminGroupRegenerateCouponTask adminReGenCouponTask = new teenpatti.Tasks.MiniCasinoAdminGroupRegenerateCouponTask(this.iXmppClient_);
						// The result arrives as a MiniCasinoRegenerateCouponStruct at the handler
						// OnGetRegenerateCouponCodeSuccess.
						adminReGenCouponTask.OnGetRegenerateCouponCodeSuccess += new EventHandler<GenericEventArgs1<MiniCasinoRegenerateCouponStruct>>(this.OnGetRegenerateCouponCodeSuccess);
						adminReGenCouponTask.Timeout += new EventHandler(onTimeout);
						adminReGenCouponTask.regenerateCoupon(regenVersion, regenPlatform, regenGroupId, couponCode,  getGameServer());
						adminReGenCouponTask.Start();
						break;
						
					case JabberMessageType.MSG_CASINO_ADMIN_BLOCK_USER:
						// The fourth string is a user id, and the admin block request applies to
						// that user. All four strings are forwarded in payload order, followed by
						// the server.
						GenericMessage4<string, string, string, string> adminBlockUserMessage = (GenericMessage4<string, string, string, string>)(msg.pdata);
						string blockVersion = adminBlockUserMessage.Data;
						string blockPlatform = adminBlockUserMessage.Data2;
						string blockGroupId = adminBlockUserMessage.Data3;
						string blockUserId = adminBlockUserMessage.Data4;
						Poker.Tasks.MiniCasinoGroupAdminBlockUserTask adminBlockUserTask = new Poker.Tasks.MiniCasinoGroupAdminBlockUserTask(this.iXmppClient_);
						// Blocking and unblocking share the result type
						// MiniCasinoGroupAdminBlockUserStruct but go to separate handlers,
						// OnGetBlockUserInfoSuccess_ and OnGetUnBlockUserInfoSuccess_.
						adminBlockUserTask.OnGetAdminBlockUserInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct>>(this.OnGetBlockUserInfoSuccess_);
						adminBlockUserTask.Timeout += new EventHandler(onTimeout);
						adminBlockUserTask.adminBlockUser(blockVersion, blockPlatform, blockGroupId, blockUserId, getGameServer());
						adminBlockUserTask.Start();
						break;
						
					case JabberMessageType.MSG_CASINO_ADMIN_UNBLOCK_USER:
						// The payload has the same four-string layout as the block case: version,
						// platform, group id and user id. It goes to the unblock task instead.
						GenericMessage4<string, string, string, string> adminUnBlockUserMessage = (GenericMessage4<string, string, string, string>)(msg.pdata);
						string unblockVersion = adminUnBlockUserMessage.Data;
						string unblockPlatform = adminUnBlockUserMessage.Data2;
						string unblockGroupId = adminUnBlockUserMessage.Data3;
						string unblockUserId = adminUnBlockUserMessage.Data4;
						Poker.Tasks.MiniCasinoGroupAdminUnblockUserTask adminUnBlockUserTask = new Poker.Tasks.MiniCasinoGroupAdminUnblockUserTask(this.iXmppClient_);
						adminUnBlockUserTask.OnGetAdminUnBlockUserInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoGroupAdminBlockUserStruct>>(this.OnGetUnBlockUserInfoSuccess_);
						adminUnBlockUserTask.Timeout += new EventHandler(onTimeout);
						adminUnBlockUserTask.adminUnBlockUser(unblockVersion, unblockPlatform, unblockGroupId, unblockUserId, getGameServer());
						adminUnBlockUserTask.Start();
						break;
						
					case JabberMessageType.MSG_CASINO_ADMIN_SETTLE_USER_CREDIT_USED:
						// The four-string layout is the same as the block case, with the user id
						// last. The task method is named updateCreditUsed, while the message ID
						// says settle.
						GenericMessage4<string, string, string, string> adminSettleCreditUsedMessage = (GenericMessage4<string, string, string, string>)(msg.pdata);
						string creditUsedVersion = adminSettleCreditUsedMessage.Data;
						string creditUsedPlatform = adminSettleCreditUsedMessage.Data2;
						string creditUsedGroupId = adminSettleCreditUsedMessage.Data3;
						string creditUsedUserId = adminSettleCreditUsedMessage.Data4;
						Poker.Tasks.MiniCasinoGroupAdminUpdateCreditUsedTask adminSettleCreditUsedTask = new Poker.Tasks.MiniCasinoGroupAdminUpdateCreditUsedTask(this.iXmppClient_);
						adminSettleCreditUsedTask.OnGetAdminSettleUserCreditUsedInfoSuccess += new EventHandler<GenericEventArgs1<MiniCasinoSettleCreditUsedStruct>>(this.OnGetSettleUserCreditUsedInfoSuccess_);
						adminSettleCreditUsedTask.Timeout += new EventHandler(onTimeout);
						adminSettleCreditUsedTask.updateCreditUsed(creditUsedVersion, creditUsedPlatform, creditUsedGroupId, creditUsedUserId, getGameServer());
						adminSettleCreditUsedTask.Start();
						break;
						
					case JabberMessageType.MSG_ADD_CASINO_BALANCE:
						// The five strings come in this order: version, platform, diamonds, amount
						// and group id. The group id is last here, but third in
						// MSG_ADD_USER_BALANCE, so a sender must build each payload to its own
						// case's order.
						GenericMessage5<string, string, string, string, string> adminAddBalanceMessage = (GenericMessage5<string, string, string, string, string>)(msg.pdata);
						string casinoBalanceVersion                      =                            adminAddBalanceMessage.Data;
						string casinoBalancePlatform                              =                              adminAddBalanceMessage.Data2;
						string casinoBalanceDiamonds                          =                          adminAddBalanceMessage.Data3;
						string casinoBalanceAmount                      =                      adminAddBalanceMessage.Data4;
						string casinoBalanceGroupId              =              adminAddBalanceMessage.Data5;
						Poker.Tasks.MiniCasinoUpdateGroupBalanceTask adminAddBalGrpTask = new Poker.Tasks.MiniCasinoUpdateGroupBalanceTask(this.iXmppClient_);
						adminAddBalGrpTask.OnGetAdminAddGroupBalInfoSuccess          += new EventHandler<GenericEventArgs1<MiniCasinoUpdateGroupBalance>>  (this.GetCasinoAdminAddGroupBalInfoSuccess);
						adminAddBalGrpTask.Timeout                                        += new	EventHandler                                            (onTimeout);
						// Diamonds and amount are forwarded as the strings the sender supplied.
						// Nothing is parsed or checked in this case, so an empty or non-numeric
						// value reaches the task as is.
						adminAddBalGrpTask.addBalance(casinoBalanceVersion, casinoBalancePlatform, casinoBalanceDiamonds,casinoBalanceAmount, casinoBalanceGroupId, getGameServer());
						adminAddBalGrpTask.Start();
						break;
						
					case JabberMessageType.MSG_ADD_SEAT:
						// The third field, named users, is a single string and is forwarded
						// unchanged to a method named addInvites. Any splitting of that string is
						// up to the receiving task.
						GenericMessage4<string, string, string, string> adminAddUserSeatMessage = (GenericMessage4<string, string, string, string>)(msg.pdata);
						string seatVersion = adminAddUserSeatMessage.Data;
						string seatPlatform = adminAddUserSeatMessage.Data2;
						string seatUsers = adminAddUserSeatMessage.Data3;
						string seatGroupId = adminAddUserSeatMessage.Data4;
						Poker.Tasks.MiniCasinoUpdateUserSeatsTask adminAddUserSeatTask = new Poker.Tasks.MiniCasinoUpdateUserSeatsTask(this.iXmppClient_);
						adminAddUserSeatTask.OnGetAdminAddUserSeatInfoSuccess          += new EventHandler<GenericEventArgs1<MiniCasinoUpdateUserSeats>>  (this.GetCasinoAdminAddGroupSeatInfoSuccess);
						adminAddUserSeatTask.Timeout                                        += new	EventHandler                                            (onTimeout);
						adminAddUserSeatTask.addInvites(seatVersion, seatPlatform, seatUsers, seatGroupId, getGameServer());
						adminAddUserSeatTask.Start();
						break;
						
					case JabberMessageType.MSG_ADMIN_SETTLE_FEE:
						// The message ID says fee and the task and result type say rake. The three
						// payload strings are version, platform and group id.
						GenericMessage3<string, string, string> adminSettleRakeMessage = (GenericMessage3<string, string, string>)(msg.pdata);
						string settleFeeVersion = adminSettleRakeMessage.Data;
						string settleFeePlatform = adminSettleRakeMessage.Data2;
						string settleFeeGroupId = adminSettleRakeMessage.Data3;
						Poker.Tasks.MiniCasinoGroupAdminSettleRakeTask adminSettleRakeTask = new Poker.Tasks.MiniCasinoGroupAdminSettleRakeTask(this.iXmppClient_);
						adminSettleRakeTask.OnGetAdminSettleRakeInfoSuccess          += new EventHandler<GenericEventArgs1<MiniCasinoSettleRakeStruct>>  (this.GetCasinoAdminSettleRakeInfoSuccess);
						adminSettleRakeTask.Timeout                                        += new	EventHandler                                            (onTimeout);
						adminSettleRakeTask.adminSettleRake(settleFeeVersion, settleFeePlatform, settleFeeGroupId, getGameServer());
						adminSettleRakeTask.Start();
						break;
						
					case JabberMessageType.MSG_ADD_USER_BALANCE:
						// The fields come in this order: version, platform, group id, user id and
						// balance. For example, a payload whose fields are version, platform,
						// group id, user id and "500" passes "500" as the last argument before the
						// server.
						GenericMessage5<string, string, string, string, string> adminAddUserBalanceMessage = (GenericMessage5<string, string, string, string, string>)(msg.pdata);
						string userBalVersion              =              adminAddUserBalanceMessage.Data;
						string userBalPlatform                =                adminAddUserBalanceMessage.Data2;
						string userBalGroupId                  =              adminAddUserBalanceMessage.Data3;
						string userBalUserId                 =              adminAddUserBalanceMessage.Data4;
						string userBalance                  =              adminAddUserBalanceMessage.Data5;
						Poker.Tasks.MiniCasinoGroupAdminUpdateUserBalanceTask adminAddUserBalanceTask = new Poker.Tasks.MiniCasinoGroupAdminUpdateUserBalanceTask(this.iXmppClient_);
						adminAddUserBalanceTask.OnGetAdminAddUserBalInfoSuccess          += new EventHandler<GenericEventArgs1<MiniCasinoUpdateUserBalance>>  (this.GetCasinoAdminAddUserBalInfoSuccess);
						adminAddUserBalanceTask.Timeout                                        += new	EventHandler                                            (onTimeout);
						adminAddUserBalanceTask.adminUpdateUserBalance(userBalVersion, userBalPlatform, userBalGroupId, userBalUserId, userBalance, getGameServer());
						adminAddUserBalanceTask.Start();
						break;
						
					case JabberMessageType.MSG_ADD_USER_CREDIT_LIMIT:
						// The five-field layout is the same as MSG_ADD_USER_BALANCE. Here the
						// fifth string is the credit limit value, which is forwarded unparsed.
						GenericMessage5<string, string, string, string, string> adminAddUserCreditLimitMessage = (GenericMessage5<string, string, string, string, string>)(msg.pdata);
						string creditLimitVersion                								=					adminAddUserCreditLimitMessage.Data;
						string creditLimitPlatform                					=                    adminAddUserCreditLimitMessage.Data2;
						string creditLimitGroupId                						=					adminAddUserCreditLimitMessage.Data3;
						string creditLimitUserId                							=					adminAddUserCreditLimitMessage.Data4;
						string creditLimitVal                							=                   adminAddUserCreditLimitMessage.Data5;
						Poker.Tasks.MiniCasinoGroupAdminUpdateCreditLimitTask adminAddUserCreditLimitTask = new Poker.Tasks.MiniCasinoGroupAdminUpdateCreditLimitTask(this.iXmppClient_);
						adminAddUserCreditLimitTask.OnGetAdminAddUserCreditLimitInfoSuccess          += new EventHandler<GenericEventArgs1<MiniCasinoUpdateCreditLimitStruct>>  (this.GetCasinoAdminAddUserCreditLimitInfoSuccess);
						adminAddUserCreditLimitTask.Timeout                                        += new	EventHandler                                            (onTimeout);
						adminAddUserCreditLimitTask.adminUpdateCreditLimitUser(creditLimitVersion, creditLimitPlatform,creditLimitGroupId,creditLimitUserId, creditLimitVal, getGameServer());
						adminAddUserCreditLimitTask.Start();
						break;
						
					case JabberMessageType.MSG_CASINO_USER_GROUP_INFO:
						// A two-string payload: version then platform. No group id is sent, so the
						// result comes back as a MiniCasinoUserInfoVectorStruct, named with a full
						// Poker.Structs qualifier.
						GenericMessage2<string, string> userInfoMessage = (GenericMessage2<string, string>)(msg.pdata);
						string userGroupVersion = userInfoMessage.Data;
						string userGroupPlatform = userInfoMessage.Data2;
						MiniCasinoUserGroupInfoTask userInfoTask = new TeenPatti.Tasks.MiniCasinoUserGroupInfoTask(this.iXmppClient_);
						userInfoTask.OnGetUserGroupInfoInfoSuccess += new EventHandler<GenericEventArgs1<Poker.Structs.MiniCasinoUserInfoVectorStruct>>                                                     (this.GetCasinoUserGroupInfoSuccess);
						userInfoTask.Timeout += new	EventHandler(onTimeout);
						userInfoTask.userGroupInfo(userGroupVersion, userGroupPlatform, getGameServer());
						userInfoTask.Start();
						break;

					case JabberMessageType.MSG_CASINO_CREATE_GROUP_INFO:
						// The six strings are unpacked in this order: version, platform, name,
						// players, admin rake and type.
						GenericMessage6<string, string, string, string, string, string> createInfoMessage = (GenericMessage6<string, string, string, string, string, string>)(msg.pdata);
						string createGroupVersion = createInfoMessage.Data;
						string createGroupPlatform = createInfoMessage.Data2;
						string createGroupName = createInfoMessage.Data3;
						string createGroupPlayers = createInfoMessage.Data4;
						string createGroupAdminRake = createInfoMessage.Data5;
						string createGroupType = createInfoMessage.Data6;
						StartMiniCasinoTask casinoCreateInfoTask = new TeenPatti.Tasks.StartMiniCasinoTask(this.iXmppClient_);
                        // This log line runs on every create request, before the task is
                        // configured. Its presence in the error log does not by itself mean the
                        // request failed.
                        Debug.LogError("inside teen aptti jabber====MSG_CASINO_CREATE_GROUP_INFO");
						casinoCreateInfoTask.OnGetCreateGroupInfoInfoSuccess += new EventHandler<GenericEventArgs1<string>>                                                     (this.GetCreateGroupInfoSuccess);
						casinoCreateInfoTask.Timeout += new	EventHandler(onTimeout);
						// The payload's sixth field (type) is passed before its fifth (admin
						// rake), so the argument order differs from the unpack order above. The
						// literals true and false are the same for every request from this case.
						casinoCreateInfoTask.createGroupInfo(createGroupVersion, createGroupPlatform, createGroupName, createGroupPlayers, createGroupType, createGroupAdminRake, true, false, getGameServer());
						casinoCreateInfoTask.Start();
						break;
						
					case JabberMessageType.MSG_DEALER_STORE_ITEMS:
						// A single-string payload. Unlike the theme store cases, the server is
						// passed here as a string through getGameServer().Str(), not as a Jid.
						GenericMessage1<string> getDealerStoreItemsMessage = (GenericMessage1<string>)(msg.pdata);
						TeenPatti.Tasks.GetDealerStoreItemsTask getDealerStoreItemsTask = new TeenPatti.Tasks.GetDealerStoreItemsTask(this.iXmppClient_);
						getDealerStoreItemsTask.OnDealerStoreItemsRetrieveSuccess   += new EventHandler<GenericEventArgs1<GameDealerStoreStruct>>           (this.DealerStoreItemsRetrieveSuccess);
						getDealerStoreItemsTask.OnDealerStoreItemsRetrieveError     += new EventHandler<GenericEventArgs1<string>>                        (this.DealerStoreItemsRetrieveError);
						getDealerStoreItemsTask.Timeout                                += new EventHandler                                                  (onTimeout);
						// The server string comes first and the payload string second.
						getDealerStoreItemsTask.getDealerStoreItems(getGameServer().Str(),getDealerStoreItemsMessage.Data);
						getDealerStoreItemsTask.Start();
						break;
						
					case JabberMessageType.MSG_DEALER_STORE_HASH:
						// No payload is read. The only input is the server string from
						// getGameServer().Str(). Hash success and hash error both carry a string.
						TeenPatti.Tasks.GetDealerStoreItemsHashTask GetDealerStoreItemHashTask = new TeenPatti.Tasks.GetDealerStoreItemsHashTask(this.iXmppClient_);
						GetDealerStoreItemHashTask.OnDealerStoreHashSuccess         += new EventHandler<GenericEventArgs1<string>>                        (this.DealerStoreHashSuccess);
						GetDealerStoreItemHashTask.OnDealerStoreHashError           += new EventHandler<GenericEventArgs1<string>>                        (this.DealerStoreHashError);
						GetDealerStoreItemHashTask.Timeout                             += new EventHandler                                                  (onTimeout);
						GetDealerStoreItemHashTask.getDealerStoreItemsHash(getGameServer().Str());
						GetDealerStoreItemHashTask.Start();
						break;
						
					case JabberMessageType.MSG_GAME_CHAT_ACTION:
						// Three strings in this order: table id, player id and action. No game
						// server argument is passed to this task; PerformAction gets only the
						// three payload values.
						GenericMessage3<string, string, string> performChatActionMessage = (GenericMessage3<string, string, string>)(msg.pdata);
						string chatTableId = performChatActionMessage.Data;
						string chatPlayerId = performChatActionMessage.Data2;
						string chatAction = performChatActionMessage.Data3;
						GameChatActionsTask gameChatActionTask = new TeenPatti.Tasks.GameChatActionsTask(this.iXmppClient_);
						gameChatActionTask.OnChatActionSuccess        += new EventHandler<GenericEventArgs1<GameChatActionStruct>>                       (this.ChatActionSuccess);
						// Both the success and the error event deliver a GameChatActionStruct. The
						// error handler therefore receives the same structure as a success, not a
						// plain message.
						gameChatActionTask.OnChatActionError          += new EventHandler<GenericEventArgs1<GameChatActionStruct>>                       (this.ChatActionError);
						gameChatActionTask.Timeout                                += new EventHandler                                                  (onTimeout);
						gameChatActionTask.PerformAction(chatTableId, chatPlayerId, chatAction);
						gameChatActionTask.Start();
						break;
						
					case JabberMessageType.MSG_CHANGE_DEALER:
						// The payload holds a table id, a cost and an index, all as strings. Only
						// the index is converted; the cost goes on as a string.
						GenericMessage3<string, string, string> changedealerMessage = (GenericMessage3<string, string, string>)(msg.pdata);
						string dealerTableId =  changedealerMessage.Data;
						string dealerCost = changedealerMessage.Data2;
						string dealerIndex = changedealerMessage.Data3;
						GameChangeDealerTask gameChangeDealerTask = new TeenPatti.Tasks.GameChangeDealerTask(this.iXmppClient_);
						gameChangeDealerTask.OnChangeDealerSuccess    += new EventHandler<GenericEventArgs2<string, string>>                                (this.ChangeDealerSuccess);
						gameChangeDealerTask.OnChangeDealerError      += new EventHandler<GenericEventArgs3<string, string, string>>                        (this.ChangeDealerError);
						gameChangeDealerTask.Timeout                                 += new EventHandler                                                  (onTimeout);
						// Convert.ToInt32 turns "2" into 2 and null into 0. A non-numeric index
						// throws FormatException, and one outside the int range throws
						// OverflowException. Both exceptions are thrown here, before the task
						// starts.
						gameChangeDealerTask.ChangeDealer(dealerTableId, dealerCost, Convert.ToInt32(dealerIndex));
						gameChangeDealerTask.Start();
						break;
						
					case JabberMessageType.MSG_TIP_DEALER:
						// Two strings: table id and tip amount. The amount stays a string.
						GenericMessage2<string, string>tipDealerMessage = (GenericMessage2<string, string>)(msg.pdata);
						string tipTableId =  tipDealerMessage.Data;
						string tipAmount = tipDealerMessage.Data2;
						TipDealerTask tipDealerTask = new TeenPatti.Tasks.TipDealerTask(this.iXmppClient_);
						// Success and error both arrive as GameDealerInfo, so the error handler
						// also receives dealer information rather than only a message.
						tipDealerTask.OnTipDealerSuccess               += new EventHandler<GenericEventArgs1<GameDealerInfo>>                                (this.TipDealerSuccess);
						tipDealerTask.OnTipDealerError                 += new EventHandler<GenericEventArgs1<GameDealerInfo>>                                (this.TipDealerError);
						tipDealerTask.Timeout                                     += new EventHandler                                                    (onTimeout);
						tipDealerTask.TipDealer(tipTableId, tipAmount);
						tipDealerTask.Start();
						break;
						
					case JabberMessageType.MSG_CREATE_TABLE:
						// This payload mixes types. Data is a TableData, Data2 is the platform and
						// Data3 is the version.
						GenericMessage3<TableData, string, string>createTableMessage = (GenericMessage3<TableData, string, string>)(msg.pdata);
						Jid game_server_ = getGameServer();
						string createTablePlatform = createTableMessage.Data2;
						string createTableVersion = createTableMessage.Data3;
						TeenPatti.Structs.TableData desiredTableData = createTableMessage.Data;
						CreatePrivateTeenPattiTableTask createPrivateTeenPattiTableTask = new TeenPatti.Tasks.CreatePrivateTeenPattiTableTask(this.iXmppClient_);
						createPrivateTeenPattiTableTask.Timeout                                 += new EventHandler                                            (onTimeout);
						createPrivateTeenPattiTableTask.onCreatePriveteTableSuccess += new EventHandler<GenericEventArgs1<TableData>>               (this.CreatePriveteTableSuccess);
						createPrivateTeenPattiTableTask.onCreatePriveteTableError   += new EventHandler<GenericEventArgs2<string, bool>>             (this.CreatePriveteTableError);
						createPrivateTeenPattiTableTask.Timeout                                 += new EventHandler                                            (onTimeout);
						// The arguments are the table data, the server, the platform and the
						// version. The server sits between the table data and the platform
						// strings.
						createPrivateTeenPattiTableTask.CreatePrivateTeenPattiTable(desiredTableData, game_server_, createTablePlatform, createTableVersion);
						createPrivateTeenPattiTableTask.Start();
						break;
						
					case JabberMessageType.MSG_SEND_INVITE_CODE:
						// The whole RedeemCouponStruct is forwarded together with the server, so
						// this case reads none of the struct's fields.
						GenericMessage1<RedeemCouponStruct> sendInviteMessage = (GenericMessage1<RedeemCouponStruct>)(msg.pdata);
						Jid sendCouponGameserver = getGameServer();
						TeenPatti.Structs.RedeemCouponStruct couponStruct = sendInviteMessage.Data;
						TeenPatti.Tasks.RedeemCouponTask sendInviteTask = new TeenPatti.Tasks.RedeemCouponTask(this.iXmppClient_);
						sendInviteTask.Timeout                                 += new EventHandler                                            (onTimeout);
						sendInviteTask.OnRedeemCouponSuccess        += new EventHandler<GenericEventArgs1<string>>                       (this.RedeemCouponSuccess);
						sendInviteTask.OnRedeemCouponError          += new EventHandler<GenericEventArgs1<string>>                       (this.RedeemCouponError);
						sendInviteTask.Timeout                                += new EventHandler                                                  (onTimeout);
						sendInviteTask.RedeemCoupon(sendCouponGameserver, couponStruct);
						sendInviteTask.Start();
						break;
						
					case JabberMessageType.MSG_GET_INVITATIONLIST:
						// No payload. The request is made with the game server alone, and the
						// invitation list comes back as a List<GameInvitationData>.
						Jid getInvitationListGameserver = getGameServer();
						GetInvitationListTask invitationListTask = new TeenPatti.Tasks.GetInvitationListTask(this.iXmppClient_);
						invitationListTask.OnGetInvitationListSuccess += new EventHandler<GenericEventArgs1<List<GameInvitationData>>>                 (this.GetInvitationListSuccess);
						invitationListTask.OnGetInvitationListError   += new EventHandler<GenericEventArgs1<string>>                                  (this.GetInvitationListError);
						invitationListTask.Timeout                           += new EventHandler                                                           (onTimeout);
						invitationListTask.GetInvitationList(getInvitationListGameserver);
						invitationListTask.Start();
						break;
						
					case JabberMessageType.MSG_GET_PLAYER_INFO:
						// The first field is already a Jid, the table id, so no new Jid is built
						// here. The second field is the player id string.
						GenericMessage2<Jid, string> playerInfoMessage = (GenericMessage2<Jid, string>)(msg.pdata);
						Jid playerInfoTableId = playerInfoMessage.Data;
						string playerInfoPlayer = playerInfoMessage.Data2;
						GetPlayerInfoTask playerInfoTask = new TeenPatti.Tasks.GetPlayerInfoTask(this.iXmppClient_);
						playerInfoTask.OnPlayerInfoSuccess        += new EventHandler<GenericEventArgs1<GetPlayerInfoTaskData>>                     (this.PlayerInfoSuccess);
						// Both success and error carry a GetPlayerInfoTaskData.
						playerInfoTask.OnPlayerInfoError          += new EventHandler<GenericEventArgs1<GetPlayerInfoTaskData>>                     (this.PlayerInfoError);
						playerInfoTask.Timeout                               += new EventHandler                                              (onTimeout);
						playerInfoTask.GetPlayerInfo(playerInfoTableId, playerInfoPlayer);
						playerInfoTask.Start();
						break;
						
					case JabberMessageType.MSG_GET_LEADER_BOARD:
						// No payload. Timeout is attached before the success and error events,
						// which works because all three are attached before Start.
						Jid leaderboard_gameserver = getGameServer();
						GetTeenPattiLeaderBoardTask leaderboardTask = new TeenPatti.Tasks.GetTeenPattiLeaderBoardTask(this.iXmppClient_);
						leaderboardTask.Timeout                                 += new EventHandler                                            (onTimeout);
						leaderboardTask.OnGetLeaderBoardSuccess       += new EventHandler<GenericEventArgs1<List<LeaderboardItemInfo>>>             (this.GetLeaderBoardSuccess);
						leaderboardTask.OnGetLeaderBoardError         += new EventHandler<GenericEventArgs1<string>>                                (this.GetLeaderBoardError);
						leaderboardTask.GetLeaderBoard(leaderboard_gameserver);
						leaderboardTask.Start();
						break;
						
					case JabberMessageType.MSG_GET_TEENPATTI_LEVELS:
						// No payload. The level list arrives as a List<TeenPattiLevelStruct>, and
						// errors arrive as a string.
						Jid teenLevels_gameserver = getGameServer();
						GetTeenPattiLevelsTask teenLevelsTask = new TeenPatti.Tasks.GetTeenPattiLevelsTask(this.iXmppClient_);
						teenLevelsTask.OnLevelListSuccess             += new EventHandler<GenericEventArgs1<List<TeenPattiLevelStruct>>>             (this.LevelListSuccess);
						teenLevelsTask.OnLevelListError               += new EventHandler<GenericEventArgs1<string>>                                (this.LevelListError);
						teenLevelsTask.Timeout                               += new EventHandler                                                   (onTimeout);
						teenLevelsTask.GetTeenPattiLevels(teenLevels_gameserver);
						teenLevelsTask.Start();
						break;
						
					case JabberMessageType.MSG_GET_GAMESTUFF:
						// No payload. The result is delivered as a GameStuffData.
						Jid getGameStuff_gameserver = getGameServer();
						GetGameStuffTask getGameStuffTask = new TeenPatti.Tasks.GetGameStuffTask(this.iXmppClient_);
						getGameStuffTask.OnGameStuffSuccess           += new EventHandler<GenericEventArgs1<GameStuffData>>                         (this.GameStuffSuccess);
						getGameStuffTask.OnGameStuffError             += new EventHandler<GenericEventArgs1<string>>                                (this.GameStuffError);
						getGameStuffTask.Timeout                             += new EventHandler                                                  (onTimeout);
						getGameStuffTask.GetGameStuff(getGameStuff_gameserver);
						getGameStuffTask.Start();
						break;
						
					case JabberMessageType.MSG_INVITE_FRIENDS:
						// The payload is a table id and a List<Jid> of friends. The success
						// handler gets back a string and list pair, and errors come as two
						// strings.
						GenericMessage2<string, List<Jid>> inviteMessage = (GenericMessage2<string, List<Jid>>)(msg.pdata);
						string table_id = inviteMessage.Data;
						List<Jid> fbbuddies = inviteMessage.Data2;
						InviteFriendsToPrivateTableTask inviteTask = new TeenPatti.Tasks.InviteFriendsToPrivateTableTask(this.iXmppClient_);
						inviteTask.OnInviteFriendsToPrivateTableSuccess += new EventHandler<GenericEventArgs2<string, List<Jid>>>                  (this.InviteFriendsToPrivateTableSuccess);
						inviteTask.OnInviteFriendsToPrivateTableError   += new EventHandler<GenericEventArgs2<string, string>>                      (this.InviteFriendsToPrivateTableError);
						inviteTask.Timeout                                         += new EventHandler                                            (onTimeout);
						inviteTask.InviteFriend(table_id, fbbuddies);
						inviteTask.Start();
						break;
						
					case JabberMessageType.MSG_JOIN_PUBLIC_TABLE:
						// The payload order is table id, group id and platform.
						GenericMessage3<string, string, string> jointableMessage = (GenericMessage3<string, string, string>)(msg.pdata);
						string joinTableId = jointableMessage.Data;
						string joinGroupId = jointableMessage.Data2;
						string joinPlatform = jointableMessage.Data3;
						Jid joinPublicTable_gameserver = getGameServer();
						JoinPublicTableTask joinTask = new TeenPatti.Tasks.JoinPublicTableTask(this.iXmppClient_);
						joinTask.OnJoinSuccess                      += new EventHandler<GenericEventArgs1<string>>                                     (this.JoinSuccess);
						joinTask.OnJoinError                        += new EventHandler<GenericEventArgs2<string, bool>>                               (this.JoinError);
						joinTask.Timeout                                   += new EventHandler                                                          (onTimeout);
						// The call order is server, table id, platform and group id, so platform
						// and group are swapped relative to the payload.
						joinTask.JoinPublicTable(joinPublicTable_gameserver, joinTableId, joinPlatform, joinGroupId);
						joinTask.Start();
						break;
						
					case JabberMessageType.MSG_JOIN_TOURNAMENT:
						// An int level and a version string. The level is already typed as an int,
						// so no conversion happens here.
						GenericMessage2<int, string> jointournamentMessage = (GenericMessage2<int, string>)(msg.pdata);
						int tournamentLevel = jointournamentMessage.Data;
						string tournamentVersion = jointournamentMessage.Data2;
						Jid gameserver = getGameServer();
						JoinTournamentTask jointournamentTask = new TeenPatti.Tasks.JoinTournamentTask(this.iXmppClient_);
						jointournamentTask.OnJoinTournamentSuccess += new EventHandler<GenericEventArgs2<string, string>>                                 (this.JoinTournamentSuccess);
						jointournamentTask.OnJoinTournamentError   += new EventHandler<GenericEventArgs1<string>>                                         (this.JoinTournamentError);
						jointournamentTask.Timeout                               += new EventHandler                                                                (onTimeout);
						jointournamentTask.JoinTournamentTable(gameserver, tournamentLevel, tournamentVersion);
						jointournamentTask.Start();
						break;
						
					case JabberMessageType.MSG_JOIN_6PATTI_TOURNAMENT:
						// Same payload shape as MSG_JOIN_TOURNAMENT, an int level and a version
						// string. It is sent to a separate task with its own pair of handlers.
						GenericMessage2<int, string> join6pattitournamentMessage = (GenericMessage2<int, string>)(msg.pdata);
						int sixPattiLevel = join6pattitournamentMessage.Data;
						string sixPattiVersion = join6pattitournamentMessage.Data2;
						Jid gameserver1 = getGameServer();
						Join6PattiTournamentTask join6pattiTournamentTask = new TeenPatti.Tasks.Join6PattiTournamentTask(this.iXmppClient_);
						join6pattiTournamentTask.OnJoin6pattiTournamentSuccess += new EventHandler<GenericEventArgs2<string, string>>                        (this.Join6PattiTournamentSuccess);
						join6pattiTournamentTask.OnJoin6pattiTournamentError   += new EventHandler<GenericEventArgs1<string>>                                (this.Join6PattiTournamentError);
						join6pattiTournamentTask.Timeout                                  += new EventHandler                                                       (onTimeout);
						join6pattiTournamentTask.Join6PattiTournamentTable(gameserver1, sixPattiLevel, sixPattiVersion);
						join6pattiTournamentTask.Start();
						break;
						
					case JabberMessageType.MSG_REDEEM_DIAMONDS:
						// Data is the diamond count as a string and Data2 is the table id. They
						// are passed after the server in that order.
						GenericMessage2<string, string> redeemDiamondsMessage = (GenericMessage2<string, string>)(msg.pdata);
						string redeemDiamonds = redeemDiamondsMessage.Data;
						string redeemTableId = redeemDiamondsMessage.Data2;
						Jid redeeem_gameserver = getGameServer();
						RedeemDiamondsTask redeemTask = new TeenPatti.Tasks.RedeemDiamondsTask(this.iXmppClient_);
						// Success and error each deliver two strings.
						redeemTask.OnDiamondConvertSuccess     += new EventHandler<GenericEventArgs2<string, string>>                                (this.DiamondConvertSuccess);
						redeemTask.OnDiamondConvertError       += new EventHandler<GenericEventArgs2<string, string>>                                (this.DiamondConvertError);
						redeemTask.Timeout                               += new EventHandler                                                  (onTimeout);
						redeemTask.RedeemDiamonds(redeeem_gameserver, redeemDiamonds, redeemTableId);
						redeemTask.Start();
						break;
						
					case JabberMessageType.MSG_BET_SET:
						// The local named betSetTask holds the payload message, not a task; the
						// task is betSettask below. The fields are table id, amount string, raised
						// flag and card list.
						GenericMessage4<string, string, bool, List<string>> betSetTask = (GenericMessage4<string, string, bool, List<string>>)(msg.pdata);
						string betTableId = betSetTask.Data;
						string betAmount = betSetTask.Data2;
						bool betIsRaised = betSetTask.Data3;
						List<string> betCards = betSetTask.Data4;
						PlayerBetSetTask betSettask = new TeenPatti.Tasks.PlayerBetSetTask(this.iXmppClient_);
						// Success delivers a BetInfo together with a bool, while error delivers
						// only a BetInfo.
						betSettask.OnPlayerBetSetSuccess         += new EventHandler<GenericEventArgs2<BetInfo, bool>>                              (this.PlayerBetSetSuccess);
						betSettask.OnPlayerBetSetError           += new EventHandler<GenericEventArgs1<BetInfo>>                                    (this.PlayerBetSetError);
						betSettask.Timeout                                 +=	new EventHandler                                                       (onTimeout);
						betSettask.setBet(betTableId, betAmount, betIsRaised, betCards);
						betSettask.Start();
						break;
					
					case JabberMessageType.MSG_CREDIT_USE:
				        // Four strings: version, platform, player id and amount. The amount goes
				        // on unparsed, and an error handler is attached alongside the success
				        // handler.
				        GenericMessage4<string, string, string, string> adminUseCreditLimitMessage = (GenericMessage4<string, string, string, string>)(msg.pdata);
				        string useCreditVersion                                  =           adminUseCreditLimitMessage.Data;
				        string useCreditPlatform                         =           adminUseCreditLimitMessage.Data2;
				        string useCreditPlayerId                              =           adminUseCreditLimitMessage.Data3;
				        string useCreditAmount                              =           adminUseCreditLimitMessage.Data4;
				        Poker.Tasks.MiniCasinoUseCreditLimitTask adminUseCreditLimitTask = new Poker.Tasks.MiniCasinoUseCreditLimitTask(this.iXmppClient_);
				        adminUseCreditLimitTask.OnGetUseCreditLimitInfoSuccess          += new EventHandler<GenericEventArgs1<MiniCasinoUseCreditLimitStruct>>  (this.PlayerUseCreditSuccess);
				        adminUseCreditLimitTask.OnPlayerUseCreditError                  += new EventHandler<GenericEventArgs1<string>>                       (this.PlayerUseCreditError);
				        adminUseCreditLimitTask.Timeout                                 += new EventHandler                                                 (onTimeout);
				        adminUseCreditLimitTask.useCredit(useCreditVersion, useCreditPlatform, useCreditPlayerId, useCreditAmount, getGameServer());
				        adminUseCreditLimitTask.Start();
				        break;	
					
					case JabberMessageType.MSG_LEAVE_TABLE:
						// A single-string payload holding the table id. The server is not passed.
						GenericMessage1<string> leaveTableMessage = (GenericMessage1<string>)(msg.pdata);
						string tableId = leaveTableMessage.Data;
						PlayerLeaveTableTask leaveTableTask = new TeenPatti.Tasks.PlayerLeaveTableTask(this.iXmppClient_);
						leaveTableTask.OnPlayerLeaveTableSuccess   += new EventHandler<GenericEventArgs1<string>>                                       (this.PlayerLeaveTableSuccess);
						leaveTableTask.OnPlayerLeaveTableError     += new EventHandler<GenericEventArgs1<string>>                                       (this.PlayerLeaveTableError);
						leaveTableTask.Timeout                               +=	new EventHandler                                                             (onTimeout);
						leaveTableTask.LeaveTable(tableId);
						leaveTableTask.Start();
						break;
					
					case JabberMessageType.MSG_SWITCH_TABLE:
                        // The payload's string is wrapped in a new Jid before being handed to
                        // switchTable. The error handler is attached through a method group
                        // conversion rather than an explicit new EventHandler.
                        GenericMessage1<String> payload = (GenericMessage1<string>) msg.pdata;
				        SwitchTableTask task = new SwitchTableTask(this.iXmppClient_);
				        task.OnSwichTableError += SwitchTableError;
				        task.Timeout += new EventHandler(onTimeout);
                        task.switchTable(new Jid(payload.Data));
				        task.Start();
				        break;
					
					case JabberMessageType.MSG_STAND_UP:
						// A string table id, a bool and an int, forwarded unchanged and in the
						// same order to StandUpFromTable.
						GenericMessage3<string, bool, int> standupMessage = (GenericMessage3<string, bool, int>)(msg.pdata);
						string tableid = standupMessage.Data;
						bool now = standupMessage.Data2;
						int set = standupMessage.Data3;
						PlayerStandUpTableTask standupTask = new TeenPatti.Tasks.PlayerStandUpTableTask(this.iXmppClient_);
						standupTask.OnPlayerStandUpFromTableSuccess   += new EventHandler<GenericEventArgs2<string, bool>>                                (this.PlayerStandUpFromTableSuccess);
						standupTask.OnPlayerStandUpFromTableError     += new EventHandler<GenericEventArgs1<string>>                                     (this.PlayerStandUpFromTableError);
						standupTask.Timeout                                   +=	new EventHandler                                                             (onTimeout);
						standupTask.StandUpFromTable(tableid, now, set);
						standupTask.Start();
						break;
						
					case JabberMessageType.MSG_REPLY_GAME_REQUEST:
						// A table id and a bool that says whether the invitation was accepted.
						// Errors arrive as two strings.
						GenericMessage2<string, bool> replyInviteMessage = (GenericMessage2<string, bool>)(msg.pdata);
						string tableid_1 = replyInviteMessage.Data;
						bool isinvitationAccepted = replyInviteMessage.Data2;
						ReplyInviteToPrivateTableTask replyInviteTask = new TeenPatti.Tasks.ReplyInviteToPrivateTableTask(this.iXmppClient_);
						replyInviteTask.OnReplyInviteToPrivateTableSuccess += new EventHandler<GenericEventArgs1<string>>                                  (this.ReplyInviteToPrivateTableSuccess);
						replyInviteTask.OnReplyInviteToPrivateTableError   += new EventHandler<GenericEventArgs2<string, string>>                          (this.ReplyInviteToPrivateTableError);
						replyInviteTask.Timeout                                   +=	new EventHandler                                                             (onTimeout);
						replyInviteTask.ReplyInvite(tableid_1, isinvitationAccepted);
						replyInviteTask.Start();
						break;
						
					case JabberMessageType.MSG_SEE_TEENPATTI_CARDS:
						// A single string id is sent to seeMyCards. A success reports one string,
						// and an error reports two.
						GenericMessage1<string> seeMyCardsMessage = (GenericMessage1<string>)(msg.pdata);
						string teenPattiId = seeMyCardsMessage.Data;
						SeeMyCardsTask seeMyCardsTask = new TeenPatti.Tasks.SeeMyCardsTask(this.iXmppClient_);
						seeMyCardsTask.Timeout                     += new EventHandler                                        (onTimeout);
						seeMyCardsTask.OnSeeMyCardsSuccess      += new EventHandler<GenericEventArgs1<string>>             (this.SeeMyCardsSuccess);
						seeMyCardsTask.OnSeeMyCardsError        += new EventHandler<GenericEventArgs2<string, string>>     (this.SeeMyCardsError);
						seeMyCardsTask.seeMyCards(teenPattiId);
						seeMyCardsTask.Start();
						break;
						
					case JabberMessageType.MSG_SELECT_DESIRED_SEAT:
						// The seat index stays a string here and is passed on as one. The change
						// dealer case, by contrast, converts its index to an int.
						GenericMessage2<string, string> selectDesiredSeatMessage = (GenericMessage2<string, string>)(msg.pdata);
						string table_id_ = selectDesiredSeatMessage.Data;
						string seatIndex = selectDesiredSeatMessage.Data2;
						SelectDesiredSeatTask selectDesiredSeatTask = new TeenPatti.Tasks.SelectDesiredSeatTask(this.iXmppClient_);
						selectDesiredSeatTask.OnSelectDesiredSeatSuccess += new EventHandler<GenericEventArgs2<string,string>>                            (this.SelectDesiredSeatSuccess);
						selectDesiredSeatTask.OnSelectDesiredSeatError   += new EventHandler<GenericEventArgs3<string, string, string>>                   (this.SelectDesiredSeatError);
						selectDesiredSeatTask.Timeout                            +=	new EventHandler                                                          (onTimeout);
						selectDesiredSeatTask.SelectDesiredSeat(table_id_, seatIndex);
						selectDesiredSeatTask.Start();
						break;
						
					case JabberMessageType.MSG_SHOW_TEENPATTI_CARDS:
						// A table id and a bet string. A show error reports three strings.
						GenericMessage2<string, string> showTeenPattiMessage = (GenericMessage2<string, string>)(msg.pdata);
						string showTableId = showTeenPattiMessage.Data;
						string showBet = showTeenPattiMessage.Data2;
						TeenPatti.Tasks.TeenPattiShowTask showTeenPattiTask = new TeenPatti.Tasks.TeenPattiShowTask(this.iXmppClient_);
						showTeenPattiTask.Timeout                    +=	new EventHandler                                                  (onTimeout);
						showTeenPattiTask.OnShowSuccess              += new EventHandler<GenericEventArgs2<string, string>>             (this.ShowSuccess);
						showTeenPattiTask.OnShowError                += new EventHandler<GenericEventArgs3<string,string,string>>      (this.ShowError);
						showTeenPattiTask.Show(showTableId, showBet);
						showTeenPattiTask.Start();
						break;
						
					case JabberMessageType.MSG_SIDE_SHOW_TEENPATTI_CARDS:
						// A table id and a bet string. A successful side show reports four
						// strings.
						GenericMessage2<string, string> sideShowTeenPattiMessage = (GenericMessage2<string, string>)(msg.pdata);
						string sideShowTableId = sideShowTeenPattiMessage.Data;
						string sideShowBet = sideShowTeenPattiMessage.Data2;
						TeenPatti.Tasks.TeenPattiSideShowTask sideShowTeenPattiTask = new TeenPatti.Tasks.TeenPattiSideShowTask(this.iXmppClient_);
						sideShowTeenPattiTask.Timeout                    +=	new EventHandler                                              (onTimeout);
						sideShowTeenPattiTask.OnSideShowSuccess          += new EventHandler<GenericEventArgs4<string, string, string, string>>         (this.SideShowSuccess);
						sideShowTeenPattiTask.OnSideShowError            += new EventHandler<GenericEventArgs3<string,string,string>>                  (this.SideShowError);
						sideShowTeenPattiTask.sideShow(sideShowTableId, sideShowBet);
						sideShowTeenPattiTask.Start();
						break;
						
					case JabberMessageType.MSG_SIDESHOW_REPLY_TEENPATTI_CARDS:
						// The ShowReplyData struct is forwarded whole. Success reports three
						// strings and a bool.
						GenericMessage1<ShowReplyData> sideShowReplyMessage = (GenericMessage1<ShowReplyData>)(msg.pdata);
						ShowReplyData sideShowReplyData = sideShowReplyMessage.Data;
						TeenPatti.Tasks.TeenPattiSideShowReplyTask sideShowReplyTask = new TeenPatti.Tasks.TeenPattiSideShowReplyTask(this.iXmppClient_);
						sideShowReplyTask.Timeout                      += new EventHandler                                                              (onTimeout);
						sideShowReplyTask.OnSideShowReplySuccess       += new EventHandler<GenericEventArgs4<string, string, string, bool>>              (this.SideShowReplySuccess);
						sideShowReplyTask.OnSideShowReplyError         += new EventHandler<GenericEventArgs2<string,string>>                             (this.SideShowReplyError);
						sideShowReplyTask.SideShowReply(sideShowReplyData);
						sideShowReplyTask.Start();
						break;	
					
					case JabberMessageType.MSG_GET_INAPP_PRODUCTS_LIST:
						// The single string is the platform, sent with the server. Only a success
						// handler and Timeout are attached.
						GenericMessage1<string>productListMessage = (GenericMessage1<string>) msg.pdata;
						Jid _List_gameserver = getGameServer();
						string productsPlatform = productListMessage.Data;
						GetInAppProductListTask _listTask = new TeenPatti.Tasks.GetInAppProductListTask(this.iXmppClient_);
						_listTask.OnGetInAppProductList += new EventHandler<GenericEventArgs1<ProductListStruct>>           (this.GetInAppProductList);
						_listTask.Timeout                                += new EventHandler                                                 (onTimeout);
						 // This log line runs unconditionally on every product list request, so
						 // seeing it does not signal a failure.
						 UnityEngine.Debug.LogError("  MSG_GET_INAPP_PRODUCTS_LIST  ");
						_listTask.getProductList(_List_gameserver, productsPlatform);
						_listTask.Start();
						break;		
				
					case JabberMessageType.MSG_GET_GIFTS_STORE_HASH:
						// No payload. The error event here is a plain EventHandler, so
						// GetGiftsHashError receives no message text.
						Jid getGiftsStoreHashJid = getGameServer();
						GetGiftsStoreHashTask getGiftsStoreHashTask = new TeenPatti.Tasks.GetGiftsStoreHashTask(this.iXmppClient_);
						getGiftsStoreHashTask.OnGetGiftsHashSuccess            += new EventHandler<GenericEventArgs1<string>>                       (this.GetGiftsHashSuccess);
						getGiftsStoreHashTask.OnGetGiftsHashError              += new EventHandler                                                 (this.GetGiftsHashError);
						getGiftsStoreHashTask.Timeout                                    += new EventHandler                                                 (onTimeout);
						getGiftsStoreHashTask.GetGiftsStoreHash(getGiftsStoreHashJid);
						getGiftsStoreHashTask.Start();
						break;
					
					case JabberMessageType.MSG_GET_GIFTS_STORE_ITEMS:
						// The payload string is a store hash, passed after the server. Success
						// delivers a VirtualGiftsStore with a string, and error again carries no
						// arguments.
						GenericMessage1<string> getGiftItemsMessage = (GenericMessage1<string>)(msg.pdata);
						Jid getGiftsStoreItemsJid = getGameServer();
						string storeHash = getGiftItemsMessage.Data;
						GetGiftStoreItemsTask getGiftStoreItemsTask = new TeenPatti.Tasks.GetGiftStoreItemsTask(this.iXmppClient_);
						getGiftStoreItemsTask.OnGetGiftsItemsSuccess            += new EventHandler<GenericEventArgs2<VirtualGiftsStore, string>>       (this.GetGiftsItemsSuccess);
						getGiftStoreItemsTask.OnGetGiftsItemsError              += new EventHandler                                                    (this.GetGiftsItemsError);
						getGiftStoreItemsTask.Timeout                                    += new EventHandler                                                    (onTimeout);
						getGiftStoreItemsTask.getGiftsStoreItems(getGiftsStoreItemsJid, storeHash);
						getGiftStoreItemsTask.Start();
						break;
					
					case JabberMessageType.MSG_BUY_GIFT:
						// The SendGiftInfo struct is forwarded whole with the server Jid, and the
						// task is started right away.
						GenericMessage1<SendGiftInfo> buyGiftItemMessage = (GenericMessage1<SendGiftInfo>)(msg.pdata);
						Jid buyGiftJid = getGameServer();
						TeenPatti.Structs.SendGiftInfo mSendGiftInfo = buyGiftItemMessage.Data;
						BuyGiftItemTask mBuyGiftItemTask = new TeenPatti.Tasks.BuyGiftItemTask(this.iXmppClient_);
						mBuyGiftItemTask.BuyGiftItem(buyGiftJid, mSendGiftInfo);
						mBuyGiftItemTask.Start();
						break;
					
					case JabberMessageType.MSG_GET_VARIATION_LIST:
						// The request is configured before the handlers are attached. This is fine
						// because Start still comes after both.
						GenericMessage1<string> variationMessage = (GenericMessage1<string>) msg.pdata;
						Jid _variation_gameserver = getGameServer();
						string variationsVersion = variationMessage.Data;
						GetVariationModesTask _variationTask = new TeenPatti.Tasks.GetVariationModesTask(this.iXmppClient_);
						_variationTask.getVariationList(_variation_gameserver,variationsVersion);
						_variationTask.Timeout                       +=	new EventHandler                                               (onTimeout);
						_variationTask.OnGetVariationModeError       += new EventHandler<GenericEventArgs1<string>>                  (this.GetVariationModeError);
						_variationTask.OnGetVariationModeSuccess     += new EventHandler<GenericEventArgs1<List<Variation>>>             (this.GetVariationModeSuccess);
						_variationTask.Start();
						break;
						
					case JabberMessageType.MSG_JOIN_VARIATION_TABLE:
						// Data is the platform and Data2 is the version. The success event is a
						// plain EventHandler with no result payload.
						GenericMessage2<string,string> joinVariationMessage = (GenericMessage2<string, string>)msg.pdata;
						Jid _joinvariation_gameserver = getGameServer();
						string variationPlatform = joinVariationMessage.Data;
						string variationVersion = joinVariationMessage.Data2;
						JoinVariationTableTask joinVariationTask = new JoinVariationTableTask(this.iXmppClient_);
						joinVariationTask.joinVariationTable(_joinvariation_gameserver, variationPlatform, variationVersion);
						joinVariationTask.OnJoinVariationTableSuccess += new EventHandler(this.JoinVariationTableSuccess);

						joinVariationTask.OnJoinVariationTableError   += new EventHandler<GenericEventArgs2<string, bool>>                    (this.JoinVariationTableError);
						joinVariationTask.Timeout                                  +=	new EventHandler                                                (onTimeout);
						joinVariationTask.Start();
						break;
						
					case JabberMessageType.MSG_SELECT_VARIATION:
						// Four strings, in order: table id, variation name, platform and version.
						// Success and error each report one string.
						GenericMessage4<string, string, string, string> selectVariationMessage = (GenericMessage4<string,string,string, string>)msg.pdata;
						Jid _selectvariation_gameserver = getGameServer();
						string selectVariationTableId = selectVariationMessage.Data;
						string selectVariationName = selectVariationMessage.Data2;
						string selectVariationPlatform = selectVariationMessage.Data3;
						string selectVariationVersion = selectVariationMessage.Data4;
						VariationModeSelectionTask selectVariationTask = new TeenPatti.Tasks.VariationModeSelectionTask(this.iXmppClient_);
						selectVariationTask.requestSelectedVariation(selectVariationTableId, selectVariationName, selectVariationPlatform, selectVariationVersion);
						selectVariationTask.Timeout          +=	new EventHandler                                                      (onTimeout);
						selectVariationTask.OnVariationModeSelectionSuccess  += new EventHandler<GenericEventArgs1<string>>         (this.SelectVariationSuccess);
						selectVariationTask.OnVariationModeSelectionError    += new EventHandler<GenericEventArgs1<string>>         (this.SelectVariationError);
				        selectVariationTask.Start();
				        break;
					
					case JabberMessageType.MSG_GET_BET_HISTORY:
				        // From here the bet and match requests mostly take the server address as a
				        // string in the payload's first field and build a Jid from it. They do not
				        // call getGameServer().
				        GenericMessage2<string,string> betHistoryMessage = (GenericMessage2<string, string>)msg.pdata;
						Jid gameServer_ = new Jid(betHistoryMessage.Data);
						string matchId = betHistoryMessage.Data2;
				        GetBetHistoryTask history = new GetBetHistoryTask(this.iXmppClient_);
						// The match id is passed before the server Jid.
						history.getBetHistory(matchId, gameServer_);
						history.Timeout                       +=	new EventHandler                                                       (onTimeout);
						history.OnGetBetHistorySuccess += new EventHandler<GenericEventArgs1<List<BetHistoryInfoStruct>>>      (this.GetBetHistorySuccess);
						history.OnGetBetHistoryError   += new EventHandler<GenericEventArgs1<string>>                          (this.GetBetHistoryError);
						history.Start();
				        break;
					
					case JabberMessageType.MSG_GET_BET_MATCHES:
				        // The single payload string is the server address, and it is turned into a
				        // Jid inline.
				        GenericMessage1<string> betMatchesMessage = (GenericMessage1<string>)msg.pdata;
				        String _gameServer = betMatchesMessage.Data;
				        GetBetMatchesTask betMatchesTask = new GetBetMatchesTask(this.iXmppClient_);
						betMatchesTask.requestBetMatches(new Jid(_gameServer));
						betMatchesTask.Timeout                       +=	new EventHandler                                                       (onTimeout);
						betMatchesTask.OnGetBetMatchesSuccess += new EventHandler<GenericEventArgs1<BetMatchIdsStruct>>     (this.GetBetMatchesSuccess);
						betMatchesTask.OnGetBetMatchesError   += new EventHandler<GenericEventArgs1<string>>                (this.GetBetMatchesError);
						betMatchesTask.Start();
				        break;
					
					case JabberMessageType.MSG_GET_BET_NOTIFICATION_COUNT:

				        // The payload string is the server address, which is wrapped into a Jid.
				        // The count arrives as a string.
				        GenericMessage1<string> getBetNotificationCountMessage = (GenericMessage1<string>)msg.pdata;
				        String gameServeri = getBetNotificationCountMessage.Data;
				        GetBetNotificationCountTask getBetNotificationCountTask = new GetBetNotificationCountTask(this.iXmppClient_);
						getBetNotificationCountTask.requestBetNotificationCount(new Jid(gameServeri));
						getBetNotificationCountTask.Timeout                       +=	new EventHandler                                                      (onTimeout);
						getBetNotificationCountTask.OnGetBetNotificationCountSuccess += new EventHandler<GenericEventArgs1<string>>           (this.GetBetNotificationCountSuccess);
						getBetNotificationCountTask.OnGetBetNotificationCountError   += new EventHandler<GenericEventArgs1<string>>           (this.GetBetNotificationCountError);
						getBetNotificationCountTask.Start();
				        break;
					
					case JabberMessageType.MSG_GET_BET_NOTIFICATION:

				        // The payload string is the server address. The notifications arrive as a
				        // BetNotificationStruct.
				        GenericMessage1<string> getBetNotificationMessage = (GenericMessage1<string>)msg.pdata;
				        String gameServerg = getBetNotificationMessage.Data;
				        GetBetNotificationsTask getBetNotificationTask = new GetBetNotificationsTask(this.iXmppClient_);
						getBetNotificationTask.requestBetNotifications(new Jid(gameServerg));
						getBetNotificationTask.Timeout                       +=	new EventHandler                                                     (onTimeout);
						getBetNotificationTask.OnGetBetNotificationsSuccess  += new EventHandler<GenericEventArgs1<BetNotificationStruct>>     (this.GetBetNotificationSuccess);
						getBetNotificationTask.OnGetBetNotificationsError   += new EventHandler<GenericEventArgs1<string>>                   (this.GetBetNotificationError);
						getBetNotificationTask.Start();
				        break;
					
					case JabberMessageType.MSG_GET_BET_STUFF:
				        // Unlike the neighbouring bet cases, this one takes the server from
				        // getGameServer() and reads no payload.
				        Jid gameServer1 = getGameServer();
				        GetBetStuffTask betStuffTask = new GetBetStuffTask(this.iXmppClient_);
						betStuffTask.requestBetStuff(gameServer1);
						betStuffTask.Timeout                    +=	new EventHandler                                                 (onTimeout);
						betStuffTask.OnGetBetStuffSuccess       += new EventHandler<GenericEventArgs1<BetStuffStruct>>            (this.GetBetStuffSuccess);
						betStuffTask.OnGetBetStuffError         += new EventHandler<GenericEventArgs1<string>>                    (this.GetBetStuffError);
						betStuffTask.Start();
				        break;
					
					case JabberMessageType.MSG_GET_FRND_BET_HISTORY:
						// The server address is first and the match id second. The id is passed
						// before the server Jid.
						GenericMessage2<string,string> betFrndsBetHistoryMessage = (GenericMessage2<string, string>)msg.pdata;
						Jid gameServerIdh = new Jid(betFrndsBetHistoryMessage.Data);
						string friendHistoryMatchId = betFrndsBetHistoryMessage.Data2;
				        GetFrndsCurrBetHistoryTask frndHistory = new GetFrndsCurrBetHistoryTask(this.iXmppClient_);
						frndHistory.getFrndsBetHistory(friendHistoryMatchId, gameServerIdh);
						frndHistory.Timeout                        +=	new EventHandler                                                   (onTimeout);
						frndHistory.OnGetFrndsBetHistorySuccess    += new EventHandler<GenericEventArgs1<List<FriendBetStruct>>>       (this.GetFrndsBetHistorySuccess);
						frndHistory.OnGetFrndsBetHistoryError      += new EventHandler<GenericEventArgs1<string>>                      (this.GetFrndsBetHistoryError);
						frndHistory.Start();
				        break;
					
					case JabberMessageType.MSG_GET_MATCH_INFO:
						// Same layout as the other match requests: a server string, then a match
						// id. requestMatchInfo takes the id first.
						GenericMessage2<string,string> matchInfoMessage = (GenericMessage2<string, string>)msg.pdata;
						Jid gameServerId = new Jid(matchInfoMessage.Data);
						string matchInfoId = matchInfoMessage.Data2;
				        GetMatchInfoTask matchInfoTask = new GetMatchInfoTask(this.iXmppClient_);
						matchInfoTask.requestMatchInfo( matchInfoId, gameServerId);
						matchInfoTask.Timeout                     +=	new EventHandler                                                     (onTimeout);
						matchInfoTask.OnGetMatchInfoSuccess       += new EventHandler<GenericEventArgs1<MatchInfoStruct>>               (this.GetMatchInfoSuccess);
						matchInfoTask.OnGetMatchInfoError         += new EventHandler<GenericEventArgs1<string>>                        (this.GetMatchInfoError);
						matchInfoTask.Start();
				        break;
					
					case JabberMessageType.MSG_GET_MATCH_ODDS:
				        // A server string and a match id, with the id passed first. The odds
				        // arrive as a MatchOddsStruct.
				        GenericMessage2<string,string> matchOddsMessage = (GenericMessage2<string, string>)msg.pdata;
				        Jid gameServeridi = new Jid(matchOddsMessage.Data);
				        string matchOddsId = matchOddsMessage.Data2;
				        GetMatchOddsTask matchOddsTask = new GetMatchOddsTask(this.iXmppClient_);
						matchOddsTask.getMatchOdds(matchOddsId, gameServeridi);
						matchOddsTask.Timeout                     +=	new EventHandler                                                     (onTimeout);
						matchOddsTask.OnGetMatchOddsSuccess       += new EventHandler<GenericEventArgs1<MatchOddsStruct>>               (this.GetMatchOddsSuccess);
						matchOddsTask.OnGetMatchOddsError         += new EventHandler<GenericEventArgs1<string>>                        (this.GetMatchOddsError);
						matchOddsTask.Start();
						break;
					
					case JabberMessageType.MSG_WITHDRAW_MONEY:
				        // A server string and a BetNotificationStruct, forwarded in that order
				        // once the string is wrapped as a Jid.
				        GenericMessage2<string,BetNotificationStruct> withdrawMoneyMessage = (GenericMessage2<string, BetNotificationStruct>)msg.pdata;
				        Jid g_gameserver = new Jid(withdrawMoneyMessage.Data);
				        BetNotificationStruct notification = withdrawMoneyMessage.Data2;
				        WithdrawMoneyTask withdrawMoneyTask = new WithdrawMoneyTask(this.iXmppClient_);
						withdrawMoneyTask.withdrawMoney(g_gameserver, notification);
						withdrawMoneyTask.Timeout                       +=	new EventHandler                                                 (onTimeout);
						withdrawMoneyTask.OnWithdrawMoneySuccess        += new EventHandler<GenericEventArgs1<string>>                    (this.WithdrawMoneySuccess);
						withdrawMoneyTask.OnWithdrawMoneyError          += new EventHandler<GenericEventArgs1<string>>                    (this.WithdrawMoneyError);
						withdrawMoneyTask.Start();
				        break;
					
					case JabberMessageType.MSG_SET_BET:
				        // The payload is an object array that needs at least five entries. Entry 0
				        // is the server address; entries 1 to 4 go to setBetData in order, with
				        // the server last.
				        GenericMessage1<object[]> setBetMessage = (GenericMessage1<object[]>)(msg.pdata);
				        SetBetTask setBetTask = new SetBetTask(this.iXmppClient_);
				        // Fewer than five entries throws IndexOutOfRangeException. A non-string
				        // entry throws InvalidCastException at its (string) cast. A null entry
				        // casts to null and is passed on as null.
				        Jid gameServerObj = new Jid((string)setBetMessage.Data[0]);
				        setBetTask.setBetData((string)setBetMessage.Data[1], (string)setBetMessage.Data[2], (string)setBetMessage.Data[3], (string)setBetMessage.Data[4], gameServerObj);
						setBetTask.OnSetBetSuccess					+= new EventHandler<GenericEventArgs1<SetBetResult>>	(this.SetBetSuccess);
						setBetTask.OnSetBetError					+= new EventHandler<GenericEventArgs1<string>>		(this.SetBetError);
						setBetTask.Timeout                       +=	new EventHandler                                     (onTimeout);
						setBetTask.Start();
				        break;
					
					case JabberMessageType.MSG_CLEAR_NOTIFICATION:
				        // Same layout as MSG_WITHDRAW_MONEY: a server string and a
				        // BetNotificationStruct. The struct is sent to the clear notifications
				        // task.
				        GenericMessage2<string,BetNotificationStruct> clearNotificationsMessage = (GenericMessage2<string, BetNotificationStruct>)msg.pdata;
				        Jid gameserver_ = new Jid(clearNotificationsMessage.Data);
				        BetNotificationStruct notification_ = clearNotificationsMessage.Data2;
						ClearNotificationsTask clearNotificationsTask = new ClearNotificationsTask(this.iXmppClient_);
						clearNotificationsTask.clearNotifications(gameserver_, notification_);
						clearNotificationsTask.Timeout                       +=	new EventHandler                                                 (onTimeout);
						clearNotificationsTask.OnClearNotificationsSuccess   += new EventHandler<GenericEventArgs1<string>>                    (this.ClearNotificationsSuccess);
						clearNotificationsTask.OnClearNotificationsError    += new EventHandler<GenericEventArgs1<string>>                    (this.ClearNotificationsError);
						clearNotificationsTask.Start();
				        break;
						
					case JabberMessageType.MSG_JOIN_PREMIUM_TABLE:
						// No payload. The request is configured with the game server only, and
						// errors report a string and a bool.
						Jid joinPremiumTable_gameserver = getGameServer();
						JoinPremiumTableTask joinPremiumTableTask = new JoinPremiumTableTask(this.iXmppClient_);
						joinPremiumTableTask.OnJoinPremiumTableSuccess                      += new EventHandler<GenericEventArgs1<string>>                                     (this.JoinPremiumTableSuccess);
						joinPremiumTableTask.OnJoinPremiumTableError                        += new EventHandler<GenericEventArgs2<string, bool>>                               (this.JoinPremiumTableError);
						joinPremiumTableTask.Timeout                                   += new EventHandler                                                          (onTimeout);
						joinPremiumTableTask.JoinPremiumTable(getGameServer());
						joinPremiumTableTask.Start();
						break;
						
					case JabberMessageType.MSG_JOIN_PREMIUM_VARIARTION_TABLE:
						GenericMessage2<string,string> buttonClick = (GenericMessage2<string, string>)(msg.pdata);
						Jid _join_premium_variation_game_server = getGameServer();
						string buttonClickDetails_ = buttonClick.Data;
						string number_of_users_game = buttonClick.Data2;
						// The task is given only the game server. Its success event is a plain
						// EventHandler, and its error reports a string and a bool.
						JoinPremiumVariationTableTask joinPremiumVariationTask = new JoinPremiumVariationTableTask(this.iXmppClient_);
	
						joinPremiumVariationTask.JoinPremiumVariationTable(_join_premium_variation_game_server);
						joinPremiumVariationTask.OnJoinPremiumVariationTableSuccess += new EventHandler(this.JoinPremiumVariationTableSuccess);
						joinPremiumVariationTask.OnJoinPremiumVariationTableError   += new EventHandler<GenericEventArgs2<string, bool>>                    (this.JoinPremiumVariationTableError);
						joinPremiumVariationTask.Timeout                                  +=	new EventHandler                                                (onTimeout);
						joinPremiumVariationTask.Start();
						break;

					case JabberMessageType.MSG_GET_CRICK_POKER_GAME_INFO:
						// No payload. The game info arrives as a CricketInfoStruct.
						GetCrickPokerGameInfo crickPokerGameInfoTask = new GetCrickPokerGameInfo(this.iXmppClient_);
						crickPokerGameInfoTask.OnGetCrickPokerGameInfoSuccess    += new EventHandler<GenericEventArgs1<CricketInfoStruct>>            (this.GetCrickPokerGameInfoSuccess);
						crickPokerGameInfoTask.Timeout                           += new EventHandler                                                 (onTimeout);
						crickPokerGameInfoTask.GetCrickPokerGame(getGameServer());
						crickPokerGameInfoTask.Start();
						break;

					case JabberMessageType.MSG_CRICK_POKER_PLAY:
						// This case calls a method with the same name, GetCrickPokerGame, on a
						// different task type. It reports a CricketInfoStruct as well, but to
						// CrickPokerPlaySuccess.
						CrickPokerPlayTask crickPokerPlayTask = new CrickPokerPlayTask(this.iXmppClient_);
						crickPokerPlayTask.OnGetCrickPokerPlaySuccess            += new EventHandler<GenericEventArgs1<CricketInfoStruct>>            (this.CrickPokerPlaySuccess);
						crickPokerPlayTask.Timeout                               += new EventHandler                                                 (onTimeout);
						crickPokerPlayTask.GetCrickPokerGame(getGameServer());
						crickPokerPlayTask.Start();
						break;

					case JabberMessageType.MSG_CRICK_POKER_WIN:
						// The CricketWinStruct payload is sent with the server, and the result
						// comes back as a CricketWinStruct.
						GenericMessage1<CricketWinStruct> crickPokerWinMessage = (GenericMessage1<CricketWinStruct>)msg.pdata;
						GetCrickPokerWinInfo crickPokerWinTask = new GetCrickPokerWinInfo(this.iXmppClient_);
						crickPokerWinTask.OnGetCrickPokerGameWinSuccess          += new EventHandler<GenericEventArgs1<CricketWinStruct>>             (this.CrickPokerWinSuccess);
						crickPokerWinTask.Timeout                                += new EventHandler                                                 (onTimeout);
						crickPokerWinTask.GetCrickPokerWin(getGameServer(), crickPokerWinMessage.Data);
						crickPokerWinTask.Start();
						break;
					
					default:
						// Unhandled IDs reach Jabber's own OnMessage unchanged, so message types
						// the base class handles keep working.
						base.OnMessage(msg);
						break;
            }
        }
	}
}
