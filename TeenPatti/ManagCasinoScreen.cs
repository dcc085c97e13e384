/*
 * On enable, reads the selected group, its name and balance from the ManageCasino inside the
 * casino dialog. It then subscribes one handler to five MainApp events. Each event carries the
 * whole casino info, and refreshSeats rebuilds the grid from it: members first, then pending
 * invites, then one slot for the invites left. Disabling unsubscribes and destroys the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using TeenPatti.NetworkInterface;
using TeenPatti.Utils;
using Poker.Structs;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

/// <summary>
/// One of the admin's casinos: its balance and its seats (members, pending invites and the invites
/// left), refreshed each time the server sends the casino's information again.
/// </summary>
public class ManagCasinoScreen : MonoBehaviour {

	public UILabel casinoName;
	public UILabel casinoBalText;
	public GameObject itemGrid;
	public GameObject item;

	public MiniCasinoAdminAllGroupsInfoStruct groupSelected = new MiniCasinoAdminAllGroupsInfoStruct();

	void OnEnable() {
		CasinoDialog cDialog = GameObject.Find (Const.CASINO_DIALOG).GetComponent <CasinoDialog> ();
		ManageCasino manageCasino = cDialog.manageHolder.GetComponent<ManageCasino>();
		// The group is read again on every enable, so the screen shows whichever group was chosen
		// before it opened.
		groupSelected = manageCasino.selectedGroup;
		casinoName.text = manageCasino.casinoName;
		casinoBalText.text = manageCasino.groupBal;

		// Block, invite, balance and credit-limit answers all carry the full casino info, so each
		// one redraws every seat.
		MainApp.m_mainApp.OnManageCasinoInfoReceived += HandleCasinoInfo;
		MainApp.m_mainApp.OnBlockUserInfoRetrieved += HandleCasinoInfo;
		MainApp.m_mainApp.OnInviteUserInfoRetrieved += HandleCasinoInfo;
		MainApp.m_mainApp.OnUserBalanceUpdateInfoRetrieved += HandleCasinoInfo;
		MainApp.m_mainApp.OnUserCreditLimitUpdateInfoRetrieved += HandleCasinoInfo;
	}

	void OnDisable() {
		MainApp.m_mainApp.OnManageCasinoInfoReceived -= HandleCasinoInfo;
		MainApp.m_mainApp.OnBlockUserInfoRetrieved -= HandleCasinoInfo;
		MainApp.m_mainApp.OnInviteUserInfoRetrieved -= HandleCasinoInfo;
		MainApp.m_mainApp.OnUserBalanceUpdateInfoRetrieved -= HandleCasinoInfo;
		MainApp.m_mainApp.OnUserCreditLimitUpdateInfoRetrieved -= HandleCasinoInfo;
		clearSeats();
	}

	void HandleCasinoInfo(object sender, GenericEventArgs1<miniCasinoAdminInfoStruct> e) {
		// Hides the scene loading dialog before the rows are rebuilt.
		Util.HideSceneLoadingDialog();
		refreshSeats(e.data_);
	}

	private void refreshSeats(miniCasinoAdminInfoStruct info) {
		// Old rows are removed so that each answer gives a complete fresh list.
		NGUITools.DestroyChildren(itemGrid.transform);
		string groupId = groupSelected.m_groupId;

		List<MiniCasinoAdminAllUsersInfoStruct> users = info.m_minicasinoAdminAllUsersInfoStruct;
		for (int i = 0; i < users.Count; i++) {
			MiniCasinoAdminAllUsersInfoStruct user = users[i];
			ManageCasinoScreenItemScript seat = addSeat("item_" + i);
			// Every member row gets the same group id, casino balance text and credit flag from
			// the selected group.
			seat.setValues(user.m_seatNumber, user.m_userName, user.m_balance, user.m_creditLimit, user.m_creditUsed,
				user.m_userId, groupId, casinoBalText.text, user.m_status, groupSelected.m_isCreditEnabled);
		}

		List<MiniCasinoAdminAllUsersInviteInfoStruct> invites = info.m_minicasinoAllUsersInviteInfoStruct;
		for (int i = 0; i < invites.Count; i++) {
			ManageCasinoScreenItemScript seat = addSeat("item_" + i);
			// A pending invite has no user yet, so its name and id are empty, its amounts are "0",
			// and its status is "invite".
			seat.setValues(invites[i].m_seatNumber, string.Empty, "0", "0", "0", string.Empty, groupId, casinoBalText.text, "invite", groupSelected.m_isCreditEnabled);
			seat.userName.text = "Invite Waiting..";
		}

		// The invites-left slot is added only when the count is present and not "0".
		if (!string.IsNullOrEmpty(groupSelected.m_invitesLeft) && groupSelected.m_invitesLeft != "0") {
			addSeat("item_invite").setValueInviteLeft(groupSelected.m_invitesLeft);
		}
		itemGrid.GetComponent<UIGrid>().Reposition();
	}

	private ManageCasinoScreenItemScript addSeat(string name) {
		GameObject seat = NGUITools.AddChild(itemGrid, item);
		seat.name = name;
		seat.SetActive(true);
		// The seat must be active before Reposition, which lays out only active children.
		return seat.GetComponent<ManageCasinoScreenItemScript>();
	}

	private void clearSeats() {
		// Destroy waits until the end of the frame, so childCount stays fixed during the loop and
		// every row is reached.
		for (int i = 0; i < itemGrid.transform.childCount; i++) {
			Destroy(itemGrid.transform.GetChild(i).gameObject);
		}
	}
}
