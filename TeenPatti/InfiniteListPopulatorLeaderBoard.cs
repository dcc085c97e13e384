/*
 * Opening the dialog subscribes to the leaderboard events and asks MainApp for the leaderboard.
 * HandleLeaderBoardSuccess then builds one LeaderBoardItem per friend. Pressing an item closes any
 * open expand panel. When a friend's table info arrives, HandleFriendTableInfo shows it and stores
 * the table id, which the join and confirm handlers use. Closing the panel clears friendTableId,
 * so join does nothing until new table info comes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TeenPatti.Data;
using TeenPatti.Game;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.UiScripts;
using TeenPatti.UiScripts.LeaderBoard;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

/// <summary>
/// Fills the friends dialog with the leaderboard (the player's friends by rank). Clicking a friend
/// shows where the friend plays (expandSprite), from where the player can join the friend's table;
/// at a table the player first confirms leaving it (confirmationDialogue).
/// </summary>
public class InfiniteListPopulatorLeaderBoard : MonoBehaviour
{
    public GameObject itemPrefab;
    public GameObject table;
    public UIScrollView draggablePanel;
    public GameObject expandSprite;
    public UILabel expandMessage;
    public GameObject joinButton;
    public GameObject confirmationDialogue;

    /// <summary>
    /// The items built by the last leaderboard answer, destroyed by clearItems.
    /// </summary>
    private List<LeaderBoardItem> items = new List<LeaderBoardItem>();
    /// <summary>
    /// -1 means no item is pressed.
    /// </summary>
    private int pressedItem = -1;
    /// <summary>
    /// The table id of the friend shown in the expand panel; null while the panel is closed.
    /// </summary>
    private string friendTableId;

    void OnEnable()
    {
        MainApp.m_mainApp.OnLeaderBoardSuccess += HandleLeaderBoardSuccess;
        MainApp.m_mainApp.OnLeaderBoardPlayerInfoRetrieved += HandleFriendTableInfo;
        disableExpandSprite();
        // The answer comes later through OnLeaderBoardSuccess, subscribed just above.
        MainApp.m_mainApp.getLeaderBoard();
    }

    void OnDisable()
    {
        MainApp.m_mainApp.OnLeaderBoardSuccess -= HandleLeaderBoardSuccess;
        MainApp.m_mainApp.OnLeaderBoardPlayerInfoRetrieved -= HandleFriendTableInfo;
        disableExpandSprite();
        clearItems();
    }

    void HandleLeaderBoardSuccess(object sender, GenericEventArgs1<List<Friend>> e)
    {
        clearItems();
        List<Friend> friends = e.data_;
        // Sort uses Friend.CompareTo and changes the event's list in place. Rows are therefore in
        // name order, and the rank icons 1–3 go to the first three names in that order.
        friends.Sort();
        for (int i = 0; i < friends.Count; i++)
        {
            Friend friend = friends[i];
            GameObject go = NGUITools.AddChild(table, itemPrefab);
            go.SetActive(true);
            LeaderBoardItem item = go.GetComponent<LeaderBoardItem>();
            item.listPopulator = this;
            item.itemNumber = i;
            item.itemDataIndex = i;
            item.panel = GetComponent<UIPanel>();
            // Every friend here must have a non-null FriendJid; Friend leaves it null for an empty
            // jid.
            item.Jid = friend.FriendJid.Str();
            item.setUserName(friend.FriendName);
            item.setUserChips(friend.Money);
            item.setUserLevel(friend.Level);
            item.setUserOnline(friend.IsOnline);
            item.setActiveRankIcon(i < 3, i + 1);
            // Without an avatar, the item keeps the image from its prefab.
            if (friend.AvatarImage != null)
            {
                item.setUserImage(friend.AvatarImage);
            }
            items.Add(item);
        }
        table.GetComponent<UIGrid>().Reposition();
        draggablePanel.ResetPosition();
    }

    void HandleFriendTableInfo(object sender, GenericEventArgs1<PlayerTableInfo> e)
    {
        // m_join decides whether the join button shows. The table id is kept for
        // onJoinButtonClick.
        enableExpandSprite(e.data_.m_message, e.data_.m_join);
        friendTableId = e.data_.m_tableId;
    }

    public void enableExpandSprite(string message, bool canJoin)
    {
        expandMessage.text = message;
        joinButton.SetActive(canJoin);
        confirmationDialogue.SetActive(false);
        expandSprite.SetActive(true);
    }

    public void disableExpandSprite()
    {
        expandSprite.SetActive(false);
        confirmationDialogue.SetActive(false);
        friendTableId = null;
    }

    public void itemIsPressed(int itemDataIndex, bool isDown)
    {
        if (isDown)
        {
            // Only a press down matters: it records the item and closes the panel opened for any
            // earlier friend.
            pressedItem = itemDataIndex;
            disableExpandSprite();
        }
    }

    /// <summary>
    /// Waits to the end of the frame, then closes the panel only if itemNumber is the pressed item.
    /// This works because itemNumber and itemDataIndex are both set to the row index.
    /// </summary>
    public IEnumerator ItemIsInvisible(int itemNumber)
    {
        yield return new WaitForEndOfFrame();
        if (itemNumber == pressedItem)
        {
            disableExpandSprite();
        }
    }

    public void onJoinButtonClick()
    {
        if (string.IsNullOrEmpty(friendTableId))
        {
            return;
        }
        // A live TeenPattiViewController means the player sits at a table, so leaving it must be
        // confirmed first. Otherwise the friend's table is joined at once.
        if (TeenPattiViewController.getInstance() != null)
        {
            expandSprite.SetActive(false);
            confirmationDialogue.SetActive(true);
        }
        else
        {
            // Copied first, because disableExpandSprite clears friendTableId.
            string tableId = friendTableId;
            disableExpandSprite();
            MainApp.m_mainApp.joinTable(tableId, null);
        }
    }

    public void onConfirmJoinClick()
    {
        string tableId = friendTableId;
        disableExpandSprite();
        // The target table is recorded before leaving the current one, so it is set by the time
        // the leave is handled.
        MainApp.m_mainApp.getAppDelegate().setToJoinTableId(new Jid(tableId));
        MainApp.m_mainApp.getAppDelegate().leaveTable(TeenPattiGame.getInstance().getTableId());
    }

    private void clearItems()
    {
        foreach (LeaderBoardItem item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();
        // The press is reset so that a stale index can't close the panel after the list is
        // rebuilt.
        pressedItem = -1;
    }
}
