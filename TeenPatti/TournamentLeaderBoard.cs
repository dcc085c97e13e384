/*
 * Shows a ranked list of the active players in a tournament and an optional countdown that closes
 * the board. OnEnable writes the header, giving the round number for 6 Patti tournaments and the
 * boot amount otherwise. It then starts createList, which sorts the players with Order, adds one
 * TournamentLeaderBoardItem row per player and repositions the grid after a short wait. showTimer
 * colours the timer parts and starts startTimer, which counts TotalTimeSec down and asks the
 * DialogManager to hide the board at zero. OnClose destroys the rows before deactivating, which
 * keeps the next OnEnable from adding a second set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TeenPatti.Game;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.UiScripts;
using TeenPatti.Utils;
using UnityEngine;

public class TournamentLeaderBoard : MonoBehaviour {
	public GameObject goBootVal;
	public GameObject goGrid;
	public GameObject prefabItem;
	public GameObject goMainTimer;
	private List<TeenPattiPlayer> playerList;
	public UILabel lblTime;
	public UISprite timer;
	public UIScrollView scrollView;
	/// <summary>
	/// Countdown length in seconds; showTimer overwrites it through setTotalTime before starting
	/// startTimer.
	/// </summary>
	int TotalTimeSec = 90;
	
	// Use this for initialization
	void Start () {
			
	}
	
	public void OnEnable ()
	{
		String str = String.Empty;
		if (Util.Is6PattiTournament()) {
			str = "ROUND : " + TeenPattiViewController.getInstance().m_round_count;
		} else {
			str = "BOOT AMOUNT : " + NumberFormatter.FormatNumber((long)TeenPattiViewController.getInstance ().m_bootValue);
		}
		goBootVal.GetComponent<UILabel>().text = str;
		StartCoroutine(createList());

		updateColorOfGameObjects();
		
	}
	
	private IEnumerator createList ()
	{
		UIGrid gridObj = goGrid.GetComponent<UIGrid>();
		
		playerList = TeenPattiViewController.getInstance().GetAcitvePlayerList();
		// Order puts the highest rounds won or total chips first, so list position becomes rank 1,
		// 2, 3 and so on.
		playerList.Sort(new Order());
		
		IEnumerator<TeenPattiPlayer> enumPlayerList = playerList.GetEnumerator();
		int rank=1;
		while (enumPlayerList.MoveNext()) {
			var goItem = NGUITools.AddChild(goGrid,prefabItem);
			goItem.SetActive(true);
			this.createItem(rank,enumPlayerList.Current,goItem.GetComponent<TournamentLeaderBoardItem>());
			rank++;
		}
		
		// Waits briefly after adding the rows, then has the grid position them and the scroll view
		// reset its position.
		yield return new WaitForSeconds(0.02f);
		
		gridObj.Reposition();
		scrollView.ResetPosition();
		scrollView.UpdatePosition();
	}

	private void createItem (int rank, TeenPattiPlayer player, TournamentLeaderBoardItem item)
	{
		if(TeenPattiViewController.getInstance().is6PattiTournament()){
			item.userChips.text="Rounds Won : "+ player.getRoundsWon();
		} else {
			item.userChips.text=NumberFormatter.FormatNumber(player.getTotalChips());
		}
		item.userName.text=player.contact.FriendName;
		item.userRank.text=rank.ToString();
		
		// Starts as a 4x4 texture; LoadImage replaces its size and contents with the decoded
		// avatar bytes.
		Texture2D pic=new Texture2D(4, 4, TextureFormat.ARGB32, false);
		pic.LoadImage(player.contact.AvatarImage);
		// Each row gets its own new material with the named shader, carrying that player's avatar
		// texture.
		item.UserImage.material = new Material(Shader.Find("Chat/Circular (SoftClip)"));
		item.UserImage.mainTexture = pic;
	}
	
	public void OnClose ()
	{
		this.destroyChild();
		gameObject.SetActive(false);
	}
	public void OnCloseBtnClick() {
		GameObject.Find("Dialogs").GetComponent<DialogManager>().hideTournamentLeaderBoard();
	}
	private void destroyChild ()
	{
		// The child count is read once before the loop. Destroy only takes effect at the end of
		// the frame, so GetChild(i) still reaches every original row.
		int childCount=goGrid.transform.childCount;
		for (int i = 0; i < childCount; ++i) {
			UnityEngine.Object.Destroy(goGrid.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Shows whole seconds and drains the fill in tenths. Each 0.1 s tick raises count, and after
	/// 10 ticks count resets and timeReaming drops by one. fillAmount subtracts count tenths so the
	/// ring moves smoothly between seconds: with 90 s, at 45 s and count 5 the fill is 44.5/90.
	/// </summary>
	public IEnumerator startTimer() {
		float timeReaming=TotalTimeSec;
		int count=0;
		while(timeReaming>=0) {
			lblTime.text=timeReaming.ToString();
			timer.fillAmount=(timeReaming-0.1f*count)/TotalTimeSec;
			// On reaching zero the board asks the DialogManager to hide it.
			if(timeReaming==0) {
				OnCloseBtnClick();
			}
			yield return new WaitForSeconds(0.1f);
			count++;
			if(count%10==0) {
				count=0;
				timeReaming--;
			}
		}
	}
	private void setTotalTime(int time) {
		TotalTimeSec=time;
	}
	private void updateColorOfGameObjects()
	{
		ColorUtils.resetDefaultButtonColor(transform.Find("BG").gameObject, ColorData.TOURNEY_LEADERBOARD_BG);
		ColorUtils.resetTextColor(transform.Find("Title").gameObject, ColorData.TOURNEY_LEADERBOARD_TXT);
		ColorUtils.resetTextColor(goBootVal, ColorData.TOURNEY_LEADERBOARD_TXT);
		ColorUtils.resetDefaultButtonColor(transform.Find("CloseButton").gameObject, ColorData.CIRCULAR_BUTTON);
	}
	
	/// <summary>
	/// Only hides the timer object; a running startTimer coroutine is not stopped here.
	/// </summary>
	public void hideTimer() {
		goMainTimer.SetActive(false);
	}
	
	public void showTimer(int time) {
		goMainTimer.SetActive(true);
		ColorUtils.resetDefaultSpriteColor (transform.Find ("Timer").Find ("BG").gameObject, ColorData.TOURNEY_LEADERBOARD_TIMER_BG);
		ColorUtils.resetDefaultSpriteColor (transform.Find ("Timer").Find ("bg_timer").gameObject, ColorData.TOURNEY_LEADERBOARD_TIMER_CIRCLE_BG);
		ColorUtils.resetDefaultSpriteColor (transform.Find ("Timer").Find ("forground_timer").gameObject, ColorData.TOURNEY_LEADERBOARD_TIMER_CIRCLE_FOREGROUND);
		ColorUtils.resetTextColor(transform.Find("Timer").Find("Time").gameObject , ColorData.TOURNEY_LEADERBOARD_TXT);
		ColorUtils.resetTextColor(transform.Find("Timer").Find("Text_Secs").gameObject, ColorData.TOURNEY_LEADERBOARD_TXT);
		ColorUtils.resetTextColor(transform.Find("Timer").Find("Text_Next_Round").gameObject, ColorData.TOURNEY_LEADERBOARD_TXT);
		setTotalTime(time);
		StartCoroutine("startTimer");
	}
}

/// <summary>
/// Ranks players in descending order of rounds won in a 6 Patti tournament and of total chips
/// otherwise. Ties compare equal, and List.Sort is not stable, so tied players keep no fixed order.
/// </summary>
class Order : IComparer<TeenPattiPlayer>
{
	public int Compare(TeenPattiPlayer player1, TeenPattiPlayer player2)
	{
		if(TeenPattiViewController.getInstance().is6PattiTournament()){
			if (player1.getRoundsWon() > player2.getRoundsWon())
				return -1;
			else if (player1.getRoundsWon() < player2.getRoundsWon())
				return 1;
			else
				return 0;
		} else {
			if (player1.getTotalChips() > player2.getTotalChips())
				return -1;
			else if (player1.getTotalChips() < player2.getTotalChips())
				return 1;
			else
				return 0;
		}
	}
}
