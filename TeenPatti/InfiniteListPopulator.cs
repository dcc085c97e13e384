/*
 * Each time the dialog opens, it builds one item per friend from the store's full list, or from
 * FindList after a name search. Selection is not kept here: isSelected and toggle read and change
 * the lists of whichever invite dialog is a parent. Game friends are tracked by Jid and the others
 * by FriendId, so items rebuilt later still show the right state.
 */
using UnityEngine;
using System.Collections.Generic;
using TeenPatti.Data;
using TeenPatti.NetworkInterface;
using libjingleCSharp.Source.XMPP;

/// <summary>
/// Fills the friends dialog with the friends to invite to the private table (all of them, or those
/// found by name); clicking a friend selects or unselects it in the dialog's invite lists
/// (game friends by Jid, the others by their Facebook id).
/// </summary>
public class InfiniteListPopulator : MonoBehaviour
{
    public GameObject itemPrefab;
    public GameObject table;

    void OnEnable()
    {
        showFriends(MainApp.m_mainApp.FriendStore.RealBuddyList);
    }

    void OnDisable()
    {
        clearItems();
    }

    public void searchFriends(string text)
    {
        FriendStore store = MainApp.m_mainApp.FriendStore;
        // FindFriendByName fills store.FindList, which the next line reads.
        store.FindFriendByName(text);
        showFriends(store.FindList);
    }

    private void showFriends(IList<Friend> friends)
    {
        clearItems();
        foreach (Friend friend in friends)
        {
            // A copy made for each pass, so each click handler captures its own friend and not the
            // loop variable.
            Friend itemFriend = friend;
            GameObject go = NGUITools.AddChild(table, itemPrefab);
            go.SetActive(true);
            go.transform.Find("Name").GetComponent<UILabel>().text = friend.FriendName;
            go.transform.Find("Selected").gameObject.SetActive(isSelected(friend));
            UIEventListener.Get(go).onClick = item => toggle(item, itemFriend);
        }
        table.GetComponent<UIGrid>().Reposition();
    }

    private void toggle(GameObject item, Friend friend)
    {
        // toggle flips the current state. isSelected keeps Add from adding an entry twice.
        bool select = !isSelected(friend);
        if (friend.IsGameFriend)
        {
            if (select) gameFriendJids().Add(friend.FriendJid); else gameFriendJids().Remove(friend.FriendJid);
        }
        else
        {
            if (select) nonGameFriendIds().Add(friend.FriendId); else nonGameFriendIds().Remove(friend.FriendId);
        }
        item.transform.Find("Selected").gameObject.SetActive(select);
    }

    private bool isSelected(Friend friend)
    {
        return friend.IsGameFriend ? gameFriendJids().Contains(friend.FriendJid) : nonGameFriendIds().Contains(friend.FriendId);
    }

    private List<Jid> gameFriendJids()
    {
        InviteFriendDialog dialog = GetComponentInParent<InviteFriendDialog>();
        // InviteFriendDialog is used when it is a parent; otherwise an InviteFriendByUrl parent is
        // required.
        return dialog != null ? dialog.selectedGameFriendJids : GetComponentInParent<InviteFriendByUrl>().selectedGameFriendJids;
    }

    private List<string> nonGameFriendIds()
    {
        InviteFriendDialog dialog = GetComponentInParent<InviteFriendDialog>();
        return dialog != null ? dialog.selectedNonGameFriendIDs : GetComponentInParent<InviteFriendByUrl>().selectedNonGameFriendIDs;
    }

    private void clearItems()
    {
        // Counting down keeps the indices valid while children are detached.
        for (int i = table.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = table.transform.GetChild(i);
            // Detaching at once removes old items from the table before the deferred Destroy, so
            // the next Reposition lays out only the new items. This is skipped while the component
            // is being disabled.
            if (isActiveAndEnabled) child.parent = null;
            Destroy(child.gameObject);
        }
    }
}
