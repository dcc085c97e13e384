using UnityEngine;

/// <summary>
/// This is the label pair filled by SixCardTournamentPanel.SetRankAmounts, one per rank row.
/// </summary>
public class RankAmountInfo : MonoBehaviour
{
	public UILabel Rank;

	public UILabel Amount;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
