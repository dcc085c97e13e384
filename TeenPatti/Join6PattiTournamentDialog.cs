/*
 * Runs the panel for joining a 6 Patti tournament. On enable it subscribes to the app's join
 * success and error events, reads the player's chips and the tournament level list from shared app
 * data, and places a stepped slider on the highest level the player can afford. Moving the slider
 * turns its 0..1 value back into a level index and refreshes the buy-in, entry fee and prize
 * labels. When a level's buy-in exceeds the player's chips, those labels fade and the join button
 * is disabled. Joining records the chips left after the buy-in in grossChips and then asks the app
 * to join the table, while the error event logs and hides the loading dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using Analytics;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.UiScripts;
using TeenPatti.Utils;
using UnityEngine;

public class Join6PattiTournamentDialog : MonoBehaviour
{
    /// <summary>
    /// Scene references set in the inspector. Label objects must carry a UILabel, slider a
    /// UISlider, and joinBtn a UISprite, a BoxCollider and a child named Label.
    /// </summary>
    public GameObject myChips;
    public GameObject lblBuyIn;
    public GameObject lblEntryFee;
    public GameObject lblWinningAmount;
    public GameObject slider;
    public GameObject lblMinAmt;
    public GameObject lblMaxAmt;
    public GameObject infoDialog;
    public GameObject lblInfo;
    public GameObject getChipsBtn;
    public GameObject infoBtn;
    public GameObject joinBtn;
    readonly Color textColor = ColorData.CIRCULAR_BUTTON;
    /// <summary>
    /// Faded label colour, used when the selected level's full buy-in is more than the player's
    /// chips.
    /// </summary>
    readonly Color textColorFaded = new Color(161f / 255f, 227f / 255f, 95f / 255f);

    /// <summary>
    /// Gray used for the join button's label while that button is disabled.
    /// </summary>
    readonly Color textColorBtnFaded = new Color(104f / 255, 104f / 255, 104f / 255);

    /// <summary>
    /// Reference to the app's tournamentLevels6patti list, assigned in SetUpView. Every other
    /// method indexes it, so SetUpView (run from OnEnable) must come first.
    /// </summary>
    List<TournamentLevel6patti> levels;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Gets the suitable tournament buy in level.
    /// </summary>
    /// <returns>The suitable tournament buy in level.</returns>
    TournamentLevel6patti GetSuitableTournamentBuyInLevel(long money)
    {
        // If even the first level costs more than the player has, that level is returned so the
        // panel still has something to show, and its labels are then faded.
        if (levels.Count > 0 && levels[0].mBuyIn > money)
        {
            return levels[0];
        }

        TournamentLevel6patti mLevel = null;
        // Keeps the last level whose buy-in fits. With buy-ins 100, 500 and 2000 and 800 chips,
        // this returns the 500 level. The result is null only for an empty list.
        for (int i = 0; i < levels.Count; i++)
        {
            TournamentLevel6patti mLev = levels[i];
            if (mLev.mBuyIn <= money)
            {
                mLevel = mLev;
            }
        }
        return mLevel;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnEnable()
    {
        // Subscribing here and removing in OnDisable gives one registration per enable cycle.
        MainApp.m_mainApp.OnJoin6PattiTournamentTableSuccess += OnJoin6PattiTournamentTableSuccess;
        MainApp.m_mainApp.OnJoin6PattiTournamentTableError += OnJoin6PattiTournamentTableError;
        SetUpView();

        // test() re-applies the affordability colouring for the best-fit level after a
        // fixed-update wait.
        StartCoroutine(test());
    }

    void OnDisable()
    {
        MainApp.m_mainApp.OnJoin6PattiTournamentTableSuccess -= OnJoin6PattiTournamentTableSuccess;
        MainApp.m_mainApp.OnJoin6PattiTournamentTableError -= OnJoin6PattiTournamentTableError;
    }

    /// <summary>
    /// Sets up view for the panel showing all the active tournaments for the player according to current balance
    /// </summary>
    void SetUpView()
    {
        long ownchips = MainApp.m_mainApp.CurrentUser.Money;
        levels = MainApp.m_mainApp.TournamentInfoData.tournamentLevels6patti;
        TournamentLevel6patti mLevel = null;
        mLevel = GetSuitableTournamentBuyInLevel(ownchips);
        myChips.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(ownchips);

        if (levels.Count > 0)
        {
            // For example, mBuyIn 1000 and mRake 100 show 900 here and 100 as the fee.
            // Affordability checks still use the full 1000.
            lblBuyIn.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(mLevel.mBuyIn - mLevel.mRake);//This is Display buy in (on buy ouin Entry fee is substracted) 
            lblEntryFee.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(mLevel.mRake);
            lblWinningAmount.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(mLevel.mWinAmt);

            // With one step per level, slider value k/(Count-1) lines up with list index k.
            slider.GetComponent<UISlider>().numberOfSteps = levels.Count;
            int index = 0;
            // Finds the slider index of mLevel: it walks until the first level whose net buy-in is
            // larger, then steps back one. With nets 90, 450 and 1800 and mLevel at 450, index
            // reaches 2 at 1800 and drops to 1. The index != 0 check keeps it from going negative.
            foreach (TournamentLevel6patti level in levels)
            {
                if ((level.mBuyIn - level.mRake) > (mLevel.mBuyIn - mLevel.mRake))
                {
                    if (index != 0)
                    {
                        index--;
                    }
                    break;
                }
                index++;
            }
            slider.GetComponent<UISlider>().value = (float)index / (levels.Count - 1);
            // The min and max labels show the net buy-ins of the first and last list entries.
            setTextOnLevel(lblMinAmt, NumberFormatter.FormatNumber(levels[0].mBuyIn - levels[0].mRake));
            long maxAmt =  (levels[levels.Count - 1].mBuyIn - levels[levels.Count - 1].mRake);
            setTextOnLevel(lblMaxAmt, NumberFormatter.FormatNumber(maxAmt));
            ChangeColorOnSeekBarChange(mLevel);
        }
    }

    /// <summary>
    /// Selects a level by index from outside. Mathf.Max(1, ...) keeps the divisor non-zero when
    /// only one level exists. level must be a valid index into levels.
    /// </summary>
    public void setPanelInfoOnLevel(int level)
    {
        if (levels.Count > 0)
        {
            slider.GetComponent<UISlider>().value = (float)level / Mathf.Max(1, levels.Count - 1);
            lblBuyIn.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(levels[level].mBuyIn - levels[level].mRake);// This is display  buy in (on buy ouin Entry fee is substracted) 
            lblEntryFee.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(levels[level].mRake);
            lblWinningAmount.GetComponent<UILabel>().text = NumberFormatter.FormatNumber(levels[level].mWinAmt);
            ChangeColorOnSeekBarChange(levels[level]);
        }
    }

    void setTextOnLevel(GameObject go, String txt)
    {
        go.GetComponent<UILabel>().text = txt;
    }

    public void OnSeekBarChange()
    {
        if (levels.Count > 0)
        {
            UISlider uiSlider = slider.GetComponent<UISlider>();
            // Truncates the slider value back to an index; with three levels, a value of 0.5 gives
            // index 1. OnJoinBtnClick uses the same mapping, so the level joined is the one
            // displayed.
            int level = (int)(uiSlider.value * (levels.Count - 1));
            TournamentLevel6patti mLevel = levels[level];
            setTextOnLevel(lblBuyIn, NumberFormatter.FormatNumber(mLevel.mBuyIn - mLevel.mRake));// This is display  buy in (on buy ouin Entry fee is substracted) 
            setTextOnLevel(lblEntryFee, NumberFormatter.FormatNumber(mLevel.mRake));
            setTextOnLevel(lblWinningAmount, NumberFormatter.FormatNumber(mLevel.mWinAmt));
            ChangeColorOnSeekBarChange(mLevel);
        }
    }

    /// <summary>
    /// Compares the full buy-in, rake included, with current chips. When it is unaffordable, the
    /// labels fade, the sprite switches to inactive and the BoxCollider is turned off so clicks are
    /// ignored. Otherwise every one of these is restored.
    /// </summary>
    public void ChangeColorOnSeekBarChange(TournamentLevel6patti level)
    {
        long ownchips = MainApp.m_mainApp.CurrentUser.Money;
        if (level.mBuyIn > ownchips)
        {
            lblBuyIn.GetComponent<UILabel>().color = textColorFaded;
            lblEntryFee.GetComponent<UILabel>().color = textColorFaded;
            lblWinningAmount.GetComponent<UILabel>().color = textColorFaded;
            joinBtn.GetComponent<UISprite>().spriteName = "get-chips-inactive";
            joinBtn.transform.Find("Label").GetComponent<UILabel>().color = textColorBtnFaded;
            joinBtn.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            lblBuyIn.GetComponent<UILabel>().color = textColor;
            lblEntryFee.GetComponent<UILabel>().color = textColor;
            lblWinningAmount.GetComponent<UILabel>().color = textColor;
            joinBtn.transform.Find("Label").GetComponent<UILabel>().color = Color.black;
            joinBtn.GetComponent<BoxCollider>().enabled = true;
            UISprite uis = joinBtn.GetComponent<UISprite>();
            uis.spriteName = "CreateTableBtn";
            // Forces the sprite to rebuild with the new sprite name.
            joinBtn.GetComponent<UISprite>().MarkAsChanged();
        }
    }

    /// <summary>
    /// this was done to move the slider point to chip selected which is done in OnEnable 
    /// </summary>
    /// <returns>The test.</returns>
    IEnumerator test()
    {
        yield return new WaitForFixedUpdate();
        // Uses the chips balance as it stands after the wait, not the value read in SetUpView.
        ChangeColorOnSeekBarChange(GetSuitableTournamentBuyInLevel(MainApp.m_mainApp.CurrentUser.Money));
    }

    public void OnJoinBtnClick()
    {
        // When not logged in, the click does nothing.
        if (MainApp.m_mainApp.IsLoggedIn())
        {
            // The analytics event is logged before the level and balance checks.
            FlurryHelper.LogEvent("Join_Tournament_Clicked", FlurryParameters.getMainPanelParams());
            if (levels.Count > 0)
            {
                UISlider uiSlider = slider.GetComponent<UISlider>();
                int level = (int)(uiSlider.value * (levels.Count - 1));
                // The buy-in is checked again against current chips. If it no longer fits,
                // showJoin6PattiTournamentDialog is called instead of joining.
                if (levels[level].mBuyIn <= MainApp.m_mainApp.CurrentUser.Money)
                {
                    AudioManager.INSTANCE.playBtnTapAudio();
                    // Stores the chips left after paying the full buy-in: 5000 with a 1000 buy-in
                    // stores 4000. TipDealer reads this at tournament tables.
                    MainApp.m_mainApp.CurrentUser.grossChips = MainApp.m_mainApp.CurrentUser.Money - levels[level].mBuyIn;
                    // The result arrives through the events subscribed in OnEnable; the error
                    // handler hides the loading dialog shown below.
                    MainApp.m_mainApp.Join6PattiTournamentTable(levels[level].mLevel);
                    AppsFlyerEventLogger.AddGameModeEvent(AppsFlyerEventLogger.TOURN_TABLE_PLAYED_6PATTI);
                    Util.ShowSceneLoadingDialog("Joining Table..");
                }
                else
                {
                    MainApplication.mApp.showJoin6PattiTournamentDialog();
                }
            }
        }
    }

    /// <summary>
    /// First tries to handle tournamentLink6patti as an in-app deep link built from its query
    /// string. If there is no query, or DeepLinkAction returns false, the full link opens in the
    /// app's web view.
    /// </summary>
    public void onMoreInfoClick()
    {
        AudioManager.INSTANCE.playMainMenuBtnTapAudio();
        string lobbyurl = MainApp.m_mainApp.TournamentInfoData.tournamentLink6patti;
        bool dlAction = false;
        string fb_deeplink_url = string.Empty;
        if (!string.IsNullOrEmpty(lobbyurl))
        {
            fb_deeplink_url = GetDeepLinkURL(lobbyurl);
        }

        if (!String.IsNullOrEmpty(fb_deeplink_url))
        {
            dlAction = MainApp.m_mainApp.DeepLinkAction(fb_deeplink_url);
        }

        if (!dlAction)
        {
            WebViewManager mWebView = MainApplication.mApp.goWebview.GetComponent<WebViewManager>();
            mWebView.Url = lobbyurl;
            mWebView.openView(true);
            mWebView.setTitle("TEEN PATTI LIVE");
            MainApplication.mApp.goWebview.SetActive(true);
        }

    }

    /// <summary>
    /// Returns the text between the first and second '?': "a?x=1" gives "x=1" and "a?x=1?y" gives
    /// "x=1". It returns empty when there is no '?'.
    /// </summary>
    public string GetDeepLinkURL(string url)
    {
        if (url.Contains("?"))
        {
            String[] urlParts = url.Split('?');
            string query = urlParts[1];
            return query != null ? query : string.Empty;
        }
        return string.Empty;
    }

    public void OnGetChipsBtnClick()
    {
    }

    /// <summary>
    /// Fills the info label from TournamentInfoData and hides the info button while the info dialog
    /// is shown.
    /// </summary>
    public void OnInfoBtnClick()
    {
        setTextOnLevel(lblInfo, MainApp.m_mainApp.TournamentInfoData.tournamentInfo6patti);
        infoBtn.SetActive(false);
        infoDialog.SetActive(true);
    }

    /// <summary>
    /// Restores the info dialog and info button before hiding, so the panel reopens in its default
    /// state.
    /// </summary>
    public void OnCloseBtnClick()
    {
        AudioManager.INSTANCE.playBtnTapAudio();
        if (infoDialog.activeSelf)
        {
            infoDialog.SetActive(false);
            infoBtn.SetActive(true);
        }
        MainApplication.mApp.hideJoin6PattiTournamentDialog();
    }

    public void OnInfoDialogCloseBtnClick()
    {
        if (infoDialog.activeSelf)
        {
            infoDialog.SetActive(false);
            infoBtn.SetActive(true);
        }
    }

    public void OnClickOtherOffers()
    {
    }

    public void OnClickBuyChips()
    {
        AudioManager.INSTANCE.playBtnTapAudio();
        MainApplication.mApp.hideJoin6PattiTournamentDialog();
        // Hides this dialog first, then opens the store.
        MainApplication.mApp.showStore(null, true);
    }

    public void OnJoin6PattiTournamentTableSuccess(object sender, GenericEventArgs2<string, string> e)
    {
    }

    /// <summary>
    /// Logs an analytics error and dismisses the "Joining Table.." loading dialog shown by
    /// OnJoinBtnClick.
    /// </summary>
    public void OnJoin6PattiTournamentTableError(object sender, GenericEventArgs1<string> e)
    {
        FlurryHelper.LogError("Join_6Patti_Tourney_Error", "Error in joining 6Patti tournament table");
        Util.HideSceneLoadingDialog();
    }
}
