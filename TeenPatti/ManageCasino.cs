/*
 * Builds and keeps up the list of casino groups this user runs, with one row for each entry of
 * m_miniCasinoAdminAllGroupsInfoStruct. Each row also shows small blind, per-user balance and
 * icon, taken from the entry of m_miniCasinoAvailableGroupInfoStruct with the same group type.
 * OnEnable subscribes to the settle-fee reply and creates the rows. OnDisable unsubscribes and
 * destroys them, so each enable rebuilds the list from current data. Clicking Manage on an active
 * group opens the manage screen; on an inactive group it opens the settle-rake dialog, whose reply
 * redraws the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using TeenPatti;
using System;
using TeenPatti.NetworkInterface;
using TeenPatti.Utils;
using Poker.Structs;
using TeenPatti.Helpers;
using DeviceHelperLibrary;


public class ManageCasino : MonoBehaviour {
	
	public GameObject itemGrid;
	public GameObject item;

	public string casinoName;
	public string groupBal;
	public string iconUrl;
	public string groupType;
    /// <summary>
    /// Set by onManageBtnClick. onClickSettleRakeDialogCasinoFeeBtn sends its m_groupId, so a
    /// Manage click must come first or the empty default id is sent.
    /// </summary>
    public MiniCasinoAdminAllGroupsInfoStruct selectedGroup = new MiniCasinoAdminAllGroupsInfoStruct();

	public GameObject settleRakeDialog;
	public UILabel settleRakeMsg;
	public UILabel settleRakeAmt;


	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// generateCasinoPrefab only appends rows, so it relies on OnDisable having destroyed the
	/// previous set.
	/// </summary>
	void OnEnable(){
        MainApp.m_mainApp.OnAdminSettleRakeInfoRetrieved += HandleOnAdminSettleRakeInfoRetrived;

		Util.HideSceneLoadingDialog ();
		CasinoDialog cDialog = GameObject.Find (Const.CASINO_DIALOG).GetComponent <CasinoDialog> ();
			
		generateCasinoPrefab ();
	}

    /// <summary>
    /// Fires when the settle-fee reply arrives; the payload is read but not used further. It closes
    /// the loading and settle-rake dialogs, and refresh redraws the rows from whatever casinoInfo
    /// now holds.
    /// </summary>
    private void HandleOnAdminSettleRakeInfoRetrived (object sender, libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<miniCasinoAdminInfoStruct> e)
    {
		miniCasinoAdminInfoStruct adminSettleRakeInfo = e.data_ ;
		Util.HideSceneLoadingDialog();
		settleRakeDialog.SetActive (false);
		refresh ();
	}

    private enum CurrenyType
    {
        Lac,
        Million
    }

	/// <summary>
	/// Rewrites the existing rows in place: child i of itemGrid is paired with entry i of the admin
	/// groups list, so the grid's child order must match the list order generateCasinoPrefab used.
	/// </summary>
	void refresh(){
		int numOfCasinos = itemGrid.transform.childCount;
		List<MiniCasinoAdminAllGroupsInfoStruct> casinos = MainApp.m_mainApp.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct;
		for(int i = 0; i < numOfCasinos; i++){
			string smallBlind = null;
			string perUserBalance = null;
			string groupIconUrl = null;
			// The loop does not break, so if several available-group entries share the type, the
			// last one wins. With no match the three values stay null.
			foreach(var info in MainApp.m_mainApp.casinoInfo.m_miniCasinoAvailableGroupInfoStruct){
				if(info.m_groupType == casinos[i].m_groupType){
					smallBlind = info.m_smallBlind;
					perUserBalance = info.m_perUserBalance;
					groupIconUrl = info.m_groupIconUrl;
				}
			}
			itemGrid.transform.GetChild(i).GetComponent<ManageCasinoItemScript>().setValues(casinos[i].m_groupName, casinos[i].m_registeredUsers, perUserBalance, smallBlind, groupIconUrl, casinos[i].m_groupType, casinos[i].m_isActive);
		}
	}


	/// <summary>
	/// item is a row named by generateCasinoPrefab, e.g. "item_3". The text after the first
	/// underscore, "3", indexes the admin groups list.
	/// </summary>
	public void onManageBtnClick(GameObject item){
		CasinoDialog cDialog = GameObject.Find (Const.CASINO_DIALOG).GetComponent <CasinoDialog> ();

		string selectedItem = item.name.Substring (item.name.IndexOf ('_')+1);
		string selectedCasinoId = null;
		MiniCasinoAdminAllGroupsInfoStruct selectedCasino = MainApp.m_mainApp.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct [Convert.ToInt32 (selectedItem)];
		selectedCasinoId = selectedCasino.m_groupId;
		
		iconUrl = selectedCasino.m_groupIconUrl;
		groupType = selectedCasino .m_groupType;
		casinoName = selectedCasino.m_groupName;
		groupBal = selectedCasino.m_groupBalance;
        selectedGroup = selectedCasino;
		
		if(selectedCasino.m_isActive){
			string version = DeviceHelper.GetApplicationVersion ();
			string app_name = "teenpattiliveandroid";
			string type = "all_users";
			// Two requests go out for the same group: the "all_users" list, then the "invites"
			// list. The loading dialog shown next is not hidden here.
			MainApp.m_mainApp.getAdminGroupInfo(version, app_name, type,selectedCasinoId);
			type = "invites";
			MainApp.m_mainApp.getAdminGroupInfo(version, app_name, type,selectedCasinoId);
			Util.ShowSceneLoadingDialog("Retriving....");
			
			cDialog.manageHolder.SetActive(false);
			cDialog.manageTab.SetActive(false);
			cDialog.bottomPanel.SetActive(false);
			cDialog.playTab.SetActive(false);
			
			cDialog.manageTab2.SetActive(true);
			cDialog.manageHeader.SetActive(true);
			cDialog.manageFooter.SetActive(true);
			cDialog.casinoBalance.SetActive(true);
			cDialog.manageScreenHolder.SetActive(true);

		}else{
			settleRakeDialog.SetActive(true);
			// The fee in diamonds is pending turnover divided by the type's per-diamond rake,
			// using integer division: 2500 / 1000 gives 2, and 500 / 1000 gives 0. An empty string
			// in either field makes Convert.ToInt32 throw.
			int octoRake = Convert.ToInt32(selectedCasino.m_pendingTurnOver);
			int perDiamondRake = 0;
			foreach(var casinoInfo in MainApp.m_mainApp.casinoInfo.m_miniCasinoAvailableGroupInfoStruct){
				if(casinoInfo.m_groupType == selectedCasino.m_groupType){
					perDiamondRake = Convert.ToInt32(casinoInfo.m_perDiamondRake);
				}
			}

			if(octoRake > 0 && perDiamondRake > 0){
				settleRakeMsg.text = "To continue your casino you need to settle casino fee by " + (octoRake/perDiamondRake).ToString() + " Diamonds";
				settleRakeAmt.text = (octoRake/perDiamondRake).ToString();
			}else{
				settleRakeMsg.text = "To continue your casino you need to settle casino fee by 1 Diamonds";
				settleRakeAmt.text = "1";
            }
		}
	}
	
	public void generateCasinoPrefab(){
		itemGrid.GetComponent <UIGrid>().enabled=true;
		
		int incr = 0;
		List<MiniCasinoAdminAllGroupsInfoStruct> casinos = MainApp.m_mainApp.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct;
		foreach (MiniCasinoAdminAllGroupsInfoStruct info in casinos) {
			GameObject instanceItem = NGUITools.AddChild (itemGrid, item);
			// onManageBtnClick parses this suffix back to find the group, so row names must keep
			// the form "item_<index>".
			instanceItem.name = "item_" + incr;
			instanceItem.SetActive (true);
			string smallBlind = null;
			string perUserBalance = null;
			string groupIconUrl = null;
			foreach(var groupInfo in MainApp.m_mainApp.casinoInfo.m_miniCasinoAvailableGroupInfoStruct){
				if(groupInfo.m_groupType == info.m_groupType){
					smallBlind = groupInfo.m_smallBlind;
					perUserBalance = groupInfo.m_perUserBalance;
					groupIconUrl = groupInfo.m_groupIconUrl;
				}
			}
			instanceItem.GetComponent<ManageCasinoItemScript>().setValues(info.m_groupName, info.m_registeredUsers, perUserBalance, smallBlind,groupIconUrl,info.m_groupType,info.m_isActive);
			incr++;
		}
	}

	public void onClickSettleRakeDialogCasinoFeeBtn(){
		CasinoDialog cDialog = GameObject.Find (Const.CASINO_DIALOG).GetComponent <CasinoDialog> ();
		string version = DeviceHelper.GetApplicationVersion ();
		string app_name = "teenpattiliveandroid";
		MainApp.m_mainApp.adminSettleCasinofee (version, app_name, selectedGroup.m_groupId);
		Util.ShowSceneLoadingDialog ("Settling casino fee....");
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the child count and the GetChild indices
	/// stay valid for the whole loop.
	/// </summary>
	void OnDisable(){
        MainApp.m_mainApp.OnAdminSettleRakeInfoRetrieved -= HandleOnAdminSettleRakeInfoRetrived;
			 		
		int numChildItems = itemGrid.transform.childCount;
		for(int i = 0; i < numChildItems ; i++){
			Destroy (itemGrid.transform.GetChild (i).gameObject);
		}

	}
}
