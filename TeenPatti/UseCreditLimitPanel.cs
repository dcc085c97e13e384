/*
 * Lets a player choose an amount of credit with a slider and send it as a credit-use request for
 * the current table. OnEnable caches the table's credit limit and credit used. onSliderValueChange
 * scales the slider's 0..1 value by the remaining credit and shows the result. onAddBtnClick shows
 * the credit message when the limit is zero or less; otherwise it sends the app version, package
 * name, table id and chosen value through the app delegate. The panel closes in both cases.
 */
using System;
using UnityEngine;
using TeenPatti.UiScripts;
using TeenPatti.Game;
using TeenPatti.NetworkInterface;
using TeenPatti.Utils;
using TeenPatti.Helpers;
using DeviceHelperLibrary;

public class UseCreditLimitPanel : MonoBehaviour {
	int creditLimit;
	int creditUsed;
	/// <summary>
	/// Set only by onSliderValueChange; it is what onAddBtnClick sends.
	/// </summary>
	int value=0;
	public GameObject amount;
	
	// Use this for initialization
	void Start () {
	}

	void OnEnable() {
		creditLimit = Convert.ToInt32(TeenPattiViewController.getInstance().m_creditLimit);
		creditUsed = Convert.ToInt32(TeenPattiViewController.getInstance().m_creditUsed);
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void onCancelBtnClick() {
		gameObject.SetActive(false);
	}
	
	public void onAddBtnClick()
	{
		
		// Reads the limit again from the view controller instead of using the cached creditLimit.
		int credit = Convert.ToInt32(TeenPattiViewController.getInstance().m_creditLimit) ;

		if (credit <= 0) 
		{
			NotificationManager notificationManager = GameObject.Find(Const.GO_NOTIFICATION).GetComponent<NotificationManager>();
			notificationManager.showMiddleNotification(TeenPattiViewController.getInstance().m_creditMsg);
		}
		else 
		{
			String version = DeviceHelper.GetApplicationVersion();
			String packageName = "teenpattiliveandroid";
			
			TeenPattiViewController pVc = TeenPattiViewController.getInstance();
			TeenPattiGameUi m_ui = pVc.gameUi;
			TeenPattiPlayer mMy_player = m_ui.getTeenPattiTable().getMyPlayer();
			String friendEmail = mMy_player.contact.FriendJid.Str();
			
			MainApp.m_mainApp.getAppDelegate().creditUse(version, packageName, TeenPattiViewController.getInstance().m_tableId, value.ToString());
		}
	gameObject.SetActive(false);
	}

	public void onSliderValueChange(GameObject slider){
	
		// Scales the slider by the remaining credit, e.g. limit 1000, used 400 and slider 0.25
		// give 150; Convert.ToInt32 rounds to the nearest integer.
		value=Convert.ToInt32(slider.GetComponent<UISlider>().value*(creditLimit-creditUsed));
		amount.GetComponent<UILabel>().text=value.ToString();
	}
}
