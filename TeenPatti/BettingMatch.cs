/*
 * Drives a match-betting screen built from NGUI widgets and tweens. When enabled, it caches and
 * disables the tween components, drops the widgets to near-zero alpha and plays a staggered
 * entrance animation. SetMatchInfo fills team names, flags, bet counts, odds, the match date and
 * the next-match text from a MatchInfoStruct. It then shows one of three states: the betting
 * controls, a closed-betting message, or a minimum-chips warning. A slider turns steps into a bet
 * amount derived from the user's balance and the bet percentages, and the place-bet buttons send
 * that amount through MainApp. A countdown coroutine requests fresh odds, and a successful bet
 * bumps the local count and re-runs SetMatchInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TeenPatti.Structs;
using TeenPatti.NetworkInterface;
using TeenPatti.Helpers;

/// <summary>
/// Every public reference below must be assigned in the scene. Each object used by
/// InitializeTweener and SetElementsToInitialAlpha must carry the tween or widget component those
/// methods ask for.
/// </summary>
public class BettingMatch : MonoBehaviour
{
    // UI Elements
    public GameObject teamLeft;                 
    public GameObject teamRight;               
    public GameObject matchDetails;             
    /// <summary>
    /// Must hold a UISlider: setSeekBar sets its step count and starting value, and
    /// SliderBetValueChange reads its value back.
    /// </summary>
    public GameObject slider;                   
    public GameObject nextMatchDetails;   
    public GameObject teamLeftBet;          
    public GameObject teamRightBet;             
    public GameObject oddsChangeInfo;          
    public GameObject placeBetLeftButton;      
    public GameObject placeBetRightButton;      
    public GameObject buyChips;
    public GameObject betting;
    public GameObject BettingDownPanel;
    public GameObject LeftFlagLoading;
    public GameObject RightFlagLoading;
    public GameObject BettingLeftPanel;
    public GameObject BettingRightPanel;
    public GameObject BettingLeftCount;
    public GameObject BettingRightCount;
    public GameObject VS;
    public GameObject LeftFlagTexture;
    public GameObject RightFlagTexture;
    public GameObject LeftCountryName;
    public GameObject RightCountryName;
    public GameObject OddRight;
    public GameObject OddLeft;
    public GameObject SliderPanel;
    public GameObject OddLeftWhiteBg;
    public GameObject OddLeftGreenBG;
    public GameObject OddRightWhiteBg;
    public GameObject OddRightGreenBG;
    public GameObject PlaceBetPanel;
    public GameObject BettingLeftPanel2;
    public GameObject BettingRightPanel2;
    public GameObject CommanBG;

    public UILabel leftTeamBetCount;          
    public UILabel rightTeamBetCount;
    public UILabel leftOdds;                    
    public UILabel rightOdds;                   
    public UILabel minBetChipsLabel;            
    public UILabel superMaxBetChipsLabel;       
    public UILabel currentBetChipsLabel;        
    public UILabel leftBetMoney;                
    public UILabel leftMoneyIfWon;              
    public UILabel rightBetMoney;               
    public UILabel rightMoneyIfWon;             
    public UILabel nextMatchTeamInfo;          
    public UILabel nextMatchLabel;             
    public UILabel matchStatus;               
    public UILabel teamLeftMatchStatus;    
    public UILabel teamRightMatchStatus;   
    public UILabel oddsChangeTime;

    public UITexture teamLeftFlagTexture;       
    public UITexture teamRightFlagtexture;

    public UIPanel leftTeamNamePanel;         
    public UIPanel rightTeamNamePanel;    

    public UISprite leftBetRed;        
    public UISprite rightBetRed;        

    // Private members
    private int refreshOddTime;                
    /// <summary>
    /// Last match data passed to SetMatchInfo. The slider handler, the bet buttons and
    /// onBetPlaceSuccess all read team ids, odds and counts from it.
    /// </summary>
    private MatchInfoStruct matchInfoStruct;    
    /// <summary>
    /// Positions in m_teams shown on the left and right. OnEnable sets them to 0 and 1, so a team
    /// list needs at least two entries to be displayed.
    /// </summary>
    private int leftTeamIndex, rightTeamIndex;  
    /// <summary>
    /// Smallest bet the slider offers, a percentage of the balance rounded up to a multiple of 100
    /// in setSeekBar.
    /// </summary>
    private long minBetChips;                   
    /// <summary>
    /// Number of slider steps above the minimum, copied from m_betSteps. Slider positions run from
    /// 0 to this value.
    /// </summary>
    private int levelChangeProg;
    /// <summary>
    /// Chips added per slider step, also rounded up to a multiple of 100.
    /// </summary>
    private long levelChangeChips; 
    private long userMoney;                     
    /// <summary>
    /// Amount at the current slider position. Both bet buttons send this value rather than any
    /// label text.
    /// </summary>
    private long bettingChips;                  
    /// <summary>
    /// True while getMatchOdds is counting down, so repeated SetMatchInfo calls don't start a
    /// second countdown.
    /// </summary>
    private bool isMatchOddsTaskStarted;        
    /// <summary>
    /// Seconds still shown in the odds countdown label.
    /// </summary>
    private int timeToDisplay;                 
    /// <summary>
    /// Last slider step the user chose, or -1 after OnEnable, in which case setSeekBar falls back
    /// to the server's m_defaultStep.
    /// </summary>
    private int defaultIndex;             
    /// <summary>
    /// Handle to the running getMatchOdds, kept so it can be stopped before a replacement starts.
    /// </summary>
    private IEnumerator coroutine;

    // Transitions Script Referances
    TweenPosition bettingDownPanelTweener;
    /// <summary>
    /// Tween components cached by InitializeTweener. Each stays disabled until a transition
    /// coroutine resets it and plays it forward.
    /// </summary>
    TweenPosition leftTexturePositioner;
    TweenPosition rightTexturePositioner;
    TweenPosition leftCountryNamePos;
    TweenPosition rightCountryNamePos;
    TweenPosition bettingLeftTweener;
    TweenPosition bettingRightTweener;
    TweenPosition bettingLeftTweener2;
    TweenPosition bettingRightTweener2;
    TweenPosition sliderPosition;
    TweenPosition placeBetPosition;
    TweenPosition leftFlagLoadingPositioner;
    TweenPosition rightFlagLoadingPositioner;

    TweenScale vsTweener;
    TweenScale leftTextureScaler;
    TweenScale rightTextureScaler;
    TweenScale bettingLeftCountTweener;
    TweenScale bettingRightCountTweener;
    TweenScale oddRightTweener;
    TweenScale oddLeftTweener;
    TweenScale oddLeftGreenTweener;
    TweenScale oddRightGreenTweener;
    TweenScale oddLeftWhiteTweener;
    TweenScale oddRightWhiteTweener;
    TweenScale leftFlagLoadingScale;
    TweenScale rightFlagLoadingScale;

    TweenAlpha matchPanelAlpha;
    TweenAlpha oddLeftWhiteAlpha;
    TweenAlpha oddRightWhiteAlpha;
    TweenAlpha oddsChangeAlpha;
    TweenAlpha sliderAlpha;
    TweenAlpha placeBetAlpha;


    // Use this for initialization
    void OnEnable () 
    {
        // Tween references must be cached before SetTransitions starts the coroutines that play
        // them.
        InitializeTweener();

        // Drops widgets to near-zero alpha so they can appear later; the tail of this coroutine
        // runs two frames after enabling.
        StartCoroutine(SetElementsToInitialAlpha());
        // Hides status, slider, buttons and info blocks until SetMatchInfo turns the right ones
        // back on. It also clears the countdown flag, because OnDisable may have stopped
        // getMatchOdds before that coroutine could clear it.
        resetViews();

        refreshOddTime = 10;
        leftTeamIndex = 0;
        rightTeamIndex = 1;
        // -1 makes the next setSeekBar use the server's default step instead of a step remembered
        // from an earlier visit.
        defaultIndex = -1;
        isMatchOddsTaskStarted = false;

        // Starts the timed entrance waves; each one restores alpha on its widgets before playing
        // their tweens.
        SetTransitions();
	}

    /// <summary>
    /// Fetches each tween from its object and disables it, so nothing animates on enable until the
    /// transition coroutines call ResetToBeginning and PlayForward.
    /// </summary>
    void InitializeTweener()
    {
        bettingDownPanelTweener = BettingDownPanel.GetComponent<TweenPosition>();
        bettingDownPanelTweener.enabled = false;

        leftTexturePositioner = LeftFlagTexture.GetComponent<TweenPosition>();
        leftTexturePositioner.enabled = false;

        rightTexturePositioner = RightFlagTexture.GetComponent<TweenPosition>();
        rightTexturePositioner.enabled = false;

        leftCountryNamePos = LeftCountryName.GetComponent<TweenPosition>();
        leftCountryNamePos.enabled = false;

        rightCountryNamePos = RightCountryName.GetComponent<TweenPosition>();
        rightCountryNamePos.enabled = false;

        bettingLeftTweener = BettingLeftPanel.GetComponent<TweenPosition>();
        bettingLeftTweener.enabled = false;

        bettingRightTweener = BettingRightPanel.GetComponent<TweenPosition>();
        bettingRightTweener.enabled = false;

        bettingLeftTweener2 = BettingLeftPanel2.GetComponent<TweenPosition>();
        bettingLeftTweener2.enabled = false;

        bettingRightTweener2 = BettingRightPanel2.GetComponent<TweenPosition>();
        bettingRightTweener2.enabled = false;

        sliderPosition = SliderPanel.GetComponent<TweenPosition>();
        sliderPosition.enabled = false;

        placeBetPosition = PlaceBetPanel.GetComponent<TweenPosition>();
        placeBetPosition.enabled = false;

        leftFlagLoadingPositioner = LeftFlagLoading.GetComponent<TweenPosition>();
        leftFlagLoadingPositioner.enabled = false;

        rightFlagLoadingPositioner = RightFlagLoading.GetComponent<TweenPosition>();
        rightFlagLoadingPositioner.enabled = false;

        vsTweener = VS.GetComponent<TweenScale>();
        vsTweener.enabled = false;

        leftTextureScaler = LeftFlagTexture.GetComponent<TweenScale>();
        leftTextureScaler.enabled = false;

        rightTextureScaler = RightFlagTexture.GetComponent<TweenScale>();
        rightTextureScaler.enabled = false;

        bettingLeftCountTweener = BettingLeftCount.GetComponent<TweenScale>();
        bettingLeftCountTweener.enabled = false;

        bettingRightCountTweener = BettingRightCount.GetComponent<TweenScale>();
        bettingRightCountTweener.enabled = false;

        oddRightTweener = OddRight.GetComponent<TweenScale>();
        oddRightTweener.enabled = false;

        oddLeftTweener = OddLeft.GetComponent<TweenScale>();
        oddLeftTweener.enabled = false;

        oddLeftGreenTweener = OddLeftGreenBG.GetComponent<TweenScale>();
        oddLeftGreenTweener.enabled = false;

        oddRightGreenTweener = OddRightGreenBG.GetComponent<TweenScale>();
        oddRightGreenTweener.enabled = false;

        oddLeftWhiteTweener = OddLeftWhiteBg.GetComponent<TweenScale>();
        oddLeftWhiteTweener.enabled = false;

        oddRightWhiteTweener = OddRightWhiteBg.GetComponent<TweenScale>();
        oddRightWhiteTweener.enabled = false;

        leftFlagLoadingScale = LeftFlagLoading.GetComponent<TweenScale>();
        leftFlagLoadingScale.enabled = false;

        rightFlagLoadingScale = RightFlagLoading.GetComponent<TweenScale>();
        rightFlagLoadingScale.enabled = false;

        matchPanelAlpha = matchDetails.GetComponent<TweenAlpha>();
        matchPanelAlpha.enabled = false;

        oddLeftWhiteAlpha = OddLeftWhiteBg.GetComponent<TweenAlpha>();
        oddLeftWhiteAlpha.enabled = false;

        oddRightWhiteAlpha = OddRightWhiteBg.GetComponent<TweenAlpha>();
        oddRightWhiteAlpha.enabled = false;

        oddsChangeAlpha = oddsChangeInfo.GetComponent<TweenAlpha>();
        oddsChangeAlpha.enabled = false;

        sliderAlpha = SliderPanel.GetComponent<TweenAlpha>();
        sliderAlpha.enabled = false;

        placeBetAlpha = PlaceBetPanel.GetComponent<TweenAlpha>();
        placeBetAlpha.enabled = false;
    }

    // set Match Info
    public void SetMatchInfo(MatchInfoStruct mis, long userMoney, bool animateOdds)
    {
        // Stores the balance used by the slider maths in setSeekBar and the match data read by the
        // other handlers.
        this.userMoney = userMoney;
        this.matchInfoStruct = mis;

        // Shows either the open-betting widgets or the closed layout, filling the status labels
        // from the server's message and match status when betting is not allowed.
        if (matchInfoStruct != null && matchInfoStruct.m_matchDetails != null)
        {
            bool btAllowed = matchInfoStruct.m_matchDetails.bettingAllowed;
            setBettingViews(btAllowed);

            if (!btAllowed)
            {
                matchStatus.text = matchInfoStruct.m_matchDetails.bettingNotAllowedMsg;
                teamLeftMatchStatus.text = matchInfoStruct.m_matchDetails.matchStatus;
                teamRightMatchStatus.text = matchInfoStruct.m_matchDetails.matchStatus;
            }
        }

        // When betting is open but the balance is below minChipsToBet, amounts show zero, the
        // slider and bet buttons are hidden, and the buy-chips prompt appears with the required
        // minimum.
        if (userMoney < TeenPatti.NetworkInterface.MainApp.m_mainApp.BettingInfo.minChipsToBet && matchInfoStruct != null && matchInfoStruct.m_matchDetails.bettingAllowed)
        {
            leftBetMoney.text = NumberFormatter.FormatNumber("0");
            leftMoneyIfWon.text = NumberFormatter.FormatNumber("0");
            rightBetMoney.text = NumberFormatter.FormatNumber("0");
            rightMoneyIfWon.text = NumberFormatter.FormatNumber("0");
            slider.SetActive(false);
            matchStatus.gameObject.SetActive(true);
            placeBetLeftButton.SetActive(false);
            placeBetRightButton.SetActive(false);

            leftBetRed.gameObject.SetActive(false);
            rightBetRed.gameObject.SetActive(false);

            matchStatus.text = string.Format("MINIMUM {0} CHIPS REQUIRED TO PLACE BET", NumberFormatter.FormatNumber((long)TeenPatti.NetworkInterface.MainApp.m_mainApp.BettingInfo.minChipsToBet));
            buyChips.SetActive(true);
        }

        if (matchInfoStruct != null)
        {
            // Indexes 0 and 1 are read below, so fewer than two teams leaves the team widgets
            // untouched.
            if (matchInfoStruct.m_teams != null && matchInfoStruct.m_teams.Count > 1)
            {
                UILabel leftName = teamLeft.transform.Find("TeamName").gameObject.transform.Find("Label").gameObject.GetComponent<UILabel>();
                leftName.text = mis.m_teams[leftTeamIndex].m_teamName;
                // The flag starts nearly transparent. With a URL, BettingController receives the
                // URL, team name, texture and loading sprite to fill; without one, the loading
                // sprite is shown at full alpha instead.
                teamLeftFlagTexture.alpha = 0.01f;
                if (!string.IsNullOrEmpty(matchInfoStruct.m_teams[leftTeamIndex].m_teamFlagUrl))
                {
                    //get Called to the script and set Flag
                    betting.GetComponent<BettingController>().setTeamFlagTexture(matchInfoStruct.m_teams[leftTeamIndex].m_teamFlagUrl, leftName.text,teamLeftFlagTexture,LeftFlagLoading.GetComponent<UISprite>());
                }
                else
                {
                    LeftFlagLoading.GetComponent<UISprite>().alpha = 1f;
                }

                // Replays the odds badge animation with no extra delay each time match info
                // arrives.
                OddsTweening(0);
                leftTeamBetCount.text = mis.m_teams[leftTeamIndex].m_teamBetCount.ToString();
                leftOdds.text = mis.m_teams[leftTeamIndex].m_teamOdds;

                UILabel rightName = teamRight.transform.Find("TeamName").gameObject.transform.Find("Label").gameObject.GetComponent<UILabel>();
                rightName.text = mis.m_teams[rightTeamIndex].m_teamName;
                teamRightFlagtexture.alpha = 0.01f;
                if (!string.IsNullOrEmpty(matchInfoStruct.m_teams[rightTeamIndex].m_teamFlagUrl))
                {
                    //get Called to the script and set Flag
                    betting.GetComponent<BettingController>().setTeamFlagTexture(matchInfoStruct.m_teams[rightTeamIndex].m_teamFlagUrl, rightName.text, teamRightFlagtexture, RightFlagLoading.GetComponent<UISprite>());
                }
                else
                {
                    RightFlagLoading.GetComponent<UISprite>().alpha = 1f;
                }

                rightTeamBetCount.text = mis.m_teams[rightTeamIndex].m_teamBetCount.ToString();
                rightOdds.text = mis.m_teams[rightTeamIndex].m_teamOdds;
            }

            UILabel label = matchDetails.transform.Find("Details").gameObject.GetComponent<UILabel>();
            // m_startTime is read as milliseconds since the Unix epoch: dividing by 1000 gives
            // seconds. The date is taken from a UTC DateTime, so it is not shifted to local time.
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
            dt = dt.AddSeconds((double)(mis.m_matchDetails.m_startTime / 1000));
            label.text = dt.ToString("dd/MM/yyyy") + " AT " + mis.m_matchDetails.m_place + " (" + mis.m_matchDetails.m_venueCountry + ")";

            // Next-match text is refreshed on every call, since MainApp's next match can change
            // between calls.
            setNextMatchInfo();

            // if user has minimum amount of chips to bet
            // then we need to display the seekbar
            if (matchInfoStruct.m_betData != null && matchInfoStruct.m_matchDetails.bettingAllowed)
            {
                // Strict comparison: a balance exactly equal to minChipsToBet passes the warning
                // check above, but the seek bar is not set up here.
                if (userMoney > TeenPatti.NetworkInterface.MainApp.m_mainApp.BettingInfo.minChipsToBet)
                {
                    setSeekBar();
                }
            }
            // The countdown length is taken from the server data on every call.
            refreshOddTime = mis.m_betData.m_oddsTimeout;
            if (matchInfoStruct.m_betData != null && matchInfoStruct.m_matchDetails.bettingAllowed)
            {
                if (matchInfoStruct.m_betData.m_oddsTimeout > 0)
                {
                    // Starts a countdown only when none is running. Any leftover handle is stopped
                    // first so two countdowns never request odds together.
                    if (!isMatchOddsTaskStarted)
                    {
                        if (coroutine != null) { StopCoroutine(coroutine); coroutine = null; }
                        coroutine = getMatchOdds(); StartCoroutine(coroutine);
                    }
                }
                else
                {
                    // With a timeout of zero or less, fresh odds are requested at once, using the
                    // match id held by MainApp rather than by this screen's data.
                    String matchId = TeenPatti.NetworkInterface.MainApp.m_mainApp.matchInfoStruct.m_matchInfo.matchId;
                    TeenPatti.NetworkInterface.MainApp.m_mainApp.getMatchOdds(matchId);
                }
            }
        }
    }

    #region Bettings Views

    /// <summary>
    /// Switches between the open layout (bet info, buttons, red markers, slider) and the closed
    /// layout (status labels shown, bet controls, odds countdown and buy-chips hidden).
    /// </summary>
    private void setBettingViews(Boolean bettingEnable)
    {
        if (bettingEnable)
        {
            setBettingViewHelper();
            placeBetLeftButton.SetActive(true);
            placeBetRightButton.SetActive(true);

            leftBetRed.gameObject.SetActive(true);
            rightBetRed.gameObject.SetActive(true);
            slider.SetActive(true);

        }
        else
        {
            matchStatus.gameObject.SetActive(true);

            teamLeftBet.transform.Find("TeamLeftStatus").gameObject.SetActive(true);
            teamRightBet.transform.Find("TeamRightStatus").gameObject.SetActive(true);

            teamLeftBet.transform.Find("TeamLeftBetInfo").gameObject.SetActive(false);
            teamRightBet.transform.Find("TeamRightBetInfo").gameObject.SetActive(false);
            placeBetLeftButton.SetActive(false);
            placeBetRightButton.SetActive(false);

            leftBetRed.gameObject.SetActive(false);
            rightBetRed.gameObject.SetActive(false);

            oddsChangeInfo.SetActive(false);
            slider.SetActive(false);
            buyChips.SetActive(false);
        }
    }

    /// <summary>
    /// Shared part of the open layout: both bet info blocks and the odds countdown panel.
    /// </summary>
    private void setBettingViewHelper()
    {
        teamLeftBet.transform.Find("TeamLeftBetInfo").gameObject.SetActive(true);
        teamRightBet.transform.Find("TeamRightBetInfo").gameObject.SetActive(true);
        oddsChangeInfo.SetActive(true);
    }

    // displays info about the next match.
    private void setNextMatchInfo()
    {
        // MainApp supplies both the next-match label and the match itself. The section is hidden
        // when getNextMatchId returns null.
        BetMatchIdsStruct bmis = MainApp.m_mainApp.betMatchIdsStruct;
        MatchStruct mS = TeenPatti.NetworkInterface.MainApp.m_mainApp.getNextMatchId();

        if (mS != null)
        {
            nextMatchDetails.SetActive(true);

            nextMatchTeamInfo.text = bmis.m_nextLabel;
            nextMatchLabel.text = mS.matchName;
        }
        else
        {
            nextMatchDetails.SetActive(false);
        }
    }

    // displays bet amount-seekbar and sets all the datafields accordingly.
    private void setSeekBar()
    {
        // Derives the bet range from the balance and the server percentages, places the slider
        // handle, and fills the min and super-bet labels.
        UISlider uiSlider = slider.GetComponent<UISlider>();
        BetDataStruct betData = matchInfoStruct.m_betData;
        // The minimum bet is m_minBetPercent of the balance, truncated, then rounded up to the
        // next 100. For example, 10 percent of 12345 gives 1234, which becomes 1300.
        minBetChips = (long)((betData.m_minBetPercent * userMoney) / 100f);

        minBetChips = (long)(Math.Ceiling(minBetChips / 100f) * 100);

        // The step size spreads the max-minus-min percentage over m_betSteps using long division,
        // then rounds up to 100. For example, (50-10)*12345/(4*100) gives 1234, which becomes
        // 1300. m_betSteps must be non-zero here and where the slider value is set.
        levelChangeChips = (long)(((betData.m_maxBetPercent) - (betData.m_minBetPercent)) * userMoney) / (betData.m_betSteps * 100);

        levelChangeChips = (long)(Math.Ceiling(levelChangeChips / 100f) * 100);

        levelChangeProg = betData.m_betSteps;
        // Positions run from 0 to m_betSteps, hence one more than the level count; 4 levels give 5
        // positions.
        uiSlider.numberOfSteps = levelChangeProg + 1;
        // Keeps the user's last step across refreshes. After OnEnable it falls back to
        // m_defaultStep, or to 0 if that is negative.
        int defIndex = (defaultIndex < 0) ? ((betData.m_defaultStep >= 0) ? betData.m_defaultStep : 0) : defaultIndex;

        uiSlider.value = (float)defIndex / (float)levelChangeProg;

        minBetChipsLabel.text = NumberFormatter.FormatNumber(minBetChips.ToString());
        superMaxBetChipsLabel.text = NumberFormatter.FormatNumber(this.matchInfoStruct.m_betData.m_superBet.ToString());
        // Fills every amount label for the starting position.
        SliderBetValueChange();
    }

    /// <summary>
    /// Slider change handler, also called by setSeekBar. It rounds the slider value to a step and
    /// adds that many step sizes to the minimum. With a 1300 minimum, 1300 per step and 4 levels, a
    /// value of 0.75 gives step 3 and 1300+3900 = 5200 chips. Winnings are that amount times each
    /// team's odds string parsed as a double, so the odds text must be numeric.
    /// </summary>
    public void SliderBetValueChange()
    {
        UISlider uiSlider = slider.GetComponent<UISlider>();

        int prg = (int)Math.Round((uiSlider.value) * levelChangeProg);
        // Remembered so the next SetMatchInfo, for instance after a bet, keeps this position.
        defaultIndex = prg;

        bettingChips = minBetChips + (prg * levelChangeChips);
        currentBetChipsLabel.text = NumberFormatter.FormatNumber(bettingChips);
        leftBetMoney.text = NumberFormatter.FormatNumber(bettingChips.ToString());
        leftMoneyIfWon.text = NumberFormatter.FormatNumber((bettingChips * double.Parse(matchInfoStruct.m_teams[leftTeamIndex].m_teamOdds)).ToString());
        rightBetMoney.text = NumberFormatter.FormatNumber(bettingChips.ToString());
        rightMoneyIfWon.text = NumberFormatter.FormatNumber((bettingChips * double.Parse(matchInfoStruct.m_teams[rightTeamIndex].m_teamOdds)).ToString());

    }

    #endregion


    #region TaskMethods
    // Counts down the odds refresh time, then requests
    // the updated odds for the current match.
    IEnumerator getMatchOdds()
    {
        // Set before the loop and cleared only after the request is sent, so SetMatchInfo won't
        // start another countdown in between.
        isMatchOddsTaskStarted = true;
        timeToDisplay = refreshOddTime;
        while (timeToDisplay > 0)
        {
            // Shows two digits counting down. For example, a timeout of 3 shows 03, 02 and 01, one
            // second apart; zero is never displayed before the request goes out.
            oddsChangeTime.text = String.Format("{0:00}", timeToDisplay);
            timeToDisplay -= 1;
            yield return new WaitForSeconds(1);
        }
        // Reads the match id from MainApp's own match data and asks it for the new odds.
        String matchId = TeenPatti.NetworkInterface.MainApp.m_mainApp.matchInfoStruct.m_matchInfo.matchId;
        TeenPatti.NetworkInterface.MainApp.m_mainApp.getMatchOdds(matchId);
        isMatchOddsTaskStarted = false;
    }
    #endregion

    // Called when User clicks on teamLeft Place Bet Button.
    public void placeBetTeamLeftClick()
    {
        String betAmount = leftBetMoney.text;
        // Sends the left team's id, its odds text and the current slider amount as a string.
        placeBetOnTeam(matchInfoStruct.m_teams[leftTeamIndex].m_teamId, matchInfoStruct.m_teams[leftTeamIndex].m_teamOdds, bettingChips.ToString());
    }

    // Called when User clicks on teamRight Place Bet Button.
    public void placeBetTeamRightClick()
    {
        String betAmount = rightBetMoney.text;
        // Same as the left button, but for the team at rightTeamIndex.
        placeBetOnTeam(matchInfoStruct.m_teams[rightTeamIndex].m_teamId, matchInfoStruct.m_teams[rightTeamIndex].m_teamOdds, bettingChips.ToString());
    }

    // Closes the betting screen.
    public void onCloseButtonClick()
    {
        // Hides this screen, the shared background and the betting root; OnDisable then stops any
        // running coroutines.
        gameObject.SetActive(false);
        CommanBG.SetActive(false);
        betting.SetActive(false);
    }

    // Places the bet on specified teamId.
    private void placeBetOnTeam(String teamId, String teamOdd, String betAmount)
    {
        // Does nothing for a team without an id. The dialog is shown before the call so the user
        // sees progress while MainApp handles the bet.
        if (teamId == null) return;
        BettingController.LazyInstance.BettingDialog.showDialogue("Placing Bet...");
        MainApp.m_mainApp.placeBet(matchInfoStruct.m_matchInfo.matchId, teamId, teamOdd, betAmount);
    }

    // update the UI after SEt Bet is success.
    public void onBetPlaceSuccess(SetBetResult sbr)
    {
        // Matches the returned team id against the two displayed teams. An id matching neither
        // still leads to the refresh at the end.
        String updatedTeamId = sbr.m_teamId;

        // A missing id or no match data ends the handler before any lookup or refresh.
        if (updatedTeamId == null || matchInfoStruct == null) return;

        if (updatedTeamId.Equals(matchInfoStruct.m_teams[leftTeamIndex].m_teamId))
        {
            // Increments the stored count in place, so later refreshes from the same data keep the
            // new total.
            int newVal = ++matchInfoStruct.m_teams[leftTeamIndex].m_teamBetCount;
            string newValue = newVal.ToString();
            leftTeamBetCount.text = newValue;
            SetTempColor(placeBetLeftButton, BettingLeftCount.GetComponent<UISprite>(), leftBetRed);
        }
        else if (updatedTeamId.Equals(matchInfoStruct.m_teams[rightTeamIndex].m_teamId))
        {
            int newVal = ++matchInfoStruct.m_teams[rightTeamIndex].m_teamBetCount;
            string newValue = newVal.ToString();
            rightTeamBetCount.text = newValue;
            SetTempColor(placeBetRightButton, BettingRightCount.GetComponent<UISprite>(), rightBetRed);
        }

        // Rebuilds the screen with the user's current balance so the slider amounts follow the
        // money left after the bet. The chosen step survives through defaultIndex.
        SetMatchInfo(matchInfoStruct, TeenPatti.NetworkInterface.MainApp.m_mainApp.CurrentUser.Money, false);
    }

    private void SetTempColor(GameObject button, UISprite sprite2,UISprite sprite3)
    {
        // Runs the highlight as a coroutine so the button can restore itself after its pause.
        StartCoroutine(SetTempColorCO(button, sprite2, sprite3));
    }

    IEnumerator SetTempColorCO(GameObject Button, UISprite sprite2, UISprite sprite3)
    {
        // For two seconds the button is disabled and nearly hidden, the count sprite is tinted and
        // the red marker shown, then all are restored. OnDisable can cut this short; the next
        // OnEnable re-enables the buttons and resets the tint and markers in
        // SetElementsToInitialAlpha.
        var sprite1 = Button.GetComponent<UISprite>();
        Button.GetComponent<UIButton>().isEnabled = false;
        Color myColor1 = new Color(255, 0, 0);
        Color myColor2 = new Color(255, 255, 255);
        sprite1.alpha = 0.01f;
        sprite2.color = myColor1;
        sprite3.alpha = 1f;
        yield return new WaitForSeconds(2);
        sprite1.alpha = 1f;
        sprite2.color = myColor2;
        sprite3.alpha = 0.01f;
        Button.GetComponent<UIButton>().isEnabled = true;
    }

    /// <summary>
    /// Puts every optional block into its hidden state; SetMatchInfo and setBettingViews decide
    /// what reappears.
    /// </summary>
    public void resetViews()
    {
        matchStatus.gameObject.SetActive(false);
        slider.SetActive(false);
        buyChips.SetActive(false);

        placeBetLeftButton.SetActive(false);
        placeBetRightButton.SetActive(false);
        oddsChangeInfo.SetActive(false);
        isMatchOddsTaskStarted = false;

        teamLeftBet.transform.Find("TeamLeftBetInfo").gameObject.SetActive(false);
        teamRightBet.transform.Find("TeamRightBetInfo").gameObject.SetActive(false);
        teamLeftBet.transform.Find("TeamLeftStatus").gameObject.SetActive(false);
        teamRightBet.transform.Find("TeamRightStatus").gameObject.SetActive(false);

    }

    //Transitions
    void SetTransitions()
    {
        // The entrance runs in four waves: the bottom panel at 0.4 s, VS and flags at 0.65 s, the
        // side panels and odds at 1.3 s, and the slider and place-bet panel at 2.05 s.
        StartCoroutine(SendBottomPanelUP(0.4f));
        StartCoroutine(SendUpperElementForAnimation(0.65f));
        StartCoroutine(SendLeftAndRightPanel(1.3f));
        StartCoroutine(SendBelowElementInScene(2.05f));
    }

    IEnumerator SetElementsToInitialAlpha()
    {
        // Widgets sit at 0.01 alpha rather than 0 until their wave raises them to 1; the flags and
        // loading sprites also start at almost zero scale for their scale tweens.
        PlaceBetPanel.GetComponent<UIWidget>().alpha = 0.01f;
        BettingDownPanel.GetComponent<UIPanel>().alpha = 0.01f;

        BettingLeftPanel.GetComponent<UIWidget>().alpha = 0.01f;
        BettingRightPanel.GetComponent<UIWidget>().alpha = 0.01f;
        BettingLeftPanel2.GetComponent<UIWidget>().alpha = 0.01f;
        BettingRightPanel2.GetComponent<UIWidget>().alpha = 0.01f;

        // The bet buttons are restored here in case a highlight coroutine was stopped while they
        // were hidden and disabled.
        placeBetLeftButton.GetComponent<UISprite>().alpha = 1f;
        placeBetRightButton.GetComponent<UISprite>().alpha = 1f;
        placeBetLeftButton.GetComponent<UIButton>().isEnabled = true;
        placeBetRightButton.GetComponent<UIButton>().isEnabled = true;

        VS.GetComponent<UILabel>().alpha = 0.01f;

        LeftFlagTexture.GetComponent<UITexture>().alpha = 0.01f;
        RightFlagTexture.GetComponent<UITexture>().alpha = 0.01f;

        LeftFlagTexture.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        RightFlagTexture.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

        LeftFlagLoading.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        RightFlagLoading.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

        LeftFlagLoading.GetComponent<UISprite>().alpha = 0.01f;
        RightFlagLoading.GetComponent<UISprite>().alpha = 0.01f;

        LeftCountryName.GetComponent<UILabel>().alpha = 0.01f;
        RightCountryName.GetComponent<UILabel>().alpha = 0.01f;

        OddRight.GetComponent<UISprite>().alpha = 0.01f;
        OddRightGreenBG.GetComponent<UISprite>().alpha = 0.01f;
        OddRightWhiteBg.GetComponent<UISprite>().alpha = 0.01f;

        OddLeft.GetComponent<UISprite>().alpha = 0.01f;
        OddLeftGreenBG.GetComponent<UISprite>().alpha = 0.01f;
        OddLeftWhiteBg.GetComponent<UISprite>().alpha = 0.01f;
        OddLeft.GetComponent<UISprite>().alpha = 0.01f;

        matchDetails.GetComponent<UIPanel>().alpha = 0.01f;
        oddsChangeInfo.GetComponent<UIPanel>().alpha = 0.01f;
        SliderPanel.GetComponent<UISprite>().alpha = 0.01f;


        // The remaining resets happen two frames after enabling.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        BettingLeftCount.GetComponent<UISprite>().alpha = 0.01f;
        BettingRightCount.GetComponent<UISprite>().alpha = 0.01f;
        BettingLeftCount.GetComponent<UISprite>().color = new Color(255, 255, 255);
        BettingRightCount.GetComponent<UISprite>().color = new Color(255, 255, 255);

        leftBetRed.alpha = 0.01f;
        rightBetRed.alpha = 0.01f;
    }

    IEnumerator SendBottomPanelUP(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Alpha is raised before the tween plays, so the panel is visible as it slides.
        BettingDownPanel.GetComponent<UIPanel>().alpha = 1f;

        bettingDownPanelTweener.ResetToBeginning();
        bettingDownPanelTweener.PlayForward();
    }

    IEnumerator SendUpperElementForAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);
        // VS, flags, country names and loading sprites all start their position and scale tweens
        // together.
        VS.GetComponent<UILabel>().alpha = 1f;
        vsTweener.ResetToBeginning();
        vsTweener.PlayForward();

        leftTexturePositioner.ResetToBeginning();
        leftTexturePositioner.PlayForward();


        rightTexturePositioner.ResetToBeginning();
        rightTexturePositioner.PlayForward();

        leftTextureScaler.ResetToBeginning();
        leftTextureScaler.PlayForward();

        rightTextureScaler.ResetToBeginning();
        rightTextureScaler.PlayForward();


        leftCountryNamePos.ResetToBeginning();
        leftCountryNamePos.PlayForward();

        rightCountryNamePos.ResetToBeginning();
        rightCountryNamePos.PlayForward();

        leftFlagLoadingPositioner.ResetToBeginning();
        leftFlagLoadingPositioner.PlayForward();

        rightFlagLoadingPositioner.ResetToBeginning();
        rightFlagLoadingPositioner.PlayForward();

        leftFlagLoadingScale.ResetToBeginning();
        leftFlagLoadingScale.PlayForward();

        rightFlagLoadingScale.ResetToBeginning();
        rightFlagLoadingScale.PlayForward();

        yield return new WaitForSeconds(0.92f);
        // Country names turn visible 0.92 s after the flag tweens start.
        LeftCountryName.GetComponent<UILabel>().alpha = 1f;
        RightCountryName.GetComponent<UILabel>().alpha = 1f;
    }

    IEnumerator SendLeftAndRightPanel(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Side panels, bet counts, odds badges and match details become visible together before
        // their slide and scale tweens play.
        BettingLeftPanel.GetComponent<UIWidget>().alpha = 1f;
        BettingRightPanel.GetComponent<UIWidget>().alpha = 1f;
        BettingLeftPanel2.GetComponent<UIWidget>().alpha = 1f;
        BettingRightPanel2.GetComponent<UIWidget>().alpha = 1f;

        BettingLeftCount.GetComponent<UISprite>().alpha = 1f;
        BettingRightCount.GetComponent<UISprite>().alpha = 1f;

        OddRight.GetComponent<UISprite>().alpha = 1f;
        OddRightGreenBG.GetComponent<UISprite>().alpha = 1f;
        OddRightWhiteBg.GetComponent<UISprite>().alpha = 1f;

        OddLeft.GetComponent<UISprite>().alpha = 1f;
        OddLeftGreenBG.GetComponent<UISprite>().alpha = 1f;
        OddLeftWhiteBg.GetComponent<UISprite>().alpha = 1f;

        matchDetails.GetComponent<UIPanel>().alpha = 1f;


        bettingLeftTweener.ResetToBeginning();
        bettingLeftTweener.PlayForward();

        bettingRightTweener.ResetToBeginning();
        bettingRightTweener.PlayForward();

        bettingLeftTweener2.ResetToBeginning();
        bettingLeftTweener2.PlayForward();

        bettingRightTweener2.ResetToBeginning();
        bettingRightTweener2.PlayForward();



        bettingLeftCountTweener.ResetToBeginning();
        bettingLeftCountTweener.PlayForward();

        bettingRightCountTweener.ResetToBeginning();
        bettingRightCountTweener.PlayForward();

        matchPanelAlpha.ResetToBeginning();
        matchPanelAlpha.PlayForward();

        // Inside this wave, the odds badges start after an extra 0.55 s.
        OddsTweening(0.55f);
    }

    void OddsTweening(float delay)
    {
        // Staggers the badges off the base delay. With 0.55, the left green background scales at
        // 0.55 s, the right green and left white at 0.75, the left badge and right white at 0.95,
        // and the right badge at 1.15; the white backgrounds then fade at 1.2 and 1.4.
        oddRightTweener.delay = delay+0.6f;
        oddLeftTweener.delay = delay+.4f;
        oddLeftGreenTweener.delay = delay;
        oddRightGreenTweener.delay = delay+.2f;
        oddLeftWhiteTweener.delay = delay+.2f;
        oddRightWhiteTweener.delay = delay+.4f;

        oddLeftWhiteAlpha.delay = delay+.65f;
        oddRightWhiteAlpha.delay = delay +.85f;

        oddRightTweener.ResetToBeginning();
        oddRightTweener.PlayForward();

        oddLeftTweener.ResetToBeginning();
        oddLeftTweener.PlayForward();

        oddLeftGreenTweener.ResetToBeginning();
        oddLeftGreenTweener.PlayForward();

        oddRightGreenTweener.ResetToBeginning();
        oddRightGreenTweener.PlayForward();

        oddLeftWhiteTweener.ResetToBeginning();
        oddLeftWhiteTweener.PlayForward();

        oddRightWhiteTweener.ResetToBeginning();
        oddRightWhiteTweener.PlayForward();

        oddLeftWhiteAlpha.ResetToBeginning();
        oddLeftWhiteAlpha.PlayForward();

        oddRightWhiteAlpha.ResetToBeginning();
        oddRightWhiteAlpha.PlayForward();
    }

    IEnumerator SendBelowElementInScene(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Panels are activated before their alpha and tweens are set, so the tweens run on visible
        // objects.
        PlaceBetPanel.SetActive(true);
        SliderPanel.SetActive(true);
        oddsChangeInfo.GetComponent<UIPanel>().alpha = 1f;
        SliderPanel.GetComponent<UISprite>().alpha = 1f;
        PlaceBetPanel.GetComponent<UIWidget>().alpha = 1f;

        oddsChangeAlpha.ResetToBeginning();
        oddsChangeAlpha.PlayForward();

        sliderAlpha.ResetToBeginning();
        sliderAlpha.PlayForward();

        sliderPosition.ResetToBeginning();
        sliderPosition.PlayForward();



        placeBetAlpha.ResetToBeginning();
        placeBetAlpha.PlayForward();

        placeBetPosition.ResetToBeginning();
        placeBetPosition.PlayForward();
    }


    void OnDisable()
    {
        // Stops the odds countdown, any entrance wave still waiting and any highlight in progress
        // when the screen is hidden.
        StopAllCoroutines();
    }
}
