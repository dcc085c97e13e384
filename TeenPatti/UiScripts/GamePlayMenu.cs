/*
 * In-game toolbar controller. On enable it subscribes to chat and invitation events and
 * unsubscribes on disable. It keeps the unread message and invitation badges in step with MainApp
 * data, and it swaps camera, sound and settings button sprites to match AppSettings. Most clicks
 * play the tap sound and hand off to the DialogManager found in Start, and several also log an
 * analytics event with the table type.
 */
using UnityEngine;
using System.Collections;
using TeenPatti.NetworkInterface;
using TeenPatti.Game;
using TeenPatti.Utils;
using System.Collections.Generic;
using TeenPatti.Helpers;

using Analytics;
using System;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.talk_base;

namespace TeenPatti.UiScripts
{
	public class GamePlayMenu : MonoBehaviour {

		private DialogManager dialogMgr ;
		public GameObject backBtn;
		public GameObject unreadMessageButton;
		public GameObject unreadMessageCountLabel;

		public GameObject unreadMessageCounterBG;

		public GameObject goInvitationCountLabel;
		public GameObject goInvitationBtn;
		public GameObject goInvitationCounterBG;
		public GameObject goBtnCamera;

		public GameObject goSoundBtn;
		public GameObject goSettingsBtn;
		public GameObject panelSettings;
		public GameObject goThemeBtn;



		/// <summary>
		/// Set by OnStoreButtonClicked and passed to showStore; true opens the chips store and
		/// false the diamond store.
		/// </summary>
		bool isChipsStore = false;
		bool isSettinsPanelOpen = false;
		void OnEnable()
		{
			// These handlers must be removed in OnDisable with the same delegates, or a disabled
			// menu would keep receiving events.
			MainApp.m_mainApp.onChatDataBaseUpdated += OnChatMessageReceived;
			MainApp.m_mainApp.getAppDelegate().OnInvitationChanged+=OnInvitationChanged;
			// The size of the games list is used as the invitation count. In OnEnable a zero count
			// leaves the button's current state alone.
			int invitaitonCount=MainApp.m_mainApp.getGamesList().Count;
			if(invitaitonCount>0)
			{
				goInvitationCountLabel.GetComponent<UILabel>().text=invitaitonCount+string.Empty;
				goInvitationBtn.SetActive(true);
			}
			// Resets the leaderboard button to its default gift-button colour each time the menu
			// is enabled.
			ColorUtils.resetDefaultButtonColor (transform.Find ("LeaderBtn_Btn").GetComponent<UIButton> (), ColorData.GIFTS_BUTTON_BG_COLOR);
			
			setCameraImage();
			UpdateSoundBtn();
		}
		
		void OnDisable()
		{
			MainApp.m_mainApp.onChatDataBaseUpdated -= OnChatMessageReceived;
			MainApp.m_mainApp.getAppDelegate().OnInvitationChanged-=OnInvitationChanged;
		}

		// Use this for initialization
		void Start () {
			// Found by object name, so a DialogManager must be on a scene object called "Dialogs".
			// Every dialog-opening handler depends on this.
			dialogMgr = GameObject.Find("Dialogs").GetComponent<DialogManager>();
			showUnreadMessageButton();
		}

		void OnChatMessageReceived(object sender, GenericEventArgs1<GameMessageStruct> e)
		{
			List<TeenPattiPlayer> players = TeenPattiViewController.getInstance().GetAcitvePlayerList();
			// Messages from a sender who is an active player at this table return early and change
			// no counters.
			foreach(TeenPattiPlayer player in players)
			{
				if(e.data_.m_sender.Equals(player.contact.FriendJid.BareJid.Str()))
					return ;
			}
			// The count is kept only in the label, so it must always hold an integer;
			// showUnreadMessageButton writes "0" or the list size. For example, "3" becomes "4".
			unreadMessageCountLabel.GetComponent<UILabel>().text = (int.Parse(unreadMessageCountLabel.GetComponent<UILabel>().text)+1).ToString();
			unreadMessageButton.SetActive(true);

			// If the unread dialog is already open, the message is also added to it and the grid
			// is re-laid out.
			if(dialogMgr.isUnreadMessageDialogueOpen)
			{
				dialogMgr.unreadMessageDialog.GetComponent<UnreadChatMsgDialog>().addNewMessage(e.data_);
				dialogMgr.unreadMessageDialog.GetComponent<UnreadChatMsgDialog>().repositionGrid();
			}
		}
		
		public void showUnreadMessageButton()
		{
			List<GameMessageStruct> msgsList = MainApp.m_mainApp.getUnreadMessage();
			if(msgsList.Count>0)
			{
				unreadMessageButton.SetActive(true);
				unreadMessageCountLabel.GetComponent<UILabel>().text = msgsList.Count.ToString();
			}
			else
			{
				unreadMessageCountLabel.GetComponent<UILabel>().text = "0";
				unreadMessageButton.SetActive(false);
			}
		}

