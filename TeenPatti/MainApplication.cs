/*
 * Connects the lobby scene's UI panels to the shared MainApp object, which handles login, messages
 * and store data. Start creates and starts MainApp on first launch and checks the stored login. It
 * then subscribes to admin-message, invite-code, button-order and product events, whose handlers
 * open dialogs, queue button image downloads or set up the store. Update calls MainApp's Update
 * every frame and sends the Escape key to the first open panel in a fixed priority chain. Panel
 * switches call hideAllPanels first and then activate one panel. The static mApp field lets other
 * scripts reach these panel methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.engine;

using TeenPatti;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.UiScripts;
using TeenPatti.UiScripts.GameScreens;
using TeenPatti.Utils;

using libjingleCSharp.Source.talk_base.TalkEventArgs;

using UnityEngine;

using Facebook.Unity;
using Analytics;

using TKEngine.Unity;

public class MainApplication : MonoBehaviour
{
	/// <summary>
	/// Set in Start to the most recently started instance; static so other scripts can call panel
	/// methods without looking up the scene.
	/// </summary>
	public static MainApplication mApp;
	public GameObject mainPanel;
	public GameObject loginPanel;
	public GameObject settingsPanel;
    public GameObject casinoPanel;
	public GameObject soundSettingsPanel;
	public GameObject createPrivateTablePanel;
	public GameObject dialogMsg;
	public GameObject dialogRejoin;
	public GameObject storePanel;
	public GameObject mainPanelDynamicUI;
	public GameObject goWebview;
	public GameObject loadingPanel;
	public GameObject dialogJoinTournament;
	public GameObject dialogJoin6PattiTournament;
	public GameObject dialogVariationTable;
	public GameObject alertDialogue;
	public GameObject leaderboardPanel;
	public GameObject chatPanel;
	public GameObject transparentBG;
	public GameObject dialogVipFeature;
	public MainApp Mp;
	public GameObject CrossPromoAndMoneyUpdate;
	public GameObject dailyBonusPanel;
	public GameObject BlockTouchWP8;
	/// <summary>
	/// Created from the GuestLoginPanel resource in showGuestPanel and destroyed by the next
	/// hideAllPanels call.
	/// </summary>
	private GameObject guestPanel;
	public GameObject betting;
	/// <summary>
	/// Assigned only in onStart, so onStart must run before showMsgDialog or hideMsgDialog use it.
	/// </summary>
	MsgDialog MsgDialogScript;
	/// <summary>
	/// Holds the loaded prefab asset; hideAllPanels clears it so Resources.UnloadUnusedAssets can
	/// release it.
	/// </summary>
	private UnityEngine.Object GuestLoginPanel;
	public GameModeEnum gameModeSelected;
	public TimeSpan diff;

	// Use this for initialization
	void Start ()
	{
		// Only the first start in a process creates the MainApp component, starts it by hand and
		// checks the stored login. A later start, for example after the scene reloads, reuses the
		// existing static instance and only subscribes to events.
		if (null == MainApp.m_mainApp) {
			Mp = gameObject.AddComponent<MainApp>();
			Mp.Start();
			checkLogin ();              
		}

		FlurryHelper.LogEvent("App_Launch", FlurryParameters.getLoginFlurryParams());
		mApp = this;
		// Keeps the device screen from dimming or locking while the app runs.
		Screen.sleepTimeout = (int) SleepTimeout.NeverSleep;
		// These two handlers are attached only here; OnDisable removes just the pair added by
		// subscribeEvents.
		MainApp.m_mainApp.OnAdminMsgReceived += HandleOnAdminMsgReceived;
		MainApp.m_mainApp.OnInviteCodeMsgReceived += HandleOnInviteCodeMsgReceived;
		subscribeEvents();
	}

	/// <summary>
	/// Mirrors subscribeEvents from Start, so the button-order and product handlers are detached
	/// whenever this component is disabled.
	/// </summary>
	void OnDisable(){
		unsubscribeEvents();
	}

	void unsubscribeEvents() {
		// Without a MainApp instance there is nothing to detach from, so the method returns early.
		if(null == MainApp.m_mainApp) {
			return;
		}
		MainApp.m_mainApp.OnButtonOrderReceived -= HandleOnButtonOrderReceived;
		MainApp.m_mainApp.OnProductsReceived -= HandleOnProductsReceived;
	}

	void subscribeEvents() {
		if(null == MainApp.m_mainApp) {
			return;
		}
		MainApp.m_mainApp.OnButtonOrderReceived += HandleOnButtonOrderReceived;
		MainApp.m_mainApp.OnProductsReceived += HandleOnProductsReceived;
	}

	/// <summary>
	/// Product data from MainApp triggers store setup, so the store maps products only after they
	/// have arrived.
	/// </summary>
	void HandleOnProductsReceived (object sender, EventArgs e)
	{
		InitStore();
	}

	void HandleOnButtonOrderReceived (object sender, GenericEventArgs1<List<TeenPattiButtonsOrderStruct>> e)
	{
		DownLoadImage(e.data_);
	}

	/// <summary>
	/// DownloadableBtnCnt starts at the row count and loses one for each row that needs no
	/// download, so it ends equal to the number of queued downloads. Example: 5 rows, 2 without
	/// imgUrl and 1 whose zip and hash are current, gives 5 - 3 = 2 queued.
	/// </summary>
	public void DownLoadImage(List<TeenPattiButtonsOrderStruct> buttonOrder)
	{
		ButtonDownloadManager.Instance.DownloadableBtnCnt = buttonOrder.Count;
		foreach (TeenPattiButtonsOrderStruct rowItem in buttonOrder) {
			if(rowItem.imgUrl != null)
			{
				string zipPath = Application.persistentDataPath + "/" +rowItem.zipName+".zip";
				// Each button zip is stored as persistentDataPath/zipName.zip; a missing file is
				// queued without touching the saved hash.
				if(!File.Exists(zipPath))
				{
					ButtonDownloadManager.Instance.EnqueDownloadQueue(rowItem);
				}
				else if(rowItem.imgHash != AppSettings.Instance.GetPromotionImageHash(rowItem.zipName))
				{
					// The zip exists but its saved hash differs, so the new hash is saved before
					// the download is queued. Later runs then compare against this hash.
					AppSettings.Instance.SetPromotionImageHash(rowItem.zipName, rowItem.imgHash);
					ButtonDownloadManager.Instance.EnqueDownloadQueue(rowItem);
				}
				else
				{
					ButtonDownloadManager.Instance.DownloadableBtnCnt -= 1;
				}
					                                       
			}
			else{
				ButtonDownloadManager.Instance.DownloadableBtnCnt -= 1;
			}
		}
	}

	public void onStart(){
		MsgDialogScript = dialogMsg.GetComponent <MsgDialog>();
	}

	void IntializeTouchGestures()
	{
		var swipeRecognizer = new TKSwipeRecognizer( TKSwipeDirection.Horizontal );
		swipeRecognizer.gestureRecognizedEvent += (r) => {
			return;
		};
		TouchKit.addGestureRecognizer( swipeRecognizer );
	}

	/// <summary>
	/// Activates the store panel, then has OpenIABTest map and initialise the store from the
	/// received products.
	/// </summary>
	void InitStore(){
		if (storePanel != null) {
			storePanel.SetActive (true);
		}
		storePanel.GetComponent<OpenIABTest> ().MapAndInitializeStore ();
	}

	/// <summary>
	/// Calls MainApp's Update every frame, then handles Escape, which Unity reports for the Android
	/// back button. Only the first open panel in the else-if chain reacts to one press. Any
	/// exception in this frame, including one from MainApp's Update, is caught here and not passed
	/// on.
	/// </summary>
	void Update () {
		try {
			Mp.Update ();
			if (Input.GetKeyDown (KeyCode.Escape)) {
                // Inside the casino panel, back closes whichever sub-screen is open, checked in
                // this order. In most branches it also closes the casino panel.
                if (casinoPanel.activeInHierarchy)
                {
                    if (casinoPanel.GetComponent<CasinoDialog>().createCasino.activeInHierarchy)
                    {
                        casinoPanel.GetComponent<CasinoDialog>().createCasino.SetActive(false);
                        casinoPanel.SetActive(false);
                    }


                    else if (casinoPanel.GetComponent<CasinoDialog>().manageHolder.activeInHierarchy)
                    {
                        // An open settle-rake dialog is closed on its own, and the return leaves
                        // the manage screen and casino panel open.
                        if (casinoPanel.GetComponent<CasinoDialog>().manageHolder.GetComponent<ManageCasino>().settleRakeDialog.activeInHierarchy)
                        {
                            casinoPanel.GetComponent<CasinoDialog>().manageHolder.GetComponent<ManageCasino>().settleRakeDialog.SetActive(false);
                            return;
                        }
                        casinoPanel.GetComponent<CasinoDialog>().manageHolder.SetActive(false);
                        casinoPanel.SetActive(false);
                    }

                    else if (casinoPanel.GetComponent<CasinoDialog>().playHolder.activeInHierarchy)
                    {
                        casinoPanel.GetComponent<CasinoDialog>().playHolder.SetActive(false);
                        casinoPanel.GetComponent<CasinoDialog>().playHeader.SetActive(false);
                        casinoPanel.GetComponent<CasinoDialog>().playHead.SetActive(false);
                       
                        casinoPanel.SetActive(false);
                    }
                    else if (casinoPanel.GetComponent<CasinoDialog>().startCasinoHolder.activeInHierarchy)
                    {
                        casinoPanel.GetComponent<CasinoDialog>().startCasinoHolder.SetActive(false);
                        casinoPanel.GetComponent<CasinoDialog>().startTab.SetActive(false);
                        // Resets the bottom button label to its create text before the casino
                        // panel closes.
                        casinoPanel.GetComponent<CasinoDialog>().bottomPanel.transform.GetChild(0).transform.GetChild(0).GetComponent <UILabel>().text = "CREATE A NEW CASINO";
                        casinoPanel.SetActive(false);
                    }
                    else if (casinoPanel.GetComponent<CasinoDialog>().manageScreenHolder.activeInHierarchy)
                    {
                        // From the manage screen, back returns to the manage holder with its tabs
                        // and bottom panel, instead of closing the casino panel.
                        casinoPanel.GetComponent<CasinoDialog>().manageScreenHolder.SetActive(false);
                        casinoPanel.GetComponent<CasinoDialog>().manageTab2.SetActive(false);
                        casinoPanel.GetComponent<CasinoDialog>().manageHeader.SetActive(false);
                        casinoPanel.GetComponent<CasinoDialog>().manageFooter.SetActive(false);
                        casinoPanel.GetComponent<CasinoDialog>().bottomPanel.SetActive(true);
                        casinoPanel.GetComponent<CasinoDialog>().manageHolder.SetActive(true);
                        casinoPanel.GetComponent<CasinoDialog>().manageTab.SetActive(true);
                        casinoPanel.GetComponent<CasinoDialog>().playTab.SetActive(true);
                        casinoPanel.GetComponent<CasinoDialog>().casinoBalance.SetActive(false);
                    }
                }

				else if (dialogVipFeature != null && dialogVipFeature.activeInHierarchy) {
					hideVipFeatureDialog();
				}	
				else if(betting != null && betting.activeInHierarchy){
					betting.GetComponent<BettingController>().HandleBackButton();
				}
				else if (this.CrossPromoAndMoneyUpdate != null && this.CrossPromoAndMoneyUpdate.activeInHierarchy) {
					this.CrossPromoAndMoneyUpdate.GetComponent<CrossPromoAndMoneyUpdate>().OnCloseButtonClick();
				}
				else if(dailyBonusPanel != null && dailyBonusPanel.activeInHierarchy){
					hideDailyBonusPanel();
				}
				else if (storePanel != null && storePanel.activeSelf && storePanel.GetComponent<OpenIABTest>().storeHolder != null)
				{
					GameObject storeHolder = storePanel.GetComponent<OpenIABTest>().storeHolder;
					if (storeHolder != null && storeHolder.activeSelf)
					{
						if (storeHolder.GetComponent<StoreUI>().conversionTable.activeSelf){
							storeHolder.GetComponent<StoreUI>().conversionTable.GetComponent<ConversionTable>().onCloseButtonClick();
						}
						else{
							storeHolder.GetComponent<StoreUI>().onCloseButtonClicked();
						}
					}
				}
				else if (BlockTouchWP8 != null && BlockTouchWP8.activeInHierarchy){
					BlockTouchWP8.SetActive (false);
				}
				else if (goWebview != null && goWebview.activeSelf)
				{
					WebViewManager viewManager = goWebview.GetComponent<WebViewManager>();
					viewManager.closeView();
				}	
				else if (soundSettingsPanel != null && soundSettingsPanel.activeInHierarchy){
					// Back from sound settings returns to settings; showSettigsPanel hides the
					// sound panel after a short delay.
					showSettigsPanel();
				}
				else if (settingsPanel != null && settingsPanel.activeInHierarchy){
					hideSettingsPanel();
				}
				else if (dialogVariationTable != null && dialogVariationTable.activeInHierarchy){
					dialogVariationTable.SetActive (false);
				}
				else if(dialogJoinTournament != null && dialogJoinTournament.activeInHierarchy){
					dialogJoinTournament.SetActive (false);
				}
				else if(dialogJoin6PattiTournament != null && dialogJoin6PattiTournament.activeInHierarchy){
					dialogJoin6PattiTournament.SetActive (false);
				}				
				else if (createPrivateTablePanel != null && createPrivateTablePanel.activeInHierarchy){
					createPrivateTablePanel.SetActive (false);
				}
				else if (leaderboardPanel != null && leaderboardPanel.activeInHierarchy){
					closeLeaderboard();
				}
				else if ((loginPanel != null && loginPanel.activeInHierarchy)
				         || (mainPanel != null && mainPanel.activeInHierarchy)) {
					
					// The main panel's MainActivity is used even when only the login panel is
					// active. Its dialogs are closed one at a time, and the app quits only when
					// none of them is open.
					MainActivity mainScreen = mainPanel.GetComponent<MainActivity>();

					if (mainScreen.isUserProfileOpen) {
						mainScreen.closeUserProfile();
					}
					else if (alertDialogue != null && alertDialogue.activeSelf) {
						AlertDialog alert = alertDialogue.GetComponent<AlertDialog>();
						alert.closeDialogue();
					}
					else if (mainScreen.ratingDialogue.activeInHierarchy) {
						mainScreen.OnCloseRatingDialogue();
					} 
					else if (BlockTouchWP8 != null && BlockTouchWP8.activeInHierarchy){
						BlockTouchWP8.SetActive (false);
					}
					else if (mainScreen.CouponCodeDialog.activeSelf && mainScreen.CouponCodeDialog != null) {
						mainScreen.onCouponCodeDialogCloseClicked();
					}
					else if (mainScreen.RedeemDialog.activeSelf && mainScreen.RedeemDialog != null) {
						mainScreen.onRedeemDialogCloseClicked();
						// Closing the redeem dialog also reopens the invite screen through
						// invitePressed.
						mainScreen.invitePressed();
					}
					else if (mainScreen.CongratsDialog.activeSelf && mainScreen.CongratsDialog != null) {
						mainScreen.onCongratsCloseClicked();
					}
					else if (chatPanel != null && chatPanel.activeInHierarchy){
						// An open chat dialog is closed by back; if the chat panel is active but
						// not open, back quits the app.
						if (chatPanel.GetComponent<ChatDialog>().isOpen){
							chatPanel.GetComponent<ChatDialog>().onCloseButtonPressed();
						}
						else{
							Application.Quit();
						}
					}
					else {
						Application.Quit();
					}
				}
				else if (Application.loadedLevel == 2) {
					if (ScreenManager.Instance != null) {
						ScreenManager.Instance.backButtonPressed();
					}

				} else if (guestPanel != null && guestPanel.gameObject.activeInHierarchy) {
					// Back from the guest panel shows the login panel, and that call destroys the
					// guest panel through hideAllPanels.
					showLoginPanel();
				}
			}

		}
		catch (Exception ex)
		{
		}
	}
	/// <summary>
	/// After each scene load, releases assets that are no longer referenced and forces a garbage
	/// collection.
	/// </summary>
	void OnLevelWasLoaded() {
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
	}

    public void showPromos()
    {
		// The promo screen opens only when the app delegate returns at least one promotional game.
		List<PromotionalGame> games = MainApp.m_mainApp.getAppDelegate().getGames();
		if (games != null && games.Count > 0)
		{
			CrossPromoAndMoneyUpdateScreen("promos");
		}
    }    

	public void ShowDynamicAdOnBackToLobby()
	{
		// The dynamic ad is shown only when the ad key map and the tournament action key are both
		// non-null.
		if((null!= MainApp.m_mainApp.backToLobbyAdKeyMap) && (null!= MainApp.m_mainApp.TournamentInfoData.actionkey))
		{
			CrossPromoAndMoneyUpdateScreen("Dynamic_ad");
		}
	}

	public void CrossPromoAndMoneyUpdateScreen(string type)
	{
		// Activates the panel before ActivateObj runs; the type strings used here are "promos" and
		// "Dynamic_ad".
		this.CrossPromoAndMoneyUpdate.SetActive (true);
		this.CrossPromoAndMoneyUpdate.GetComponent<CrossPromoAndMoneyUpdate>().ActivateObj (type);
	}

	public void checkLogin()
	{
		// A saved Facebook token takes precedence over a guest id. With neither, any Facebook
		// session is cleared and the login panel is shown.
		String accessToken = AppSettings.Instance.FacebookAccessToken;
		String guestLoginId = AppSettings.Instance.GuestId;

		if(!String.IsNullOrEmpty(accessToken)) {
			showLoadingPanel();
			
			String loadingLabel = null;
			// With a network and a stored account id, Facebook is initialised (except on WP8) and
			// MainApp logs in directly. With a token but no account id, FacebookHelper checks the
			// token. Without a network, the loading panel waits and shows "Waiting for Network".
			bool networkConnected = Util.IsNetworkAvailable();
			if (networkConnected){
	            string fbAccountId = AppSettings.Instance.FacebookAccountId;
				if (!String.IsNullOrEmpty(fbAccountId)) {
	                loadingLabel = "Connecting";
					if (Application.platform != RuntimePlatform.WP8Player)
					{
						FB.Init();
					}

					MainApp.m_mainApp.DoLoginAsFacebook();

					showLoadingPanel();
	            }
				else {
					loadingLabel = "Checking with Facebook";
					FacebookHelper.Instance.checkForFacebookLogin(accessToken);
				}
			} else {
				loadingLabel = "Waiting for Network";
			}
			// The label set in whichever branch ran above appears on the loading panel.
			loadingPanel.GetComponent<LoadingPanel>().setInfo(loadingLabel);

	    } else if(!String.IsNullOrEmpty(guestLoginId)) {
			// A guest id on its own shows the login panel only when MainApp is neither logged in
			// nor logging in; otherwise the loading panel stays up.
			if(!MainApp.m_mainApp.IsLoggedIn() && !MainApp.m_mainApp.IsLoggingIn()){
				LogoutFromFB();
				showLoginPanel();
			}
			else{
				showLoadingPanel();
			}
	    } else{
			LogoutFromFB();
			showLoginPanel();
	    }
	}

	/// <summary>
	/// Ends the Facebook session, resets the invite flag and clears the saved Facebook credentials.
	/// </summary>
	private void LogoutFromFB()
	{
		FB.LogOut ();
		AppSettings.Instance.FacebookInviteStatus = false;
		AppSettings.Instance.clearFbLoginCredentials ();
	}

	void HandleOnAdminMsgReceived (object sender, GenericEventArgs1<AdminMessageStruct> e)
	{
		AdminMessageStruct msgStruct = e.data_;
		// An admin message with loyalty bonus entries opens the daily bonus panel; otherwise its
		// text is shown in the alert dialog.
		if(msgStruct.LoyaltyBonusList.Count>0)
		{
			showDailyBonusPanel(msgStruct);
		}
		else
		{
			alertDialogue.GetComponent<AlertDialog>().showDialogue(e.data_.Message);
		}
	}

	void HandleOnInviteCodeMsgReceived (object sender, GenericEventArgs1<RedeemCouponInfoStruct> e)
	{
		RedeemCouponInfoStruct redeemStruct = e.data_;
		// A redeemed invite code is shown as a congratulations panel on the main screen.
		mainPanel.GetComponent<MainActivity>().showCongratulationPanel(redeemStruct);
		
	}

	public void showMainPanel() {
		hideAllPanels();
		mainPanel.SetActive(true);
	}
    
	/// <summary>
	/// Loads the prefab again on each call and parents the instance under the scene object named
	/// "Anchor", at y = 95, scale 1 and panel depth 1. hideAllPanels runs first and destroys the
	/// previous instance, so the guestPanel field tracks one panel at a time.
	/// </summary>
	public void showGuestPanel() {

		hideAllPanels();
		GuestLoginPanel = Resources.Load("GuestLoginPanel");

        guestPanel = UnityEngine.Object.Instantiate(GuestLoginPanel) as GameObject;

		guestPanel.transform.parent = GameObject.Find("Anchor").transform;

		guestPanel.transform.localPosition = new Vector3(0,95,0);
		guestPanel.transform.localScale = new Vector3(1,1,1);
		guestPanel.GetComponent<UIPanel>().depth = 1;

		guestPanel.SetActive(true);
	}

	public void showLoginPanel() {

		hideAllPanels();
		loginPanel.SetActive(true);
	}

	public void hideSettingsPanel() {
		settingsPanel.GetComponent<SettingsScreen> ().onClosePressed ();
	}

	public void showCreatePvtTable() {
		createPrivateTablePanel.SetActive(true);
	}

	/// <summary>
	/// In learn mode, the join button and checkbox are hidden so the dialog only explains the
	/// variation; otherwise both are shown.
	/// </summary>
	public void showVariationDialog(bool isLearnVariationDialog) {
		if (isLearnVariationDialog) {
			dialogVariationTable.GetComponent<CreateVariationTableDialog>().joinButton.SetActive(false);
			dialogVariationTable.GetComponent<CreateVariationTableDialog>().goCheckBox.SetActive(false);
		} else {
			dialogVariationTable.GetComponent<CreateVariationTableDialog>().joinButton.SetActive(true);
			dialogVariationTable.GetComponent<CreateVariationTableDialog>().goCheckBox.SetActive(true);
		}
		dialogVariationTable.SetActive(true);

	}

	public void showLeaderboard() {
		// Guest users get an alert instead. The leaderboard reuses InviteFriendDialog, switched to
		// leaderboard mode, with the leaderboard list populator enabled in place of the invite
		// populator.
		if (MainApp.m_mainApp.isGuestLoggedIn()) {
			alertDialogue.GetComponent<AlertDialog>().showDialogue("Login with Facebook to see leaderboard");
			return;
		}

		InviteFriendDialog invite = leaderboardPanel.GetComponent<InviteFriendDialog> ();
		invite.isLeaderboard = true;
		invite.transparentBG = transparentBG;

		invite.scrollHolder.GetComponent<InfiniteListPopulator> ().enabled = false;
		invite.scrollHolder.GetComponent<InfiniteListPopulatorLeaderBoard> ().enabled = true;

		leaderboardPanel.SetActive (true);
	}
	public void closeLeaderboard() {
		leaderboardPanel.GetComponent<InviteFriendDialog> ().closeDialog ();
	}

	public void showSettigsPanel() {
		showPanel(settingsPanel);

		// Started by name, so the coroutine can also be stopped by name; the sound panel is hidden
		// 0.25 s after settings open.
		StartCoroutine ("hideSoundSettingDelay");
	}

    public void showCasinoPanel()
    {
        showPanel(casinoPanel);
    }
		



	IEnumerator hideSoundSettingDelay() {
		yield return new WaitForSeconds (0.25f);
		if (soundSettingsPanel.activeInHierarchy) {
			soundSettingsPanel.SetActive (false);
		}
	}

	public void showStore(string deeplink, bool isPublic = true) {
		if(MainApp.m_mainApp.InAppInventory==null)
		{
			GameObject dialogPanel = GameObject.Find("Dialogs");
			if(dialogPanel != null)
			{
			}
		}
		// isPublic true opens the chips store and false opens the diamond store; the deeplink is
		// passed to createStore unchanged.
		STORE_TYPE storeType;
		if (isPublic) {
			storeType = STORE_TYPE.CHIPS;
		} else {		
			storeType = STORE_TYPE.DIAMOND;
		} 
		storePanel.GetComponent<OpenIABTest> ().createStore (deeplink, storeType);
	}

	public void showSoundSettigsPanel() {
		showPanel(soundSettingsPanel);
	}

	/// <summary>
	/// Resets the UI before any panel switch. Apart from loginPanel and goWebview, the fields are
	/// deactivated without a null check, so each of them must be assigned.
	/// </summary>
	public void hideAllPanels() {

		try {
			// Errors from ScreenManager are caught here so that the panels below are still hidden.
			if (Application.loadedLevel == 2 && ScreenManager.Instance != null) {
				ScreenManager.Instance.hideNetworkConnection();
			}
		} catch (Exception ex) {}

		if (loginPanel != null) {
			loginPanel.SetActive(false);
		}
		mainPanel.SetActive(false);
		settingsPanel.SetActive(false);
		soundSettingsPanel.SetActive(false);
		createPrivateTablePanel.SetActive(false);
		loadingPanel.SetActive(false);
		dialogJoinTournament.SetActive (false);
		dialogJoin6PattiTournament.SetActive (false);

		betting.SetActive (false);


		//Necessary since the transparentBG is a shared object for all the panel's
		if(leaderboardPanel.GetComponent<InviteFriendDialog> ().transparentBG != null) {
			leaderboardPanel.GetComponent<InviteFriendDialog> ().transparentBG.SetActive(false);
		}

		leaderboardPanel.SetActive (false);
		this.CrossPromoAndMoneyUpdate.SetActive (false);
		alertDialogue.SetActive (false);
		dialogVariationTable.SetActive (false);

		if (goWebview != null && goWebview.activeSelf)
		{
			WebViewManager viewManager = goWebview.GetComponent<WebViewManager>();
			viewManager.closeView();
		}
		// Destroys the guest panel instance, drops the prefab reference and unloads unused assets
		// so the prefab's memory can be freed.
		Destroy (guestPanel);
		GC.Collect ();
		GuestLoginPanel = null;
		Resources.UnloadUnusedAssets ();

		//if the back button is pressed to close the hide all panels manually close the 
		//rate dialog.
		if (mainPanel != null && mainPanel.activeInHierarchy) {
			MainActivity mainScreen = mainPanel.GetComponent<MainActivity>();
			if (mainScreen.ratingDialogue.activeInHierarchy) {
				mainScreen.OnCloseRatingDialogue();
			}
		}
		if (this.CrossPromoAndMoneyUpdate != null && this.CrossPromoAndMoneyUpdate.activeInHierarchy) {
			this.CrossPromoAndMoneyUpdate.SetActive(false);
		}
	}

	public void showLoadingPanel() {
		// Hides every other panel first, so the loading panel is the only one left visible.
		hideAllPanels();
		showPanel(loadingPanel);
	}

	public void hideLoadingPanel() {
		loadingPanel.SetActive(false);
	}

	void showPanel(GameObject panel) {
		panel.SetActive(true);
	}

	public void showMsgDialog(String msg) {
		dialogMsg.SetActive (true);
		// Depends on MsgDialogScript, which onStart sets.
		MsgDialogScript.setText (msg);
	}

	public void hideMsgDialog() {
		dialogMsg.SetActive (false);
		MsgDialogScript.setText (string.Empty);
	}

	public void showRejoinTableDialog() {
		dialogRejoin.SetActive (true);
	}

	public void hideRejoinTableDialog() {
		dialogRejoin.SetActive (false);
	}

	public void showJoinTournamentDialog() {
		dialogJoinTournament.SetActive (true);
	}

	public void showJoin6PattiTournamentDialog()
	{
		dialogJoin6PattiTournament.SetActive(true);
		// The PlayerPrefs key records a first play on this device. Only the first open shows the
		// info view, and it then stores "played" so later opens skip it.
		string tourneyFirstPlay = PlayerPrefs.GetString("6PattiTourney", "notPlayed");
		if(tourneyFirstPlay.Equals("notPlayed"))
		{
			dialogJoin6PattiTournament.GetComponent<Join6PattiTournamentDialog>().OnInfoBtnClick();
			PlayerPrefs.SetString("6PattiTourney", "played");
		}
	}

	public void hideJoinTournamentDialog() {
		dialogJoinTournament.SetActive (false);
	}

	public void hideJoin6PattiTournamentDialog() {
		dialogJoin6PattiTournament.SetActive (false);
	}

	public void showDailyBonusPanel(AdminMessageStruct msgStruct) {
		if (dailyBonusPanel != null) {
			dailyBonusPanel.SetActive(true);
			dailyBonusPanel.GetComponent<DailyBonusDialog>().ShowPanel(msgStruct);
		}
	}

	public void hideDailyBonusPanel() {
		dailyBonusPanel.GetComponent<DailyBonusDialog>().Close();
	}

	public void showVipFeatureDialog() {
		dialogVipFeature.SetActive (true);
	}

	public void processDeepLink() {
		// MainApp is asked for the deep link first, and then AppSettings.Instance.DeepLink is
		// read. A non-empty link shows the main panel before MainApp.DeepLinkAction handles it.
		MainApp.m_mainApp.getDeepLinkURL();
		Debug.LogError("processDeepLink::DeepAction is being Called for" + AppSettings.Instance.DeepLink);

		if(!String.IsNullOrEmpty(AppSettings.Instance.DeepLink)) {
			
			bool deeplinkProccessed = false;
			showMainPanel();
			deeplinkProccessed = MainApp.m_mainApp.DeepLinkAction(AppSettings.Instance.DeepLink);
		}
	}

	public void hideVipFeatureDialog() {
		dialogVipFeature.GetComponent<VipFeatureDialog>().Close();
	}
}
