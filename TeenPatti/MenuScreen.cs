/*
 * Runs the cricket poker menu and result popup. Every frame it copies the shared cricket info and
 * the player's gem count into texts. It starts a game either at once when it is free or after a
 * gem-spending animation, and it plays the win sequence. MainApp events are attached on enable or
 * login and removed on disable or logout, with isSubscribed keeping them from being attached
 * twice. Initialize runs lazily from Update once ScreenManager exists. The win sequence goes from
 * setWinPopup and setWinningScreenTexts through the tween handlers to
 * onChipsIncrementTweenFinished, which clears the flags that hold back the Play button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using TeenPatti.NetworkInterface;
using TeenPatti.Data;
using TeenPatti.Structs;
using TeenPatti.Utils;
using Analytics;

public class MenuScreen : MonoBehaviour
{
	public SetPayTableValues payTableScript;
	public GameObject winPopup;
	public GameObject menuPopup;
	public GameObject buttonPanel;
	public GameObject buyNowBtn;
	public GameObject gemsImg;
	public GameObject Instruction;

	public GameObject freeGame;
	public GameObject winTitle;

	public GameObject gemsPrefab;
	public Text gemsRequired;
	public Text gemsTotal;
	public Text playAgain;
	public Text wonPayTableFactorAnimateText;
	public Text wonChips;
	public Text WonPokerHand;

	public List<GameObject> hands;
	public List<GameObject> card;

	/// <summary>
	/// Rest positions captured in Start. setButtonPos offsets from them and resetButtonPos restores
	/// them, so Start must run before either.
	/// </summary>
	private Vector3 pos_buttonPanel;
	private Vector3 btnPos;
	private Vector3 scale;

	private long requiredGems;
	/// <summary>
	/// Displayed gem balance. updateGems clamps negative values to 0, and GemsSetValue counts it
	/// down locally, one gem at a time, during the spend animation.
	/// </summary>
	private long totalGems;

	private bool IsInitialize;

	private List<Hand> payTableList;
	private bool isStartIncrementCount;
	/// <summary>
	/// True while payTableAnimation runs, so winPopUpTweenFinished cannot start a second copy.
	/// </summary>
	private bool isAnimationInProgress;
	/// <summary>
	/// False from setWinPopup (or OnEnable on the winning screen) until the final chip tween ends.
	/// OnPlayButtonClick ignores clicks while it is false.
	/// </summary>
	private bool isWinAnimationFinish;
	/// <summary>
	/// Base amount won. The chip counter tweens 0 to this value, then from this value to
	/// finalIncrementValue (the total won).
	/// </summary>
	private double initialIncrementValue;
	private double finalIncrementValue;
	public GameObject cricketLoadingPanel;
	public Image WonOutlineImage;
	public EllipsoidParticleEmitter particleBalst;
	private double incrementSpeed = 0.2f;
	private bool isSubscribed;
	private bool isSwitchingScreen;
	/// <summary>
	/// Cleared for one second by enablePlayBtn after each enable, so a tap that lands as the screen
	/// appears does not start a game.
	/// </summary>
	private bool isEnablePlayBtn;
	/// <summary>
	/// Counts gems that have finished animating. gemsForNextGame is the cost captured when Play was
	/// pressed.
	/// </summary>
	private long gemsIndex;
	private long gemsForNextGame;

	// Use this for initialization
	void Start()
	{
		isStartIncrementCount = false;
		isEnablePlayBtn = true;
		isAnimationInProgress = false;
		isWinAnimationFinish = true;
		pos_buttonPanel = buttonPanel.transform.localPosition;
		btnPos = buyNowBtn.transform.localPosition;
		isSubscribed = false;
		isSwitchingScreen = false;
	}

	void Update ()
	{
		// Runs every frame, so the free/cost texts and the gem total follow the shared cricket
		// info without explicit refresh calls.
		setQuitScreenTexts ();
		if (ScreenManager.Instance != null)
		{
			if (!IsInitialize) 
			{		
				Initialize();	
			}
			// A retry time above 60000 sends the player back through onCancleClick. The counter is
			// reset first so this does not fire again on the next frame.
			if (ScreenManager.Instance.retryTime > 60000) {
				ScreenManager.Instance.retryTime = 0;
				onCancleClick();
			}
		}
	}
	
	public void HandleOnCrickInfoReceived(System.Object sender, EventArgs e) {
		if (ScreenManager.Instance != null)
			ScreenManager.Instance.cricketInfo = MainApp.m_mainApp.cricketInfo;
		// Before the first Initialize, Update will do it anyway. Afterwards it is re-run so the
		// pay table and gems reflect the new info.
		if(IsInitialize)
			Initialize();
	}

	void setSpeedToFinishInTime (float time)
	{
		if (initialIncrementValue < finalIncrementValue) {
			// Example: from 100 to 400 over 3 seconds gives (400 - 100) / (3 * 50) = 2 per step.
			// When the values are equal or falling, the step is 1.
			incrementSpeed = (finalIncrementValue - initialIncrementValue) / (time * 50);
		} else {
			incrementSpeed = 1;
		}
	}

	/* Start -------- Functions for event subscribing and unSubscribing ------- Start */

	public void subscriveEvents() {
		// Subscribes only once and only after a user exists, because the handlers read
		// CurrentUser.
		if (!isSubscribed && MainApp.m_mainApp != null && MainApp.m_mainApp.CurrentUser != null) {
			MainApp.m_mainApp.OnCrickInfoReceived += HandleOnCrickInfoReceived;
			MainApp.m_mainApp.CurrentUser.PropertyChanged += updateCurrentUser;
			// Sets loadedLevelCrick alongside the first subscription.
			MainApp.m_mainApp.loadedLevelCrick = true;
			isSubscribed = true;
		}
	}

	public void unSubscriveEvents() {
		if (MainApp.m_mainApp != null && isSubscribed) {
			isSubscribed = false;
			MainApp.m_mainApp.OnCrickInfoReceived -= HandleOnCrickInfoReceived;
			MainApp.m_mainApp.CurrentUser.PropertyChanged -= updateCurrentUser;
		}
	}

	/* End -------- Functions for event subscribing and unSubscribing ------- End */


	void OnEnable ()
	{
		Resources.UnloadUnusedAssets ();
		subscriveEvents ();

		if (IsInitialize) {
			isAnimationInProgress = false;
			// Returning to the winning screen keeps Play blocked until the win animation finishes
			// again.
			if (ScreenManager.Instance != null && ScreenManager.Instance.currentCricketScreen == ScreenModeEnum.WINNINGSCREEN)
				isWinAnimationFinish = false;
			else
				isWinAnimationFinish = true;
			ScreenManager.Instance.cricketInfo = MainApp.m_mainApp.cricketInfo;
			updateGems ();
			WonOutlineImage.gameObject.SetActive (false);
			CricketAudioManager.INSTANCE.playCrowdAmbienceAudio (0.25f);
			StopCoroutine (enablePlayBtn ());
			StartCoroutine (enablePlayBtn ());
		}

	}

	void OnDisable()
	{
		unSubscriveEvents ();
	}

	/// <summary>
	/// Spawns one gem per diamondForNextGame under the button panel, each delayed 0.15 s more than
	/// the last. For 3 gems, their tweens start at 0, 0.15 and 0.3 s.
	/// </summary>
	void animateGems()
	{
		for (long i = 0; i < (MainApp.m_mainApp.cricketInfo.diamondForNextGame); i++) 
		{
			GameObject gems = (GameObject) Instantiate (gemsPrefab);
			gems.transform.parent = buttonPanel.transform;
			gems.SetActive (true);
			gems.transform.GetComponent<TweenPosition>().delay = i * 0.15f;
			gems.transform.GetComponent<TweenScale>().delay = i * 0.15f;
		}
	}

	public void GemsSetValue()
	{
		// Example: with gemsForNextGame 3, each call takes one off the shown total. The third call
		// starts the game and sets the count back to 0 for the next round.
		gemsIndex ++;
		totalGems --;
		gemsTotal.text = totalGems+"";
		if(gemsIndex>=gemsForNextGame)
		{
			setToPlayCricket();

			gemsIndex = 0;
		}
	}

	public void setToPlayCricket ()
	{
		MainApp.m_mainApp.playCrickPoker ();
	}

	public void updateCurrentUser(System.Object sender, EventArgs e)
	{
		updateGems ();
	}

	private void updateGems()
	{
		if (MainApp.m_mainApp.CurrentUser.Gems > 0) {
			totalGems = MainApp.m_mainApp.CurrentUser.Gems;
		} else {
			totalGems = 0;
		}
	}

	private void Initialize()
	{
		// The flag is set before the try, so a failure here is not retried every frame by Update.
		IsInitialize = true;
		try 
		{
			if (MainApp.m_mainApp != null && MainApp.m_mainApp.cricketInfo != null) {
				ScreenManager.Instance.cricketInfo = MainApp.m_mainApp.cricketInfo;
				updateGems ();
				payTableScript.setTableData ();
			}else{
				// Without cricket info, the network panel is shown, and only if it is not already
				// visible.
				if (!ScreenManager.Instance.networkConnectionPanel.activeSelf)
					ScreenManager.Instance.showNetworkConnection();
			}
		}
		catch (System.Exception ex) {
		}
	}
	
	void gemsAnimation()
	{
		GameObject gems = (GameObject) Instantiate (gemsPrefab);
	}

	public void OnLoggedIn() {
		subscriveEvents ();
	}

	public void OnActiveTableRetrieved() {
		// The loading panel stays up while the winning screen is current.
		if (cricketLoadingPanel.activeSelf && ScreenManager.Instance.currentCricketScreen != ScreenModeEnum.WINNINGSCREEN)
			cricketLoadingPanel.SetActive (false);
		// A pending result packet re-opens the win popup, which sends the packet again.
		if (ScreenManager.Instance.isWinPacketRequiredToSend) {
			setWinPopup ();
		}
	}

	public void OnLoggedOut() {
		unSubscriveEvents ();
	}

	private void setCrickResultFlurryEvents (string handWon, string chipsWon, string ballsBowled, string wicktDown, string cardsOpen, string userLevel)
	{
		Dictionary<string, string> cricketEventPara = new  Dictionary<string, string>();
		cricketEventPara.Add("HandWon", handWon);
		cricketEventPara.Add("Chips Won", chipsWon);
		cricketEventPara.Add("Balls Bowled", ballsBowled);
		cricketEventPara.Add("Wicket Down", wicktDown);
		cricketEventPara.Add("CardsOpen", cardsOpen);
		cricketEventPara.Add("User Level", userLevel);
		FlurryHelper.LogEvent("CricPoker_ResultOpen", cricketEventPara);
	}

	private void setCrickQuitFlurryEvents (string ballsBowled, string wicktDown, string cardsOpen, string userLevel)
	{
		Dictionary<string, string> cricketEventPara = new  Dictionary<string, string>();
		cricketEventPara.Add("Balls Bowled", ballsBowled);
		cricketEventPara.Add("Wicket Down", wicktDown);
		cricketEventPara.Add("CardsOpen", cardsOpen);
		cricketEventPara.Add("User Level", userLevel);
		FlurryHelper.LogEvent("CricPoker_OnExitGame", cricketEventPara);
	}

	private void setMenuScreenFlurryEvents(string key, string value)
	{
		Dictionary<string, string> cricketEventPara = new  Dictionary<string, string>();
		cricketEventPara.Add(key, value);
		// The event name depends on the current screen; on any other screen the click is not
		// logged.
		if (ScreenManager.Instance.currentCricketScreen == ScreenModeEnum.WINNINGSCREEN)
			FlurryHelper.LogEvent("HUD_Click_CricPoker_Result", cricketEventPara);
		else if (ScreenManager.Instance.currentCricketScreen == ScreenModeEnum.MENUCRICKET)
			FlurryHelper.LogEvent("HUD_Click_CricPoker_Menu", cricketEventPara);
	}

	public void setWinPopup ()
	{
		playAgain.text = "PLAY AGAIN";
		// Blocks Play and marks the result as still to be sent until the flow completes.
		isWinAnimationFinish = false;
		ScreenManager.Instance.isWinPacketRequiredToSend = true;
		resetWinPopUp ();
		// When logged out, no popup or packet is sent; the network panel appears instead.
		if (MainApp.m_mainApp != null && MainApp.m_mainApp.IsLoggedIn()) {
			PokerPanel pokerPnlScript = GameManager.Instance.pokerPanelScript;
			setCards(pokerPnlScript);
			winPopup.SetActive (true);
			menuPopup.SetActive (false);
			setButtonPos ();

			// false marks a normal result, whereas setQuitGame passes true.
			GameManager.Instance.sendResultPacketToServer (false);
		} else {
			ScreenManager.Instance.showNetworkConnection();
		}
	}
	private void setButtonPos ()
	{
		// Moves the button panel 115 units down and the buy button 15 up from their rest positions
		// while the win popup shows.
		buttonPanel.transform.localPosition = new Vector3(pos_buttonPanel.x, pos_buttonPanel.y - 115, pos_buttonPanel.z);
		buyNowBtn.transform.localPosition = new Vector3(btnPos.x, btnPos.y + 15, btnPos.z);
	}

	public void setCards(PokerPanel pkrPnl)
	{
		// Copies card faces by index from the poker panel, so that panel needs at least as many
		// cards as this list.
		for (int i = 0; i < card.Count; i++) 
		{
			card [i].GetComponent<Image> ().material = pkrPnl.card [i].GetComponent<Image>().material;
		}
	}

	public void setQuitGame ()
	{
		//For Flurry
		if (MainApp.m_mainApp != null)
			setCrickQuitFlurryEvents (GameManager.Instance.scoreInfo.balls.ToString (), GameManager.Instance.scoreInfo.wickets.ToString (), GameManager.Instance.noOfHits.ToString (), MainApp.m_mainApp.CurrentUser.CurrentLevel.ToString ());

		winPopup.SetActive (false);
		menuPopup.SetActive (true);
		resetButtonPos ();
		GameManager.Instance.sendResultPacketToServer (true);
	}

	private void resetButtonPos ()
	{
		buttonPanel.transform.localPosition = new Vector3(pos_buttonPanel.x, pos_buttonPanel.y, pos_buttonPanel.z);
		buyNowBtn.transform.localPosition = new Vector3(btnPos.x, btnPos.y, btnPos.z);
	}

	private IEnumerator enablePlayBtn()
	{
		isEnablePlayBtn = false;
		yield return new WaitForSeconds(1f);
		isEnablePlayBtn = true;
	}

	public void OnPlayButtonClick()
	{
		setMenuScreenFlurryEvents ("Button Click", "Play");
		// Play needs the win animation finished, the one-second lock released and cricket info
		// present.
		if (isWinAnimationFinish && isEnablePlayBtn && MainApp.m_mainApp != null && MainApp.m_mainApp.cricketInfo != null) {
			// Paid games spend gems through animateGems and start from GemsSetValue. Free games
			// start at once.
			if (!MainApp.m_mainApp.cricketInfo.isCurrentlyFree) {
				gemsForNextGame = MainApp.m_mainApp.cricketInfo.diamondForNextGame;
				animateGems ();
			} else
				setToPlayCricket ();
			AudioManager.INSTANCE.playMainMenuBtnTapAudio ();
		}
	}

	void ResetValues()
	{
		gemsRequired.text = 0.ToString();			
	}

	public void onBuyMoreClick()
	{
		setMenuScreenFlurryEvents ("Button Click", "BuyMore");
		ScreenManager.Instance.showStoreScreen("STORE");
		AudioManager.INSTANCE.playMainMenuBtnTapAudio ();
	}

	public void onCancleClick()
	{
		setMenuScreenFlurryEvents ("Button Click", "Close");
		AudioManager.INSTANCE.playBtnTapAudio ();
		// Nothing happens while the network panel is showing. isSwitchingScreen keeps a second tap
		// from starting another scene load.
		if (MainApp.m_mainApp != null && !ScreenManager.Instance.networkConnectionPanel.activeInHierarchy) {
			cricketLoadingPanel.SetActive(true);
			CricketAudioManager.INSTANCE.CrowdAmbience.Stop();
			if (!isSwitchingScreen) {
				StartCoroutine( switchToCricketScene() );
			}
		}
	}
	
	private IEnumerator switchToCricketScene()
	{
		isSwitchingScreen = true;
		// Stores which panel to open, raises quality and flags the cricket level before loading
		// the login scene.
		PlayerPrefs.SetInt (Const.LOAD_PANEL, Const.PANEL_MAIN);
		QualitySettings.SetQualityLevel (5);
		MainApp.m_mainApp.loadedLevelCrick = true;

		AsyncOperation async = Application.LoadLevelAsync ("LoginScreen");
		// isSwitchingScreen stays true until the load completes.
		yield return async;
		isSwitchingScreen = false;
	}

	public void setWinningScreenTexts()
	{
		if(winPopup != null)
		{
			// A normalized position of 1 is the top of the scroll view, so the highlight walk
			// starts from the first row.
			payTableScript.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
			PayTableStruct wonPayTable = null;
			// The loop does not stop early, so if several tables share the winning index, the last
			// one is used.
			foreach (PayTableStruct table in MainApp.m_mainApp.cricketInfo.payTableStruct) 
			{
				if(MainApp.m_mainApp.cricketWinStruct_.payTableIndexWon == table.payTableIndex)
				{
					wonPayTable = table;
				}
			}
			if (wonPayTable != null) {
				payTableScript.setWonPayTable (wonPayTable.payTableIndex);
				WonPokerHand.text = "PokerHand : " + wonPayTable.name;
			}
			
			initialIncrementValue = MainApp.m_mainApp.cricketWinStruct_.baseAmountWon;
			finalIncrementValue = MainApp.m_mainApp.cricketWinStruct_.amountWon;
			// Three seconds: e.g. base 50 and won 200 gives a step of 150 / 150 = 1.
			setSpeedToFinishInTime (3f);

			startWonAnimation ();

			string handWon = string.Empty;
			if (wonPayTable != null)
				handWon = wonPayTable.name.ToString ();
			// Quits are not logged as results.
			if (MainApp.m_mainApp != null && MainApp.m_mainApp.cricketWinStruct_ != null && !MainApp.m_mainApp.cricketWinStruct_.isQuit)
				setCrickResultFlurryEvents (handWon, MainApp.m_mainApp.cricketWinStruct_.amountWon.ToString (), GameManager.Instance.scoreInfo.balls.ToString (), GameManager.Instance.scoreInfo.wickets.ToString (), GameManager.Instance.noOfHits.ToString (), MainApp.m_mainApp.CurrentUser.CurrentLevel.ToString ());
		}
	}

	private void resetWinPopUp ()
	{
		// The popup is shrunk to zero with its tween stopped, so startWonAnimation can grow it
		// from nothing.
		winPopup.GetComponent<TweenScale> ().enabled = false;
		winPopup.transform.localScale = Vector3.zero;
		wonChips.text = "0";
	}

	private void startWonAnimation ()
	{
		TweenScale tweenScale = winPopup.GetComponent<TweenScale> ();
		if (tweenScale != null) {
			tweenScale.tweenFactor = 0;
			tweenScale.PlayForward ();
		}
	}

	public void winPopUpTweenScaleFinished ()
	{
		TweenCanavasAlpha tweenCanvasAlpha2 = winTitle.GetComponent<TweenCanavasAlpha> ();
		tweenCanvasAlpha2.tweenFactor = 0;
		tweenCanvasAlpha2.PlayForward ();
		TweenScale tweenScale = winTitle.GetComponent<TweenScale>();
		tweenScale.tweenFactor = 0;
		tweenScale.PlayForward ();

		TweenValue tweenValue = wonChips.GetComponent<TweenValue> ();
		tweenValue.tweenFactor = 0;
		tweenValue.from = 0;
		// The first count only reaches the base amount; the total is added after the pay factor
		// flies in.
		tweenValue.to = initialIncrementValue;
		tweenValue.PlayForward ();
		CricketAudioManager.INSTANCE.playChipsAdditionAudio ();
	}

	public void winPopUpTweenFinished ()
	{
		if (payTableList == null)
			payTableList = new List<Hand> ();
		payTableList.Clear ();
		// Rebuilds the row list from the pay table's current children every time, so rows added by
		// setTableData are included.
		foreach (Transform child in payTableScript.transform) 
		{
			payTableList.Add(child.GetComponent<Hand> ());
		}

		if (!isAnimationInProgress) {
			StartCoroutine (payTableAnimation ());
		}
	}

	IEnumerator payTableAnimation ()
	{	
		isAnimationInProgress = true;
		ScrollRect scrollRect = payTableScript.transform.parent.GetComponent<ScrollRect> ();
		if ( payTableList != null && payTableList.Count > 0 )
		{
			Hand payTableColorHand = payTableList [0];
			Color previousColor = payTableColorHand.colorImage.color;
			int index = 0;
			// Moves the highlight one row every 0.15 s, restoring each row's colour, until it
			// reaches the winning id or runs out of rows.
			while (payTableColorHand.id != MainApp.m_mainApp.cricketWinStruct_.payTableIndexWon) 
			{
				yield return new WaitForSeconds(0.15f);
				CricketAudioManager.INSTANCE.playFactorChangeInTableAudio();
				if(index >= 0)
					payTableColorHand.colorImage.color = previousColor;
				if (index < payTableList.Count) {
					payTableColorHand = payTableList [index];
					previousColor = payTableColorHand.colorImage.color;
					payTableColorHand.colorImage.color = payTableScript.wonColor;
					// After the seventh row, the view jumps to the bottom so lower rows stay
					// visible.
					if (index > 6) {
						scrollRect.verticalNormalizedPosition = 0;
					}
				} else {
					break;
				}
				index ++;
			}
			particleBalst.emit = true;
			yield return new WaitForSeconds(0.5f);
			// Parents the outline to the final row, matches its size and centres it there.
			WonOutlineImage.transform.SetParent(payTableColorHand.transform);
			WonOutlineImage.GetComponent<RectTransform>().sizeDelta = payTableColorHand.transform.GetComponent<RectTransform>().sizeDelta;
			WonOutlineImage.transform.localPosition = Vector3.zero;
			WonOutlineImage.gameObject.SetActive(true);

			wonPayTableFactorAnimateText.text = payTableColorHand.factor.text;
			TweenCanavasAlpha tweenCanvasAlpha = wonPayTableFactorAnimateText.transform.parent.gameObject.GetComponent<TweenCanavasAlpha> ();
			tweenCanvasAlpha.tweenFactor = 0;
			TweenPosition payTableFactorTween = wonPayTableFactorAnimateText.transform.parent.GetComponent<TweenPosition> ();
			payTableFactorTween.worldSpace = true;
			payTableFactorTween.tweenFactor = 0;
			// The factor text flies in world space from the row's factor to the chip counter.
			payTableFactorTween.from = payTableColorHand.factor.transform.position;
			payTableFactorTween.to = wonChips.transform.parent.position;
			CricketAudioManager.INSTANCE.playFactorFinishBlastAudio ();
			wonPayTableFactorAnimateText.transform.parent.gameObject.SetActive (true);
			payTableFactorTween.PlayForward ();
		}
	}

	public void OnPayFactorTweenFinished ()
	{
		wonPayTableFactorAnimateText.transform.parent.gameObject.SetActive (false);
		// Second count: from the base amount to the total won.
		isStartIncrementCount = true;
		TweenValue tweenValue = wonChips.gameObject.GetComponent<TweenValue> ();
		tweenValue.from = initialIncrementValue;
		tweenValue.to = finalIncrementValue;
		tweenValue.tweenFactor = 0;
		tweenValue.PlayForward ();
		TweenScale tweenScale = wonChips.transform.parent.gameObject.GetComponent<TweenScale> ();
		tweenScale.tweenFactor = 0;
		// Ping-pong keeps the counter pulsing until onChipsIncrementTweenFinished switches it back
		// to Once.
		tweenScale.style = TweenScale.Style.PingPong;
		tweenScale.PlayForward ();
		CricketAudioManager.INSTANCE.playChipsAdditionAudio ();
		particleBalst.emit = false;
	}

	public void setQuitScreenTexts ()
	{
		// Free games hide the gem cost; paid games show diamondForNextGame as the required gems.
		if (MainApp.m_mainApp != null && MainApp.m_mainApp.cricketInfo != null) {
			if (MainApp.m_mainApp.cricketInfo.isCurrentlyFree) {
				gemsImg.SetActive (false);
				freeGame.SetActive (true);
			}else{
				freeGame.SetActive (false);
				requiredGems = MainApp.m_mainApp.cricketInfo.diamondForNextGame;
				gemsRequired.text = requiredGems+"";
				gemsImg.SetActive (true);
			}
			if (ScreenManager.Instance.currentCricketScreen == ScreenModeEnum.WINNINGSCREEN) {
				playAgain.text = "PLAY AGAIN";
			} else {
				playAgain.text = "PLAY NOW";
			}
			gemsTotal.text = totalGems + "";
		}
	}

	public void onChipsIncrementTweenFinished ()
	{
		CricketAudioManager.INSTANCE.stopChipsAdditionAudio ();
		TweenScale tweenScale = wonChips.transform.parent.gameObject.GetComponent<TweenScale> ();
		tweenScale.style = TweenScale.Style.Once;
		tweenScale.PlayForward ();
		// Only the second count ends at finalIncrementValue. Example: base 100, total 400 — the
		// first tween ends at 100 and changes nothing, the second ends at 400 and unblocks Play.
		// If base equals total, the first tween's end already passes this check.
		if (wonChips.gameObject.GetComponent<TweenValue> ().to == finalIncrementValue) {
			isAnimationInProgress = false;
			isWinAnimationFinish = true;
			// A session that dropped during the animation is logged out once the animation ends.
			if (MainApp.m_mainApp != null && !MainApp.m_mainApp.IsLoggedIn ())
				MainApp.m_mainApp.DoLogout (true);
		}
	}
}
