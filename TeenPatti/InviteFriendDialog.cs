/*
 * Drives a friend panel shown either as a leaderboard or as a search-and-invite list, chosen by
 * isLeaderboard before enabling. In invite mode, the Send button does four things: it invites the
 * selected in-game friends, held as Jids, to the current private table through MainApp; it logs
 * the invite event; it starts the close animation; and it sends a Facebook app request to the
 * selected non-game friend IDs. OnEnable arranges and colours the panel, each search rebuilds the
 * grid through InfiniteListPopulator, and the close coroutine slides everything away before
 * deactivating. OnDisable then empties both selection lists and the grid.
 */
using UnityEngine;
using System.Collections;
using TeenPatti.UiScripts;
using libjingleCSharp.Source.XMPP;
using System.Collections.Generic;
using TeenPatti.Game;
using TeenPatti.Utils;
using Facebook.Unity;
using TeenPatti.NetworkInterface;
using System;
using TeenPatti.Helpers;

public class InviteFriendDialog : MonoBehaviour
{
    public GameObject friendsListGrid;
    public GameObject searchButtonHolder;
    public GameObject searchButton;
    public GameObject cancelButton;
    public GameObject sendInviteButton;
    public GameObject scrollHolder;
    public GameObject transparentBG;
    public GameObject BGtop;
    public GameObject BGbottom;
    public GameObject BGcenter;
    public GameObject leaderBoardHeader;

    UIInput input;
   
    /// <summary>
    /// Selected in-game friends as Jids; friends outside the game are kept by ID in the string list
    /// below, and both lists are emptied on disable.
    /// </summary>
    public List<Jid> selectedGameFriendJids = new List<Jid>();
    public List<string> selectedNonGameFriendIDs = new List<string>();

    /// <summary>
    /// Read on enable and on close, so it must be set before activation to choose between the two
    /// layouts.
    /// </summary>
    public bool isLeaderboard = true;
    void OnEnable()
    {
        // Puts back what the close animation moved and stops the background's alpha tween so the
        // fixed dim alpha holds.
        gameObject.transform.localPosition = Vector3.zero;
        transparentBG.GetComponent<TweenAlpha>().enabled = false;
        transparentBG.GetComponent<UISprite>().alpha = 0.7764706f;
        transparentBG.GetComponent<UISprite>().leftAnchor.Set(1f,0f);
        transparentBG.GetComponent<UISprite>().rightAnchor.Set(1f, 0f);
        transparentBG.SetActive(true);
        cancelButton.SetActive(true);
        input = searchButton.GetComponent<UIInput>();

        if (!isLeaderboard)
        {
            input.value = string.Empty;
            // The bottom edge of the scroll area is raised 90 units for the bottom bar in search
            // mode and left at 0 for the leaderboard.
            scrollHolder.GetComponent<UIPanel>().bottomAnchor.absolute = 90;
            sendInviteButton.SetActive(true);
            BGbottom.SetActive(true);
            searchButtonHolder.SetActive(true);
            leaderBoardHeader.SetActive(false);
        }
        else
        {
            scrollHolder.GetComponent<UIPanel>().bottomAnchor.absolute = 0;
            sendInviteButton.SetActive(false);
            BGbottom.SetActive(false);
            searchButtonHolder.SetActive(false);
            leaderBoardHeader.SetActive(true);
        }
        fixColorProfile();
    }

    private void fixColorProfile()
    {
        ColorUtils.resetDefaultSpriteColor(BGtop, ColorData.LEADERBOARD_TOP_BG);
        ColorUtils.resetDefaultSpriteColor(BGbottom, ColorData.LEADERBOARD_BOTTOM_BG);
        ColorUtils.resetDefaultSpriteColor(leaderBoardHeader, ColorData.LEADERBOARD_TOP_BG);
        ColorUtils.resetDefaultSpriteColor(BGcenter, ColorData.LEADERBOARD_CENTER_BG);

        ColorUtils.resetDefaultButtonColor(cancelButton, ColorData.CIRCULAR_BUTTON);
        ColorUtils.resetDefaultButtonColor(sendInviteButton, ColorData.LEADERBOARD_INVITE_BG);

    }

