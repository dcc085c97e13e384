/*
 * Fills two NGUI grids with bet rows. setYourBetHistory and setFriendBetHistory each clear their
 * table, then either show the empty state or clone a row prefab for each bet through addRow and
 * let UIGrid lay the rows out. Rows show team, bet count and amounts from BetHistoryInfoStruct,
 * and friend rows add a name. The empty and details panels are switched on the BettingController
 * instance.
 */
using System.Collections.Generic;
using TeenPatti.Data;
using TeenPatti.NetworkInterface;
using TeenPatti.Helpers;
using TeenPatti.Structs;
using UnityEngine;

/// <summary>
/// The bets placed on the current match: the player's own (one row per team) and those of the
/// player's friends (one row per friend and team).
/// </summary>
public class BetHistory : MonoBehaviour
{
    public GameObject yourBetTable;
    public GameObject friendBetTable;
    public GameObject yourBetRow;
    public GameObject friendBetRow;

    public void setYourBetHistory(List<BetHistoryInfoStruct> bets)
    {
        BettingController controller = BettingController.LazyInstance;
        // The table is cleared before the empty check, so a null or empty list still removes the
        // rows of an earlier call.
        resetYourUiTable();
        if (bets == null || bets.Count == 0)
        {
            controller.NoBetPlacedLabel.SetActive(true);
            return;
        }
        controller.NoBetPlaced.SetActive(false);
        controller.yourBetDetails.SetActive(true);
        foreach (BetHistoryInfoStruct bet in bets)
        {
            addRow(yourBetTable, yourBetRow, null, bet);
        }
        // Reposition runs once, after all rows are added, so the grid lays them out in order.
        yourBetTable.GetComponent<UIGrid>().Reposition();
    }

    public void setFriendBetHistory(List<FriendBetStruct> friendBets)
    {
        BettingController controller = BettingController.LazyInstance;
        resetFreindUiTable();
        if (friendBets == null || friendBets.Count == 0)
        {
            controller.NoBetPlacedLabel.SetActive(true);
            return;
        }
        controller.NoBetPlaced.SetActive(false);
        controller.friendBetDetails.SetActive(true);
        foreach (FriendBetStruct friendBet in friendBets)
        {
            Friend friend = MainApp.m_mainApp.FriendStore.GetFriend(friendBet.friendId);
            // When FriendStore has no such friend, the row shows the raw friend id instead.
            string friendName = friend != null ? friend.FriendName : friendBet.friendId;
            // A friend with bets on two teams gives two rows, both with the same name.
            foreach (BetHistoryInfoStruct bet in friendBet.Bets)
            {
                addRow(friendBetTable, friendBetRow, friendName, bet);
            }
        }
        friendBetTable.GetComponent<UIGrid>().Reposition();
    }

    private void addRow(GameObject table, GameObject rowPrefab, string friendName, BetHistoryInfoStruct bet)
    {
        GameObject row = NGUITools.AddChild(table, rowPrefab);
        row.SetActive(true);
        // Own rows pass a null name, so only friend rows look up a FriendName child.
        if (friendName != null)
        {
            row.transform.Find("FriendName").GetComponent<UILabel>().text = friendName;
        }
        row.transform.Find("TeamName").GetComponent<UILabel>().text = bet.mTeamName;
        row.transform.Find("BetCount").GetComponent<UILabel>().text = bet.mBetCount;
        row.transform.Find("BetAmount").GetComponent<UILabel>().text = NumberFormatter.FormatNumber(bet.mTotalBetAmount);
        row.transform.Find("WonAmount").GetComponent<UILabel>().text = NumberFormatter.FormatNumber(bet.mTotalBetWonAmount);
        // With an empty URL no flag is fetched, and the prefab's own texture stays.
        if (!string.IsNullOrEmpty(bet.mTeamFlagUrl))
        {
            BettingController.LazyInstance.setTeamFlagTexture(bet.mTeamFlagUrl, bet.mTeamName, row.transform.Find("TeamFlag").GetComponent<UITexture>(), null);
        }
    }

    public void resetYourUiTable()
    {
        clearTable(yourBetTable);
    }

    public void resetFreindUiTable()
    {
        clearTable(friendBetTable);
    }

    private void clearTable(GameObject table)
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during this loop
        // and each child is visited once.
        for (int i = 0; i < table.transform.childCount; i++)
        {
            Destroy(table.transform.GetChild(i).gameObject);
        }
    }

    public void onContinueBetButtonClick()
    {
        BettingController.LazyInstance.onContinueButtonClick(gameObject);
    }
}
