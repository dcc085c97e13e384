/*
 * Runs one cricket-batting session as a state machine on gameStatus. Update advances the bowler,
 * ball, bat and recorder components only in the states where each should move. Most transitions go
 * through changeGameStatus, which performs the side effects of entering a state. Two MyCoRoutine
 * timers carry a delivery forward: resetToChargeStateCoroutine puts the bat back after a swing,
 * and nextBallCouroutine, started on SHOT_COMPLETED, scores the ball through the selected
 * GameModeParent and then asks for the next delivery unless the mode has ended the level. Mode
 * objects and UI helpers read and write scoreInfo and the other public fields through the static
 * Instance, which Start sets along with the timers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using TeenPatti.Helpers;
using Analytics;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti;


public class GameManager : MonoBehaviour
{

    /// <summary>
    /// For handling Constructs of Cricket Poker 
    /// </summary>

    public DotsBlink dotsBlinkScript;
    public PokerPanel pokerPanelScript;
    public GameObject playGround;
    /// <summary>
    /// Holds the state that was active when GAME_PAUSE was entered; a GAME_RESUME request switches
    /// back to it.
    /// </summary>
    public GameStatusEnum prevGameStatus;

    /// <summary>
    /// Only this class changes the status: Update assigns it directly for GAME_READY to
    /// GAME_STARTED to BOWLER_READY, and every other change goes through changeGameStatus.
    /// </summary>
    public GameStatusEnum gameStatus { get; private set; }

    public Text myScoreText;        //for showing hit amount
    public Text ballsOrTimer; //for showing balls bowled
    public Text foursOrWicket;        //for showing boundrys hitted
    public Text opponentScoreText;

    public static GameManager Instance { get; private set; }

    public int oppScore;

    public BallBehavior ballBehaviorScript;
    public BowlerScript bowlerScript;
    public CardSelector cardSelector;
    public BatBehavior batsmanBehaviorScript;
    public DetectBatCollision detectBatCollisionScript;
    public GamePlayUI gamePlayUIScript;
    public ballRecoder ballRecorderScript;
    public GameObject battingViewCamera;
    public GameObject bowlerViewCamera;
    private GameObject currentCamera;

    public Animator wicketAnimator;

    // Values for the camera's initial position and rotation.
    [HideInInspector]
    public Vector3 prevCameraPosition;		// The camera's initial position.
    [HideInInspector]
    public Vector3 prevCameraLocalPosition;
    [HideInInspector]
    public Quaternion prevCameraRotation;           // The camera's initial rotation.

    private bool isResetCouroutineCalled;

    public bool isCurrentCameraSetToBatting { get; set; }

    public bool isFollowCameraEnabled { get; set; }
  
    private bool isStartCalled = false;

    public GameObject TestRefShot;
    public GameObject prefectShotTest1;
    public GameObject prefectShotTest2;
    public GameObject goodShotTest1;
    public GameObject goodShotTest2;

    public bool isManulaVelocityTest = false;
    /// <summary>
    /// Set when a miss is reported while the bowler is still bowling or throwing; it lets the
    /// bowling states tick the bat-reset timer, and BOWLER_READY clears it for each delivery.
    /// </summary>
    public bool isShotPlayedBeforeBallThrown;

    public MyCoRoutine nextBallCouroutine;

    public MyCoRoutine resetToChargeStateCoroutine;

    public GameObject levelFinishScreen;
    public GameObject nextLevelButton;

    public CardTrigger cardTriggerScript;

    public Score scoreInfo;

    public GameObject menuScreen;

    public Text ruleText;
    public Text levelFinishText;

    /// <summary>
    /// Limits how many entries of cardIndexToOpen count as opened when the pay table is checked,
    /// and GameModeParent.updateBalls stops the ball count once it reaches the card count.
    /// </summary>
    public int noOfHits;

    /// <summary>
    /// Null until a mode is chosen; MULTIPLAYER assigns nothing in SetGameMode, and with a null
    /// mode each finished ball leads straight to the next with no rules applied.
    /// </summary>
    public GameModeParent gameMode { get; private set; }

    void Start()
    {
        scoreInfo = new Score();

        // Instance is set before SetGameMode because several mode constructors write to UI fields
        // through GameManager.Instance and would hit a null reference otherwise.
        Instance = this;
        // Because the status is already GAME_READY here, the GAME_READY request at the end of
        // ResetGame below is ignored as a repeat.
        gameStatus = GameStatusEnum.GAME_READY;

        isCurrentCameraSetToBatting = true;
        changeCameraView();

        // The subscriptions happen here once; OnEnable runs before Start on the first enable and
        // only re-subscribes when isStartCalled is already true, matching the removals in
        // OnDisable.
        nextBallCouroutine = new MyCoRoutine(2f);
        resetToChargeStateCoroutine = new MyCoRoutine(2f);
        resetToChargeStateCoroutine.OnComplete += ResetToChargeStateCoroutine_OnComplete;
        nextBallCouroutine.OnComplete += HandleNextBallCourotineComplete;
        isStartCalled = true;

     
        // When MainApplication.mApp is absent, the Testing mode is used instead of the selected
        // mode.
        if (MainApplication.mApp != null)
        {
            SetGameMode();
        }
        else
        {
            setTestingModeOn();
        }
        ResetGame();
    }

    /// <summary>
    /// Each case builds the mode with its target and limit and shows matching rule text; e.g.
    /// TARGET builds Target(40, 15) for 40 runs in 15 balls. MULTIPLAYER and unlisted values leave
    /// gameMode as it was.
    /// </summary>
    void SetGameMode()
    {
        switch (MainApplication.mApp.gameModeSelected)
        {
            case GameModeEnum.CHALLENGE:
                gameMode = new Challenges(50);
                gamePlayUIScript.setRoolText("TARGET : 50 Runs");
                break;
            case GameModeEnum.MULTIPLAYER:
                break;
            case GameModeEnum.TIME_ATTACK:
                gameMode = new TimeAttack(40, 60);
                gamePlayUIScript.setRoolText("TARGET : 40 runs On 60 seconds");
                break;
            case GameModeEnum.BOUNDARY_COMBOS:
                gameMode = new Boundary_Combos(4, 15);
                gamePlayUIScript.setRoolText("TARGET :  4 Consecutive Fours in 15 Balls");
                break;
            case GameModeEnum.BOUNDARY_CHALLENGE:
                gameMode = new Boundary_Challenges(8, 15);
                gamePlayUIScript.setRoolText("TARGET : 8 Fours in 15 Balls");
                break;
            case GameModeEnum.STRIKER:
                gameMode = new Striker(4, 5);
                gamePlayUIScript.setRoolText("TARGET : keep hitting boundaries.You have 5 lives");
                break;
            case GameModeEnum.LAST_MAN_STANDING:
                gameMode = new LastManStanding(12, 20);
                gamePlayUIScript.setRoolText("TARGET : 12 Fours On 20 Balls");
                break;
            case GameModeEnum.TARGET:
                gameMode = new Target(40, 15);
                gamePlayUIScript.setRoolText("TARGET : 40 runs On 15 Balls");
                break;
            case GameModeEnum.SURVIVAL:
                gameMode = new Servival(15, 1); //3 fours
                gamePlayUIScript.setRoolText("TARGET : keep hitting....not to get out");
                break;
            case GameModeEnum.TESTING:
                setTestingModeOn();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Balls and wickets stay 0 when MainApp.m_mainApp or its cricketInfo is missing; the values
    /// are passed to Testing unchanged.
    /// </summary>
    void setTestingModeOn()
    {
        int ballsAllowed = 0;
        int wicktesAllowed = 0;

        if (MainApp.m_mainApp != null && MainApp.m_mainApp.cricketInfo != null)
        {
            ballsAllowed = MainApp.m_mainApp.cricketInfo.totalBalls;
            wicktesAllowed = MainApp.m_mainApp.cricketInfo.totalWickets;
        }
        gameMode = new Testing(300, ballsAllowed, wicktesAllowed);
    }

    /// <summary>
    /// Fires when the bat-reset timer completes: the bat animation is reversed, and only if the
    /// delivery has not been resolved as a hit is the bat returned to its charge state half a
    /// second later with collision detection cleared, so a later swing can still register.
    /// </summary>
    private void ResetToChargeStateCoroutine_OnComplete()
    {
        batsmanBehaviorScript.setToReverseAnimation();
        if (gameStatus == GameStatusEnum.SHOT_MISS || gameStatus == GameStatusEnum.BOWL_THROWN || gameStatus == GameStatusEnum.BOWLER_THROWING)
        {
            StartCoroutine(testing());
        }
    }

    /// <summary>
    /// Runs as a Unity coroutine on this object, so disabling the GameManager before the 0.5-second
    /// wait ends stops it.
    /// </summary>
    IEnumerator testing()
    {
        yield return new WaitForSeconds(0.5f);
        batsmanBehaviorScript.setToChargeState();
        detectBatCollisionScript.reset();
    }

    void Update()
    {
        switch (gameStatus)
        {
            case GameStatusEnum.GAME_READY:
                // Waits frame after frame until every driven component reports that its Start has
                // run, the swipe detector exists and the poker panel is active, so Initialize is
                // never called on an unprepared component.
                if (ballBehaviorScript.isStartCalled && bowlerScript.isStartCalled && ballRecorderScript.isStartCalled && batsmanBehaviorScript.isStartCalled && cardSelector.isStartCalled && SwipeDetector.Instance != null && pokerPanelScript.gameObject.activeInHierarchy)
                {
                    ballBehaviorScript.Initialize();
                    ballRecorderScript.Initialize();
                    bowlerScript.Initialize();
                    if (ScreenManager.Instance != null && ScreenManager.Instance.cricketInfo != null)
                    {
                        batsmanBehaviorScript.setDifficultyFactor();
                    }

                    // play crowd sound
                    CricketAudioManager.INSTANCE.playCrowdAmbienceAudio(0.65f);

                    gameStatus = GameStatusEnum.GAME_STARTED;

                    pokerPanelScript.reset();
                }
                break;

            case GameStatusEnum.GAME_STARTED:
                // GAME_STARTED lasts one frame and only hands over to BOWLER_READY.
                gameStatus = GameStatusEnum.BOWLER_READY;
                break;

            case GameStatusEnum.BOWLER_READY:
                // BOWLER_READY prepares a single delivery: it clears the per-shot score, resets
                // bowler, bat, ball and collision state, hides the prediction marker and starts
                // the run-up.
                scoreInfo.perShotScore = 0;
                updateGameTime();
                bowlerScript.resetBowler();
                batsmanBehaviorScript.resetBatAnim();
                ballBehaviorScript.resetToBowl();
                ballBehaviorScript.setTestBowl();
                batsmanBehaviorScript.infoText.text = string.Empty;
                ballRecorderScript.ballPrediction.SetActive(false);
                detectBatCollisionScript.reset();
                bowlerScript.activateBallAttachedToBowler(true);
                bowlerScript.startBowling();
                cardSelector.selectRandomCard();
                isShotPlayedBeforeBallThrown = false;
                if (cardTriggerScript != null)
                {
                    reverseCardsRotation(cardTriggerScript);
                }
                // On a first login the instruction screen is shown and the status stays
                // BOWLER_READY, so this setup repeats every frame until the status is changed
                // elsewhere.
                if (AppSettings.Instance.FirstLogin)
                {
                    ScreenManager.Instance.SetGameScreen(ScreenModeEnum.INSTRUCTIONSCREEN);
                }
                else
                {
                    changeGameStatus(GameStatusEnum.BOWLER_BOWLING);
                }

                break;

            case GameStatusEnum.BOWLER_BOWLING:
                updateGameTime();
                if (ballRecorderScript.gameObject.activeSelf)
                {
                    ballRecorderScript.m_Update();
                }
                if (bowlerScript.gameObject.activeSelf)
                {
                    bowlerScript.m_Update();
                }
                // A swing made before release is reset only by this timer, which is ticked only
                // while the early-swing flag is set.
                if (isShotPlayedBeforeBallThrown)
                {
                    resetToChargeStateCoroutine.m_Update();
                }

                break;

            case GameStatusEnum.BOWLER_THROWING:
                updateGameTime();
                if (ballRecorderScript.gameObject.activeSelf)
                {
                    ballRecorderScript.m_Update();
                }
                if (bowlerScript.gameObject.activeSelf)
                {
                    bowlerScript.m_Update();
                }
                // The prediction marker appears only for swipe control, once the bowler is
                // throwing.
                if (batsmanBehaviorScript.controlSelected == BatBehavior.ControlSelection.SWIPE_CONTROL)
                {
                    ballRecorderScript.ballPrediction.SetActive(true);
                }

                if (isShotPlayedBeforeBallThrown)
                {
                    resetToChargeStateCoroutine.m_Update();
                }

                break;

            case GameStatusEnum.BOWL_THROWN:
                updateGameTime();
               
                if (bowlerScript.gameObject.activeSelf)
                {
                    bowlerScript.m_Update();
                }
                if (ballBehaviorScript.gameObject.activeSelf)
                {
                    ballBehaviorScript.m_Update();
                }
                if (batsmanBehaviorScript.gameObject.activeSelf)
                {
                    batsmanBehaviorScript.m_Update();
                }
                if (isShotPlayedBeforeBallThrown)
                {
                    resetToChargeStateCoroutine.m_Update();
                }
                break;

            case GameStatusEnum.SHOT_HIT:
                updateGameTime();
                if (bowlerScript.gameObject.activeSelf)
                {
                    bowlerScript.m_Update();
                }
                if (ballBehaviorScript.gameObject.activeSelf)
                {
                    ballBehaviorScript.m_Update();
                }
                // After a hit or miss the bat-reset timer always ticks, unlike the bowling states,
                // where ticking depends on the early-swing flag.
                resetToChargeStateCoroutine.m_Update();

                break;

            case GameStatusEnum.SHOT_MISS:
                updateGameTime();
                if (bowlerScript.gameObject.activeSelf)
                {
                    bowlerScript.m_Update();
                }
                if (ballBehaviorScript.gameObject.activeSelf)
                {
                    ballBehaviorScript.m_Update();
                }

                resetToChargeStateCoroutine.m_Update();

                break;

            // The ball is resolved; only its shadow updates while the next-ball timer runs down to
            // HandleNextBallCourotineComplete.
            case GameStatusEnum.SHOT_COMPLETED:

                updateGameTime();
                ballBehaviorScript.updateBallShadow();
                nextBallCouroutine.m_Update();

                break;

            // GAME_OVER, GAME_PAUSE and any state without a case drive nothing, so every component
            // stays frozen until ResetGame or a resume.
            case GameStatusEnum.GAME_OVER:
                break;
        }
    }

    /// <summary>
    /// Requests for the current state are ignored. Otherwise the new state's entry action runs and
    /// the state is recorded at the end. SHOT_MISS and SHOT_HIT arriving after SHOT_COMPLETED are
    /// dropped, so a late collision or miss cannot reopen a finished ball. GAME_PAUSE and
    /// GAME_RESUME return early after handling the status themselves.
    /// </summary>
    public void changeGameStatus(GameStatusEnum state)
    {
        if (gameStatus != state)
        {
            switch (state)
            {
                case GameStatusEnum.BOWLER_THROWING:
                    batsmanBehaviorScript.setToChargeState();
                    break;

                case GameStatusEnum.BOWL_THROWN:
                    ballBehaviorScript.throwPlayBowl();
                    bowlerScript.activateBallAttachedToBowler(false);
                    break;

                case GameStatusEnum.SHOT_MISS:
                    if (gameStatus == GameStatusEnum.SHOT_COMPLETED)
                    {
                        return;
                    }
                    if (gameStatus == GameStatusEnum.BOWL_THROWN || gameStatus == GameStatusEnum.SHOT_HIT)
                    {
                        // Grunt and crowd sounds play only when the bat animation runs at normal
                        // speed or faster.
                        if (batsmanBehaviorScript.batAnimator.speed >= 1)
                        {
                            CricketAudioManager.INSTANCE.playBatsManGruntlAudio();
                            CricketAudioManager.INSTANCE.playCrowdAwwwAudio();
                        }
                    }
                    // A miss before release counts as an early swing and the bat resets after 0.5;
                    // otherwise the reset waits 1 plus the shot's duration, e.g. 1.4 for a shot
                    // time of 0.4.
                    if (gameStatus == GameStatusEnum.BOWLER_BOWLING || gameStatus == GameStatusEnum.BOWLER_THROWING)
                    {
                        isShotPlayedBeforeBallThrown = true;
                        resetToChargeStateCoroutine.Reset(0.5f, true);
                    }
                    else
                    {
                        resetToChargeStateCoroutine.Reset(1 + batsmanBehaviorScript.getShotTime(), true);
                    }
                    break;

                case GameStatusEnum.BOWLER_BOWLING:
                    dotsBlinkScript.blinkCurrentDot();

                    break;

                case GameStatusEnum.SHOT_HIT:
                    if (gameStatus == GameStatusEnum.SHOT_COMPLETED)
                    {
                        return;
                    }


                    resetToChargeStateCoroutine.Reset(1 + batsmanBehaviorScript.getShotTime(), true);
                    break;

                case GameStatusEnum.SHOT_COMPLETED:
                    // The dot is marked hit only when coming from SHOT_HIT, and missed from
                    // SHOT_MISS or BOWL_THROWN; from any other state it is left unmarked, but the
                    // dots still advance and the next-ball timer is rearmed with a duration of 1.
                    if (gameStatus == GameStatusEnum.SHOT_HIT)
                    {
                        dotsBlinkScript.setCurrentDotHit(true);
                    }
                    else if (gameStatus == GameStatusEnum.SHOT_MISS || gameStatus == GameStatusEnum.BOWL_THROWN)
                    {
                        dotsBlinkScript.setCurrentDotHit(false);
                    }
                    dotsBlinkScript.stopAllBlinkDots();
                    dotsBlinkScript.setToNextDot();
                    nextBallCouroutine.Reset(1f, true);
                    break;

                case GameStatusEnum.GAME_PAUSE:
                    // Pausing stores the interrupted state and sets Time.timeScale to 0, which
                    // also makes Time.deltaTime 0, so updateGameTime stops counting.
                    prevGameStatus = gameStatus;
                    gameStatus = state;
                    Time.timeScale = 0f;
                    return;

                case GameStatusEnum.GAME_RESUME:
                    // Resume is skipped while the resume screen is shown; otherwise time restarts
                    // and the stored state is requested again. Because the current state is
                    // GAME_PAUSE, that request runs the stored state's entry action once more.
                    if (prevGameStatus != GameStatusEnum.GAME_PAUSE && !(pokerPanelScript.resumeScreen.activeSelf))
                    {
                        Time.timeScale = 1f;
                        ScreenManager.Instance.enableBGSound();
                        changeGameStatus(prevGameStatus);
                    }
                    return;
            }

            gameStatus = state;
        }
    }

    /// <summary>
    /// Runs when the app returns to the foreground (status false): the resume screen is shown and a
    /// resume is attempted, which changeGameStatus skips if that screen is active.
    /// </summary>
    void OnApplicationPause(bool status)
    {
        if (!status)
        {
            ScreenManager.Instance.SetGameScreen(ScreenModeEnum.RESUMESCREEN);
            changeGameStatus(GameStatusEnum.GAME_RESUME);
        }
    }

    void checkBowlingInContinuation()
    {
        // The ball is returned to its bowling position only when the bowler is idle.
        if (bowlerScript.getBowlerState() == bowlerState.IDEAL)
        {
            ballBehaviorScript.resetToBowl();
        }
    }

    public void changeCameraView()
    {
        // Exactly one of the two cameras is active at a time, and currentCamera tracks it.
        battingViewCamera.SetActive(isCurrentCameraSetToBatting);
        bowlerViewCamera.SetActive(!isCurrentCameraSetToBatting);
        currentCamera = isCurrentCameraSetToBatting ? battingViewCamera : bowlerViewCamera;
    }

    public void setCameraToFollowBall()
    {
    }

    public bool isBowlerViewEnabled()
    {
        return bowlerViewCamera.activeSelf;
    }

    public void resetCameraToDefaultPosition()
    {
    }

    public void OnPressYes()
    {
        AudioManager.INSTANCE.playMainMenuBtnTapAudio();
        ScreenManager.Instance.SetGameScreen(ScreenModeEnum.MENUSCREEN);
    }
    public void OnPressNo()
    {
        AudioManager.INSTANCE.playBtnTapAudio();
        ScreenManager.Instance.SetGameScreen(ScreenModeEnum.RESUMESCREEN);
        changeGameStatus(GameStatusEnum.GAME_RESUME);
    }
    public void updateOpponentScore(int score)
    {
        oppScore = score;
        opponentScoreText.text = oppScore.ToString();
    }

    /// <summary>
    /// The mode sees the per-shot score before it is added to the total, so its ball and boundary
    /// counters update first; the total and its label update even without a mode.
    /// </summary>
    public void updateMyScore()
    {
        if (gameMode != null)
        {
            gameMode.updateScore(scoreInfo.perShotScore);
        }

        scoreInfo.score += scoreInfo.perShotScore;
        myScoreText.text = scoreInfo.score.ToString();
    }

    public void onReplayPressed()
    {
        ResetGame();
        levelFinishScreen.SetActive(false);
    }

    /// <summary>
    /// The next level is the GameModeEnum value one above the current LevelCode, so the enum order
    /// sets the level sequence. Modes built with another mode's code, such as Challenges and
    /// LastManStanding with BOUNDARY_CHALLENGE, continue from that code.
    /// </summary>
    public void onNextLevelPressed()
    {
        if (gameMode != null && gameMode.IsNextLevelPresent())
        {
            MainApplication.mApp.gameModeSelected = (GameModeEnum)(gameMode.LevelCode + 1);
            SetGameMode();

            ResetGame();
            levelFinishScreen.SetActive(false);
        }

    }

    /// <summary>
    /// Only the TIME_ATTACK mode accumulates time; the label shows whole seconds truncated, so 12.9
    /// seconds reads 12.
    /// </summary>
    private void updateGameTime()
    {
        if (gameMode != null && gameMode.gameMode == GameModeEnum.TIME_ATTACK)
        {
            scoreInfo.time += Time.deltaTime;
            ballsOrTimer.text = ((int)scoreInfo.time).ToString();
        }
    }

    /// <summary>
    /// Sends one analytics event with gems, free-play flag and level as strings; the three keys are
    /// distinct, so Dictionary.Add cannot throw on duplicates here.
    /// </summary>
    void setNewFlurryEventsForcricket(string gemsCount, string gameType, string userLevel)
    {
        Dictionary<string, string> gameSatus = new Dictionary<string, string>();
        gameSatus.Add("Gems Count", gemsCount);
        gameSatus.Add("GameType", gameType);
        gameSatus.Add("User Level", userLevel);
        FlurryHelper.LogEvent("CricPoker_GameStart", gameSatus);
    }

    void OnEnable()
    {
        if (MainApp.m_mainApp != null && MainApp.m_mainApp.CurrentUser != null && MainApp.m_mainApp.cricketInfo != null)
        {
            setNewFlurryEventsForcricket(MainApp.m_mainApp.CurrentUser.Gems.ToString(), MainApp.m_mainApp.cricketInfo.isCurrentlyFree.ToString(),MainApp.m_mainApp.CurrentUser.CurrentLevel.ToString());
        }

        // On the first enable Start has not run yet and does its own subscription and reset; later
        // enables re-attach the handlers removed by OnDisable and start a fresh game.
        if (isStartCalled)
        {
            nextBallCouroutine.OnComplete += HandleNextBallCourotineComplete;
            resetToChargeStateCoroutine.OnComplete += ResetToChargeStateCoroutine_OnComplete;
            ResetGame();
        }

        if (Instance == null)
        {
            Instance = this;
        }
    }

    void OnDisable()
    {
        nextBallCouroutine.OnComplete -= HandleNextBallCourotineComplete;
        resetToChargeStateCoroutine.OnComplete -= ResetToChargeStateCoroutine_OnComplete;
    }

    /// <summary>
    /// Clears counters, panels, dots and card rotations, replaces scoreInfo, resets the mode's own
    /// state and then requests GAME_READY. From any other state, Update's GAME_READY branch then
    /// re-initializes the components before bowling restarts.
    /// </summary>
    public void ResetGame()
    {
        pokerPanelScript.resetCardOpenScript();
        noOfHits = 0;
        scoreInfo.balls = 0;
        scoreInfo.over = 0;
        if (dotsBlinkScript != null)
        {
            dotsBlinkScript.reset();
        }

        if (pokerPanelScript != null && pokerPanelScript.gameObject.activeInHierarchy)
        {
            pokerPanelScript.reset();
        }
        // Replacing scoreInfo after zeroing balls and over means every Score field starts from a
        // new object's values.
        scoreInfo = new Score();
        myScoreText.text = "0";
        ballsOrTimer.text = "0";
        foursOrWicket.text = "0";

        if (nextBallCouroutine != null)
        {
            nextBallCouroutine.Reset();
        }
        resetCardsRotation();
        if (gameMode != null)
        {
            gameMode.resetLevel();
        }
        changeGameStatus(GameStatusEnum.GAME_READY);
    }

    /// <summary>
    /// With a mode, the ball is scored first and the next delivery is requested only when
    /// checkRulesOnUpdate returns true; false means the mode has already ended the level. Without a
    /// mode, play continues indefinitely.
    /// </summary>
    void HandleNextBallCourotineComplete()
    {
        if (gameMode != null)
        {
            updateMyScore();
            if (gameMode.checkRulesOnUpdate())
            {
                changeGameStatus(GameStatusEnum.BOWLER_READY);
            }
        }
        else
        {
            changeGameStatus(GameStatusEnum.BOWLER_READY);
        }
    }

    void reverseCardsRotation(CardTrigger cardTriggerScript)
    {
        // The coroutine runs on the card's own MonoBehaviour, so disabling that card object stops
        // it, whatever happens to this one.
        cardTriggerScript.StartCoroutine(cardTriggerScript.reverseTweenRotation(1));
    }

    void resetCardsRotation()
    {
        // FindGameObjectsWithTag returns only active objects with the tag, and each of them is
        // expected to carry a CardTrigger.
        GameObject[] card = GameObject.FindGameObjectsWithTag("card");
        if (card != null)
        {
            foreach (GameObject cards in card)
            {
                CardTrigger cardTri = cards.GetComponent<CardTrigger>();
                cardTri.reset();
            }
        }
    }

    public void sendResultPacketToServer(bool isQuit)
    {
        CricketWinStruct cricketWinStruct = new CricketWinStruct();
        cricketWinStruct.isQuit = isQuit;
        // The server receives the quit flag and the index of the first paid hand completed, or -1.
        cricketWinStruct.payTableIndexWon = getPayTableIndexOfHandMade();
        MainApp.m_mainApp.sendCrickPokerResult(cricketWinStruct);
    }

    // the first hand of the pay table all of whose cards the hits have opened, -1 if none
    int getPayTableIndexOfHandMade()
    {
        CricketInfoStruct info = MainApp.m_mainApp.cricketInfo;
        // Only the first noOfHits entries count as opened, capped at the array length; e.g.
        // cardIndexToOpen [5, 2, 9, 1] with 3 hits opens 5, 2 and 9.
        List<int> openedCards = new List<int>(info.cardIndexToOpen).GetRange(0, Mathf.Min(noOfHits, info.cardIndexToOpen.Length));
        foreach (PayTableStruct hand in info.payTableStruct)
        {
            // Hands are tested in pay-table order, so the earliest match wins: with 5, 2 and 9
            // open, a hand [2, 9] matches and [1, 5] does not. Hands with no cards are skipped
            // because TrueForAll is true on an empty array.
            if (hand.cardIndex.Length > 0 && System.Array.TrueForAll(hand.cardIndex, openedCards.Contains))
            {
                return hand.payTableIndex;
            }
        }
        return -1;
    }
}
