/*
 * A scene singleton that switches the cricket game's screens and keeps the cricket info that other
 * scripts read. SetGameScreen records the current screen and shows only the overlay that matches
 * it. It pauses the game for overlays and swaps between the game and menu objects for resume, win
 * and menu. backButtonPressed routes the back key by that recorded screen, so it relies on
 * SetGameScreen and showStoreScreen keeping currentCricketScreen current. Update counts in
 * retryTime how long the network panel has been visible, until hideNetworkConnection zeroes it.
 */
using UnityEngine;
using TeenPatti.Structs;

/// <summary>
/// Shows the screens of the cricket poker scene (level 2) and keeps the cricket info they read
/// </summary>
public class ScreenManager : MonoBehaviour
{
	public static ScreenManager Instance { get; private set; }

	public MenuScreen menuScreen;
	public GameObject gameScreen;
	public GameObject instructionScreen;
	public GameObject payTableScreen;
	public GameObject quitScreen;
	public GameObject networkConnectionPanel;

	public CricketInfoStruct cricketInfo;
	public ScreenModeEnum currentCricketScreen { get; private set; }
	public bool isWinPacketRequiredToSend;
	public float retryTime;		// milliseconds the network connection panel is shown

	void Awake ()
	{
		// Each Awake overwrites Instance, so the last ScreenManager to wake is the one other
		// scripts reach.
		Instance = this;
	}

	void Update ()
	{
		// Time.deltaTime is in seconds, so multiplying by 1000 keeps retryTime in milliseconds; a
		// 0.02 s frame adds 20. deltaTime is scaled by Time.timeScale, so a timeScale of 0 stops
		// the count.
		if (networkConnectionPanel.activeSelf)
			retryTime += Time.deltaTime * 1000;
	}

	public void SetGameScreen (ScreenModeEnum screen)
	{
		currentCricketScreen = screen;
		// Each overlay is shown only when it is the requested screen, so any other screen hides
		// all three.
		instructionScreen.SetActive (screen == ScreenModeEnum.INSTRUCTIONSCREEN);
		payTableScreen.SetActive (screen == ScreenModeEnum.PAYTABLE);
		quitScreen.SetActive (screen == ScreenModeEnum.QUITSCREEN);
		switch (screen) {
		case ScreenModeEnum.INSTRUCTIONSCREEN:
		case ScreenModeEnum.PAYTABLE:
		case ScreenModeEnum.QUITSCREEN:
			// Overlays pause the game and stop the crowd loop; enableBGSound plays the crowd
			// ambience again.
			GameManager.Instance.changeGameStatus (GameStatusEnum.GAME_PAUSE);
			CricketAudioManager.INSTANCE.CrowdAmbience.Stop ();
			break;
		// Resume only swaps the menu for the game screen; it leaves the game status that an
		// overlay set unchanged.
		case ScreenModeEnum.RESUMESCREEN:
			menuScreen.gameObject.SetActive (false);
			gameScreen.SetActive (true);
			break;
		case ScreenModeEnum.WINNINGSCREEN:
		case ScreenModeEnum.MENUSCREEN:
			// Restores normal time speed for the menu, whatever timeScale the game left.
			Time.timeScale = 1f;
			gameScreen.SetActive (false);
			menuScreen.gameObject.SetActive (true);
			if (screen == ScreenModeEnum.WINNINGSCREEN)
				menuScreen.setWinPopup ();
			else
				menuScreen.setQuitGame ();
			break;
		}
	}

	public void enableBGSound ()
	{
		CricketAudioManager.INSTANCE.playCrowdAmbienceAudio (0.65f);
	}

	public void showNetworkConnection ()
	{
		networkConnectionPanel.SetActive (true);
	}

	public void hideNetworkConnection ()
	{
		// Zeroing before hiding restarts the count for the next time the panel appears.
		retryTime = 0;
		networkConnectionPanel.SetActive (false);
	}

	public void showStoreScreen (string deeplink)
	{
		// Recording STORESCREEN lets backButtonPressed close the store panel.
		currentCricketScreen = ScreenModeEnum.STORESCREEN;
		MainApplication.mApp.showStore (deeplink, false);
	}

	public void backButtonPressed ()
	{
		// Instruction, pay table, quit and any other unlisted screen fall to the default and call
		// GameManager.OnPressNo.
		switch (currentCricketScreen) {
		case ScreenModeEnum.MENUCRICKET:
		case ScreenModeEnum.MENUSCREEN:
		case ScreenModeEnum.WINNINGSCREEN:
			menuScreen.onCancleClick ();
			break;
		case ScreenModeEnum.STORESCREEN:
			// The store panel is hidden directly and the screen is set to MENUCRICKET, so a second
			// back press goes to the menu's cancel handler.
			MainApplication.mApp.storePanel.SetActive (false);
			currentCricketScreen = ScreenModeEnum.MENUCRICKET;
			break;
		case ScreenModeEnum.RESUMESCREEN:
			GameManager.Instance.pokerPanelScript.onBackButtonPress ();
			break;
		default:
			GameManager.Instance.OnPressNo ();
			break;
		}
	}
}