    public void OnSearchClicked()
    {
        // A value that changes under TrimEnd has trailing whitespace, so "abc " returns here
        // without a search.
        if (input.value != input.value.TrimEnd())
        {
            return;
        }
        // The grid is emptied before the populator loads results for the new query.
        destroyFriendList();
        scrollHolder.GetComponent< InfiniteListPopulator>().searchFriends(input.value);
    }

    public void OnSendInviteClicked()
    {
        // The private table invite runs only when at least one in-game friend is selected; the
        // table id comes from the running TeenPattiGame.
        if (selectedGameFriendJids.Count > 0)
        {

            MainApp.m_mainApp.InviteFriendToPrivateTable(TeenPattiGame.getInstance().getTableId(), selectedGameFriendJids);
            AppsFlyerEventLogger.AddFriendInviteEvent();
        }
        // Closing first does not lose the selections: the close coroutine waits 0.5 seconds before
        // deactivating, and the lists are cleared only in OnDisable, so sendInviteNonGamefriend
        // still sees them.
        OnCloseClicked();
       sendInviteNonGamefriend();
    }

    void sendInviteNonGamefriend()
    {
        if (selectedNonGameFriendIDs.Count == 0)
        {
            return;
        }
        string[] array = selectedNonGameFriendIDs.ToArray();
        // Sends the fixed message to all selected IDs with no filters, exclusions or maximum,
        // empty data, the given title and appRequestCallback.
        FB.AppRequest("Come play this great game!", array, null, null, null, String.Empty, "App Request:: Teenpatti", appRequestCallback);

    }

    void appRequestCallback(IResult response)
    {

    }
    public void OnCloseClicked()
    {
        closeDialog();
    }
    public void closeDialog()
    {
        if (!isLeaderboard)
        {
            input.value = string.Empty;
        }
        // If the leaderboard has an expanded entry or confirmation showing, that is dismissed
        // instead and the panel stays open until the next close.
        if (isLeaderboard)
        {

            InfiniteListPopulatorLeaderBoard leaderBoardPopulator = scrollHolder.GetComponent<InfiniteListPopulatorLeaderBoard>();
            if (leaderBoardPopulator.expandSprite.activeInHierarchy || leaderBoardPopulator.confirmationDialogue.activeInHierarchy)
            {
                leaderBoardPopulator.disableExpandSprite();
                return;
            }
        }
        StartCoroutine(onCloseAnim());
    }

    IEnumerator onCloseAnim()
    {
        cancelButton.SetActive(false);
        // Tweens are created per close and destroyed after it; the panel slides 600 units left and
        // the background from where it stands to 2000 units right, each over 0.5 seconds.
        TweenPosition ts = gameObject.AddComponent<TweenPosition>();
        ts.to = new Vector3(-600f, 0f, 0f);
        ts.from = Vector3.zero;
        ts.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 0.5f, 1f);
        ts.duration = 0.5f;
        ts.PlayForward();

        TweenPosition ts1 = transparentBG.AddComponent<TweenPosition>();
        ts1.from = transparentBG.transform.localPosition;
        ts1.to = new Vector3(2000f, 0f, 0f);
        ts1.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 0.5f, 1f);
        ts1.duration = 0.5f;
        ts1.PlayForward();

        // Deactivation waits for the full tween duration so the slide is seen.
        yield return new WaitForSeconds(ts.duration);
        Destroy(ts);
        Destroy(ts1);
        gameObject.SetActive(false);
        transparentBG.SetActive(false);
        // Reset to zero so the next open starts in place.
        gameObject.transform.localPosition = Vector3.zero;
        // Dialog manager flags are reset only while a TeenPattiViewController instance exists.
        if (TeenPattiViewController.getInstance() != null)
        {
            DialogManager dialogMgr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            dialogMgr.isInviteFriendDialogActive = false;
            dialogMgr.isLeaderBoardActive = false;
        }
    }

    void destroyFriendList()
    {
        // The count is fixed before the loop; Destroy is deferred to the end of the frame, so
        // GetChild(i) still finds each child.
        int gridChildCount = friendsListGrid.transform.childCount;

        for (int i = 0; i < gridChildCount; i++)
        {
            Destroy(friendsListGrid.transform.GetChild(i).gameObject);
        }
    }
    void OnDisable()
    {
        // Runs when the close animation deactivates the panel, emptying both selections and the
        // grid.
        selectedGameFriendJids.Clear();
        selectedNonGameFriendIDs.Clear();
      destroyFriendList();
    }
}
