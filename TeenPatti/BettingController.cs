/*
 * Drives the betting UI as a small state machine over child screens. Button handlers show the
 * local wait dialog and ask MainApp for data. MainApp answers through events that this object
 * subscribes to in OnEnable and drops in OnDisable; those handlers close the dialog and fill or
 * open a child screen. Two fields, the current screen and the previous one, decide where the back
 * button goes; HandleBackButton and ActivateOrDeactivateScreen read them. Team flag images are
 * cached in persistent storage, each beside a small file holding the URL it came from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using libjingleCSharp.Source.talk_base;
using TeenPatti.Data;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.UiScripts;
using UnityEngine;

public class BettingController : MonoBehaviour
{
    public GameObject betScreenWithoutNotification;
    public GameObject upComingMatches;
    public GameObject betHistory;
    public GameObject yourBetDetails;
    public GameObject friendBetDetails;
    public GameObject withDrawMoneyScreen;
    public GameObject mainActivity;
    public GameObject infoScreen;
    public GameObject YourBetButton;
    public GameObject YourBetButtonBrown;
    public GameObject YourFriendBetButton;
    public GameObject YourFriendBetButtonBrown;
    public GameObject NoBetPlaced;
    public GameObject NoBetPlacedLabel;
    public GameObject CommanBettingBackground;
    public TeenPatti.Helpers.AlertDialog BettingDialog;

    /// <summary>
    /// Set in Awake, so it stays null until this component has awakened; if several instances
    /// exist, the one that woke last is kept.
    /// </summary>
    public static BettingController LazyInstance;

    /// <summary>
    /// A previous value of NONE marks the current screen as top-level, so back leaves betting
    /// instead of stepping back to another screen.
    /// </summary>
    public enum BettingScreen
    {
        NONE,
        UP_COMING_MATCHES_WEB_VIEW,
        BETSCREEN,
        BETHISTORY,
        WITHDRAW_MONEY_SCREEN,
        INFO_SCREEN,
        COMPLETE_HISTORY,
        BUY_CHIPS
    }

    /// <summary>
    /// These two fields hold only one step of history, not a stack. Each button handler sets both,
    /// and OnDisable resets both to NONE.
    /// </summary>
    public BettingScreen CurrentActivatedBettingScreen = BettingScreen.NONE;
    public BettingScreen PreviousAcivatedBettingScreen = BettingScreen.NONE;


    public void Awake()
    {
        LazyInstance = this;
    }

    void Start()
    {
    }

    /// <summary>
    /// The screen does not open here; a match-info reply reaches setMatchInfo through
    /// onGetMatchInfoSuccess. An error arrives in onGetBetMatchesError, which closes betting.
    /// </summary>
    public void enableBetScreenWithoutNotification()
    {
        BettingDialog.showDialogue("Retrieving Betting....");
        MainApp.m_mainApp.GetBetMatches();
    }

    /// <summary>
    /// The reply comes back through onGetBetNotificationSuccess, which opens the withdraw screen as
    /// a top-level screen.
    /// </summary>
    public void enableBetScreenWithNotification()
    {
        BettingDialog.showDialogue("Retrieving Betting....");
        MainApp.m_mainApp.getBetNotifications();
    }

    /// <summary>
    /// If the previous screen is BETSCREEN, the user is on a sub-screen opened from the bet screen,
    /// so a late reply is dropped and does not pull them back. Example: after tapping info (current
    /// INFO_SCREEN, previous BETSCREEN), an arriving match info returns at once. Otherwise the bet
    /// screen becomes the top-level current screen.
    /// </summary>
    void setMatchInfo(MatchInfoStruct mis, long userMoney, bool animateOdds)
    {
        if (PreviousAcivatedBettingScreen == BettingScreen.BETSCREEN)
        {
            return;
        }
        else if (CurrentActivatedBettingScreen != BettingScreen.BETSCREEN)
        {
            PreviousAcivatedBettingScreen = BettingScreen.NONE;
            CurrentActivatedBettingScreen = BettingScreen.BETSCREEN;
        }

        BettingDialog.closeDialogue();
        SendBGDown();
        betScreenWithoutNotification.SetActive(true);
        betScreenWithoutNotification.GetComponent<BettingMatch>().SetMatchInfo(mis, userMoney, animateOdds);
    }

    /// <summary>
    /// Opened from the bet screen, so the previous screen is BETSCREEN and back goes through
    /// ActivateOrDeactivateScreen into InfoScreen's own continue handler.
    /// </summary>
    public void onInfoButtonClick()
    {
        if (CurrentActivatedBettingScreen != BettingScreen.INFO_SCREEN)
        {
            PreviousAcivatedBettingScreen = BettingScreen.BETSCREEN;
            CurrentActivatedBettingScreen = BettingScreen.INFO_SCREEN;
        }

        // This MainApp flag is set on every sub-screen opened from the bet screen and cleared in
        // OnEnable and OnDisable.
        MainApp.m_mainApp.showCurrentBettingTeams = true;
        disableScreen(betScreenWithoutNotification);
        infoScreen.SetActive(true);
    }

    /// <summary>
    /// Reached from the withdraw screen and shown in the shared web view. Back from here runs the
    /// COMPLETE_HISTORY case, which closes the web view and opens bet history.
    /// </summary>
    public void onCompleteHistoryButtonClick()
    {
        if (CurrentActivatedBettingScreen != BettingScreen.COMPLETE_HISTORY)
        {
            PreviousAcivatedBettingScreen = BettingScreen.WITHDRAW_MONEY_SCREEN;
            CurrentActivatedBettingScreen = BettingScreen.COMPLETE_HISTORY;
        }

        // Both history tables are cleared so stale rows are not left behind while the web view is
        // showing.
        betHistory.GetComponent<BetHistory>().resetYourUiTable();
        betHistory.GetComponent<BetHistory>().resetFreindUiTable();
        // The stored URL can carry Facebook placeholders, which must be filled in before it is
        // loaded.
        string url = MainApp.m_mainApp.BettingInfo.m_betHistoryUrl;
        url = replaceFacebookCredentials(url);
        string title = "Your Bet History";
        disableScreen(withDrawMoneyScreen);
        setWebView(url, title);


    }

    /// <summary>
    /// Your rows arrive in onGetBetHistorySuccess. On error the dialog only closes, so the
    /// NoBetPlaced panel, with its label hidden, stays as the visible state.
    /// </summary>
    public void onBetHistoryButtonClick()
    {
        BettingDialog.showDialogue("Getting Info....");
        if (CurrentActivatedBettingScreen != BettingScreen.BETHISTORY)
        {
            PreviousAcivatedBettingScreen = BettingScreen.BETSCREEN;
            CurrentActivatedBettingScreen = BettingScreen.BETHISTORY;
        }

        MainApp.m_mainApp.showCurrentBettingTeams = true;
        disableScreen(betScreenWithoutNotification);
        disableScreen(friendBetDetails);
        NoBetPlacedLabel.SetActive(false);
        NoBetPlaced.SetActive(true);
        betHistory.SetActive(true);
        betHistory.GetComponent<BetHistory>().resetYourUiTable();
        // true selects the your-bets tab; see OnToggeleBetButtons.
        OnToggeleBetButtons(true);
        MainApp.m_mainApp.getMyCurrentMatchBetHistory();
    }

    /// <summary>
    /// Data is fetched again only when your details panel is hidden. Tapping the tab that is
    /// already shown just sets the buttons again.
    /// </summary>
    public void onYourBetHistoryButtonClick()
    {
        OnToggeleBetButtons(true);

        if (!yourBetDetails.activeSelf)
        {
            BettingDialog.showDialogue("Getting Info....");
            betHistory.GetComponent<BetHistory>().resetFreindUiTable();
            disableScreen(friendBetDetails);
            NoBetPlacedLabel.SetActive(false);
            NoBetPlaced.SetActive(true);
            MainApp.m_mainApp.getMyCurrentMatchBetHistory();
        }
    }

    /// <summary>
    /// Mirrors the your-bets tab: it clears your table, hides your panel and asks for friends'
    /// bets, which arrive in onGetFriendsBetHistorySuccess.
    /// </summary>
    public void onFriendHistoryButtonClick()
    {
        OnToggeleBetButtons(false);
        if (!friendBetDetails.activeSelf)
        {
            BettingDialog.showDialogue("Getting Info....");
            betHistory.GetComponent<BetHistory>().resetYourUiTable();
            disableScreen(yourBetDetails);
            NoBetPlacedLabel.SetActive(false);
            NoBetPlaced.SetActive(true);
            MainApp.m_mainApp.getFrndsCurrentMatchBetHistory();
        }
    }

    /// <summary>
    /// The bet views are reset before the request; the new match comes back through
    /// onGetMatchInfoSuccess into setMatchInfo.
    /// </summary>
    public void onGetNextMatchDetailsButtonClick()
    {
        betScreenWithoutNotification.GetComponent<BettingMatch>().resetViews();
        BettingDialog.showDialogue("Retrieving Next Match Info....");
        MainApp.m_mainApp.getNextMatchInfo();
    }

    /// <summary>
    /// On success onWithdrawMoneySuccess deactivates the whole betting object; on error only an
    /// alert is shown.
    /// </summary>
    public void onWithDrawMoneyButtonClick()
    {
        BettingDialog.showDialogue("Withdrawing Money....");
        MainApp.m_mainApp.withdrawMoney();
    }

    /// <summary>
    /// The parameter hides the inherited gameObject property, so disableScreen hides the screen
    /// passed in, not this controller.
    /// </summary>
    public void onContinueButtonClick(GameObject gameObject)
    {
        if (CurrentActivatedBettingScreen != BettingScreen.BETSCREEN)
        {
            PreviousAcivatedBettingScreen = BettingScreen.NONE;
            CurrentActivatedBettingScreen = BettingScreen.BETSCREEN;
        }

        disableScreen(gameObject);
        enableBetScreenWithoutNotification();
    }

    /// <summary>
    /// Like the info button, this records BETSCREEN as the previous screen; back from the web view
    /// asks for the matches again.
    /// </summary>
    public void onUpcomingMatchesButtonClick()
    {
        if (CurrentActivatedBettingScreen != BettingScreen.UP_COMING_MATCHES_WEB_VIEW)
        {
            PreviousAcivatedBettingScreen = BettingScreen.BETSCREEN;
            CurrentActivatedBettingScreen = BettingScreen.UP_COMING_MATCHES_WEB_VIEW;
        }
        MainApp.m_mainApp.showCurrentBettingTeams = true;
        string url = MainApp.m_mainApp.BettingInfo.m_upcomingMatchesUrl;
        url = replaceFacebookCredentials(url);
        string title = "UpComing Matches";
        disableScreen(betScreenWithoutNotification);
        setWebView(url, title);

    }

    /// <summary>
    /// Repeated replies while the withdraw screen is already current are ignored. Otherwise the
    /// withdraw screen becomes top-level (previous NONE), so back closes betting.
    /// </summary>
    void onGetBetNotificationSuccess(object sender, TalkEventArgs.GenericEventArgs1<BetNotificationStruct> e)
    {
        if (CurrentActivatedBettingScreen == BettingScreen.WITHDRAW_MONEY_SCREEN)
        {
            return;
        }

        PreviousAcivatedBettingScreen = BettingScreen.NONE;
        CurrentActivatedBettingScreen = BettingScreen.WITHDRAW_MONEY_SCREEN;
        BettingDialog.closeDialogue();
        SendBGDown();
        withDrawMoneyScreen.SetActive(true);
        withDrawMoneyScreen.GetComponent<WithDrawMoney>().createWithdrawMoneyScreen(e.data_.bettingMatchList);

    }

    /// <summary>
    /// The server message goes to the app-wide alert, not BettingDialog, because deactivating this
    /// object next runs OnDisable, which closes BettingDialog and resets all screen state.
    /// </summary>
    void onWithdrawMoneySuccess(object sender, TalkEventArgs.GenericEventArgs1<string> e)
    {
        BettingDialog.closeDialogue();
        MainApplication.mApp.alertDialogue.GetComponent<TeenPatti.Helpers.AlertDialog>().showDialogue(e.data_);
        withDrawMoneyScreen.GetComponent<WithDrawMoney>().closeScreen();
        if (mainActivity.activeSelf)
        {
            mainActivity.GetComponent<MainActivity>().SetBetIcon();
        }
        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// Fills only your table; friends' rows come through onGetFriendsBetHistorySuccess.
    /// </summary>
    void onGetBetHistorySuccess(object sender, TalkEventArgs.GenericEventArgs1<List<BetHistoryInfoStruct>> e)
    {
        BettingDialog.closeDialogue();
        betHistory.GetComponent<BetHistory>().setYourBetHistory(e.data_);
    }

    /// <summary>
    /// Match-list and match-info errors close betting entirely. Odds, notification, withdraw and
    /// bet-place errors only alert, and bet-place alerts only on the bet screen. History and
    /// clear-notification errors just close the dialog.
    /// </summary>
    void onGetBetMatchesError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
    {
        BettingDialog.closeDialogue();
        MainApplication.mApp.alertDialogue.GetComponent<TeenPatti.Helpers.AlertDialog>().showDialogue(e.data_);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The three values are the match, the user's money and the flag for animating odds, passed on
    /// in that order.
    /// </summary>
    void onGetMatchInfoSuccess(object sender, TalkEventArgs.GenericEventArgs3<MatchInfoStruct, long, bool> e)
    {
        BettingDialog.closeDialogue();
        setMatchInfo(e.data1_, e.data2_, e.data3_);
    }

    void onGetMatchInfoError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
    {
        BettingDialog.closeDialogue();
        MainApplication.mApp.alertDialogue.GetComponent<TeenPatti.Helpers.AlertDialog>().showDialogue(e.data_);
        this.gameObject.SetActive(false);
    }

    void onGetMatchOddsError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
    {
        BettingDialog.closeDialogue();
        MainApplication.mApp.alertDialogue.GetComponent<TeenPatti.Helpers.AlertDialog>().showDialogue(e.data_);
    }

    void onGetBetNotificationError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
    {
        BettingDialog.closeDialogue();
        MainApplication.mApp.alertDialogue.GetComponent<TeenPatti.Helpers.AlertDialog>().showDialogue(e.data_);
    }

    void onWithdrawMoneyError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
    {
        BettingDialog.closeDialogue();
        MainApplication.mApp.alertDialogue.GetComponent<TeenPatti.Helpers.AlertDialog>().showDialogue(e.data_);
    }

    void onGetBetHistoryError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
    {
        BettingDialog.closeDialogue();
    }

    void onGetFriendsBetHistorySuccess(object sender, TalkEventArgs.GenericEventArgs1<List<FriendBetStruct>> e)
    {
        BettingDialog.closeDialogue();
        betHistory.GetComponent<BetHistory>().setFriendBetHistory(e.data_);
    }

    void onGetFriendsBetHistoryError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
    {
        BettingDialog.closeDialogue();
    }

    /// <summary>
    /// The local notification count is set to zero, and the bet icon is refreshed only while the
    /// main activity is showing.
    /// </summary>
    void onClearNotificationSuccess(object sender, TalkEventArgs.GenericEventArgs1<string> e)
    {
        BettingDialog.closeDialogue();
        MainApp.m_mainApp.BettingInfo.m_noNotification = 0;
        if (mainActivity.activeSelf)
        {
            mainActivity.GetComponent<MainActivity>().SetBetIcon();
        }
    }

    void onClearNotificationError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
    {
        BettingDialog.closeDialogue();
    }

    void onBetPlaceSuccess(object sender, TalkEventArgs.GenericEventArgs1<SetBetResult> e)
    {
        BettingDialog.closeDialogue();
        betScreenWithoutNotification.GetComponent<BettingMatch>().onBetPlaceSuccess(e.data_);
    }

    /// <summary>
    /// A failed bet raises an alert only while the bet screen is current; on any other screen the
    /// message is dropped.
    /// </summary>
    void onBetPlaceError(object sender, TalkEventArgs.GenericEventArgs1<string> e)
    {
        BettingDialog.closeDialogue();
        if (CurrentActivatedBettingScreen == BettingScreen.BETSCREEN)
        {
            MainApplication.mApp.alertDialogue.GetComponent<TeenPatti.Helpers.AlertDialog>().showDialogue(e.data_);
        }
    }


    /// <summary>
    /// One web view serves both upcoming matches and complete history; only the URL and the title
    /// differ. The URL is assigned before openView is called.
    /// </summary>
    private void setWebView(string url, string title)
    {

        var webViewManager = upComingMatches.GetComponent<UpComingWebViewManager>();
        webViewManager.Url = url;
        webViewManager.openView();
        webViewManager.setTitle(title);
        upComingMatches.SetActive(true);

    }

    /// <summary>
    /// This only deactivates the object; nothing is reset.
    /// </summary>
    private void disableScreen(GameObject screen)
    {
        screen.SetActive(false);
    }

    /// <summary>
    /// The cache is two files named after name in persistentDataPath: a .jpg and a .txt holding the
    /// source link. The cached image is used only when the .jpg exists and the .txt matches link;
    /// otherwise it is downloaded again. Example: when the link for a flag changes, the .txt no
    /// longer matches, so the image is fetched and both files are overwritten.
    /// </summary>
    public void setTeamFlagTexture(string link, string name, UITexture uiTexture, UISprite animation)
    {
        string path = Application.persistentDataPath + "/" + name + ".jpg";
        if (FileHelper.Exists(path) && IsFileHashSame(name, link))
        {
            byte[] imageData = FileHelper.ReadAllBytes(path);
            setImage(imageData, uiTexture, animation);
        }
        else
        {
            StartCoroutine(downloadAndSavePromoImage(link, name, uiTexture, animation));
        }
    }

    /// <summary>
    /// Returns true only when the .txt file exists and its bytes equal the encoded url; a missing
    /// file counts as changed.
    /// </summary>
    public bool IsFileHashSame(string name, string url)
    {
        bool isChanged = false;
        var fileName = Application.persistentDataPath + "/" + name + ".txt";
        if (System.IO.File.Exists(fileName))
        {
            byte[] fileData = FileHelper.ReadAllBytes(fileName);
            byte[] hashData = System.Text.Encoding.Default.GetBytes(url);
            if (!fileData.SequenceEqual(hashData))
            {
                isChanged = true;
            }
        }
        else
        {
            isChanged = true;
        }
        return !isChanged;
    }

    /// <summary>
    /// The 4x4 size is only a starting value, because LoadImage resizes the texture to the decoded
    /// image. The loading sprite is faded almost to invisible rather than deactivated; a destroyed
    /// or missing sprite is skipped by Unity's object bool check.
    /// </summary>
    public void setImage(byte[] image, UITexture uiTexture, UISprite animation)
    {
        Texture2D texture = new Texture2D(4, 4, TextureFormat.RGB24, false);
        texture.LoadImage(image);
        uiTexture.alpha = 1;
        uiTexture.mainTexture = texture;
        if (animation)
        {
            animation.alpha = 0.01f;
        }
    }

    /// <summary>
    /// The spinner shows during the download. On error nothing is applied or written, so the
    /// texture keeps its old image and the spinner stays at full alpha.
    /// </summary>
    private IEnumerator downloadAndSavePromoImage(string link, string name, UITexture uiTexture, UISprite animation)
    {
        if (animation)
        {
            animation.alpha = 1;
        }
        WWW www = new WWW(link);
        yield return www;
        if (www.error != null)
        {

        }
        else
        {
            // The image is shown first; then the .jpg and its .txt link file are written for the
            // next call of setTeamFlagTexture.
            byte[] image = www.bytes;
            setImage(image, uiTexture, animation);
            FileHelper.WriteAllBytes(Application.persistentDataPath + "/" + name + ".jpg", image);
            byte[] hashData = System.Text.Encoding.UTF8.GetBytes(link);
            FileHelper.WriteAllBytes(Application.persistentDataPath + "/" + name + ".txt", hashData);
        }
        // The request is disposed and unreferenced assets unloaded, freeing the downloaded data
        // and any textures no longer in use.
        www.Dispose();
        www = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Fills placeholders in a server URL. Example: "...?id=$FBID$&amp;t=$FBTOKEN$" gets the user's
    /// node id and the stored access token. If there is no current user, $FBID$ is left as literal
    /// text; $FBTOKEN$ is replaced whenever it appears.
    /// </summary>
    private string replaceFacebookCredentials(string Url)
    {
        if (Url.Contains("$FBID$"))
        {
            CurrentUser m_CurrentUser = MainApp.m_mainApp.CurrentUser;
            if (m_CurrentUser != null)
            {
                Url = Url.Replace("$FBID$", m_CurrentUser.FriendJid.Node);
            }
        }

        if (Url.Contains("$FBTOKEN$"))
        {
            Url = Url.Replace("$FBTOKEN$", AppSettings.Instance.FacebookAccessToken);
        }

        return Url;
    }

    /// <summary>
    /// Must list the same handlers as unSubscribeEvents, since OnEnable and OnDisable pair them; a
    /// handler added here but not removed there would be attached again on every enable and run
    /// once more per cycle.
    /// </summary>
    void subscribeEvents()
    {
        MainApp.m_mainApp.onGetBetMatchesError += onGetBetMatchesError;
        MainApp.m_mainApp.onGetMatchInfoSuccess += onGetMatchInfoSuccess;
        MainApp.m_mainApp.onGetMatchInfoError += onGetMatchInfoError;
        MainApp.m_mainApp.onGetMatchOddsError += onGetMatchOddsError;
        MainApp.m_mainApp.onBetPlaceSuccess += onBetPlaceSuccess;
        MainApp.m_mainApp.onBetPlaceError += onBetPlaceError;
        MainApp.m_mainApp.onGetBetNotificationSuccess += onGetBetNotificationSuccess;
        MainApp.m_mainApp.onGetBetNotificationError += onGetBetNotificationError;
        MainApp.m_mainApp.onWithdrawMoneySuccess += onWithdrawMoneySuccess;
        MainApp.m_mainApp.onWithdrawMoneyError += onWithdrawMoneyError;
        MainApp.m_mainApp.onGetBetHistorySuccess += onGetBetHistorySuccess;
        MainApp.m_mainApp.onGetBetHistoryError += onGetBetHistoryError;
        MainApp.m_mainApp.onGetFriendsBetHistorySuccess += onGetFriendsBetHistorySuccess;
        MainApp.m_mainApp.onGetFriendsBetHistoryError += onGetFriendsBetHistoryError;
        MainApp.m_mainApp.onClearNotificationSuccess += onClearNotificationSuccess;
        MainApp.m_mainApp.onClearNotificationError += onClearNotificationError;

    }

    void unSubscribeEvents()
    {
        MainApp.m_mainApp.onGetBetMatchesError -= onGetBetMatchesError;
        MainApp.m_mainApp.onGetMatchInfoSuccess -= onGetMatchInfoSuccess;
        MainApp.m_mainApp.onGetMatchInfoError -= onGetMatchInfoError;
        MainApp.m_mainApp.onGetMatchOddsError -= onGetMatchOddsError;
        MainApp.m_mainApp.onBetPlaceSuccess -= onBetPlaceSuccess;
        MainApp.m_mainApp.onBetPlaceError -= onBetPlaceError;
        MainApp.m_mainApp.onGetBetNotificationSuccess -= onGetBetNotificationSuccess;
        MainApp.m_mainApp.onGetBetNotificationError -= onGetBetNotificationError;
        MainApp.m_mainApp.onWithdrawMoneySuccess -= onWithdrawMoneySuccess;
        MainApp.m_mainApp.onWithdrawMoneyError -= onWithdrawMoneyError;
        MainApp.m_mainApp.onGetBetHistorySuccess -= onGetBetHistorySuccess;
        MainApp.m_mainApp.onGetBetHistoryError -= onGetBetHistoryError;
        MainApp.m_mainApp.onGetFriendsBetHistorySuccess -= onGetFriendsBetHistorySuccess;
        MainApp.m_mainApp.onGetFriendsBetHistoryError -= onGetFriendsBetHistoryError;
        MainApp.m_mainApp.onClearNotificationSuccess -= onClearNotificationSuccess;
        MainApp.m_mainApp.onClearNotificationError -= onClearNotificationError;
    }

    /// <summary>
    /// Every way out of betting (CloseBetting, success and error handlers, back on the withdraw
    /// screen) deactivates this object and ends here, so this is where screen state, MainApp flags
    /// and child screens are reset.
    /// </summary>
    void OnDisable()
    {
        BettingDialog.closeDialogue();

        unSubscribeEvents();
        CurrentActivatedBettingScreen = BettingScreen.NONE;
        PreviousAcivatedBettingScreen = BettingScreen.NONE;
        MainApp.m_mainApp.currentMatchNO = string.Empty;
        MainApp.m_mainApp.showCurrentBettingTeams = false;
        CommanBettingBackground.SetActive(false);

        // The web view is closed only when it is active in the hierarchy; the other screens are
        // simply deactivated.
        if (upComingMatches.activeInHierarchy)
        {
            upComingMatches.GetComponent<UpComingWebViewManager>().closeView();
        }

        if (betScreenWithoutNotification != null)
        {
            betScreenWithoutNotification.SetActive(false);
        }
        betHistory.SetActive(false);
        withDrawMoneyScreen.SetActive(false);
        infoScreen.SetActive(false);
    }

    /// <summary>
    /// true selects your bets: the normal your-bets button is shown with its brown twin hidden, and
    /// the friend buttons get the reverse. Guests never see either friend button.
    /// </summary>
    void OnToggeleBetButtons(bool isYourFriendBetButton)
    {
        YourBetButton.SetActive(isYourFriendBetButton);
        YourBetButtonBrown.SetActive(!isYourFriendBetButton);
        if (!MainApp.m_mainApp.isGuestLoggedIn())
        {
            YourFriendBetButtonBrown.SetActive(isYourFriendBetButton);
            YourFriendBetButton.SetActive(!isYourFriendBetButton);
        }
        else
        {
            YourFriendBetButtonBrown.SetActive(false);
            YourFriendBetButton.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the same MainApp fields as OnDisable and hides the background, so the first screen
    /// opened plays the background slide.
    /// </summary>
    public void OnEnable()
    {
        MainApp.m_mainApp.currentMatchNO = string.Empty;
        MainApp.m_mainApp.showCurrentBettingTeams = false;
        CommanBettingBackground.SetActive(false);
        subscribeEvents();
    }

    /// <summary>
    /// The slide plays once per open: an already active background means it has run already.
    /// </summary>
    private void SendBGDown()
    {
        if (CommanBettingBackground.activeInHierarchy)
        {
            return;
        }

        StartCoroutine(SendBGDownCO());
    }

    /// <summary>
    /// The panel is activated almost transparent, and after two end-of-frame waits it is made
    /// opaque and its position tween restarts from the beginning.
    /// </summary>
    private IEnumerator SendBGDownCO()
    {
        CommanBettingBackground.GetComponent<UIPanel>().alpha = 0.01f;
        CommanBettingBackground.SetActive(true);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        CommanBettingBackground.GetComponent<UIPanel>().alpha = 1;
        TweenPosition bgTweener = CommanBettingBackground.GetComponent<TweenPosition>();
        bgTweener.ResetToBeginning();
        bgTweener.PlayForward();
    }

    /// <summary>
    /// With no previous screen, the current one is top-level: the withdraw screen closes betting,
    /// and any other value, NONE included, goes to the bet screen's own close handler. Otherwise
    /// the current screen leaves through ActivateOrDeactivateScreen.
    /// </summary>
    public void HandleBackButton()
    {
        if (PreviousAcivatedBettingScreen == BettingScreen.NONE)
        {
            if (CurrentActivatedBettingScreen == BettingScreen.WITHDRAW_MONEY_SCREEN)
            {
                BettingDialog.closeDialogue();
                withDrawMoneyScreen.GetComponent<WithDrawMoney>().closeScreen();
                this.gameObject.SetActive(false);
            }
            else
            {
                betScreenWithoutNotification.GetComponent<BettingMatch>().onCloseButtonClick();
            }
        }
        else
        {
            ActivateOrDeactivateScreen(CurrentActivatedBettingScreen, false);
        }
    }

    /// <summary>
    /// Only the current screen is passed, and only the back path calls this. History and info use
    /// their own continue handlers. The upcoming web view returns to the bet screen and asks for
    /// the matches again. Complete history reopens bet history, which fetches again. Buy chips
    /// closes the store. BETSCREEN and WITHDRAW_MONEY_SCREEN do nothing.
    /// </summary>
    private void ActivateOrDeactivateScreen(BettingScreen bettingScreen, bool activate)
    {
        switch (bettingScreen)
        {
            case BettingScreen.BETHISTORY:
                betHistory.GetComponent<BetHistory>().onContinueBetButtonClick();
                break;
            case BettingScreen.BETSCREEN:
                break;
            case BettingScreen.INFO_SCREEN:
                infoScreen.GetComponent<InfoScreen>().onContinueBetButtonClick();
                break;
            case BettingScreen.UP_COMING_MATCHES_WEB_VIEW:
                upComingMatches.GetComponent<UpComingWebViewManager>().closeView();
                PreviousAcivatedBettingScreen = BettingScreen.NONE;
                CurrentActivatedBettingScreen = BettingScreen.BETSCREEN;
                enableBetScreenWithoutNotification();
                break;
            case BettingScreen.WITHDRAW_MONEY_SCREEN:
                break;
            case BettingScreen.COMPLETE_HISTORY:
                upComingMatches.GetComponent<UpComingWebViewManager>().closeView();
                PreviousAcivatedBettingScreen = BettingScreen.BETSCREEN;
                // These values are already set, so onBetHistoryButtonClick keeps them and runs its
                // fetch.
                CurrentActivatedBettingScreen = BettingScreen.BETHISTORY;
                onBetHistoryButtonClick();
                break;
            case BettingScreen.BUY_CHIPS:
                // When the main activity is hidden the state is left as BUY_CHIPS, so later back
                // presses take this branch again.
                if (mainActivity.activeSelf)
                {
                    if (StoreUI.Instance != null) StoreUI.Instance.onCloseButtonClicked();
                    PreviousAcivatedBettingScreen = BettingScreen.NONE;
                    CurrentActivatedBettingScreen = BettingScreen.BETSCREEN;
                }
                break;
        }
    }

    public void CloseBetting()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing unless the main activity is showing; the store opens through it, and back
    /// returns through the BUY_CHIPS case.
    /// </summary>
    public void OnBuyChipsButtonClicked()
    {
        if (mainActivity.activeSelf)
        {
            PreviousAcivatedBettingScreen = BettingScreen.BETSCREEN;
            CurrentActivatedBettingScreen = BettingScreen.BUY_CHIPS;
			mainActivity.GetComponent<MainActivity>().onBuyChipsClicked();
        }
    }

    /// <summary>
    /// Betting closes only when no screen has been reached yet, for example when the dialog is
    /// dismissed while the first request is still pending.
    /// </summary>
    public void ColseDialogButtonPressed()
    {
        BettingDialog.closeDialogue();
        if (PreviousAcivatedBettingScreen == BettingScreen.NONE && CurrentActivatedBettingScreen == BettingScreen.NONE)
        {
            CloseBetting();
        }
    }
}
