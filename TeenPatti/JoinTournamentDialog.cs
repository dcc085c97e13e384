/*
 * Lets the user pick a tournament buy-in level with a stepped slider and join a table at that
 * level. OnEnable subscribes to the app's join success and error events and calls SetUpView.
 * SetUpView picks a starting level, fills the labels and places the slider. Moving the slider
 * calls OnSeekBarChange, which maps the slider value back to a level index and refreshes the
 * labels. ChangeColorOnSeekBarChange fades the labels and turns off the join button when that
 * level's buy-in is more than the user's money. OnJoinBtnClick reads the same slider index,
 * records the money left after the buy-in and asks the app to join that level's table behind a
 * loading dialog.
 */
using System;
using System.Collections.Generic;
using Analytics;
using TeenPatti.Game;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.UiScripts;
using TeenPatti.Utils;
using UnityEngine;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

public class JoinTournamentDialog : MonoBehaviour {
	public GameObject myChips;
	
	public GameObject lblBuyIn;
	public GameObject lblEntryFee;
	public GameObject lblWinningAmount;
	public GameObject slider;
	public GameObject lblMinAmt;
	public GameObject lblMaxAmt;
	/// <summary>
	/// Filled from TournamentInfoData in SetUpView; the buy-in lookup, the slider handler and the
	/// join handler all read it, so SetUpView has to have run first, which OnEnable ensures.
	/// </summary>
	private List<TournamentLevel> levels;
	public GameObject infoDialog;
	public GameObject lblInfo;
	
	public GameObject getChipsBtn;
	public GameObject infoBtn;
	public GameObject joinBtn;
    private readonly Color textColor=ColorData.CIRCULAR_BUTTON;
    /// <summary>
    /// Faded colours for the labels and the join button text, used while the selected level's
    /// buy-in is more than the user's money.
    /// </summary>
    private readonly Color textColorFaded = new Color(161f/255,227f/255,95f/255,1f);
    private readonly Color textColorBtnFaded = new Color(104f/255, 104f/255, 104f/255, 1f);
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Returns the last level whose mBuyIn is at most money. If even the first level costs more
	/// than money, it returns the first level instead, so null only comes back for an empty list.
	/// Example: buy-ins 100, 500, 2000 with money 700 give the 500 level, and money 50 gives the
	/// 100 level.
	/// </summary>
	private TournamentLevel GetSuitableTournamentBuyInLevel(long money){
		if(levels.Count>0 && levels[0].mBuyIn>money){
			return levels[0];
		}
		TournamentLevel returnLevel=null;
		foreach(TournamentLevel level in levels){
			if(level.mBuyIn<=money) {
				returnLevel=level;
			}
		}
		return returnLevel;
	}
	
	public void OnEnable() {
		// Added on every enable and removed in OnDisable, so showing and hiding the dialog
		// repeatedly does not stack handlers.
		MainApp.m_mainApp.OnJoinTournamentTableSuccess += OnJoinTournamentTableSuccess;
		MainApp.m_mainApp.OnJoinTournamentTableError += OnJoinTournamentTableError;
		SetUpView();
	}
	
	void OnDisable () {
		MainApp.m_mainApp.OnJoinTournamentTableSuccess -= OnJoinTournamentTableSuccess;
		MainApp.m_mainApp.OnJoinTournamentTableError -= OnJoinTournamentTableError;
	}
	
