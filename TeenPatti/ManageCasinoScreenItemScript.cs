/*
 * Drives one row of a mini-casino management list. setValues (or setValueInviteLeft for an empty
 * slot) fills the row. Its buttons open balance or credit slider panels whose handlers compute an
 * amount and send it through MainApp.m_mainApp. Slider handlers leave their result in
 * value/subAmount (balance) or value_/subAmount_ (credit), so the matching add button reads
 * whatever the last slider change on that panel left there. The raw balance, credit limit and user
 * and group ids stored by setValues are reused by every later request, and setAmtValues turns raw
 * chip counts into short labels.
 */
using UnityEngine;
using Poker.Structs;
using TeenPatti.NetworkInterface;
using TeenPatti.Helpers;
using TeenPatti.Utils;
using DeviceHelperLibrary;

public class ManageCasinoScreenItemScript : MonoBehaviour {
	public GameObject balanceSliderPanel;
	public GameObject creditSliderPanel;
	
	public GameObject balance;
	public GameObject creditLimitObj;
	
	public UILabel seatNo;
	public UILabel userName;
	public UILabel userBal;
	public UILabel creditLimit;
	public UILabel creditLimitUsed;
	public UILabel addedBal; 
	
	/// <summary>
	/// Raw, unformatted strings kept from setValues; slider and add handlers parse them with
	/// Convert.ToInt32, so they must hold plain integer text rather than the formatted label text.
	/// </summary>
	string userBalance;
	string userId;
	string groupId;
	string groupBal;
	string creditLimit_;
	
	/// <summary>
	/// Parsed from the seat number passed to setValues.
	/// </summary>
	public int seat;
	
	public UILabel sliderUserBal;
	public UILabel sliderCreditLimit;
	public UILabel addedCreditLimit;
	
	public GameObject action;
	public GameObject overlay;
	
	public GameObject settleBtn;
	
	/// <summary>
	/// Filled by OnShareClicked from the casino info arrays, indexed by the number in this object's
	/// name.
	/// </summary>
	public MiniCasinoAdminAllUsersInviteInfoStruct selectedSeatInvite = new MiniCasinoAdminAllUsersInviteInfoStruct();
	public MiniCasinoAdminAllUsersInfoStruct selectedSeatUser = new MiniCasinoAdminAllUsersInfoStruct();

	/// <summary>
	/// Amount removed by the minus balance slider (stored balance minus the amount kept);
	/// subAmount_ is the same for the credit limit.
	/// </summary>
	double subAmount;
	double subAmount_;
	
	string status_;
	private enum CurrenyType
    {
        Lac,
        Million
    }

	public string formattedStr;
	
