/*
 * Holds the UI references for one leaderboard row, which TournamentLeaderBoard fills in, and
 * recolours the name, chips and rank labels from ColorData every time the row is enabled.
 */
using TeenPatti.Game;
using UnityEngine;
using TeenPatti.Utils;

public class TournamentLeaderBoardItem : MonoBehaviour {
	
	public UITexture UserImage;
	public UILabel userName;
	public UILabel userChips;
	public UILabel userRank;
	
	public TournamentLeaderBoardItem ()
	{
		
	}
	public void OnEnable()
	{
		updateColorOfGameObjects ();
	}
	private void updateColorOfGameObjects()
	{
		ColorUtils.resetTextColor (userName, ColorData.TOURNEY_LEADERBOARD_ITEM_NAME_TXT);
		ColorUtils.resetTextColor (userChips, ColorData.TOURNEY_LEADERBOARD_ITEM_CHIPS_TXT);
		ColorUtils.resetTextColor (userRank, ColorData.TOURNEY_LEADERBOARD_ITEM_RANK_TXT);
	}
}
