/*
 * Holds one row of the joined-casino list: setValues fills its labels and keeps the group id, and
 * the play button shows a loading dialog and asks MainApp to join a table in that group.
 */
using UnityEngine;
using TeenPatti;
using TeenPatti.NetworkInterface;
using TeenPatti.UiScripts;
using TeenPatti.Game;
using Poker.Structs;
using TeenPatti.Utils;

public class PlayCasinoItemScript : MonoBehaviour {

	public UILabel casinoName;
	public UILabel userBalance;
	public UILabel liveGames;
	string groupId;

	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}

	public void setValues(string name, string balance, string games,string groupId_)
	{
		casinoName.text = name;
		userBalance.text = balance;
		liveGames.text = games;
		groupId = groupId_;
	}

	public void onPlayBtnClick()
	{
		Util.ShowSceneLoadingDialog("Joining Table..");
		MainApp.m_mainApp.joinTable(string.Empty, groupId);

	}
}