		public void OnChatBtnClick()
		{
			StartCoroutine(chatBtnClick());
		}

		public void OnStoreButtonClicked(string str){
			// Only "diamond" picks the diamond store; any other string, including null, picks
			// chips.
			if (str == "diamond") {
				isChipsStore = false;
			} else {
				isChipsStore = true;
			}

		
		
	
			// The store type is recorded before this check, so it changes even when the open
			// dialog blocks the store.
			if (dialogMgr.isAnyDialogOpen()) {
				return;
			}
			Dictionary<string,string> eventAttributes = FlurryParameters.getMainPanelParams();
			
			// The event source is the table type with a fixed prefix, for example "InsideGame__"
			// plus the TableType name.
			string source = "InsideGame__" + TeenPattiViewController.getInstance().TableType.ToString();
			eventAttributes.Add( "Source", source );
			FlurryHelper.LogEvent( "On_StoreButton_Clicked", eventAttributes );

			AudioManager.INSTANCE.playUiMenuBtnTapAudio();
						dialogMgr.isStoreOpen = true;
			MainApplication mainApplication = GameObject.FindGameObjectWithTag (TeenPatti.Utils.Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication>();
			// The dialog manager's store panel is assigned to the tagged controller before
			// MainApplication.mApp.showStore is called.
			mainApplication.storePanel = dialogMgr.storePanel;
			MainApplication.mApp.showStore(null, isChipsStore);
		}

		private IEnumerator chatBtnClick(){
			AudioManager.INSTANCE.playUiMenuBtnTapAudio();
			// The 0.1 s wait delays the public chat until after the tap sound has started.
			yield return new WaitForSeconds(0.1f);
			dialogMgr.onChatPublicClicked();
		}

		public void OnLeaderBoardBtnClick(){

			Dictionary<string,string> eventAttributes = FlurryParameters.getMainPanelParams();
			
			string source = "InsideGame__" + TeenPattiViewController.getInstance().TableType.ToString();
			eventAttributes.Add( "Source", source );
			FlurryHelper.LogEvent( "LeaderBoardClicked", eventAttributes );
			  AudioManager.INSTANCE.playUiMenuBtnTapAudio();
			// Both tournament kinds get the tournament leaderboard; other tables reuse the
			// invite-friends dialog as a leaderboard.
			if (Util.IsTournament() || Util.Is6PattiTournament())
				dialogMgr.showTournamentLeaderBoard();
			else
			{
				InviteFriendDialog inviteFriend = dialogMgr.inviteFriendsDialog.GetComponent<InviteFriendDialog>();
				// The invite list populator is turned off before the leaderboard one is turned on,
				// so only the leaderboard fills the shared scroll holder.
				inviteFriend.scrollHolder.GetComponent<InfiniteListPopulator>().enabled = false;

				inviteFriend.scrollHolder.GetComponent<InfiniteListPopulatorLeaderBoard>().enabled = true;	

				dialogMgr.OpeninviteFriendsDialog(true);
			}




		}
		public void OnUnreadMsgBtnClick(){
			AudioManager.INSTANCE.playUiMenuBtnTapAudio();
			// The dialog is initialised before it is shown, so it opens with current messages.
			dialogMgr.unreadMessageDialog.GetComponent<UnreadChatMsgDialog>().initMsgDialog();
			dialogMgr.ShowUnreadMsgDialog();
			// The disabled state and the turned-off collider together stop further taps; the
			// counter is then restyled to the shown colours.
			unreadMessageButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled,true);
			unreadMessageButton.GetComponent<BoxCollider>().enabled=false;
			unreadMessageCounterBG.GetComponent<UISprite>().color = new Color(0.47058824f, 0.05490196f, 0.1254902f, 1);
			unreadMessageCounterBG.GetComponent<UISprite>().spriteName="Number-Holder";
			unreadMessageCountLabel.GetComponent<UILabel>().color=Color.white;
		}
		
		public void OnBackButtonPressed()
		{
			AudioManager.INSTANCE.playUiMenuBtnTapAudio();
			TeenPattiViewController.getInstance().backButtonFunctionality();
		}
		
