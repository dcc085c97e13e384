/*
 * Shows the player panel during cricket play. It lists the player's name and avatar, turns up a
 * card face for each hit, records which cards were opened, and sends button taps to ScreenManager
 * as screen changes. MenuScreen copies the card materials from here when the result popup opens.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TeenPatti.NetworkInterface;
using TeenPatti.Data;
using Analytics;

public class PokerPanel : MonoBehaviour
{
	public GameObject resumeScreen;
	public GameObject powerMeter;
	public List<GameObject> card;
	public Text playerName;
	public Text playerOver;
	public Text winUpTo;
	public Material defaultMat;
	public GameObject UserProfilePic;
	private string cardOpenStr;

	// Use this for initialization
	void Start ()
	{
		cardOpenStr = string.Empty;
		if (MainApp.m_mainApp != null) {
			setPlayerInfo ();
		}
	}

	public void setCardOpenStr (int index)
	{
		// Stores indices shifted down by 12, comma-terminated: index 15 appends "3,".
		cardOpenStr += (index - 12) + ",";
	}

	public void resetCardOpenScript ()
	{
		if (cardOpenStr != null)
			cardOpenStr = string.Empty;
	}

	public string getCardOpenStr ()
	{
		return cardOpenStr;
	}

	public void LoadUserProfilePic(byte[] data)
	{
		// Create a texture. Texture size does not matter, since
		// LoadImage will replace with with incoming image size.
		Texture2D tex = new Texture2D (4, 4, TextureFormat.ARGB32, false);
		// The 4x4 size is replaced by the loaded image. The texture is built even when there is no
		// avatar object to receive it.
		tex.LoadImage (data);
		
		if (UserProfilePic == null) 
		{
			return;
		}
		UserProfilePic.GetComponent<Image>().material.mainTexture = tex;
		
	}

	public void setcardMat()
	{
		// noOfHits is 1-based: hit 1 fills card[0]. Hits beyond the card count change nothing.
		if (GameManager.Instance.noOfHits <= card.Count) {
			CricketAudioManager.INSTANCE.playCrowdCheerAudio();
			CricketAudioManager.INSTANCE.playShowCardAudio();
			// A new material is made per card, so defaultMat and the shader's other users stay
			// unchanged when the shown card's properties are copied in.
			Material mat = new Material(card[GameManager.Instance.noOfHits - 1].GetComponent<Image>().material.shader);
			mat.mainTexture = null;
			mat.CopyPropertiesFromMaterial (GameManager.Instance.cardTriggerScript.CardToShow.GetComponent<Renderer>().sharedMaterial);
			card [GameManager.Instance.noOfHits - 1].GetComponent<Image> ().material = mat;
		}
	}

	private void setFlurryEventsForGamePlay(string key, string value) 
	{
		Dictionary<string, string> cricketEventPara = new  Dictionary<string, string>();
		cricketEventPara.Add(key, value);
		FlurryHelper.LogEvent ("HUD_Click_CricPoker_Gameplay", cricketEventPara);
	}

	public void reset()
	{
		// Resets the hit count so setcardMat starts again from the first card, and restores every
		// card to defaultMat.
		GameManager.Instance.noOfHits = 0;
		changeAllToDefaultColor();
		powerMeter.GetComponent<PowerMeterBar>().reset();
		if (ScreenManager.Instance != null && ScreenManager.Instance.cricketInfo != null)
			playerOver.text = "Over : 0 / " + 0 + " (" + ScreenManager.Instance.cricketInfo.overs + ")";			
	}

	public void changeAllToDefaultColor()
	{
		for (int i = 0; i < card.Count; i++) 
		{
			card[i].GetComponent<Image>().material = defaultMat;
		}
	}



	public void onPlayTableClick()
	{
		setFlurryEventsForGamePlay ("Button Click", "PayTable");
		AudioManager.INSTANCE.playMainMenuBtnTapAudio();
		ScreenManager.Instance.SetGameScreen(ScreenModeEnum.PAYTABLE);
	}

	public void onInstructionClick()
	{
		setFlurryEventsForGamePlay ("Button Click", "Help");
		AudioManager.INSTANCE.playMainMenuBtnTapAudio();
		ScreenManager.Instance.SetGameScreen(ScreenModeEnum.INSTRUCTIONSCREEN);
	}

	public void closePayTable()
	{
		AudioManager.INSTANCE.playBtnTapAudio();
		ScreenManager.Instance.SetGameScreen(ScreenModeEnum.RESUMESCREEN);
		GameManager.Instance.changeGameStatus(GameStatusEnum.GAME_RESUME);
	}

	private void setPlayerInfo()
	{
		if (MainApp.m_mainApp != null && MainApp.m_mainApp.cricketInfo != null) {
			CurrentUser currentUser = MainApp.m_mainApp.CurrentUser;
			LoadUserProfilePic (currentUser.AvatarImage);
			playerName.text = currentUser.FriendName;
		}
	}

	public void onBackButtonPress ()
	{
		setFlurryEventsForGamePlay ("Button Click", "BackButton");
		AudioManager.INSTANCE.playMainMenuBtnTapAudio ();
		ScreenManager.Instance.SetGameScreen (ScreenModeEnum.QUITSCREEN);
	}
}
