/*
 * Fills a grid with one clickable row for each unread message that MainApp returns. A click closes
 * the dialog, looks up the sender among the friends and opens a chat with that friend. The chat
 * goes through the DialogManager found under Const.GO_DIALOGS when a table view controller exists,
 * and through the lobby's MainActivity when it does not. Closing also puts the unread-messages
 * button back in its normal, clickable state, and at a table it tells the DialogManager that the
 * dialog has closed.
 */
using System.Collections.Generic;
using UnityEngine;
using TeenPatti.Data;
using TeenPatti.Game;
using TeenPatti.NetworkInterface;
using TeenPatti.UiScripts;
using TeenPatti.Utils;

/// <summary>
/// The list of unread private chat messages (lobby and table); clicking one opens the chat with its sender.
/// </summary>
public class UnreadChatMsgDialog : MonoBehaviour
{
    public GameObject msgGrid;
    public GameObject msgItem;
    public GameObject unreadMessageButton;

    public void initMsgDialog()
    {
        // Destroy takes effect at the end of the frame, so childCount does not shrink during this
        // loop and every old row is reached.
        for (int i = 0; i < msgGrid.transform.childCount; i++)
        {
            Destroy(msgGrid.transform.GetChild(i).gameObject);
        }
        List<GameMessageStruct> messages = MainApp.m_mainApp.getUnreadMessage();
        foreach (GameMessageStruct message in messages)
        {
            addNewMessage(message);
        }
        repositionGrid();
    }

    public void addNewMessage(GameMessageStruct message)
    {
        GameObject item = NGUITools.AddChild(msgGrid, msgItem);
        item.SetActive(true);
        item.transform.Find("Name").GetComponent<UILabel>().text = message.PlayerName;
        item.transform.Find("Message").GetComponent<UILabel>().text = message.Message;
        // The lambda captures this row's own message, so each row opens the chat with its own
        // sender.
        UIEventListener.Get(item).onClick = go => openChat(message);
    }

    public void repositionGrid()
    {
        msgGrid.GetComponent<UIGrid>().Reposition();
    }

    private void openChat(GameMessageStruct message)
    {
        Friend friend = MainApp.m_mainApp.FriendStore.GetFriendByJabberId(message.Sender);
        // The dialog closes before the lookup result is checked, so a click on a sender who is not
        // a friend closes it and does nothing more.
        onCloseButtonClick();
        if (friend == null)
        {
            return;
        }
        if (TeenPattiViewController.getInstance() != null)
        {
            GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>().openChatWithFriendsFromLeaderboard(friend);
        }
        else
        {
            MainApplication.mApp.mainPanel.GetComponent<MainActivity>().openChatWithfriend(friend);
        }
    }

    public void onCloseButtonClick()
    {
        gameObject.SetActive(false);
        // Restoring the normal state and re-enabling the collider lets the button be pressed again
        // to reopen the list.
        unreadMessageButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        unreadMessageButton.GetComponent<BoxCollider>().enabled = true;
        if (TeenPattiViewController.getInstance() != null)
        {
            GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>().closeUnreadMessagesDialogue();
        }
    }
}
