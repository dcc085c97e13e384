/*
 * Builds a grid with one row for each team summary of each match, so a match with two team
 * summaries gives two rows with the same match name. Bet and won amounts go through
 * NumberFormatter. Closing destroys the rows and hides the screen, and clearing notifications is
 * handed to MainApp.
 */
using System.Collections.Generic;
using TeenPatti.NetworkInterface;
using TeenPatti.Helpers;
using TeenPatti.Structs;
using UnityEngine;

/// <summary>
/// The results of the matches the player bet on (one row per match and team), from which the
/// winnings are withdrawn (BettingController.onWithDrawMoneyButtonClick) or the notices cleared.
/// </summary>
public class WithDrawMoney : MonoBehaviour
{
    public GameObject matchTable;
    public GameObject matchRow;

    public void createWithdrawMoneyScreen(List<MatchStruct> matches)
    {
        // The old rows go first, so a second call replaces the table rather than adding to it.
        clearTable();
        foreach (MatchStruct match in matches)
        {
            foreach (MatchSummryStruct summary in match.TeamsBetSummary)
            {
                GameObject row = NGUITools.AddChild(matchTable, matchRow);
                row.SetActive(true);
                row.transform.Find("MatchName").GetComponent<UILabel>().text = match.matchName;
                row.transform.Find("TeamName").GetComponent<UILabel>().text = summary.teamName;
                row.transform.Find("BetAmount").GetComponent<UILabel>().text = NumberFormatter.FormatNumber(summary.totalBetAmt);
                row.transform.Find("WonAmount").GetComponent<UILabel>().text = NumberFormatter.FormatNumber(summary.totalWonAmt);
                row.transform.Find("Status").GetComponent<UILabel>().text = summary.betStatus;
            }
        }
        matchTable.GetComponent<UIGrid>().Reposition();
    }

    public void onClearNotificationButtonClick()
    {
        MainApp.m_mainApp.clearNotification();
    }

    public void closeScreen()
    {
        clearTable();
        gameObject.SetActive(false);
    }

    private void clearTable()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed and every row is
        // reached.
        for (int i = 0; i < matchTable.transform.childCount; i++)
        {
            Destroy(matchTable.transform.GetChild(i).gameObject);
        }
    }
}