	/// <summary>
	/// Holds "." plus the first decimal digit of the last slider value and is shared by all four
	/// slider handlers; value and value_ hold the balance and credit results respectively.
	/// </summary>
	string newSl;
	double value;
	double value_;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	#region balance slider methods
	/// <summary>
	/// Resets the plus slider to 0 and shows it while hiding the minus slider. Only one of the two
	/// sliders in RightPanel is active at a time, so only one change handler fires.
	/// </summary>
	public void onBalancePlusBtnClick(GameObject item){
		balanceSliderPanel.SetActive (true);
		
		balanceSliderPanel.transform.FindChild ("RightPanel").FindChild ("Slider").gameObject.GetComponent<UISlider> ().value = 0;
		(balanceSliderPanel.transform.FindChild ("RightPanel").FindChild ("Slider")).gameObject.SetActive (true);
		(balanceSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderBG")).gameObject.SetActive (true);
		(balanceSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderMinus")).gameObject.SetActive (false);
		(balanceSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderBGMinus")).gameObject.SetActive (false);
		
	}
	
	/// <summary>
	/// The minus slider starts at 1, which means the full balance is kept and nothing is removed
	/// yet.
	/// </summary>
	public void onBalanceMinusBtnClick(GameObject item){
		balanceSliderPanel.SetActive (true);
		
		balanceSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderMinus").gameObject.GetComponent<UISlider> ().value = 1;
		(balanceSliderPanel.transform.FindChild ("RightPanel").FindChild ("Slider")).gameObject.SetActive (false);
		(balanceSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderBG")).gameObject.SetActive (false);
		(balanceSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderMinus")).gameObject.SetActive (true);
		(balanceSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderBGMinus")).gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Only the first decimal digit counts, so the slider moves in tenths of 1e8. For example, 0.37
	/// gives ".3", then 0.3 * 1e8 = 30,000,000 added, and the preview shows the stored balance plus
	/// that.
	/// </summary>
	public void onBalancePlusSliderValueChange(GameObject slider){		
		string selected = slider.GetComponent<UISlider>().value.ToString();
		if (selected.IndexOf ('.') != -1) {
			newSl = selected.Substring (selected.IndexOf ('.'), 2);
		} 
		
		// A value of exactly 1 prints without a '.', so the maximum is set directly to 1e8.
		if (slider.GetComponent<UISlider> ().value < 1) {
			value = (selected.IndexOf ('.') != -1 ? System.Convert.ToDouble (newSl) : 0) * 100000000;
		} else {
			value = 1e8;
		}
		
		sliderUserBal.text = setAmtValues ((System.Convert.ToInt32 (userBalance) + System.Convert.ToInt32 (value)).ToString());
		addedBal.text = setAmtValues (System.Convert.ToInt32 (value).ToString ());
	}
	
	/// <summary>
	/// Here the slider picks the balance to keep, not the amount to add. With a balance of 50000
	/// and a slider value of 0.42, ".4" gives 20000 kept, the label shows "-" plus 30000 formatted,
	/// and subAmount becomes 30000.
	/// </summary>
	public void onBalanceMinusSliderValueChange(GameObject slider){
	
		string selected = slider.GetComponent<UISlider>().value.ToString();
		if (selected.IndexOf ('.') != -1) {
			newSl = selected.Substring (selected.IndexOf ('.'), 2);
		}
		
		if (slider.GetComponent<UISlider> ().value < 1) {
			value = (selected.IndexOf ('.') != -1 ? System.Convert.ToDouble (newSl) : 0) * System.Convert.ToDouble (userBalance);
		} else {
			// At 1 the whole balance is kept, so the delta becomes 0 but the label still carries
			// the minus sign.
			value = System.Convert.ToInt32 (userBalance);
		}
		
		sliderUserBal.text = setAmtValues (System.Convert.ToInt32 (value).ToString());
		addedBal.text = "-"+setAmtValues ((System.Convert.ToInt32 (userBalance) - System.Convert.ToInt32 (value)).ToString());

		subAmount = System.Convert.ToInt32 (userBalance) - System.Convert.ToInt32 (value);

	}
	
	/// <summary>
	/// Sends the change from whichever slider was used last and mirrors it on the casino balance
	/// text locally. The casino balance label must contain a plain integer, since it is parsed
	/// directly.
	/// </summary>
	public void onBalanceAddBtnClick(){
		string version = DeviceHelper.GetApplicationVersion();
		string app_name = "teenpattiliveandroid";

		CasinoDialog cDialog = GameObject.Find (Const.CASINO_DIALOG).GetComponent <CasinoDialog> ();
		
		groupBal = cDialog.manageScreenHolder.GetComponent <ManagCasinoScreen> ().casinoBalText.text;
		
		// A leading minus on the delta label is what selects the subtract path, so a minus slider
		// left at 1 still sends "-0".
		if (!(addedBal.text.Contains ("-"))) {
			// Adding requires the group's displayed balance to cover the whole amount; otherwise
			// nothing is sent and an alert is shown.
			if (System.Convert.ToInt32 (groupBal) >= System.Convert.ToInt32(value)) {
				MainApp.m_mainApp.setUserBalance (version, app_name, groupId, userId, System.Convert.ToInt32 (value).ToString());
				
				userBal.text = sliderUserBal.text;
				cDialog.manageScreenHolder.GetComponent <ManagCasinoScreen> ().casinoBalText.text = (System.Convert.ToInt32 (cDialog.manageScreenHolder.GetComponent <ManagCasinoScreen> ().casinoBalText.text) - System.Convert.ToInt32 (value)).ToString();
			} else {
				MainApplication.mApp.alertDialogue.GetComponent <AlertDialog> ().showDialogue ("Insufficient Balance....");
			}
		} else {
			// The removed amount goes back onto the casino balance text. userBal is not refreshed
			// on this path.
			MainApp.m_mainApp.setUserBalance (version, app_name, groupId, userId, "-"+System.Convert.ToInt32 (subAmount).ToString());

			cDialog.manageScreenHolder.GetComponent <ManagCasinoScreen> ().casinoBalText.text = (System.Convert.ToInt32 (cDialog.manageScreenHolder.GetComponent <ManagCasinoScreen> ().casinoBalText.text) +System.Convert.ToInt32(subAmount )).ToString();

		}
		
		balanceSliderPanel.SetActive (false);
	}
	
	public void onBalanceCancelBtnClick(){
		balanceSliderPanel.SetActive (false);
	}
	#endregion
	
	/// <summary>
	/// Stores the raw strings for the slider math and shows formatted copies. creditLimitUsed is
	/// shown unformatted but must still parse as an integer for the settle check below.
	/// </summary>
	public void setValues(string num, string name, string bal, string limit, string limitUsed, string userId_, string groupId_, string groupBal_, string status, bool isCreditEnabled){
		
		seatNo.text = "Seat " + num;
		userName.text = name;

		userBal.text = setAmtValues (bal);
		creditLimit.text = setAmtValues(limit);
		creditLimitUsed.text = limitUsed;

		userBalance = bal;
		userId = userId_;
		groupId = groupId_;
		groupBal = groupBal_;
		creditLimit_ = limit;
		
		seat = System.Convert.ToInt32(num);
		
		status_ = status;  
		
		// The overlay is shown whenever credit is disabled for this row.
		if (isCreditEnabled) {
			overlay.SetActive (false);
		}else{
			overlay.SetActive (true);
		}
		
		// Seat "1" never gets an action button. Otherwise the sprite follows the status, with any
		// status other than "active" getting the block sprite.
		if (num == "1") {
			action.SetActive (false);
		}else if (status == "active") {
			action.GetComponent <UIButton>().normalSprite = "minicasino_manage_retrivebtn";
		}else{
			action.GetComponent <UIButton>().normalSprite = "minicasino_manage_blockbtn";
		}

		if (System.Convert.ToInt32 (limitUsed) > 0) {
			settleBtn.SetActive (true);
		} else {
			settleBtn.SetActive(false);
		}
 	}

	/// <summary>
	/// Turns the row into an invite slot. OnShareClicked later recognises this state by the exact
	/// text written into userName here.
	/// </summary>
	public void setValueInviteLeft(string num){
		userName.text = num + " invites left. Invite now!";
		balance.SetActive (false);
		creditLimitObj.SetActive (false);
		seatNo.gameObject.SetActive (false);

		action.GetComponent <UIButton>().normalSprite = "minicasino_manage_sharerbtn";
	}

	/// <summary>
	/// Parses the chip count as a long, divides it by the largest unit it reaches, and appends that
	/// unit's suffix; the result is also left in formattedStr.
	/// </summary>
	public string setAmtValues(string chipValue){
		long balAmt = long.Parse(chipValue);
		string currency = string.Empty;
		float amt = 1.0f;
		
		CurrenyType currType = getFormat ();
		
		if (currType==CurrenyType.Million) {
			
			// In million style anything below 1,000,000 is shown in K, so 500 becomes 0.5 before
			// "K" and 2,500,000 becomes 2.5 before "M".
			if (balAmt >= 1000000){
				
				amt = balAmt / 1000000.0f;
				currency = "M";
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
				
			}else{
				
				amt = balAmt / 1000.0f;
				currency = "K";
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
				
			}
			
		}else{
			
			// In lakh style, 15,000,000 becomes 1.5 "CR", 2,500,000 becomes 25 "L" and 250 becomes
			// 2.5 "HUNDRED"; values below 100 get no suffix.
			if (balAmt >= 10000000){
				
				amt = balAmt / 10000000.0f;
				currency = "CR";
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
				
			}else if (balAmt >= 100000){
				
				amt = balAmt / 100000.0f;
				currency = "L";
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
				
			}else if (balAmt >= 1000){
				
				amt = balAmt / (float)1000;
				currency = "K";
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
				
			}else if (balAmt >= 100){
				
				amt = balAmt / 100.0f;
				currency = "HUNDRED";
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
				
			}else{
				
				amt = balAmt;
				currency = string.Empty;
				formattedStr = NumberFormatter.FormatNumber(amt.ToString()) + currency;
			}
		}
		
		return formattedStr;
		
	}
	
	/// <summary>
	/// Chooses the style from how NumberFormatter groups one million. Output containing "000,000"
	/// means three-digit grouping, so millions are used; anything else falls back to lakh and
	/// crore.
	/// </summary>
	private CurrenyType getFormat(){
		
		string str = NumberFormatter.FormatNumber ("1000000");
		if (str.Contains ("000,000")) {
			return CurrenyType.Million;
		} else {
			return CurrenyType.Lac;
		}
		
	}
		
	/// <summary>
	/// The same panel switching as the balance buttons, applied to the credit slider panel.
	/// </summary>
	public void onCreditPlusBtnClick(GameObject item) {
		creditSliderPanel.SetActive (true);
		
		creditSliderPanel.transform.FindChild ("RightPanel").FindChild ("Slider").gameObject.GetComponent<UISlider> ().value = 0;
		(creditSliderPanel.transform.FindChild ("RightPanel").FindChild ("Slider")).gameObject.SetActive (true);
		(creditSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderBG")).gameObject.SetActive (true);
		(creditSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderMinus")).gameObject.SetActive (false);
		(creditSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderBGMinus")).gameObject.SetActive (false);
	}
	
	public void onCreditMinusBtnClick(GameObject item) {
		creditSliderPanel.SetActive (true);
		
		creditSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderMinus").gameObject.GetComponent<UISlider> ().value = 1;
		(creditSliderPanel.transform.FindChild ("RightPanel").FindChild ("Slider")).gameObject.SetActive (false);
		(creditSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderBG")).gameObject.SetActive (false);
		(creditSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderMinus")).gameObject.SetActive (true);
		(creditSliderPanel.transform.FindChild ("RightPanel").FindChild ("SliderBGMinus")).gameObject.SetActive (true);
	}
	
	public void onCreditCancelBtnClick() {
		creditSliderPanel.SetActive (false);
	}
	
	/// <summary>
	/// The same tenths-of-1e8 math as the balance plus slider, applied to the stored credit limit.
	/// There is no upper cap against any group total here.
	/// </summary>
	public void onCrediteSliderValueChange(GameObject slider) {
		string selected = slider.GetComponent<UISlider>().value.ToString();
		if (selected.IndexOf ('.') != -1) {
			newSl = selected.Substring (selected.IndexOf ('.'), 2);
		} 
		
		if (slider.GetComponent<UISlider> ().value < 1) {
			value_ = (selected.IndexOf ('.') != -1 ? System.Convert.ToDouble (newSl) : 0) * 100000000;
		} else {
			value_ = 1e8;
		}
		
		sliderCreditLimit.text = setAmtValues ((System.Convert.ToInt32 (creditLimit_) + System.Convert.ToInt32 (value_)).ToString());
		addedCreditLimit.text = setAmtValues (System.Convert.ToInt32 (value_).ToString ());
	}
	
	/// <summary>
	/// The credit counterpart of the balance minus slider. For example, a limit of 40000 at 0.25
	/// keeps 8000 and records 32000 in subAmount_.
	/// </summary>
	public void onCrediteMinusSliderValueChange(GameObject slider) {
		
		string selected = slider.GetComponent<UISlider>().value.ToString();
		if (selected.IndexOf ('.') != -1) {
			newSl = selected.Substring (selected.IndexOf ('.'), 2);
		}
		
		if (slider.GetComponent<UISlider> ().value < 1) {
			value_ = (selected.IndexOf ('.') != -1 ? System.Convert.ToDouble (newSl) : 0) * System.Convert.ToDouble (creditLimit_);
		} else {
			value_ = System.Convert.ToInt32 (creditLimit_);
		}
		
		sliderCreditLimit.text = setAmtValues (System.Convert.ToInt32 (value_).ToString());
		addedCreditLimit.text = "-"+setAmtValues ((System.Convert.ToInt32 (creditLimit_) - System.Convert.ToInt32 (value_)).ToString());

		subAmount_ = System.Convert.ToInt32 (creditLimit_) - System.Convert.ToInt32 (value_);

	}
	
	/// <summary>
	/// Unlike the balance add, there is no funds check, and the credit label is updated on both
	/// paths.
	/// </summary>
	public void onCreditAddBtnClick(){
		string version = DeviceHelper.GetApplicationVersion();
		string app_name = "teenpattiliveandroid";

		
		if (!(addedCreditLimit.text.Contains ("-"))) {
			
			MainApp.m_mainApp.setUserCreditLimit (version, app_name, groupId, userId, System.Convert.ToInt32 (value_).ToString());
			
		} else {
			
			MainApp.m_mainApp.setUserCreditLimit (version, app_name, groupId, userId,"-"+System.Convert.ToInt32 (subAmount_).ToString());
			
		}
		
		creditLimit.text = sliderCreditLimit.text;
		creditSliderPanel.SetActive (false);
	}
	
	/// <summary>
	/// One button serves three row states, told apart only by the userName text set earlier.
	/// </summary>
	public void OnShareClicked(){
		string version = DeviceHelper.GetApplicationVersion ();
		string app_name = "teenpattiliveandroid";
		CasinoDialog cDialog = GameObject.Find (Const.CASINO_DIALOG).GetComponent <CasinoDialog> ();
		// The group id is refreshed from the manage screen's selected group before any request is
		// sent.
		groupId = cDialog.manageScreenHolder.GetComponent <ManagCasinoScreen> ().groupSelected.m_groupId;
		// Takes the part of the object name after the first '_' as an index. For example, "Item_3"
		// gives 3, and a name without '_' gives the whole name.
		string selectedItem = gameObject.name.Substring (gameObject.name.IndexOf ('_')+1);

		if (!userName.text.Contains ("invites left. Invite now!")) {
			if (userName.text == "Invite Waiting..") {
				selectedSeatInvite = MainApp.m_mainApp.casinoInfo.m_minicasinoAllUsersInviteInfoStruct [System.Convert.ToInt32 (selectedItem)];
			} else {
				selectedSeatUser = MainApp.m_mainApp.casinoInfo.m_minicasinoAdminAllUsersInfoStruct [System.Convert.ToInt32 (selectedItem)];
			}
		}
		if (userName.text.Contains ("invites left. Invite now!")) {
			MainApp.m_mainApp.getAdminGroupCreateCoupon (version, app_name, groupId);
		} else if (userName.text == "Invite Waiting..") {
			MainApp.m_mainApp.getadminRegenerateCouponcode (version, app_name, groupId, selectedSeatInvite.m_couponCode);
		} else { 
			// Only "active" and "removed" lead to a request; any other status does nothing.
			if(selectedSeatUser.m_status == "active") {
				MainApp.m_mainApp.blockUser(version, app_name, groupId, selectedSeatUser.m_userId);
			}else if(selectedSeatUser.m_status == "removed"){
				MainApp.m_mainApp.unblockUser(version, app_name, groupId, selectedSeatUser.m_userId);
			}
		}
	}

	/// <summary>
	/// Uses the userId stored by setValues with the currently selected group. The button is only
	/// visible when the used credit parsed above 0.
	/// </summary>
	public void onSettleBtnClick() {
		string version = DeviceHelper.GetApplicationVersion();
		string app_name = "teenpattiliveandroid";
		CasinoDialog cDialog = GameObject.Find (Const.CASINO_DIALOG).GetComponent <CasinoDialog> ();
		groupId = cDialog.manageScreenHolder.GetComponent <ManagCasinoScreen> ().groupSelected.m_groupId;

		MainApp.m_mainApp.settlePlayerCreditUsed (version, app_name, groupId, userId);
		
	}
}
