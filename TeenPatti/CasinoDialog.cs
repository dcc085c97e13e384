/*
 * Switches a panel between three views: manage, play and start-casino. hideScreens turns every
 * sub-screen off, and each view then turns on what it needs and relabels the shared bottom button.
 * The play view and casino creation go through MainApp requests, and a loading dialog shows while
 * they run.
 */
using UnityEngine;
using System.Collections.Generic;
using DeviceHelperLibrary;
using TeenPatti.NetworkInterface;
using TeenPatti.Utils;

/// <summary>
/// The mini-casino panel: the admin's casinos (manage), the casinos the player belongs to (play)
/// and the casino types to start a new one; keeps the casino icons already downloaded.
/// </summary>
public class CasinoDialog : MonoBehaviour {

	public GameObject bottomPanel;
	public GameObject createCasino;
	public GameObject manageHolder;
	public GameObject manageScreenHolder;
	public GameObject playHolder;
	public GameObject startCasinoHolder;
	public GameObject manageTab;
	public GameObject manageTab2;
	public GameObject manageHeader;
	public GameObject manageFooter;
	public GameObject playTab;
	public GameObject playHeader;
	public GameObject playHead;
	public GameObject startTab;
	public GameObject casinoBalance;

	public Dictionary<string, Texture> images = new Dictionary<string, Texture>();

	void OnEnable() {
		// Each time the panel is shown, it opens on the manage view.
		onManageTabClick();
	}

	/// <summary>
	/// bottomPanel, manageTab and playTab are left as they are; the callers switch those.
	/// </summary>
	private void hideScreens() {
		createCasino.SetActive(false);
		manageHolder.SetActive(false);
		manageScreenHolder.SetActive(false);
		playHolder.SetActive(false);
		startCasinoHolder.SetActive(false);
		manageTab2.SetActive(false);
		manageHeader.SetActive(false);
		manageFooter.SetActive(false);
		playHeader.SetActive(false);
		playHead.SetActive(false);
		startTab.SetActive(false);
		casinoBalance.SetActive(false);
	}

	private void setBottomText(string text) {
		// The label sits on the first child of the bottom panel's first child, so reordering that
		// hierarchy breaks this lookup.
		bottomPanel.transform.GetChild(0).transform.GetChild(0).GetComponent<UILabel>().text = text;
	}

	public void onManageTabClick() {
		hideScreens();
		bottomPanel.SetActive(true);
		manageTab.SetActive(true);
		playTab.SetActive(true);
		setBottomText("CREATE A NEW CASINO");
		manageHolder.SetActive(true);
	}

	public void onPlayTabClick() {
		// This only sends the request and shows a loading dialog; the play view itself is switched
		// on in playSelected.
		MainApp.m_mainApp.getUserGroupInfo(DeviceHelper.GetApplicationVersion(), "teenpattiliveandroid");
		Util.ShowSceneLoadingDialog("Retriving....");
	}

	public void playSelected() {
		hideScreens();
		playHolder.SetActive(true);
		playHeader.SetActive(true);
		playHead.SetActive(true);
	}

	public void onBottomButtonClick() {
		// The first click opens the start-casino view; a click while that view is showing opens
		// the createCasino form on top of it.
		if (startCasinoHolder.activeInHierarchy) {
			createCasino.SetActive(true);
			return;
		}
		hideScreens();
		startCasinoHolder.SetActive(true);
		startTab.SetActive(true);
		setBottomText("CREATE CASINO");
	}

	public void onCreateCasinoClick() {
		StartCasino start = startCasinoHolder.GetComponent<StartCasino>();
		// The typed name and group type are sent along with the player count and admin rake, which
		// are converted to strings from the StartCasino fields.
		MainApp.m_mainApp.setCreateGroupInfo(DeviceHelper.GetApplicationVersion(), "teenpattiliveandroid", start.casinoName.text,
			start.noOfPlayers_.ToString(), start.adminRake_.ToString(), start.groupType);
		createCasino.SetActive(false);
		Util.ShowSceneLoadingDialog("Creating Casino....");
	}

	public void onCloseButtonClick() {
		gameObject.SetActive(false);
	}
}