	private void SetUpView () {
		long myMoney = MainApp.m_mainApp.CurrentUser.Money;
		levels=MainApp.m_mainApp.TournamentInfoData.tournamentLevels;
		TournamentLevel level=null;
		// A value_url of 0 means no level was preset and the affordable level is used. Otherwise
		// value_url is a 1-based level number, and numbers past the end select the last level.
		if(MainApp.m_mainApp.value_url==0) {
			level=GetSuitableTournamentBuyInLevel(myMoney);
		} else if(MainApp.m_mainApp.value_url<=levels.Count){
			level=levels[MainApp.m_mainApp.value_url-1];//-1 coz, indexing starts from 1
		} else {
			level=levels[levels.Count-1];
		}
		// A null level, from an empty list when value_url is 0, leaves the view as it was.
		if(level==null) return;
		myChips.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(myMoney);
		
		// The shown buy-in leaves out the rake, which appears separately as the entry fee; the
		// affordability check still uses the full mBuyIn.
		lblBuyIn.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(level.mBuyIn-level.mRake);
		lblEntryFee.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(level.mRake);
		lblWinningAmount.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(level.mWinAmt);
		
		//first set slider
		slider.GetComponent<UISlider>().numberOfSteps=levels.Count;
		// itr ends as the slider index of the chosen level. It counts levels whose net buy-in is
		// not above the chosen one, and at the first larger level it steps back by one. Example:
		// net buy-ins 100, 400, 900 with 400 chosen reach 2 and step back to 1.
		int itr=0;//need to show one level higher for high round level
		foreach(TournamentLevel each in levels){
			if(each.mBuyIn-each.mRake>level.mBuyIn-level.mRake){
				if(itr!=0){
					itr--;
				}
				break;
			}
			itr++;
		}
		// Turns the index into 0..1 by dividing by Count-1, the inverse of the index formula in
		// OnSeekBarChange; with 3 levels, index 1 gives 0.5.
		slider.GetComponent<UISlider>().value=(float)itr/(levels.Count-1);
		// The end labels show the net buy-ins of the first and last levels.
		setTextOnLevel(lblMinAmt,NumberFormatter.FormatNumber(levels[0].mBuyIn-levels[0].mRake));
		long lastLevelBuyIn=levels[levels.Count-1].mBuyIn-levels[levels.Count-1].mRake;
		setTextOnLevel(lblMaxAmt,NumberFormatter.FormatNumber(lastLevelBuyIn));
		ChangeColorOnSeekBarChange(level);
	}
	private void setTextOnLevel(GameObject go, string txt) {
		go.GetComponent<UILabel>().text=txt;
	}
	public void OnSeekBarChange() {
		UISlider mySlider=slider.GetComponent<UISlider>();
		// Truncates value*(Count-1) to an index: with 3 levels, 0.5 gives 1 and 1.0 gives 2.
		// OnJoinBtnClick uses the same formula, so the level joined is the one shown.
		int levelNum=(int)(mySlider.value*(levels.Count-1));
		TournamentLevel level=levels[levelNum];
		
		setTextOnLevel(lblBuyIn,NumberFormatter.FormatNumber(level.mBuyIn-level.mRake));
		setTextOnLevel(lblEntryFee,NumberFormatter.FormatNumber((long)level.mRake));
		setTextOnLevel(lblWinningAmount,NumberFormatter.FormatNumber((long)level.mWinAmt));
		ChangeColorOnSeekBarChange(level) ;
	}
	public void ChangeColorOnSeekBarChange(TournamentLevel level) {
		long currentMoney=MainApp.m_mainApp.CurrentUser.Money;
		// Compares the full buy-in, rake included, with the user's money. When it is not
		// affordable the labels fade and the join button's collider is turned off, so taps no
		// longer reach OnJoinBtnClick.
		if(level.mBuyIn>currentMoney){
			lblBuyIn.GetComponent<UILabel>().color=textColorFaded;
			lblEntryFee.GetComponent<UILabel>().color=textColorFaded;
			lblWinningAmount.GetComponent<UILabel>().color=textColorFaded;
			joinBtn.GetComponent<UISprite>().spriteName="get-chips-inactive";
			joinBtn.transform.Find("Label").GetComponent<UILabel>().color=textColorBtnFaded;
			joinBtn.GetComponent<BoxCollider>().enabled=false;
		}
		else {
			lblBuyIn.GetComponent<UILabel>().color=textColor;
			lblEntryFee.GetComponent<UILabel>().color=textColor;
			lblWinningAmount.GetComponent<UILabel>().color=textColor;

			joinBtn.GetComponent<UISprite>().spriteName="CreateTableBtn";
			joinBtn.transform.Find("Label").GetComponent<UILabel>().color=Color.black;
            joinBtn.GetComponent<BoxCollider>().enabled = true;
		}
	}
	public void OnJoinBtnClick() {
		// Nothing happens when the user is not logged in.
		if(MainApp.m_mainApp.IsLoggedIn()){
			FlurryHelper.LogEvent("Join_Tournament_Clicked",FlurryParameters.getMainPanelParams());
			
			int levelNum=(int)(slider.GetComponent<UISlider>().value*(levels.Count-1));
			
			// Checks affordability again against current money rather than relying on the button
			// state set at the last slider change.
			if(levels[levelNum].mBuyIn<=MainApp.m_mainApp.CurrentUser.Money){
				AudioManager.INSTANCE.playBtnTapAudio();
				
				// grossChips gets the money left after paying the full buy-in, e.g. 1000 money and
				// a 300 buy-in leave 700.
				MainApp.m_mainApp.CurrentUser.grossChips=MainApp.m_mainApp.CurrentUser.Money-levels[levelNum].mBuyIn;
				// Joins by the level's mLevel value, not by its slider index.
				MainApp.m_mainApp.JoinTournamentTable(levels[levelNum].mLevel);
				AppsFlyerEventLogger.AddGameModeEvent(AppsFlyerEventLogger.TOURN_TABLE_PLAYED);
			
				// The loading dialog stays until something hides it; OnJoinTournamentTableError
				// does so on failure.
				Util.ShowSceneLoadingDialog("Joining Table..");
			}
			else {
			 	MainApplication.mApp.showJoinTournamentDialog();
			}
		}
	}
	public void OnGetChipsBtnClick() {
		
	}
	public void OnInfoBtnClick() {
		// The info text comes from the same TournamentInfoData as the levels. The info button is
		// hidden while the panel is open, and either close handler shows it again.
		setTextOnLevel(lblInfo,MainApp.m_mainApp.TournamentInfoData.tournamentInfo);
		infoBtn.SetActive(false);
		infoDialog.SetActive(true);
	}
	public void OnCloseBtnClick() {
		
		AudioManager.INSTANCE.playBtnTapAudio();
		// Closes the info panel first so the info button is visible again the next time the dialog
		// opens.
		if(infoDialog.activeSelf) {
			infoDialog.SetActive(false);
			infoBtn.SetActive(true);
		}
		MainApplication.mApp.hideJoinTournamentDialog();
	}
	public void OnInfoDialogCloseBtnClick() {
		if(infoDialog.activeSelf) {
			infoDialog.SetActive(false);
			infoBtn.SetActive(true);
		}
	}
	public void OnClickOtherOffers() {
	}
	public void OnClickBuyChips() {
		AudioManager.INSTANCE.playBtnTapAudio();
		MainApplication.mApp.hideJoinTournamentDialog();
		MainApplication.mApp.showStore(null, true);
		
	}

	public void OnJoinTournamentTableSuccess(object sender,GenericEventArgs2<string,string> e){
	}
	/// <summary>
	/// Logs an analytics error and hides the loading dialog that OnJoinBtnClick showed; the success
	/// handler does nothing.
	/// </summary>
	public void OnJoinTournamentTableError(object sender,GenericEventArgs1<string> e){
		FlurryHelper.LogError("Join_Tourney_Error","Error in joining tournament table");
		Util.HideSceneLoadingDialog();
	}
}
