/*
 * Drives a player profile popup that works in two modes. At a table it asks the server for the
 * player's stats and listens for the reply; outside a table it shows the current user with
 * placeholder stats. OnEnable subscribes to the player-info and avatar-change events, and
 * OnDisable removes those handlers and resets the stat labels. Opening is a chain of animations:
 * Start slides the two background panels in, then tween-finished callbacks reveal the picture,
 * stats, name, chips and level in turn. Buttons close the popup through its owner, open gifts or
 * private chat, or toggle a chat block.
 */
using UnityEngine;
using System;
using TeenPatti.UiScripts;
using TeenPatti.Game;
using TeenPatti.UiScripts.GameScreens;
using System.Collections;
using TeenPatti.NetworkInterface;
using TeenPatti.Helpers;
using TeenPatti.Data;
using System.ComponentModel;
using TeenPatti.Utils;
using System.Collections.Generic;
using TeenPatti.Structs;

public class UserProfile : MonoBehaviour{

	public GameObject LeftBG;
	
	public GameObject RightBG;
	
	public GameObject ProfilePic;
	
	public GameObject UserProfilePic;
	
	public GameObject GlobalStatsStatic;
	
	public GameObject TableStats;
	
	public GameObject CloseButton;
	
	public GameObject GiftsButtons;
	
	public GameObject LevelIcon;
	
	public GameObject achievementIcon;
	
	public GameObject HandsWon;
	
	public GameObject ChipsWon;
	
	public GameObject MaxChips;
	
	public GameObject TotalHandsWons;
	
	public GameObject UserName;
	
	public GameObject UserChipsLeft;
	
	public GameObject UserDiamondLeft;
	
	public GameObject UserChips;
	
	public GameObject UserDiamond;
	
	public GameObject ChatButton;
	
	public GameObject BlockButton;

	public GameObject transparentOverLay;
	
	public GameObject profilePicEnlarged;

	public GameObject goAchievement;

	public GameObject scrollView;

	public UILabel tableStatsText;

	public UILabel gloabalStatsText;

	
	/// <summary>
	/// When true, hides chat and block, lets the diamond labels update, and shows the chips-left
	/// label even at VIP tables.
	/// </summary>
	public bool isMe = false;

	/// <summary>
	/// At a table this must be set before the object is enabled, because OnEnable reads its contact
	/// and block flag.
	/// </summary>
	public TeenPattiPlayer player;
	