		/// <summary>
		/// Unlike OnEnable, this also hides the button when the count drops to zero.
		/// </summary>
		public void OnInvitationChanged(object obj, System.EventArgs e)
		{
			int invitaitonCount=MainApp.m_mainApp.getGamesList().Count;
			if(invitaitonCount>0)
			{
				goInvitationCountLabel.GetComponent<UILabel>().text=invitaitonCount+string.Empty;
				goInvitationBtn.SetActive(true);
			}
			else
			{
				goInvitationBtn.SetActive(false);
			}
		}
		public void OnGameInvitationBtnClick()
		{
			AudioManager.INSTANCE.playUiMenuBtnTapAudio();
			dialogMgr.showGameInvitationDialog();
			// Same lock and restyle as the unread button: a disabled look, no collider, and the
			// counter colours changed.
			goInvitationBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled,true);
			goInvitationBtn.GetComponent<BoxCollider>().enabled=false;
			goInvitationCounterBG.GetComponent<UISprite>().color = new Color(0.47058824f, 0.05490196f, 0.1254902f, 1);
			goInvitationCounterBG.GetComponent<UISprite>().spriteName="Number-Holder";
			goInvitationCountLabel.GetComponent<UILabel>().color=Color.white;
		}

		public void onSoundSettingsBtnClick()
		{
			AudioManager.INSTANCE.playUiMenuBtnTapAudio();
			dialogMgr.showSoundSettingsPanel();
		}


		public void OnChangeAspectClick(){
			// The camera mode flips and is applied by Util.SetCamera before the icon is refreshed
			// to match.
			AppSettings.Instance.IsDefaultCameraSet = !AppSettings.Instance.IsDefaultCameraSet;
			Util.SetCamera();
			setCameraImage();
			Dictionary<string,string> eventAttributes = FlurryParameters.getMainPanelParams();
			
			eventAttributes.Add( "Level", NetworkInterface.MainApp.m_mainApp.CurrentUser.Level.ToString() );
			eventAttributes.Add( "Chips", NetworkInterface.MainApp.m_mainApp.CurrentUser.Money.ToString() );
			// GameMode is added only when a view controller instance exists; Level and Chips are
			// always logged.
			if(TeenPattiViewController.getInstance() != null )
				eventAttributes.Add( "GameMode", TeenPattiViewController.getInstance().TableType.ToString() );

			FlurryHelper.LogEvent( "SwitchCamera", eventAttributes );
		}

		private void setCameraImage(){
			if (AppSettings.Instance.IsDefaultCameraSet) {
				goBtnCamera.GetComponent<UIButton>().normalSprite="camera_default";
			} else {
				goBtnCamera.GetComponent<UIButton>().normalSprite="camera-open";
			}
		}
		
		public void OnThemeButtonPressed()
		{
			dialogMgr.openChangeThemeDialogue();
		}


		public void OnInfoButtonPressed()
		{
			dialogMgr.open6CardTounInfoDialogue();
		}

		public void OnSoundBtnClick(){
			AppSettings.Instance.IsGameSoundEnabled = !AppSettings.Instance.IsGameSoundEnabled;
			UpdateSoundBtn();
		}


		private void UpdateSoundBtn(){
			UIButton btn = goSoundBtn.GetComponent<UIButton>();
			// The sprite and all three state colours follow one flag, and using one colour for
			// normal, pressed and hover keeps the tint from changing on touch.
			btn.normalSprite=AppSettings.Instance.IsGameSoundEnabled?"BtnSounds":"mute";
			Color color = AppSettings.Instance.IsGameSoundEnabled?new Color(1f,1f,0.7176471f,1f):Color.red;
			btn.defaultColor = color;
			btn.pressed = color;
			btn.hover = color;
		}

		public void OnSettingsBtnClick(){
			// The open or closed state lives only in this flag, which also picks the cross or
			// settings sprite.
			isSettinsPanelOpen = !isSettinsPanelOpen;
			
			goSettingsBtn.GetComponent<UIButton>().normalSprite = isSettinsPanelOpen?"cross":"settingsbtn";
			if(isSettinsPanelOpen)
				OpenSettingsPanel();
			else
				CloseSettingPanel();
		}

		private void OpenSettingsPanel(){
			TweenPosition tPos = panelSettings.GetComponent<TweenPosition>();		
			Vector3 pos = panelSettings.transform.localPosition;
			// The current x replaces the tween's x in both ends, so the panel slides only on y and
			// z from where it is placed now.
			tPos.to = new Vector3(pos.x,tPos.to.y,tPos.to.z);
			tPos.from= new Vector3(pos.x,tPos.from.y,tPos.from.z);
			// Forcing the factor to 0 before PlayForward, or to 1 before PlayReverse, makes each
			// toggle start from the matching end even if the last slide was cut short.
			tPos.tweenFactor = 0;
			tPos.PlayForward();
		}

		private void CloseSettingPanel(){
			TweenPosition tPos = panelSettings.GetComponent<TweenPosition>();
			Vector3 pos = panelSettings.transform.localPosition;
			tPos.to = new Vector3(pos.x,tPos.to.y,tPos.to.z);
			tPos.from= new Vector3(pos.x,tPos.from.y,tPos.from.z);
			tPos.tweenFactor = 1;		
			tPos.PlayReverse();
		}
	}
}
