/*
 * Connects network callbacks to the single running Teen Patti game. Most incoming server results
 * are first checked with matchTableId against the running game's table id. When they match, they
 * are wrapped in an IncomingNetworkEvent and queued on TeenPattiGame.getInstance(). Replies to the
 * local player's own requests (the Success and Error callbacks) go through
 * insertOnIncomingNetworkEvent, while pushed table updates (the Received callbacks, avatars,
 * gifts) go through addOnIncomingNetworkEvent. Outgoing actions go the other way, forwarding to
 * the same game instance, mostly after the same table check, while UI screens subscribe to the
 * public events raised by the private Fire helpers. State shared across calls includes the cached
 * level and promotion lists, a pending private-table id to join after leaving, and sound and
 * notification flags loaded from AppSettings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.engine;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.UiScripts;
using TeenPatti.Structs;
using TeenPatti.Utils;
using TeenPatti.Data;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using Analytics;
using Poker.Structs;

namespace TeenPatti.Game
{
/// <summary>
/// Construction only loads the settings flags; the level list, promotional games and pending join
/// id start null and are filled by later callbacks.
/// </summary>
public class AppDelegate
{
	/// <summary>
	/// Level list from the last successful levels request; it is reset to null on error, so
	/// getLevels and getTeenPattiLevelInfoFromBootAmount must cope with null.
	/// </summary>
	private List<TeenPattiLevelStruct> levels_;
	
	/// <summary>
	/// Exact server message strings that OnPlayerUpdateMoneyReceived compares against
	/// infoData.message to choose a notification; a message matching none of them falls through to
	/// the tournament-rank branch.
	/// </summary>
	private static readonly string LAST_PURCHASE_MESSAGE = "Your last purchase was successful.";
	private static readonly string LAST_GEMS_PURCHASE_MESSAGE = "Your last gems purchase was successful.";
	private static readonly string DIAMOND_INAPP_PURCHASE = "diamonds_inapp_purchase";
	private static readonly string DIAMOND_CHIPS_CONVERSION = "diamond_chips_conversion";
	public List<RequestInfoStruct> m_incomingGameRequestArray;
	
	public event EventHandler OnInvitationChanged;
	/// <summary>
	/// Arguments are the notification text and whether it hides itself.
	/// </summary>
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs2<string, bool>> OnShowNotification;
	
	public event EventHandler OnRetrievingTable;
	
	public event EventHandler OnShowGameTable;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> OnHideGameTable;
	public event EventHandler OnSetSitting;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> RedeemDiamondError;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> UseCreditError;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<TeenPattiAnimations>> OnUpdateUIOnNetworkEvent;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<TeenPattiAnimations>> OnFastUpdateUIOnNetworkEvent;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> OnShowGetChipsAlertWithMessage;
	
	/// <summary>
	/// Carries diamonds, chips and converted diamonds in that order, exactly as passed to
	/// updatePlayerSpriteMoney.
	/// </summary>
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs3<long, long, long>> OnUpdatePlayerSpriteMoney;
	
	/// <summary>
	/// The fifth argument starts false; a handler sets it to true to claim the message, and
	/// OnMessageReceived then skips storing and notifying.
	/// </summary>
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs5<Jid, string, MessageReceivedType, bool, bool>> OnChatMessageReceived;
	
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> OnSyncTeenPattiTable;
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<int>> OnPlaySoundEffect;
	
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<TeenPatti.Structs.GetPlayerInfoTaskData>> OnUpdatePlayerInfoDialog;
	
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<GameMessageStruct>> OnUpdateChatTable;
	
	public event EventHandler OnShowOtherGamePromotionsDialog;
	
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> OnShowMessageNotification;
	
	/// <summary>
	/// Arguments are the info label, chip amount text, auto-hide flag and diamond amount text;
	/// either amount can be null depending on which branch of OnPlayerUpdateMoneyReceived raised
	/// it.
	/// </summary>
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs4<string, string, bool, string>> OnPlayerMoneyUpdateNotification;
	
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<TeenPatti.Structs.GetPlayerInfoTaskData>> OnPlayerInfoSuccess;
	
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> OnPlayerInfoError;
	
	/// <summary>
	/// Raised by OnPlayerLeaveTableError for any table id, matching or not.
	/// </summary>
	public event EventHandler OnLeaveTableError;
	
	private List<PromotionalGame> games_;
	
	/// <summary>
	/// Private table the user has accepted to join but not yet entered. While set,
	/// OnPlayerLeaveTableSuccess sends the accept reply, and OnTableSeatUpdateReceived does not
	/// tear the table down on a kill update.
	/// </summary>
	private Jid toJoinTableId_;
	
	/// <summary>
	/// Normalised level string written by setMyLevel.
	/// </summary>
	private string m_level = "0";
	
	/// <summary>
	/// Settings flags copied from AppSettings by retrieveSettings. They are volatile, so a read on
	/// another thread sees the latest write instead of a cached value. isAllSoundsEnabled gates
	/// playSoundEffect.
	/// </summary>
	public volatile bool friendsActivityNotificationKey;
	public volatile bool playerActivityNotificationKey;
	public volatile bool isAllSoundsEnabled;
	public volatile bool timerOverNotificationSoundKey;
	public volatile bool playerTurnTickSoundKey;
	public volatile bool playerTurnVibrateKey;
	public volatile bool effectSoundKey;
	
	/// <summary>
	/// Loads the settings flags right away so they hold real values before any callback reads them.
	/// </summary>
	public AppDelegate ()
	{
		retrieveSettings ();
	}
	
	public List<PromotionalGame> getGames ()
	{
		return games_;
	}
	
	/// <summary>
	/// Listeners are told to hide the table, with msg as the reason, before the running game, if
	/// any, is destroyed.
	/// </summary>
	public void hideTeenPattiTable (string msg)
	{
		FireOnHideGameTable (msg);
		if (TeenPattiGame.getInstance () != null) {
			TeenPattiGame.getInstance ().destroy ();
		} 
	}
	
	/// <summary>
	/// Returns true only when a game is running and tableId is non-empty and equal to its table id;
	/// every other case logs a reason and returns false. For example, with the game on table "t1",
	/// "t1" gives true while "t2" or "" give false. Callers use this as the gate before
	/// TeenPattiGame.getInstance(), so a true result also means a game exists.
	/// </summary>
	public bool matchTableId (string tableId)
	{		
		TeenPattiGame teenPatti = TeenPattiGame.getInstance ();
		bool match = false;
		
		if (teenPatti != null && !string.IsNullOrEmpty (tableId) && tableId.Equals (teenPatti.getTableId ())) {
			match = true;
		} else if (teenPatti == null) {
			Util.Log ("XX AppDelegate XX {0}", "TableId donot match. No game is running or game is null");
		} else if (tableId == null) {
			Util.Log ("XX AppDelegate XX {0}", "TableId do not match or tableId is null");
		} else {
			Util.Log ("XX AppDelegate XX {0}", "TableId donot match. Jid do not match");
		}

		return match;
	}
	
	/// <summary>
	/// Builds a game from the new table's data and shows it; OnTableInformationReceived does the
	/// same from received table info.
	/// </summary>
	public void onCreateTableSuccess (TableData tableData)
	{
		TeenPattiGame teenPattiGame = new TeenPattiGame (tableData);
		showTeenPattiTable (teenPattiGame);
	}
	
	/// <summary>
	/// Fires OnShowGameTable first. Then, only if the view controller exists, it hands the view
	/// controller whatever TeenPattiGame.getInstance() returns and clears the pending join id. With
	/// no view controller, the pending id stays set.
	/// </summary>
	private void showTeenPattiTable (TeenPattiGame teenPattiGame)
	{
		FireOnShowGameTable ();
		
		TeenPattiViewController teenPattiViewController = TeenPattiViewController.getInstance ();
		if (teenPattiViewController == null) {
		} else {
			teenPattiViewController.setTeenPattiGame (TeenPattiGame.getInstance ());
			setToJoinTableId (null);
		}
	}

	public void OnTableInformationReceived (TeenPattiTableInfoStruct tableInfo)
	{
		TeenPattiGame teenPattiGame = new TeenPattiGame (tableInfo);
		showTeenPattiTable (teenPattiGame);
	}
	
	public void OnInviteFriendsToPrivateTableError (string table_id, string str)
	{
	}
	
	public void OnInviteFriendsToPrivateTableSuccess (string table_id_2_, List<Jid> frnd_list_2_)
	{
	}
	
	/// <summary>
	/// The table id, seat index and error are packed in that order into an object array as the
	/// payload.
	/// </summary>
	public void OnSelectDesiredSeatError (string tableId, string index, string error)
	{
		if (matchTableId (tableId)) {
			object[] obj = new object[]{tableId, index, error};
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SEAT_SELECTION_ERROR;
			incomingEvent.item = obj;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// Only the seat index string is queued as the payload.
	/// </summary>
	public void OnSelectDesiredSeatSuccess (string tableId, string index)
	{
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SEAT_SELECTION_SUCCESS;
			incomingEvent.item = index;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnGetInvitationListError (string str)
	{
	}
	
	/// <summary>
	/// Clears the cache so callers see null rather than a stale list.
	/// </summary>
	public void OnGetTeenPattiLevelsListError (string error)
	{
		levels_ = null;
	}
	
	/// <summary>
	/// Replaces the cached list with the one received, as given.
	/// </summary>
	public void OnGetTeenPattiLevelsListSuccess (System.Collections.Generic.List<TeenPatti.Structs.TeenPattiLevelStruct> levelsList)
	{
		levels_ = levelsList;
	}
	
	public void OnGetGameStuffError (string error)
	{
	}
	
	public void OnGetGameStuffSuccess (GameStuffData aditemMap)
	{
	}
	
	public List<TeenPattiLevelStruct> getLevels ()
	{
		return levels_;
	}
	
	/// <summary>
	/// When the removed invitation is the one queued for joining, the pending join is dropped so a
	/// later leave does not accept it. Listeners are notified in every case.
	/// </summary>
	public void onInvitationChanged (Jid removedTableId)
	{
		if (toJoinTableId_ != null && toJoinTableId_.Equals (removedTableId)) {
			setToJoinTableId (null);
		}
		FireOnInvitationChanged ();
	}
	
	/// <summary>
	/// Compares the server's new chips, gems and diamonds against the values held in CurrentUser to
	/// choose and word a notification, then overwrites CurrentUser with the new values. The
	/// differences must be taken before that overwrite, since afterwards the old values are gone.
	/// </summary>
	public void OnPlayerUpdateMoneyReceived (PlayerInfoData infoData)
	{
		CurrentUser currentUser = MainApp.m_mainApp.CurrentUser;		
		long lastDisplayedPlayerMoney = currentUser != null ? currentUser.Money : 0;
		long newPlayerMoney = Convert.ToInt64 (infoData.money);
		long lastDisplayedGemsCount = currentUser != null ? currentUser.Gems : 0;
		long newGemsCount = Convert.ToInt64 (infoData.gems);
		
		long lastDisplayedDiamondCount = currentUser != null ? currentUser.Diamond : 0;
		long newDiamondCount = Convert.ToInt64 (infoData.diamonds);
		
		// VIP state is set from this update whichever message branch runs below.
		MainApp.m_mainApp.vipFeatureState = infoData.IsVipFeatureEnabled ? VipFeatureState.ENABLED : VipFeatureState.DISABLED;
		
		string message = infoData.message;
		
		// With no message, a chip change is reported as a win or a loss. For example, old 1000 and
		// new 1500 give ("won", "500"), old 1500 and new 1000 give ("lost", "500"), and equal
		// values show nothing.
		if (message == null || message.Length < 1) {
			string info = null, money = null;
		
			if (newPlayerMoney > lastDisplayedPlayerMoney) {
				info = "won";
				money = (newPlayerMoney - lastDisplayedPlayerMoney) + string.Empty;
			} else if (lastDisplayedPlayerMoney > newPlayerMoney) {
				info = "lost";
				money = (lastDisplayedPlayerMoney - newPlayerMoney) + string.Empty;
			}

			if (info != null) {
				showMoneyNotification (info, money, true);
			}
			
		} else if (message.Equals (LAST_PURCHASE_MESSAGE)) {
			string info = "purchase";
			// Signed difference, new minus old; for example 2000 to 7000 gives "5000".
			string money = (newPlayerMoney - lastDisplayedPlayerMoney) + string.Empty;
			
			showMoneyNotification (info, money, true);
		} else if (message.Equals (LAST_GEMS_PURCHASE_MESSAGE)) {
			string money = string.Empty;
			string info = "purchased Gems";
			
			// Absolute gem difference, so 50 to 30 and 30 to 50 both give "20".
			money = Math.Abs (newGemsCount - lastDisplayedGemsCount).ToString ();
			
			// When scene index 2 is loaded and the store screen is showing, a back press is
			// simulated to leave the store before the notification appears.
			if (Application.loadedLevel == 2 && ScreenManager.Instance != null) {
				if (ScreenManager.Instance.currentCricketScreen == ScreenModeEnum.STORESCREEN) {
					ScreenManager.Instance.backButtonPressed ();
				}
			}
			
			showMoneyNotification (info, money, true);
		} else if (message.Equals (DIAMOND_INAPP_PURCHASE)) {
			string diamond_money = string.Empty;
			string diamond_info = "purchased Diamonds";
			
			diamond_money = Math.Abs (newDiamondCount - lastDisplayedDiamondCount).ToString ();
			
			// The chip amount is null here; the diamond difference travels as the fourth argument
			// instead.
			showMoneyNotification (diamond_info, null, true, diamond_money);
		} else if (message.Equals (DIAMOND_CHIPS_CONVERSION)) {
			string diamond_conv_money = string.Empty;
			string conv_money = string.Empty;
			string conv_info = "Diamond Converted";
			
			// Both amounts are absolute differences. For example, chips 1000 to 1600 and diamonds
			// 10 to 4 give "600" and "6".
			conv_money = Math.Abs (lastDisplayedPlayerMoney - newPlayerMoney).ToString ();
			diamond_conv_money = Math.Abs (newDiamondCount - lastDisplayedDiamondCount).ToString ();
			
			showMoneyNotification (conv_info, conv_money, true, diamond_conv_money);
		} else {
			// Any other message is treated as tournament text and is shown only for a positive
			// rank. Inside a game it goes to the view controller's ranking display. Otherwise it
			// goes to the shared alert dialog, raised to panel depth 20 and prefixed with "Your
			// rank was N" on its own line.
			int tourneyRank = infoData.tournamentRank;		
			if (tourneyRank > 0) {
				if (tourneyRank == 1 && message.Contains ("Won")) {
					string tourneyWinMesg = string.Format (message);
					if (TeenPattiViewController.getInstance () != null) {
						TeenPattiViewController.getInstance ().ShowTourneyRanking (tourneyRank.ToString (), message);
					} else {
						MainApplication.mApp.alertDialogue.GetComponent<UIPanel> ().depth = 20;
						MainApplication.mApp.alertDialogue.GetComponent<AlertDialog> ().showDialogue ("Your rank was " + tourneyRank.ToString () + "\n" + message);
					}
				} else {
					if (TeenPattiViewController.getInstance () != null) {
						TeenPattiViewController.getInstance ().ShowTourneyRanking (tourneyRank.ToString (), message);
					} else {
						MainApplication.mApp.alertDialogue.GetComponent<UIPanel> ().depth = 20;
						MainApplication.mApp.alertDialogue.GetComponent<AlertDialog> ().showDialogue ("Your rank was " + tourneyRank.ToString () + "\n" + message);
					}
				}
			}
		}
			
		// Stored after the notifications so the next update diffs against these values.
		currentUser.Diamond = newDiamondCount;
		currentUser.Gems = newGemsCount;
		currentUser.Money = newPlayerMoney;
		currentUser.Level = Convert.ToInt32 (infoData.level);
		currentUser.MaxLevel = Convert.ToInt32 (infoData.maxLevel);
		currentUser.NextLevel = infoData.nextLevel;
		currentUser.NextLevelMoney = infoData.nextLevelMoney;
		
		currentUser.CurrentLevel = infoData.currentLevel;
		currentUser.CurrentLevelMoney = infoData.currentLevelMoney;	
	}
	
	/// <summary>
	/// Raises OnPlayerMoneyUpdateNotification; diamond defaults to null for chip-only
	/// notifications.
	/// </summary>
	public void showMoneyNotification (string info, string money, bool autoHide, string diamond = null)
	{
		EventHandler<GenericEventArgs4<string, string, bool, string>> handler = OnPlayerMoneyUpdateNotification;
		if (handler != null)
			handler (this, new GenericEventArgs4<string, string, bool, string> (info, money, autoHide, diamond));
	}
	
	/// <summary>
	/// A kill update for the running table closes it with the seat info's kill message, unless a
	/// join is pending. In that case, or when it is not a kill, the update is queued for the game.
	/// Updates for any other table are dropped.
	/// </summary>
	public void OnTableSeatUpdateReceived (string tableId, SeatInfoStruct updateSeatInfo, bool killtable)
	{
		if (TeenPattiGame.getInstance () != null && matchTableId (tableId) && killtable == true && toJoinTableId_ == null) {
			hideTeenPattiTable (updateSeatInfo.m_killMessage);
		} else if (matchTableId (tableId)) {
			
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.TABLE_SEAT_UPDATE_RECEIVED;
			incomingEvent.item = updateSeatInfo;
			if (TeenPattiGame.getInstance () != null) {
				TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
			}
		}
	}
	
	public void showNotification (string notificationString, bool autoHide)
	{
		FireOnShowNotification (notificationString, autoHide);
	}
	
	/// <summary>
	/// The leaving player's id is the payload, queued like other pushed table updates.
	/// </summary>
	public void OnTableLeaveReceived (string tableId, string player)
	{
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.TABLE_LEAVE_RECEIVED;
			incomingEvent.item = player;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// The game hears of the failure only when the table matches, but OnLeaveTableError is raised
	/// regardless.
	/// </summary>
	public void OnPlayerLeaveTableError (string tableId)
	{
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.TABLE_LEAVE_ERROR;
			incomingEvent.item = tableId;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}	
		
		if (OnLeaveTableError != null) {
			OnLeaveTableError (this, EventArgs.Empty);
		}
	}
	
	/// <summary>
	/// After the leave is queued, a pending join raises OnRetrievingTable and sends an accepted
	/// reply for that private table. This makes the leave success the step that moves the user to
	/// the invited table.
	/// </summary>
	public void OnPlayerLeaveTableSuccess (string tableId)
	{
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.TABLE_LEAVE_SUCCESS;
			incomingEvent.item = tableId;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}		
		
		if (toJoinTableId_ != null) {
			FireOnRetrievingTable ();
			MainApp.m_mainApp.replyInviteToPrivateTable (toJoinTableId_.Str (), true);
		}
	}
	
	public void OnPlayerStandUpFromTableError (string tableId)
	{
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.TABLE_STANDUP_ERROR;
			incomingEvent.item = tableId;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// The now flag itself is the payload.
	/// </summary>
	public void OnPlayerStandUpFromTableSuccess (string tableId, bool now)
	{
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.TABLE_STANDUP_SUCCESS;
			incomingEvent.item = now;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}		
	}	
	
	public void OnLeaderPlayerReceived (string tableid, string player)
	{
		if (matchTableId (tableid)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.LEADER_RECEIVED;
			incomingEvent.item = player;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);		
		}		
	}
	
	/// <summary>
	/// OnPlayerInfoSuccess subscribers are told only when the table matches, after the game has the
	/// event queued.
	/// </summary>
	public void OnGetPlayerInfoSuccess (GetPlayerInfoTaskData playerInfo)
	{
		if (matchTableId (playerInfo.tableId.Str ())) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.PLAYER_INFO_SUCCESS;
			incomingEvent.item = playerInfo;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);	

			if (OnPlayerInfoSuccess != null) {
				OnPlayerInfoSuccess (this, new GenericEventArgs1<GetPlayerInfoTaskData> (playerInfo));
			}		
		}
	}
	
	/// <summary>
	/// The payload is the player id; OnPlayerInfoError carries the same id to subscribers.
	/// </summary>
	public void OnGetPlayerInfoError (Jid tableId, string player)
	{
		if (matchTableId (tableId.Str ())) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.PLAYER_INFO_ERROR;
			incomingEvent.item = player;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
			
			if (OnPlayerInfoError != null) {
				OnPlayerInfoError (this, new GenericEventArgs1<string> (player));
			}
		}
	}
	
	/// <summary>
	/// The whole turn struct is queued; OnPlayerTurnUpdateReceived below does the same under a
	/// different event type.
	/// </summary>
	public void OnPlayerTurnReceived (TeenPattiPlayerTurnStruct wrap)
	{
		if (matchTableId (wrap.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.PLAYER_TURN_RECEIVED;
			incomingEvent.item = wrap;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}	
	
	public void OnForceBetReceived (BetInfo info)
	{
		if (matchTableId (info.tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.PLAYER_FORCE_BET_RECEIVED;
			incomingEvent.item = info;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}		
	
	public void OnPlayerTurnUpdateReceived (TeenPattiPlayerTurnStruct wrap)
	{
		if (matchTableId (wrap.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.PLAYER_TURN_UPDATE_RECEIVED;
			incomingEvent.item = wrap;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}	
	
	public void OnGetLeaderBoardError (string str)
	{
	}
	
	/// <summary>
	/// There is no table check here, so a game must be running; the int value is the payload.
	/// </summary>
	public void OnBuyGiftItemError (int strVal)
	{
		Util.Log ("appadelegate  OnBuyGiftItemError");
		
		IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
		incomingEvent.m_event = IncomingNetworkEventForGame.PURCHASE_GIFT_ERROR;
		incomingEvent.item = strVal;
		TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
	}
	
	/// <summary>
	/// Same shape as the error case: no table check, and the int is queued on the running game.
	/// </summary>
	public void OnBuyGiftItemSuccess (int giftInfoWrap)
	{
		Util.Log ("appadelegate : OnBuyGiftItemSuccess");
		IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
		incomingEvent.m_event = IncomingNetworkEventForGame.PURCHASE_GIFT_SUCCESS;
		incomingEvent.item = giftInfoWrap;
		TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
	}
	
	public void OnGetGiftStoreHashError (int str)
	{
		Util.Log ("appadelegate : OnGetGiftStoreHashError");
	}
	
	public void OnGetGiftStoreHashSuccess (int str)
	{		
	}
	
	public void OnGetGiftStoreItemsError (int str)
	{
	}
	
	/// <summary>
	/// Returns the magnitude of inChips, formatted by the FormatNumber extension; the sign is
	/// dropped, so -1500 and 1500 format the same.
	/// </summary>
	public string getChipsInFormat (long inChips)
	{
		long chips = inChips;
		if (chips < 0) {
			chips = -1 * chips;
		}
		
		string strChips = null;
		
		strChips = string.Format ("{0}", chips.FormatNumber ());
		
		return strChips;
	}

	/// <summary>
	/// Writes straight to the account balance in CurrentUser; in-game player chips are not touched.
	/// </summary>
	public void setMoney (long money)
	{
		MainApp.m_mainApp.CurrentUser.Money = money;
	}
	
	/// <summary>
	/// In a tournament or six-patti tournament with the local player seated, returns that player's
	/// table chips. In every other case it returns the account balance from CurrentUser.
	/// </summary>
	public long getMoney ()
	{
		TeenPattiViewController teenPattiViewController = TeenPattiViewController.getInstance ();
		if (teenPattiViewController != null && teenPattiViewController.gameUi != null) {
			if (teenPattiViewController.gameUi.getTeenPattiTable ().getMyPlayer () != null) {
				if (TeenPatti.Utils.Util.IsTournament () || TeenPatti.Utils.Util.Is6PattiTournament ()) {
					return teenPattiViewController.gameUi.getTeenPattiTable ().getMyPlayer ().totalChips;
				}
			}
			return MainApp.m_mainApp.CurrentUser.Money;
		} else {
			return MainApp.m_mainApp.CurrentUser.Money;
		}
	}
	
	/// <summary>
	/// Follows the same rule as getMoney, but for diamonds: table diamonds in tournaments with the
	/// player seated, and account diamonds otherwise.
	/// </summary>
	public long getDiamonds ()
	{
		TeenPattiViewController teenPattiViewController = TeenPattiViewController.getInstance ();
		if (teenPattiViewController != null && teenPattiViewController.gameUi != null) {
			if (teenPattiViewController.gameUi.getTeenPattiTable ().getMyPlayer () != null) {
				if (TeenPatti.Utils.Util.IsTournament () || TeenPatti.Utils.Util.Is6PattiTournament ()) {
					return teenPattiViewController.gameUi.getTeenPattiTable ().getMyPlayer ().totalDiamonds;
				}
			}
			return MainApp.m_mainApp.CurrentUser.Diamond;
		} else {
			return MainApp.m_mainApp.CurrentUser.Diamond;
		}
	}
	
	/// <summary>
	/// Parses level with Convert.ToInt32, which throws for non-numeric text and yields 0 for null.
	/// Any value that parses to zero, such as "00", is stored as "0"; other values are kept exactly
	/// as given.
	/// </summary>
	public void setMyLevel (string level)
	{
		int strLvl = Convert.ToInt32 (level);
		if (strLvl == 0) {
			m_level = "0";
		} else {
			m_level = level;
		}
	}
	
	public string getMyLevel ()
	{
		return MainApp.m_mainApp.CurrentUser.Level.ToString();
	}
	
	/// <summary>
	/// The table actions below share one pattern: they forward to the running game only when
	/// tableId matches, and otherwise do nothing.
	/// </summary>
	public void leaveTable (string tableId)
	{
		if (matchTableId (tableId)) {
			TeenPattiGame.getInstance ().leaveTable ();
		}
	}
	
	public void standUpFromTable (string tableId, bool now, int set)
	{
		if (matchTableId (tableId)) {
			TeenPattiGame.getInstance ().standUpFromTable (now, set);
		}
	}	
	
	public void dropCards (string tableId)
	{
		if (matchTableId (tableId)) {
			TeenPattiGame.getInstance ().dropCards ();
		}
	}
	
	public void signalDeclaring (string tableId, string card)
	{
		if (matchTableId (tableId)) {
		}
	}
	
	public void signalGetPlayerInfo (string tableId, string player)
	{
		if (matchTableId (tableId)) {
			TeenPattiGame.getInstance ().signalGetPlayerInfo (player);
		}		
	}	
	
	/// <summary>
	/// The table id is passed on with the amount, raise flag and optional card list.
	/// </summary>
	public void setBet (string tableId, int val, bool isRaised, List<string> cards = null)
	{
		if (matchTableId (tableId)) {
			TeenPattiGame.getInstance ().setBet (tableId, val, isRaised, cards);
		}
	}
	
	/// <summary>
	/// Unlike the table actions, creditUse and redeemDiamonds forward without a table check, so a
	/// game must be running.
	/// </summary>
	public void creditUse (string version, string platform, string playerId, string amount)
	{
		TeenPattiGame.getInstance ().creditUse (version, platform, playerId, amount);
	}
	
	public void redeemDiamonds (string diamonds, string tableID)
	{
		TeenPattiGame.getInstance ().redeemDiamonds (diamonds, tableID);
	}
	
	public void sendDeclareCards (string tableId, List<string> houses)
	{	
		if (matchTableId (tableId)) {
		}
	}
	
	/// <summary>
	/// OnSetSitting is raised before the seat request is sent to the game.
	/// </summary>
	public void selectDesiredSeat (string tableId, int index)
	{
		if (matchTableId (tableId)) {
			FireOnSetSitting ();
			
			TeenPattiGame.getInstance ().selectDesiredSeatAtIndex (index);
		}
	}
	
	public void startGame (string tableId)
	{
		if (!matchTableId (tableId) && tableId.Length == 0) {
		}
	}
	
	/// <summary>
	/// Proceeds when the table matches, and also when tableId is empty, in which case the running
	/// game is used without comparing ids.
	/// </summary>
	public void seeCards (string tableId)
	{
		if (matchTableId (tableId) || tableId.Length == 0) {
			TeenPattiGame.getInstance ().seeCards ();
		}
	}
	
	/// <summary>
	/// Forwards the animation to OnUpdateUIOnNetworkEvent subscribers; fastUpdateUIOnNetworkEvent
	/// uses the separate fast event.
	/// </summary>
	public void updateUIOnNetworkEvent (TeenPattiAnimations animation)
	{
		FireOnUpdateUIOnNetworkEvent (animation);
	}
	
	public void fastUpdateUIOnNetworkEvent (TeenPattiAnimations animation)
	{
		FireOnFastUpdateUIOnNetworkEvent (animation);
	}	
	
	/// <summary>
	/// Returns the player at seat i, or null when no game runs. When me is true and that seat is
	/// empty, it returns a not-playing player object for the local user, cached on the game as
	/// m_myTempPlayer.
	/// </summary>
	public TeenPattiPlayer getGamePlayerAtIndex (int i, bool me)
	{
		if (TeenPattiGame.getInstance () != null) {
			TeenPattiPlayer player = TeenPattiGame.getInstance ().getPlayerAtIndex (i);
			if (me && player == null) {
				// Built only the first time from CurrentUser with level, chips and diamonds. Later
				// calls reuse the cached object, so its values reflect the moment it was created.
				if (TeenPattiGame.getInstance ().m_myTempPlayer == null) {
					player = new TeenPattiPlayer (MainApp.m_mainApp.CurrentUser);	
					player.setPlayerLevel (getMyLevel ());					
					player.setTotalChips (getMoney ());
					player.setTotalDiamonds (getDiamonds ());
					player.setNotPlaying ();
					TeenPattiGame.getInstance ().m_myTempPlayer = player;	
				}
				player = TeenPattiGame.getInstance ().m_myTempPlayer;
			} 			
			return player;
		}
		return null;
	}
	
	/// <summary>
	/// The distribution info is queued whole, as a pushed update.
	/// </summary>
	public void OnDistributeCardsReceived (DistributeCards info)
	{
		if (matchTableId (info.tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.DISTRIBUTE_CARDS_RECEIVED;
			incomingEvent.item = info;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnPlayerBetReceived (TeenPattiBetInfoStruct betInfo)
	{
		if (matchTableId (betInfo.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.BET_RECEIVED;
			incomingEvent.item = betInfo;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// The BetInfo is built before the table check; for an unmatched table it is simply discarded.
	/// </summary>
	public void OnPlayerBetSetError (string tableId, string bet, string error)
	{
		BetInfo info = new BetInfo ();
		info.tableId = tableId;
		info.bet = bet;
		info.error = error;
		
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.BET_ERROR;
			incomingEvent.item = info;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// On success the error field is set to the empty string rather than left null, along with the
	/// bet, card list and raise flag.
	/// </summary>
	public void OnPlayerBetSetSuccess (string tableId, string bet, List<string> cardlist, bool isRaised)
	{
		Util.Log ("On player set bet success");
		if (matchTableId (tableId)) {
			BetInfo info = new BetInfo ();
			info.tableId = tableId;
			info.bet = bet;
			info.cardlist = cardlist;
			info.isRaised = isRaised;
			info.error = string.Empty;
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.BET_SUCCESS;
			incomingEvent.item = info;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnPlayerUseCreditSuccess (string tableId, string amount)
	{
        Debug.LogError("OnPlayerUseCreditSuccess====================");
		if (matchTableId (tableId)) {
            Debug.LogError("OnPlayerUseCreditSuccess====================if=================");
			// The table id and amount are wrapped in a credit-limit struct as the payload.
			MiniCasinoUseCreditLimitStruct info = new MiniCasinoUseCreditLimitStruct ();
			info.m_tableId = tableId;
			info.m_amount = amount;
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.USE_CREDIT_SUCCESS;
			incomingEvent.item = info;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// There is no table check; the error is queued on the running game directly.
	/// </summary>
	public void OnPlayerUseCreditError (string error)
	{
		IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
		incomingEvent.m_event = IncomingNetworkEventForGame.USE_CREDIT_ERROR;
		incomingEvent.item = error;
		TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
	}
	
	/// <summary>
	/// tableID is not used; only the money string is queued. OnRedeemDiamondError below works the
	/// same way with the error text.
	/// </summary>
	public void OnRedeemDiamondSuccess (string money, string tableID)
	{
		IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
		incomingEvent.m_event = IncomingNetworkEventForGame.REDEEME_DIAMOND_SUCCESS;
		incomingEvent.item = money;
		TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
	}
	
	public void OnRedeemDiamondError (string error, string tableID)
	{
		IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
		incomingEvent.m_event = IncomingNetworkEventForGame.REDEEME_DIAMOND_ERROR;
		incomingEvent.item = error;
		TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
	}
	
	public void OnSeeMyCardsError (string tableId, string error)
	{
		Util.Log ("OnSeeMyCardsError");
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SEECARDS_ERROR;
			incomingEvent.item = error;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnSeeMyCardsSuccess (string tableId)
	{
		Util.Log ("OnSeeMyCardsSuccess");
		
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SEECARDS_SUCCESS;
			incomingEvent.item = tableId;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnBootReceived (BootInfo boot)
	{
		Util.Log ("OnBootReceived");
		if (matchTableId (boot.tableId_)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.BOOT_INFO_RECEIVED;
			incomingEvent.item = boot;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnSixCardReceived (SixCardInfo sixCardInfo)
	{
		Util.Log ("OnSixCardReceived");
		if (matchTableId (sixCardInfo.tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.PLAYER_CARD_RECEIVED;
			incomingEvent.item = sixCardInfo;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// Collects the seen cards, the side-show state and the chaal minimum, increment and maximum
	/// into one CardInfo payload before the table check.
	/// </summary>
	public void OnCardsSeenReceived (string tableId, string playerId, List<string> cards, int chaalMin, int chaalInc, int chaalMax, ShowSideShowState state)
	{
		CardInfo info = new CardInfo ();
		info.tableId = tableId;
		info.playerId = playerId;
		info.cards = cards;
		info.chaalMin = chaalMin;
		info.chaalInc = chaalInc;
		info.state = state;
		info.chaalMax = chaalMax;
		
		Util.Log ("OnCardsSeenReceived");
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.CARDS_SEEN;
			incomingEvent.item = info;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// The side-show request, including its timeout, is packed into a ShowSideShowInfo before the
	/// table check.
	/// </summary>
	public void OnSideShowReceived (string tableId, string toPlayer, string fromPlayer, string bet, long timeout)
	{
		ShowSideShowInfo ssInfo = new ShowSideShowInfo ();
		ssInfo.tableId = tableId;
		ssInfo.toPlayer = toPlayer;
		ssInfo.fromPlayer = fromPlayer;
		ssInfo.bet = bet;
		ssInfo.timeout = timeout;
		
		Util.Log ("OnSideShowReceived");
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SIDESHOW_RECEIVED;
			incomingEvent.item = ssInfo;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnSideShowReplyReceived (string tableId, string toPlayer, string fromPlayer, bool reply)
	{
		ShowSideShowReplyInfo ssInfo = new ShowSideShowReplyInfo ();
		ssInfo.tableId = tableId;
		ssInfo.toPlayer = toPlayer;
		ssInfo.fromPlayer = fromPlayer;
		ssInfo.reply = reply;
		
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SIDESHOW_REPLY_RECEIVED;
			incomingEvent.item = ssInfo;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnSideShowResultReceived (TeenPattiResultStruct result)
	{
		Util.Log ("OnSideShowResultReceived");
		
		if (matchTableId (result.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SIDESHOW_RESULT_RECEIVED;
			incomingEvent.item = result;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnSideShowReplyError (string tableId, string error)
	{
		Util.Log ("OnSideShowReplyError");
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SIDESHOW_REPLY_ERROR;
			incomingEvent.item = error;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// The payload is an object array of table id, from player, to player and reply, in that order.
	/// </summary>
	public void OnSideShowReplySuccess (string tableId, string fromPlayerId, string toPlayerId, bool reply)
	{
		object[] obj = {tableId, fromPlayerId, toPlayerId, reply};
		Util.Log ("OnSideShowReplySuccess");
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SIDESHOW_REPLY_SUCCESS;
			incomingEvent.item = obj;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}	
	
	public void sideShowReply (string tableId, string fromPlayerId, string toPlayerId, bool reply)
	{
		if (matchTableId (tableId)) {
			TeenPattiGame.getInstance ().sideShowReply (fromPlayerId, toPlayerId, reply);
		}
	}
	
	public void OnSideShowError (string tableId, string bet, string error)
	{
		// The payload is an object array of table id, bet and error, in that order.
		object[] obj = {tableId, bet, error};
		Util.Log ("OnSideShowError");
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SIDESHOW_ERROR;
			incomingEvent.item = obj;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnSideShowSuccess (string tableId, string bet, string toPlayer, string fromPlayer)
	{
		Util.Log ("OnSideShowSuccess");
		if (matchTableId (tableId)) {
			ShowSideShowInfo ssInfo = new ShowSideShowInfo ();
			ssInfo.tableId = tableId;
			ssInfo.bet = bet;
			ssInfo.toPlayer = toPlayer;
			ssInfo.fromPlayer = fromPlayer;
			
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SIDESHOW_SUCCESS;
			incomingEvent.item = ssInfo;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}	
	
	public void sideShow (string tableId, int value)
	{
		if (matchTableId (tableId)) {
			TeenPattiGame.getInstance ().sideShow (tableId, value);
		}
	}
	
	/// <summary>
	/// Reuses ShowSideShowInfo for a show request, leaving its timeout unset.
	/// </summary>
	public void OnShowReceived (string tableId, string toPlayer, string fromPlayer, string bet)
	{
		ShowSideShowInfo ssInfo = new ShowSideShowInfo ();
		ssInfo.tableId = tableId;
		ssInfo.toPlayer = toPlayer;
		ssInfo.fromPlayer = fromPlayer;
		ssInfo.bet = bet;
		
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SHOW_RECEIVED;
			incomingEvent.item = ssInfo;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnShowError (string tableId, string bet, string error)
	{
		if (matchTableId (tableId)) {
			ShowError showError = new ShowError ();
			showError.tableId = tableId;
			showError.bet = bet;
			showError.error = error;
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SHOW_ERROR;
			incomingEvent.item = showError;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// Only the table id and bet are filled on the success payload.
	/// </summary>
	public void OnShowSuccess (string tableId, string bet)
	{
		if (matchTableId (tableId)) {
			ShowSideShowInfo ssInfo = new ShowSideShowInfo ();
			ssInfo.tableId = tableId;
			ssInfo.bet = bet;
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SHOW_SUCCESS;
			incomingEvent.item = ssInfo;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}	
	
	public void show (string tableId, long value)
	{
		if (matchTableId (tableId)) {
			TeenPattiGame.getInstance ().show (tableId, value);
		}
	}
	
	public void OnWinnerReceived (TeenPattiResultStruct info)
	{
		if (matchTableId (info.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.WINNER_RECEIVED;
			incomingEvent.item = info;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// Also checks for a running game, although a true matchTableId already requires one.
	/// </summary>
	public void onTournamentInfoReceived (TournamentInfoStruct tis)
	{
		if (matchTableId (tis.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.TOURNAMENT_MESSAGE_RECEIVED;
			incomingEvent.item = tis;
			if (TeenPattiGame.getInstance () != null) {
				TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
			}
		}
	}
	
	/// <summary>
	/// Maps server hand keys to display names, for example "two_of_kind" to "Pair" and
	/// "three_of_kind" to "Trail". Null, empty and unknown keys come back unchanged.
	/// </summary>
	public string handInfoStringFrom (string str)
	{
		if (string.IsNullOrEmpty (str)) {
			return str;
		}
		
		if (str.Equals ("high_card")) {
			return "High Card";
		} else if (str.Equals ("two_of_kind")) {
			return "Pair";
		} else if (str.Equals ("flush")) {
			return "Color";
		} else if (str.Equals ("straight")) {
			return "Sequence";
		} else if (str.Equals ("straight_flush")) {
			return "Pure Sequence";
		} else if (str.Equals ("three_of_kind")) {
			return "Trail";
		}
		return str;
	}
	
	/// <summary>
	/// Dealer change and tip replies queue the GameDealerInfo as is; the Received variants below
	/// are pushed updates from the table.
	/// </summary>
	public void OnChangeDealerError (GameDealerInfo dealerInfo)
	{
		if (matchTableId (dealerInfo.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.CHANGE_DEALER_ERROR;
			incomingEvent.item = dealerInfo;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnChangeDealerSuccess (GameDealerInfo dealerInfo)
	{
		if (matchTableId (dealerInfo.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.CHANGE_DEALER_SUCCESS;
			incomingEvent.item = dealerInfo;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnChangeDealerReceived (GameDealerInfo dealerInfo)
	{
		if (matchTableId (dealerInfo.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.CHANGE_DEALER_RECEIVED;
			incomingEvent.item = dealerInfo;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnTipDealerSuccess (GameDealerInfo dealerInfo)
	{
		if (matchTableId (dealerInfo.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.TIP_DEALER_SUCCESS;
			incomingEvent.item = dealerInfo;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnTipDealerError (GameDealerInfo dealerInfo)
	{
		if (matchTableId (dealerInfo.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.item = dealerInfo;
			incomingEvent.m_event = IncomingNetworkEventForGame.TIP_DEALER_ERROR;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void OnTipDealerReceived (GameDealerInfo dealerInfo)
	{
		if (matchTableId (dealerInfo.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.item = dealerInfo;
			incomingEvent.m_event = IncomingNetworkEventForGame.TIP_DEALER_RECEIVED;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// Only checks that a game exists; there is no table id to match.
	/// </summary>
	public void tipDealer (int chips)
	{
		if (TeenPattiGame.getInstance () != null) {
			TeenPattiGame.getInstance ().tipDealer (chips);
		}
	}
	
	public void OnDealerMessageReceived (GameDealerInfo dealerInfo)
	{		
		if (matchTableId (dealerInfo.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.item = dealerInfo;
			incomingEvent.m_event = IncomingNetworkEventForGame.DEALER_MESSAGE_RECEIVED;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}		
	}
	
	/// <summary>
	/// Call again after the user changes settings to refresh the cached flags; nothing here writes
	/// back to AppSettings.
	/// </summary>
	public void retrieveSettings ()
	{
		friendsActivityNotificationKey = AppSettings.Instance.IsFriendsNotificationActivityEnabled;
		playerActivityNotificationKey = AppSettings.Instance.IsPlayerNotificationActivityEnabled;
		isAllSoundsEnabled = AppSettings.Instance.IsGameSoundEnabled;
		timerOverNotificationSoundKey = AppSettings.Instance.IsTimeOverSoundEnabled;
		playerTurnTickSoundKey = AppSettings.Instance.IsPlayerTurnSoundSoundEnabled;
		playerTurnVibrateKey = AppSettings.Instance.IsPlayerTurnVibrateEnabled;
		effectSoundKey = AppSettings.Instance.IsGameEffectSoundsEnabled;
	}
	
	/// <summary>
	/// Resolves a sender name from the friend store ("Someone" for strangers), then offers the
	/// message to OnChatMessageReceived subscribers only when chat is on. If no subscriber claims
	/// it, a friend's message is saved to the chat database, marked unread only when chat is off. A
	/// stranger's message instead shows as a "Someone says: text" notification. The notification
	/// sound plays in both unclaimed cases when an AudioManager exists.
	/// </summary>
	public void OnMessageReceived (Jid fromJid, string message, MessageReceivedType type, bool delay)
	{
		bool isChatOn = AppSettings.Instance.isChatON;
		string senderName = null;
		bool messageHandled = false;
		Friend friend = MainApp.m_mainApp.FriendStore.GetFriendByJabberId (fromJid);
		if (friend != null) {
			senderName = friend.FriendName;
		} else {
			senderName = "Someone";
		}

		if (isChatOn) {
			messageHandled = FireOnChatMessageReceived (fromJid, message, type, delay);
		}
		
		if (messageHandled) {
			return;
		} else {
			if (friend != null) {
				string mysjid = MainApp.m_mainApp.CurrentUser.FriendJid.BareJid.Str ();
				bool is_unRead = !isChatOn;				
				MainApp.m_mainApp.addChatToDataBase (fromJid.BareJid.Str (), mysjid, friend.FriendName, GameMessageType.RECEIVED_MSG, message, is_unRead);
			} else {
				showMessageNotification (string.Format ("{0} says: {1}", senderName, message));
			}
		
			if (AudioManager.INSTANCE != null) {
				AudioManager.INSTANCE.playNotificationAudio ();
			}
		}
	}
	
	/// <summary>
	/// Passes the three amounts straight to OnUpdatePlayerSpriteMoney subscribers.
	/// </summary>
	public void updatePlayerSpriteMoney (long diamond, long chips, long convertedDiamond)
	{
		FireOnUpdatePlayerSpriteMoney (diamond, chips, convertedDiamond);
	}

	/// <summary>
	/// Passes the redeem error text to RedeemDiamondError subscribers; showErrorMsg below does the
	/// same for UseCreditError.
	/// </summary>
	public void setRedeemDiamondDialogErrorMsz (string msg)
	{
		ShowErrorMsgRedeemDiamond (msg);
	}

	public void showErrorMsg (string info)
	{
		ShowErrorMsg (info);
	}
	
	public void showGetChipsAlertWithMessage (string msg)
	{
		FireOnShowGetChipsAlertWithMessage (msg);
	}
	
	public void syncTeenPattiTable (string msg)
	{
		FireOnSyncTeenPattiTable (msg);
	}
	
	/// <summary>
	/// Sound tags are dropped entirely while isAllSoundsEnabled is false.
	/// </summary>
	public void playSoundEffect (int kticksoundtag)
	{
		if (isAllSoundsEnabled == false) {
			return;
		}
		FireOnPlaySoundEffect (kticksoundtag);
	}
	
	/// <summary>
	/// Passing null cancels a pending join.
	/// </summary>
	public void setToJoinTableId (Jid tableId)
	{
		toJoinTableId_ = tableId;
	}
	
	public void startGame (Jid m_tableId)
	{
	}
	
	public void showMessageNotification (string stringToShow)
	{
		EventHandler<GenericEventArgs1<string>> handler = OnShowMessageNotification;
		if (handler != null)
			handler (this, new GenericEventArgs1<string> (stringToShow));
	}
	
	/// <summary>
	/// Avatar bytes are queued whenever a game exists, with no table id check.
	/// </summary>
	public void onPlayerImage (string friendId, byte[] image, string fileName)
	{
		if (TeenPattiGame.getInstance () != null) {
			PlayerAvatarData playerAvatar = new PlayerAvatarData ();
			playerAvatar.id = friendId;
			playerAvatar.image = image;
			playerAvatar.fileName = fileName;
			
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.item = playerAvatar;
			incomingEvent.m_event = IncomingNetworkEventForGame.PLAYER_AVATAR_UPDATED;			
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// Linear search returning the first level whose m_bootVal converts to m_bootValue; for
	/// example, 100 matches a level with m_bootVal "100". Returns null when the levels are not
	/// loaded or none matches.
	/// </summary>
	public TeenPattiLevelStruct getTeenPattiLevelInfoFromBootAmount (int m_bootValue)
	{
		TeenPattiLevelStruct levelInfo = null;
		if (levels_ == null) {
			return levelInfo;
		}
		foreach (TeenPattiLevelStruct str in levels_) {
			if (Convert.ToInt32 (str.m_bootVal) == m_bootValue) {
				levelInfo = str;
				break;
			}
		}
		return levelInfo;
	}

	public void updatePlayerInfoDialog (GetPlayerInfoTaskData item)
	{
		FireOnUpdatePlayerInfoDialog (item);
	}
	
	/// <summary>
	/// No table check; the gift is dropped when no game is running.
	/// </summary>
	public void onDistributeReceivedGift (RecvGiftInfo gInfo)
	{
		IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
		incomingEvent.m_event = IncomingNetworkEventForGame.GIFT_RECEIVED;
		incomingEvent.item = gInfo;
		if (TeenPattiGame.getInstance () != null) {
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// No table check; the redeem info is dropped when no game is running.
	/// </summary>
	public void onRedeemDiamondReceived (RedeemDiamondStruct infoRedeemDiamond)
	{
		if (TeenPattiGame.getInstance () != null) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.item = infoRedeemDiamond;
			incomingEvent.m_event = IncomingNetworkEventForGame.REDEEME_DIAMOND_RECEIVED;
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void updateTableChat (GameMessageStruct gms)
	{
		FireOnUpdateChatTable (gms);
	}
	
	/// <summary>
	/// Stores the list as given; showOtherGamePromotionsDialog reads it.
	/// </summary>
	public void onPromotionalGamesList (List<PromotionalGame> games)
	{
		games_ = games;
	}
	
	/// <summary>
	/// Only logs an analytics error; games_ keeps its earlier value.
	/// </summary>
	public void onPromotionalGamesListError (string error)
	{
		FlurryHelper.LogError ("Cross_Promo_Error", "Promotional games list error");
	}
	
	/// <summary>
	/// Does nothing unless at least one promotional game is cached.
	/// </summary>
	public void showOtherGamePromotionsDialog ()
	{
		if (games_ == null || games_.Count < 1) {
			return;
		}
		FireOnShowOtherGamePromotionsDialog ();
	}
	
	public void changeDealer (int buyValue, int index)
	{
		if (TeenPattiGame.getInstance () != null) {
			TeenPattiGame.getInstance ().changeDealer (buyValue, index);
		}
	}
	
	/// <summary>
	/// The table id is a Jid here and is passed through unchanged without a match check.
	/// </summary>
	public void setGameChatAction (Jid tableId, string player, string action)
	{
		if (TeenPattiGame.getInstance () != null) {
			TeenPattiGame.getInstance ().setGameChatAction (tableId, player, action);
		}
	}
	
	/// <summary>
	/// Chat action replies are queued only for the running table.
	/// </summary>
	public void onGameChatActionSetSuccess (GameChatActionStruct gameChatAction_)
	{
		if (matchTableId (gameChatAction_.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.item = gameChatAction_;
			incomingEvent.m_event = IncomingNetworkEventForGame.GAME_CHAT_ACTION_SET_SUCCESS;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	public void onGameChatActionSetError (GameChatActionStruct gameChatAction_)
	{
		if (matchTableId (gameChatAction_.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.item = gameChatAction_;
			incomingEvent.m_event = IncomingNetworkEventForGame.GAME_CHAT_ACTION_SET_ERROR;
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// Inside a game, the cost goes to updateMyMoneyInGame. Outside a game, it is subtracted from
	/// the account balance; for example, 5000 with cost 200 leaves 4800.
	/// </summary>
	public void buyGiftItemSuccess (long giftCost)
	{
		if (TeenPattiGame.getInstance () != null) {
			TeenPattiGame.getInstance ().updateMyMoneyInGame (giftCost);
		} else {
			setMoney (MainApp.m_mainApp.CurrentUser.Money - giftCost);
		}
	}	
	
	/// <summary>
	/// The money and diamond update is queued as a pushed update only for the running table.
	/// </summary>
	public void handleTablePlayerMoneyUpdateReceived (UpdateMoneyAndDiamondStruct updateMoneyDiamond)
	{
        Debug.LogError("inside appdelegate=====HandleTablePlayerMoneyUpdateReceived=======================");
		if (matchTableId (updateMoneyDiamond.TableID)) {
            Debug.LogError("inside if=============================");
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.item = updateMoneyDiamond;
			incomingEvent.m_event = IncomingNetworkEventForGame.TABLE_PLAYER_MONEY_UPDATE_RECEIVED;
            Debug.LogError("inside if=============================111111111111111111111");
			TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// Runs only while the app is in the background. It calls showActionBarNotification on the
	/// current Android activity through Unity's Java bridge, passing the table id, message and
	/// image bytes.
	/// </summary>
	public void showActionBarNotification (string tableId, string message, byte[] image)
	{
		if (!MainApp.m_mainApp.IsApplicationRunningInBackground) {
			return;
		}
		
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		currentActivity.Call ("showActionBarNotification", new object[]{tableId, message, image});
	}
	
	/// <summary>
	/// Same split as buyGiftItemSuccess, applied to the theme cost.
	/// </summary>
	public void onPurchaseThemeSuccess (long themeCost)
	{
		if (TeenPattiGame.getInstance () != null) {
			TeenPattiGame.getInstance ().updateMyMoneyInGame (themeCost);
		} else {
			setMoney (MainApp.m_mainApp.CurrentUser.Money - themeCost);
		}
	}
	
	/// <summary>
	/// The event carries no item; only its type is queued.
	/// </summary>
	public void onSelectVariationSuccess (string tableId)
	{
		if (matchTableId (tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SELECT_VARIATION_SUCCESS;
			if (TeenPattiGame.getInstance () != null) {
				TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
			}
		}
	}
	
	/// <summary>
	/// No table id is given, so the error is queued on whatever game is running.
	/// </summary>
	public void onSelectVariationError ()
	{
		IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
		incomingEvent.m_event = IncomingNetworkEventForGame.SELECT_VARIATION_ERROR;
		if (TeenPattiGame.getInstance () != null) {
			TeenPattiGame.getInstance ().insertOnIncomingNetworkEvent (incomingEvent);
		}
	}
	
	/// <summary>
	/// The selected variation is queued as a pushed update when the table matches and a game
	/// exists.
	/// </summary>
	public void onSelectedVariationRecieved (SelectedVariation sv)
	{
		if (matchTableId (sv.m_tableId)) {	
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.SELECTED_VARIATION_RECEIVED;
			incomingEvent.item = sv;
			if (TeenPattiGame.getInstance () != null) {
				TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
			}
		}
	}
	
	public void onChooseVariationRecieved (ChooseVariationStruct cvs)
	{
		if (matchTableId (cvs.m_tableId)) {
			IncomingNetworkEvent incomingEvent = new IncomingNetworkEvent ();
			incomingEvent.m_event = IncomingNetworkEventForGame.CHOOSE_VARIATION_RECEIVED;
			incomingEvent.item = cvs;
			if (TeenPattiGame.getInstance () != null) {
				TeenPattiGame.getInstance ().addOnIncomingNetworkEvent (incomingEvent);
			}
		}
	}
	
	/// <summary>
	/// Forwards the variation name without a table check when a game exists.
	/// </summary>
	public void selectVariation (string variationName)
	{
		if (TeenPattiGame.getInstance () != null) {
			TeenPattiGame.getInstance ().selectVariation (variationName);
		}
	}
	
	/// <summary>
	/// Each Fire helper copies the event into a local before the null check. An unsubscribe on
	/// another thread between the check and the call therefore cannot leave a null delegate to
	/// invoke.
	/// </summary>
	private void FireOnInvitationChanged ()
	{
		EventHandler handler = OnInvitationChanged;
		if (handler != null)
			handler (this, EventArgs.Empty);
	}
	
	private void FireOnShowNotification (string msg, bool autoHide)
	{
		EventHandler<GenericEventArgs2<string, bool>> handler = OnShowNotification;
		if (handler != null)
			handler (this, new GenericEventArgs2<string, bool> (msg, autoHide));
	}
	
	private void FireOnRetrievingTable ()
	{
		EventHandler handler = OnRetrievingTable;
		if (handler != null)
			handler (this, EventArgs.Empty);
	}
	
	private void FireOnShowGameTable ()
	{
		EventHandler handler = OnShowGameTable;
		if (handler != null)
			handler (this, EventArgs.Empty);
	}
	
	private void FireOnHideGameTable (string msg)
	{
		EventHandler<GenericEventArgs1<string>> handler = OnHideGameTable;
		if (handler != null)
			handler (this, new GenericEventArgs1<string> (msg));
	}

	private void FireOnSetSitting ()
	{
		EventHandler handler = OnSetSitting;
		if (handler != null)
			handler (this, EventArgs.Empty);
	}
	
	private void FireOnUpdateUIOnNetworkEvent (TeenPattiAnimations anim)
	{
		EventHandler<GenericEventArgs1<TeenPattiAnimations>> handler = OnUpdateUIOnNetworkEvent;
		if (handler != null)
			handler (this, new GenericEventArgs1<TeenPattiAnimations> (anim));
	}
	
	private void FireOnFastUpdateUIOnNetworkEvent (TeenPattiAnimations anim)
	{
		EventHandler<GenericEventArgs1<TeenPattiAnimations>> handler = OnFastUpdateUIOnNetworkEvent;
		if (handler != null)
			handler (this, new GenericEventArgs1<TeenPattiAnimations> (anim));
	}
	
	private void FireOnShowGetChipsAlertWithMessage (string msg)
	{
		EventHandler<GenericEventArgs1<string>> handler = OnShowGetChipsAlertWithMessage;
		if (handler != null)
			handler (this, new GenericEventArgs1<string> (msg));
	}
	
	private void FireOnUpdatePlayerSpriteMoney (long diamond, long chips, long convertedDiamond)
	{
		EventHandler<GenericEventArgs3<long, long, long>> handler = OnUpdatePlayerSpriteMoney;
		if (handler != null) {
			GenericEventArgs3<long, long, long> item = new GenericEventArgs3<long, long, long> (diamond, chips, convertedDiamond);
			handler (this, item);
		}
	}

	private void ShowErrorMsgRedeemDiamond (string msg)
	{
		EventHandler<GenericEventArgs1<string>> handler = RedeemDiamondError;
		if (handler != null) {
			handler (this, new GenericEventArgs1<string> (msg));
		}
	}

	private void ShowErrorMsg (string msg)
	{
        Debug.LogError("inisde ShowErrorMsg==============="+msg);
		EventHandler<GenericEventArgs1<string>> handler = UseCreditError;
		if (handler != null) {
			handler(this, new GenericEventArgs1<string>(msg));
		}
	}

	/// <summary>
	/// Handlers run synchronously on the shared args object, so afterwards item.data5_ holds the
	/// flag as the handlers left it. With no subscribers, the message counts as unhandled.
	/// </summary>
	private bool FireOnChatMessageReceived (Jid from, string msg, MessageReceivedType type, bool delay)
	{
		EventHandler<GenericEventArgs5<Jid, string, MessageReceivedType, bool, bool>> handler = OnChatMessageReceived;
		if (handler != null) {
			GenericEventArgs5<Jid, string, MessageReceivedType, bool, bool> item =
				new GenericEventArgs5<Jid, string, MessageReceivedType, bool, bool> (from, msg, type, delay, false);
			handler (this, item);
			return item.data5_;
		} else {
			return false;
		}
	}
	
	private void FireOnSyncTeenPattiTable (string msg)
	{
		EventHandler<GenericEventArgs1<string>> handler = OnSyncTeenPattiTable;
		if (handler != null)
			handler (this, new GenericEventArgs1<string> (msg));
	}
	
	private void FireOnPlaySoundEffect (int tag)
	{
		EventHandler<GenericEventArgs1<int>> handler = OnPlaySoundEffect;
		if (handler != null)
			handler (this, new GenericEventArgs1<int> (tag));
	}

	private void FireOnUpdatePlayerInfoDialog (GetPlayerInfoTaskData data)
	{
		EventHandler<GenericEventArgs1<GetPlayerInfoTaskData>> handler = OnUpdatePlayerInfoDialog;
		if (handler != null)
			handler (this, new GenericEventArgs1<GetPlayerInfoTaskData> (data));
	}
	
	private void FireOnUpdateChatTable (GameMessageStruct strt)
	{
		EventHandler<GenericEventArgs1<GameMessageStruct>> handler = OnUpdateChatTable;
		
		if (handler != null)
			handler (this, new GenericEventArgs1<GameMessageStruct> (strt));
	}
	
	private void FireOnShowOtherGamePromotionsDialog ()
	{
		EventHandler handler = OnShowOtherGamePromotionsDialog;
		if (handler != null)
			handler (this, EventArgs.Empty);
	}
}
}