	void OnEnable(){
		if(isMe == true){
			ChatButton.SetActive(false);
			BlockButton.SetActive(false);
		}
		
		// A live table controller selects table mode, in which the table id and the player's jid
		// are used below.
		if(TeenPattiViewController.getInstance() != null){

			// The request goes out before the handlers are attached. OnPlayerInfoSuccess ignores
			// replies whose player differs from this jid.
			MainApp.m_mainApp.getAppDelegate().signalGetPlayerInfo(TeenPattiViewController.getInstance().m_tableId, player.contact.FriendJid.Str());
			
			MainApp.m_mainApp.getAppDelegate().OnPlayerInfoSuccess += new EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<GetPlayerInfoTaskData>> (OnPlayerInfoSuccess);
			MainApp.m_mainApp.getAppDelegate().OnPlayerInfoError += new EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> (OnPlayerInfoError);
			
			// Avatar changes on the contact reload the picture through updateProfilePic.
			player.contact.PropertyChanged += new PropertyChangedEventHandler (updateProfilePic);
			
			// The button shows the stored block state: red with its first child shown when
			// blocked, the theme colour with that child hidden otherwise.
			if(player.isBlocked == true){
				ColorUtils.resetDefaultButtonColor(BlockButton, Color.red);
				BlockButton.transform.GetChild(0).gameObject.SetActive(true);
			}else{
				ColorUtils.resetDefaultButtonColor(BlockButton, ColorData.CIRCULAR_BUTTON);
				BlockButton.transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		else{
			// Outside a table only the current user's avatar is watched, and no stats request is
			// made, so the stats read "NA".
			MainApp.m_mainApp.CurrentUser.PropertyChanged += new PropertyChangedEventHandler (updateProfilePic);
			ChipsWon.GetComponent<UILabel>().text = "NA";
			UpdateHandsWon("NA");
		}
	}

	/// <summary>
	/// Applies theme colours to the panels, buttons and captions. AnimateLeftBg calls it after the
	/// anchors have settled.
	/// </summary>
	private void setColorProfile(){

		ColorUtils.resetDefaultSpriteColor(LeftBG, ColorData.USER_PROFILE_LEFT_BG);
		ColorUtils.resetDefaultSpriteColor(RightBG, ColorData.USER_PROFILE_RIGHT_BG);

		ColorUtils.resetDefaultSpriteColor(GlobalStatsStatic, ColorData.CIRCULAR_BUTTON);
		ColorUtils.resetDefaultSpriteColor(TableStats, ColorData.CIRCULAR_BUTTON);

		ColorUtils.resetDefaultButtonColor(CloseButton, ColorData.CIRCULAR_BUTTON);
		ColorUtils.resetDefaultButtonColor(GiftsButtons, ColorData.CIRCULAR_BUTTON);
		ColorUtils.resetDefaultButtonColor(ChatButton, ColorData.CIRCULAR_BUTTON);

		ColorUtils.resetTextColor(tableStatsText, ColorData.USER_PROFILE_TEXT_COLOR1);
		ColorUtils.resetTextColor(gloabalStatsText, ColorData.USER_PROFILE_TEXT_COLOR1);

	}
	
	/// <summary>
	/// Takes the same branch as OnEnable to unsubscribe. It then resets the stats to "0" chips and
	/// "0/1" hands so a reopened popup doesn't show the last player's figures.
	/// </summary>
	void OnDisable(){
		if(TeenPattiViewController.getInstance() != null){
			MainApp.m_mainApp.getAppDelegate().OnPlayerInfoSuccess -= new EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<GetPlayerInfoTaskData>> (OnPlayerInfoSuccess);
			MainApp.m_mainApp.getAppDelegate().OnPlayerInfoError -= new EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> (OnPlayerInfoError);
			player.contact.PropertyChanged -= new PropertyChangedEventHandler (updateProfilePic);
		}else{
			MainApp.m_mainApp.CurrentUser.PropertyChanged -= new PropertyChangedEventHandler (updateProfilePic);
		}

		UpdateChipsWon("0");
		UpdateHandsWon("0/1");
	}
	
	/// <summary>
	/// Both background slides start in the same frame.
	/// </summary>
	void Start(){
		StartCoroutine (AnimateLeftBg());
		StartCoroutine (AnimateRightBg());
	}
	
	/// <summary>
	/// The tween is disabled first so it can't run before the final layout is known. The two
	/// end-of-frame waits let the NGUI anchors settle. The settled position becomes "to" and a
	/// point one sprite width to the left becomes "from": at x=100 with width 300, the panel slides
	/// from -200 to 100.
	/// </summary>
	IEnumerator AnimateLeftBg(){
		LeftBG.GetComponent<TweenPosition>().enabled = false;
		LeftBG.SetActive (true);
		yield return new WaitForEndOfFrame();
		LeftBG.GetComponent<UISprite>().UpdateAnchors();
		yield return new WaitForEndOfFrame();
		setColorProfile ();
		// Alpha is taken from the theme colour after setColorProfile has recoloured the sprite.
		LeftBG.GetComponent<UISprite>().alpha = ColorData.USER_PROFILE_LEFT_BG.a;
		LeftBG.GetComponent<TweenPosition>().to = LeftBG.transform.localPosition;
		LeftBG.GetComponent<TweenPosition>().from = new Vector3(LeftBG.transform.localPosition.x - LeftBG.GetComponent<UISprite>().localSize.x, LeftBG.transform.localPosition.y, LeftBG.transform.localPosition.z);
		LeftBG.GetComponent<TweenPosition>().enabled = true;
	}
	
	/// <summary>
	/// Mirror of AnimateLeftBg, except the panel starts one sprite width to the right and no theme
	/// colours are applied here.
	/// </summary>
	IEnumerator AnimateRightBg(){
		RightBG.GetComponent<TweenPosition>().enabled = false;
		RightBG.SetActive (true);
		yield return new WaitForEndOfFrame();
		RightBG.GetComponent<UISprite>().UpdateAnchors();
		yield return new WaitForEndOfFrame();
		RightBG.GetComponent<UISprite>().alpha = ColorData.USER_PROFILE_RIGHT_BG.a;
		RightBG.GetComponent<TweenPosition>().to = RightBG.transform.localPosition;
		RightBG.GetComponent<TweenPosition>().from = new Vector3(RightBG.transform.localPosition.x + RightBG.GetComponent<UISprite>().localSize.x, RightBG.transform.localPosition.y, RightBG.transform.localPosition.z);
		RightBG.GetComponent<TweenPosition>().enabled = true;
	}
	
	/// <summary>
	/// Reveals the picture. The two stat panels are skipped for 6-card tournaments, while the level
	/// and gift sequence always runs.
	/// </summary>
	public void OnLeftBGTweenFinished(){
		ProfilePic.SetActive (true);
		if (!Util.Is6PattiTournament ()) {
			StartCoroutine (AnimateTableStatsStaticBG ());
			StartCoroutine (AnimateGlobalStatsStaticBg ());
		}
		StartCoroutine (startRestAnim());
	}
	
	/// <summary>
	/// Each stat label starts 800 units right of its anchored spot and slides back. TableStats'
	/// tween is re-enabled with whatever from and to it already has.
	/// </summary>
	IEnumerator AnimateTableStatsStaticBG(){
		TableStats.GetComponent<TweenPosition>().enabled = false;
		TableStats.SetActive (true);
		TableStats.GetComponent<UISprite>().UpdateAnchors();
		ChipsWon.GetComponent<TweenPosition>().enabled = false;
		ChipsWon.SetActive (true);
		ChipsWon.GetComponent<UILabel>().UpdateAnchors();
		HandsWon.GetComponent<TweenPosition>().enabled = false;
		HandsWon.SetActive (true);
		HandsWon.GetComponent<UILabel>().UpdateAnchors();
		yield return new WaitForEndOfFrame();
		HandsWon.GetComponent<TweenPosition>().to = HandsWon.transform.localPosition;
		HandsWon.GetComponent<TweenPosition>().from = new Vector3(HandsWon.transform.localPosition.x + 800, HandsWon.transform.localPosition.y, HandsWon.transform.localPosition.z);
		HandsWon.GetComponent<TweenPosition>().enabled = true;
		ChipsWon.GetComponent<TweenPosition>().to = ChipsWon.transform.localPosition;
		ChipsWon.GetComponent<TweenPosition>().from = new Vector3(ChipsWon.transform.localPosition.x + 800, ChipsWon.transform.localPosition.y, ChipsWon.transform.localPosition.z);
		ChipsWon.GetComponent<TweenPosition>().enabled = true;
		TableStats.GetComponent<TweenPosition>().enabled = true;
	}
	
	/// <summary>
	/// Unlike the table stats, these tweens get no new from or to values; they are only re-enabled
	/// after anchoring.
	/// </summary>
	IEnumerator AnimateGlobalStatsStaticBg(){
		GlobalStatsStatic.GetComponent<TweenPosition>().enabled = false;
		GlobalStatsStatic.SetActive (true);
		GlobalStatsStatic.GetComponent<UISprite>().UpdateAnchors();
		TotalHandsWons.GetComponent<TweenPosition>().enabled = false;
		TotalHandsWons.SetActive (true);
		TotalHandsWons.GetComponent<UILabel>().UpdateAnchors();
		MaxChips.GetComponent<TweenPosition >().enabled = false;
		MaxChips.SetActive (true);
		MaxChips.GetComponent<UILabel>().UpdateAnchors();
		yield return new WaitForEndOfFrame();
		TotalHandsWons.GetComponent<TweenPosition>().enabled = true;
		MaxChips.GetComponent<TweenPosition>().enabled = true;
		GlobalStatsStatic.GetComponent<TweenPosition>().enabled = true;
	}
	
	/// <summary>
	/// Staggered reveal: the level icon appears after 0.4 s, the achievement icon only for a
	/// leader, and after another 0.3 s the gifts button, only at a table.
	/// </summary>
	IEnumerator startRestAnim(){
		yield return new WaitForSeconds(0.4f);
		LevelIcon.SetActive (true);
		if (player != null && player.IsLeader){
			achievementIcon.SetActive(true);
		}
		yield return new WaitForSeconds (0.3f);
		if (TeenPattiViewController.getInstance () != null) {
			GiftsButtons.SetActive (true);
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	/// <summary>
	/// This only starts the popup's own tween; the actual close happens in OnCloseCompleted.
	/// </summary>
	public void OnCloseButtonPressed(){
		AudioManager.INSTANCE.playBtnTapAudio();
		GetComponent<TweenPosition>().enabled = true;
	}
	
	/// <summary>
	/// At a table the dialog manager's profile player is cleared before closing. Otherwise the
	/// close goes through the main activity found under "ScreenManager".
	/// </summary>
	public void OnCloseCompleted(){
		if (TeenPattiViewController.getInstance () !=  null) {
			DialogManager dialog = GameObject.Find (Const.GO_DIALOGS).GetComponent<DialogManager> ();
			dialog.SetUserProfilePlayer(null);
			dialog.closeUserProfile();
		} else {
			GameObject.Find("ScreenManager").GetComponent<GameInitializer>().mainPanel.GetComponent<MainActivity>().closeUserProfile();
		}
	}

	
	public void OnBGTweenFinished(){
		StartCoroutine (animateUserName());
	}
	
	/// <summary>
	/// The name slides 225 units left from where it sits. At a table the chips-left label follows
	/// unless this is a VIP table and not the user's own profile. In the lobby the chips label is
	/// simply shown.
	/// </summary>
	IEnumerator animateUserName(){
		UserName.SetActive(true);
		if(TeenPattiViewController.getInstance() != null){
			if(!Util.IsVipTable() || isMe){
				UserChipsLeft.SetActive(true);
			}
		}
		yield return new WaitForEndOfFrame();
		UserName.GetComponent<TweenPosition>().from = UserName.transform.localPosition;
		UserName.GetComponent<TweenPosition>().to = new Vector3(UserName.transform.localPosition.x - 225, UserName.transform.localPosition.y,  UserName.transform.localPosition.z);
		UserName.GetComponent<TweenPosition>().PlayForward();
		if(TeenPattiViewController.getInstance() !=null){
			if(!Util.IsVipTable() || isMe){
				UserChipsLeft.GetComponent<TweenPosition>().from = UserChipsLeft.transform.localPosition;
				UserChipsLeft.GetComponent<TweenPosition>().to = new Vector3(UserChipsLeft.transform.localPosition.x - 225, UserChipsLeft.transform.localPosition.y, UserChipsLeft.transform.localPosition.z);
				UserChipsLeft.GetComponent<TweenPosition>().PlayForward();
			}

		}else{
			UserChips.SetActive (true);
		}
	}

	/// <summary>
	/// The profile is closed first, then the seated 3D player is looked up by bare jid to open its
	/// gift view. This needs table mode.
	/// </summary>
	public void OnGiftPressed(){
		
		AudioManager.INSTANCE.playBtnTapAudio();
		
	  OnCloseCompleted();
		TeenPatti3DPlayer tp3p = TeenPattiViewController.getInstance ().gameUi.getTeenPattiTable ().getTeenPatti3DPlayer (player.contact.FriendJid.BareJid.Str());
		tp3p.OnGiftClick ();
	}
	
	/// <summary>
	/// Closes the profile, then opens private chat with the game's player object for this jid.
	/// </summary>
	public void OnChatPressed(){
		AudioManager.INSTANCE.playBtnTapAudio();
		OnCloseCompleted();
		GameObject.Find("Dialogs").GetComponent<DialogManager>().onChatPrivateClicked(TeenPattiGame.getInstance().getPlayerForJabberIdFromAll(player.contact.FriendJid));
	}
	
	/// <summary>
	/// Sends "block" or "unblock" and flips the local flag and button look right away, without
	/// waiting for any reply.
	/// </summary>
	public void OnBlockPressed(){
		AudioManager.INSTANCE.playBtnTapAudio();
		if(player.isBlocked == false){
			MainApp.m_mainApp.setGameChatAction(TeenPattiViewController.getInstance().m_tableId, player.contact.FriendJid.Str(), "block");
			player.isBlocked = true;
			ColorUtils.resetDefaultButtonColor(BlockButton, Color.red);
			BlockButton.transform.GetChild(0).gameObject.SetActive(true);
		}else{
			MainApp.m_mainApp.setGameChatAction(TeenPattiViewController.getInstance().m_tableId, player.contact.FriendJid.Str(), "unblock");
			player.isBlocked = false;
			ColorUtils.resetDefaultButtonColor(BlockButton, ColorData.CIRCULAR_BUTTON);
			BlockButton.transform.GetChild(0).gameObject.SetActive(false);
		}
	}
	
	public void ChangeUserName(string name){
		UserName.GetComponent<UILabel> ().text = name;
	}
	
	/// <summary>
	/// In six-card mode the table label reads "Rounds Won : n". The lobby label always shows the
	/// value formatted as a number.
	/// </summary>
	public void ChangeUserChips(string chipsValue, bool isSixCard){
		if (isSixCard) {
			UserChipsLeft.GetComponent<UILabel>().text = "Rounds Won : " + chipsValue;
		}else {
			UserChipsLeft.GetComponent<UILabel> ().text = String.Format("{0}", NumberFormatter.FormatNumber(chipsValue));
		}
		UserChips.transform.FindChild ("UserChipsValue").GetComponent<UILabel> ().text = String.Format("{0}", NumberFormatter.FormatNumber(chipsValue));
	}
	
	/// <summary>
	/// Only the user's own profile updates diamonds: both labels get the value, isActive picks
	/// which one is shown, and in 6-card tournaments the left label's visibility is left alone.
	/// </summary>
	public void ChangeUserDiamond(string DiamondValue, bool isActive){
		if(isMe) {
			UserDiamond.transform.FindChild ("UserDiamondsValue").GetComponent<UILabel> ().text = String.Format("{0}", NumberFormatter.FormatNumberWithoutCurrency(DiamondValue));
			UserDiamondLeft.transform.FindChild ("UserDiamondsValue").GetComponent<UILabel> ().text = String.Format("{0}", NumberFormatter.FormatNumberWithoutCurrency(DiamondValue));
			UserDiamond.SetActive (isActive);
			if(!Util.Is6PattiTournament()) {
				UserDiamondLeft.SetActive (!isActive);
			}
		}
	}
	
	public void ChangeUserLevel(string level){
		LevelIcon.transform.FindChild ("Label").GetComponent<UILabel> ().text = level;
	}
	
	/// <summary>
	/// Any status other than exactly "blocked", including an empty string, counts as unblocked.
	/// </summary>
	private void UpdateBlockStatus(string isBlocked){
		if(isBlocked.Equals("blocked")){
			player.isBlocked = true;
			ColorUtils.resetDefaultButtonColor(BlockButton, Color.red);
			BlockButton.transform.GetChild(0).gameObject.SetActive(true);
		}else{
			player.isBlocked = false;
			ColorUtils.resetDefaultButtonColor(BlockButton, ColorData.CIRCULAR_BUTTON);
			BlockButton.transform.GetChild(0).gameObject.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Chips money is skipped in 6-card tournaments, because the chips-left label there holds
	/// rounds won. Achievements are added by a coroutine.
	/// </summary>
	void OnPlayerInfoSuccess (object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<GetPlayerInfoTaskData> e){
		if (e.data_.player == player.contact.FriendJid.Str()) {
			UpdateHandsWon (e.data_.wins + "/" + e.data_.totalGames);
			UpdateChipsWon (e.data_.moneydiff);
			UpdateBlockStatus(e.data_.chatBlockStatus);
			if (!TeenPattiViewController.getInstance().is6PattiTournament()) {
				ChangeUserChips (e.data_.money.ToString (), false);
			}
			StartCoroutine(updateAchivement(e.data_.achievements));
			
		}
	}
	
	/// <summary>
	/// An error resets the stats whichever player it was for.
	/// </summary>
	void OnPlayerInfoError (object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string> e){
		UpdateHandsWon ("0/1");
		UpdateChipsWon ("0");
		
	}
	
	public void UpdateHandsWon(string value){
		HandsWon.GetComponent<UILabel> ().text = value;
	}
	
	/// <summary>
	/// Text that doesn't parse as a long, such as "NA", is shown as it is and the caption keeps its
	/// old text. A negative value is shown as its size under "Chips Lost", so "-1500" shows
	/// formatted 1500 with "Chips Lost".
	/// </summary>
	public void UpdateChipsWon(string value){
		long chipswon = 0;
		try 
		{
			chipswon = long.Parse(value);
		}			
		catch 
		{
			ChipsWon.GetComponent<UILabel> ().text = value;
			return;
		}
		
		if (chipswon >= 0) {
			ChipsWon.GetComponent<UILabel> ().text = NumberFormatter.FormatNumber (chipswon);
			ChipsWon.transform.FindChild ("Label").GetComponent<UILabel> ().text = "Chips Won";
		} else {
			ChipsWon.GetComponent<UILabel> ().text = NumberFormatter.FormatNumber (-1 * chipswon);
			ChipsWon.transform.FindChild ("Label").GetComponent<UILabel> ().text = "Chips Lost";
		}
	}
	
	public void UpdateTotalHandsWon(string value){
		TotalHandsWons.transform.FindChild ("Label").GetComponent<UILabel> ().text = value;
	}
	
	public void UpdateMaxChips(string value){
		MaxChips.transform.FindChild ("Label").GetComponent<UILabel> ().text = value;
	}

	/// <summary>
	/// The enlarged view shares the small picture's material, and its scale tween restarts from the
	/// beginning each time.
	/// </summary>
	public void onProfilePictureClicked(){
		transparentOverLay.SetActive (true);
		profilePicEnlarged.GetComponent<UITexture> ().material = UserProfilePic.GetComponent<UITexture>().material;
		profilePicEnlarged.SetActive (true);
		profilePicEnlarged.GetComponent<TweenScale> ().ResetToBeginning ();
		profilePicEnlarged.GetComponent<TweenScale> ().PlayForward ();
	}

	/// <summary>
	/// Scale is reset to zero so the next enlarge starts from nothing.
	/// </summary>
	public void onTransparentOverlayClicked(){
		profilePicEnlarged.SetActive (false);
		profilePicEnlarged.transform.localScale = Vector3.zero;
		transparentOverLay.SetActive (false);
	}

	/// <summary>
	/// Reacts only to "AvatarImage" changes. The sender is cast to Friend, so this handler only
	/// suits senders of that type.
	/// </summary>
	private void updateProfilePic(object sender , PropertyChangedEventArgs e){
		if(e.PropertyName.Equals("AvatarImage")){
			Friend _friend = (Friend)sender;
			LoadUserProfilePic(_friend.AvatarImage);
		}
	}
	
	/// <summary>
	/// Waits 0.05 s and then until the right panel's tween is disabled. It then adds one item per
	/// achievement under "Table" and repositions the table once, after all are added.
	/// </summary>
	IEnumerator updateAchivement (List<Achievement> achiList)
	{
		if (achiList == null || achiList.Count == 0) {
			yield break;
		}
		yield return new WaitForSeconds (0.05f);
		while(RightBG.GetComponent<TweenPosition>().enabled){
			yield return new WaitForEndOfFrame();
		}
		UITable uiTable  = scrollView.transform.Find ("Table").GetComponent<UITable> ();
		foreach (Achievement aChevement in achiList) {
			GameObject goAchieveItem = NGUITools.AddChild (uiTable.gameObject, goAchievement);
			AchieventItem item = goAchieveItem.GetComponent<AchieventItem> ();
			item.setName(aChevement.aName);
			goAchieveItem.SetActive (true);
			item.setImage(aChevement.aUrl);
		}
		uiTable.Reposition ();
	}
	
	/// <summary>
	/// The texture is decoded before the destroyed check. Each call builds a new material with the
	/// circular shader, and an open enlarged view is switched to it too.
	/// </summary>
	public void LoadUserProfilePic(byte[] data){
		
		Texture2D t = new Texture2D (4, 4, TextureFormat.ARGB32, false); ;
		t.LoadImage (data);

		//do nothing of object has been destroyed in between 
		if (UserProfilePic == null) {
			return;
		}

		UserProfilePic.GetComponent<UITexture> ().material = new Material (Shader.Find ("UserProfile/Circular"));
		UserProfilePic.GetComponent<UITexture> ().material.mainTexture = t;

		if(profilePicEnlarged.activeInHierarchy){
			profilePicEnlarged.GetComponent<UITexture> ().material = UserProfilePic.GetComponent<UITexture>().material;
		}
	}

}
