/*
 * Judges the timing of the batsman's input against the bowled ball and drives the bat animation.
 * The caller steps m_Update each frame. It advances the delivery clock and reads either a screen
 * tap or a swipe. The input goes first to setSweepTest, which scores the time left against nested
 * timing windows and takes the shot from the name of the ball script's FinalBatHitObj. A direction
 * check can then turn a hit into a miss, and setBattingAnim plays the shot at a speed fitted to
 * the time left. Verdicts reach GameManager as SHOT_HIT or SHOT_MISS, and resetBatAnim zeroes the
 * clock and idles the bat for the next delivery.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatBehavior : MonoBehaviour
{
    /// <summary>
    /// Receives the label text of each timing verdict from setShotResult.
    /// </summary>
    public Text infoText;
    private GameManager gameManagerScript;
    /// <summary>
    /// Seconds left before the ball reaches the batsman at the moment of the last judged input, set
    /// in setSweepTest as totalBallTime minus currentBallTime; both the verdict and the swing speed
    /// depend on it.
    /// </summary>
    private float ballTimeRemainingToReachPlayer;
    /// <summary>
    /// Seconds since the delivery began, accumulated in m_Update and zeroed by resetBatAnim.
    /// </summary>
    private float currentBallTime;
    /// <summary>
    /// Each swipe direction has a one-entry list naming the shot that timing must have chosen; any
    /// other shot turns a hit into a miss.
    /// </summary>
    private shotToBePlayedEnum[] allowedForwarShot;
    private shotToBePlayedEnum[] allowedForwardRightShot;
    private shotToBePlayedEnum[] allowedForwardLeftShot;
    private shotToBePlayedEnum[] allowedRightShot;
    private shotToBePlayedEnum[] allowedLeftShot;
    public ControlSelection controlSelected;
    [HideInInspector]
    public float maxTimingFactor;
    [HideInInspector]
    public float maxSpeedFactor;
    [HideInInspector]
    public float maxPowerFactor;
    [HideInInspector]
    public float oneRunShotFactor;
    [HideInInspector]
    public float twoRunShotFactor;
    [HideInInspector]
    public float threeRunShotFactor;
    [HideInInspector]
    public float goodShotFactor;
    [HideInInspector]
    public float perfectShotFactor;

    public Animator batAnimator { get; private set; }
    public bool isStartCalled { get; private set; }
    public BatsmanState batsmanState { get; private set; }
    public shotStatusEnum shotStatus { get; private set; }
    public ShotDirection shotDirection { get; private set; }
    public shotToBePlayedEnum shotToBePlayed { get; private set; }
    /// <summary>
    /// difficultyFactor is subtracted from every window and timingFactor is added to every window.
    /// powerFactor widens only the perfect and good windows, and speedFactor only the three-, two-
    /// and one-run windows.
    /// </summary>
    public float difficultyFactor { get; set; }
    public float timingFactor { get; set; }
    public float powerFactor { get; set; }
    public float speedFactor { get; set; }

    /// <summary>
    /// Sets default window factors unconditionally, so values applied by setDifficultyFactor before
    /// Start runs are overwritten; isStartCalled lets callers check the order.
    /// </summary>
    private void Start()
    {
        batAnimator = GetComponent<Animator>();
        gameManagerScript = GameManager.Instance;
        maxTimingFactor = 0.02f;
        maxPowerFactor = 0.01f;
        maxSpeedFactor = 0.01f;
        oneRunShotFactor = 0.05f;
        twoRunShotFactor = 0.05f;
        threeRunShotFactor = 0.05f;
        perfectShotFactor = 0.05f;
        goodShotFactor = 0.25f;
        allowedLeftShot = new shotToBePlayedEnum[] { shotToBePlayedEnum.PULL_SHOT };
        allowedRightShot = new shotToBePlayedEnum[] { shotToBePlayedEnum.SQUARE_CUT };
        allowedForwarShot = new shotToBePlayedEnum[] { shotToBePlayedEnum.STRAIGHT_DRIVE };
        allowedForwardRightShot = new shotToBePlayedEnum[] { shotToBePlayedEnum.COVER_DRIVE };
        allowedForwardLeftShot = new shotToBePlayedEnum[] { shotToBePlayedEnum.LEG_DRIVE };
        isStartCalled = true;
    }

    /// <summary>
    /// Only positive values from cricketInfo replace a factor; zero or negative entries keep the
    /// current value.
    /// </summary>
    public void setDifficultyFactor()
    {
        var info = ScreenManager.Instance.cricketInfo;
        if (info.oneRun > 0f)
            oneRunShotFactor = info.oneRun;
        if (info.twoRun > 0f)
            twoRunShotFactor = info.twoRun;
        if (info.threeRun > 0f)
            threeRunShotFactor = info.threeRun;
        if (info.goodShot > 0f)
            goodShotFactor = info.goodShot;
        if (info.perfectShot > 0f)
            perfectShotFactor = info.perfectShot;
    }

    /// <summary>
    /// The clock is advanced before input is read, so an input made this frame is judged with this
    /// frame's elapsed time included.
    /// </summary>
    public void m_Update()
    {
        currentBallTime += Time.deltaTime;
        ExecuteInput();
    }

    public void ExecuteInput()
    {
        switch (controlSelected)
        {
            case ControlSelection.LEFT_RIGHT_BUTTON:
                // Clicks in the top fifth of the screen are ignored and the rest split at the
                // horizontal midpoint; the limit uses integer arithmetic, e.g. a height of 1080
                // gives 864 pixels.
                if (Input.GetMouseButtonDown(0) && Input.mousePosition.y <= 4 * Screen.height / 5)
                {
                    ShotDirection direction = Input.mousePosition.x <= Screen.width / 2
                        ? ShotDirection.LEFT
                        : ShotDirection.RIGHT;
                    setBattingShot(direction);
                }
                break;
            case ControlSelection.SWIPE_CONTROL:
                if (SwipeDetector.Instance.DetectSwipe())
                    setShotSwipeControl();
                break;
        }
    }

    /// <summary>
    /// Accepts input only while the bat animator is in chargeUp or Ideal, so a swing in progress
    /// cannot be restarted. setSweepTest must run before the direction check because it chooses the
    /// shot that the check compares against.
    /// </summary>
    public void setBattingShot(ShotDirection shotDir)
    {
        AnimatorStateInfo stateInfo = batAnimator.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsName("Base Layer.chargeUp") || stateInfo.IsName("Base Layer.Ideal"))
        {
            setSweepTest();
            setShotButtonControl(shotDir);
            setBattingAnim();
        }
    }

    /// <summary>
    /// Downgrades SHOT_HIT to SHOT_MISS when the timing shot is not in the swipe's list; a verdict
    /// that is already a miss is left alone.
    /// </summary>
    private void missIfNotAllowed(shotToBePlayedEnum[] allowedShots)
    {
        if (!checkIfShotMissAfterInput(allowedShots) && gameManagerScript.gameStatus == GameStatusEnum.SHOT_HIT)
            gameManagerScript.changeGameStatus(GameStatusEnum.SHOT_MISS);
    }

    /// <summary>
    /// The list check sees the shot chosen by setSweepTest before it is overwritten with the
    /// swipe's own shot, so the animation follows the swipe even when the swipe caused the miss. A
    /// swipe direction with no case keeps the timing shot.
    /// </summary>
    private void setShotSwipeControl()
    {
        setSweepTest();
        switch (SwipeDetector.Instance.swipeDirection)
        {
            case SwipeDirection.FORWARD:
                missIfNotAllowed(allowedForwarShot);
                shotToBePlayed = shotToBePlayedEnum.STRAIGHT_DRIVE;
                break;
            case SwipeDirection.FORWARD_LEFT:
                missIfNotAllowed(allowedForwardLeftShot);
                shotToBePlayed = shotToBePlayedEnum.LEG_DRIVE;
                break;
            case SwipeDirection.LEFT:
                missIfNotAllowed(allowedLeftShot);
                shotToBePlayed = shotToBePlayedEnum.PULL_SHOT;
                break;
            case SwipeDirection.RIGHT:
                missIfNotAllowed(allowedRightShot);
                shotToBePlayed = shotToBePlayedEnum.SQUARE_CUT;
                break;
            case SwipeDirection.FORWARD_RIGHT:
                missIfNotAllowed(allowedForwardRightShot);
                shotToBePlayed = shotToBePlayedEnum.COVER_DRIVE;
                break;
        }
        setBattingAnim();
    }

    /// <summary>
    /// Returns true when shotToBePlayed matches an entry, meaning the shot is accepted; an empty
    /// list gives false.
    /// </summary>
    private bool checkIfShotMissAfterInput(shotToBePlayedEnum[] allowedShots)
    {
        foreach (shotToBePlayedEnum allowed in allowedShots)
        {
            if (shotToBePlayed == allowed)
                return true;
        }
        return false;
    }

    /// <summary>
    /// In bowler view LEFT and RIGHT are swapped before comparison. A tap on the side opposite the
    /// timing shot mirrors it (cover drive to leg drive, square cut to pull, and back) and forces
    /// SHOT_MISS. Straight drive, and directions other than LEFT or RIGHT, change nothing.
    /// </summary>
    private void setShotButtonControl(ShotDirection selectedShotDir)
    {
        if (gameManagerScript.isBowlerViewEnabled())
        {
            if (selectedShotDir == ShotDirection.LEFT)
                selectedShotDir = ShotDirection.RIGHT;
            else if (selectedShotDir == ShotDirection.RIGHT)
                selectedShotDir = ShotDirection.LEFT;
        }

        if (selectedShotDir == ShotDirection.LEFT)
        {
            if (shotToBePlayed == shotToBePlayedEnum.COVER_DRIVE)
                switchShotAndMiss(shotToBePlayedEnum.LEG_DRIVE);
            else if (shotToBePlayed == shotToBePlayedEnum.SQUARE_CUT)
                switchShotAndMiss(shotToBePlayedEnum.PULL_SHOT);
        }
        else if (selectedShotDir == ShotDirection.RIGHT)
        {
            if (shotToBePlayed == shotToBePlayedEnum.PULL_SHOT)
                switchShotAndMiss(shotToBePlayedEnum.SQUARE_CUT);
            else if (shotToBePlayed == shotToBePlayedEnum.LEG_DRIVE)
                switchShotAndMiss(shotToBePlayedEnum.COVER_DRIVE);
        }
    }

    /// <summary>
    /// Forces SHOT_MISS regardless of the timing verdict already sent.
    /// </summary>
    private void switchShotAndMiss(shotToBePlayedEnum newShot)
    {
        shotToBePlayed = newShot;
        gameManagerScript.changeGameStatus(GameStatusEnum.SHOT_MISS);
    }

    private void setBatsmanStateToShotPlayed()
    {
        batsmanState = BatsmanState.SHOT_PLAYED;
    }

    /// <summary>
    /// Clears the ball's miss timer, then sets the animator's integer "shot" code for the chosen
    /// shot, marks the batsman SHOT_PLAYED and fits the swing speed to the time left. A LATE_SHOT
    /// verdict replaces that speed with 2.
    /// </summary>
    private void setBattingAnim()
    {
        gameManagerScript.ballBehaviorScript.shotMissTimer = 0f;
        switch (shotToBePlayed)
        {
            case shotToBePlayedEnum.PULL_SHOT:
                batAnimator.SetInteger("shot", 4);
                setBatAnimSpeed(24, 12, 1.5f);
                setBatsmanStateToShotPlayed();
                break;
            case shotToBePlayedEnum.STRAIGHT_DRIVE:
                batAnimator.SetInteger("shot", 3);
                setBatsmanStateToShotPlayed();
                setBatAnimSpeed(21, 10, 1.75f);
                break;
            case shotToBePlayedEnum.SQUARE_CUT:
                batAnimator.SetInteger("shot", 5);
                setBatAnimSpeed(24, 10, 1.8f);
                setBatsmanStateToShotPlayed();
                break;
            case shotToBePlayedEnum.LEG_DRIVE:
                batAnimator.SetInteger("shot", 7);
                setBatsmanStateToShotPlayed();
                setBatAnimSpeed(24, 10, 1.5f);
                break;
            case shotToBePlayedEnum.COVER_DRIVE:
                batAnimator.SetInteger("shot", 6);
                setBatsmanStateToShotPlayed();
                setBatAnimSpeed(20, 9, 1.3f);
                break;
        }
        if (shotStatus == shotStatusEnum.LATE_SHOT)
            batAnimator.speed = 2f;
    }

    /// <summary>
    /// shotStatus restarts at LATE_SHOT until setSweepTest judges a new input. The GameManager
    /// checks let this run before Start has fetched it.
    /// </summary>
    public void resetBatAnim()
    {
        currentBallTime = 0f;
        if (gameManagerScript != null)
            gameManagerScript.resetCameraToDefaultPosition();
        batAnimator.SetInteger("shot", 1);
        batsmanState = BatsmanState.IDEAL;
        batAnimator.speed = 1f;
        shotStatus = shotStatusEnum.LATE_SHOT;
        if (gameManagerScript != null)
            gameManagerScript.wicketAnimator.SetInteger(CricketHelper.animator_wicketAnimatorParameterName, CricketHelper.animator_wicketAnimatorParameterBackToIdeal);
    }

    /// <summary>
    /// Animator code 2 at normal speed, with the batsman marked CHARGE_UP.
    /// </summary>
    public void setToChargeState()
    {
        batAnimator.speed = 1f;
        batAnimator.SetInteger("shot", 2);
        batsmanState = BatsmanState.CHARGE_UP;
    }

    /// <summary>
    /// Animator code 10 at normal speed; the batsman counts as SHOT_PLAYED, the same as after a
    /// swing.
    /// </summary>
    public void setToReverseAnimation()
    {
        batAnimator.speed = 1f;
        batAnimator.SetInteger("shot", 10);
        setBatsmanStateToShotPlayed();
    }

    /// <summary>
    /// Moves a marker along z to the bat's own z plus offset and keeps its x and y.
    /// </summary>
    private void setZOffset(Transform target, float offset)
    {
        Vector3 position = target.position;
        target.position = new Vector3(position.x, position.y, transform.position.z + offset);
    }

    private void setShotResult(shotStatusEnum status, string text, GameStatusEnum gameStatus)
    {
        shotStatus = status;
        infoText.text = text;
        gameManagerScript.changeGameStatus(gameStatus);
    }

    /// <summary>
    /// Records the time left, picks the shot and builds five nested windows around idealShotTime.
    /// It places the reference markers and slider bars from those windows, then scores the time
    /// left against them. Without a GameManager nothing is judged and
    /// ballTimeRemainingToReachPlayer keeps its old value.
    /// </summary>
    private void setSweepTest()
    {
        if (gameManagerScript == null)
            return;

        float totalBallTime = gameManagerScript.ballBehaviorScript.totalBallTime;
        ballTimeRemainingToReachPlayer = totalBallTime - currentBallTime;

        // With no hit object the input is scored an early straight-drive miss before any window is
        // built.
        if (gameManagerScript.ballBehaviorScript.FinalBatHitObj == null)
        {
            shotToBePlayed = shotToBePlayedEnum.STRAIGHT_DRIVE;
            setShotResult(shotStatusEnum.EARLY_SHOT, " EARLY SHOT", GameStatusEnum.SHOT_MISS);
            return;
        }

        // A name matching no case keeps the previous shotToBePlayed.
        switch (gameManagerScript.ballBehaviorScript.FinalBatHitObj.name)
        {
            case "legDrive":
                shotToBePlayed = shotToBePlayedEnum.LEG_DRIVE;
                break;
            case "Pull":
                shotToBePlayed = shotToBePlayedEnum.PULL_SHOT;
                break;
            case "squareCut":
                shotToBePlayed = shotToBePlayedEnum.SQUARE_CUT;
                break;
            case "straightDrive":
                // A straightDrive hit on a leg-drive or off-spin delivery is played as a leg
                // drive.
                BallBehavior.ballThrownEnum ballThrown = GameManager.Instance.ballBehaviorScript.ballThrown;
                if (ballThrown == BallBehavior.ballThrownEnum.LEG_DRIVE_BALL || ballThrown == BallBehavior.ballThrownEnum.OFF_SPIN_BALL)
                    shotToBePlayed = shotToBePlayedEnum.LEG_DRIVE;
                else
                    shotToBePlayed = shotToBePlayedEnum.STRAIGHT_DRIVE;
                break;
            case "coverDrive":
                shotToBePlayed = shotToBePlayedEnum.COVER_DRIVE;
                break;
        }

        // 0.175 divided by the delivery time, e.g. 0.175 for a 1 s delivery and 0.35 for 0.5 s.
        float idealShotTime = 0.175f / totalBallTime;
        float maxReactionFraction = 0.9f;
        // Each window's half-width adds onto the previous one. With default factors and every
        // adjustment property at zero they come to 0.05, 0.30, 0.35, 0.40 and 0.45. The
        // adjustments are re-added at every step, so their effect grows toward the outer windows,
        // e.g. difficulty 0.01 gives perfect 0.04 and good 0.28.
        float perfectWindow = perfectShotFactor - difficultyFactor + timingFactor + powerFactor;
        float goodWindow = goodShotFactor + perfectWindow - difficultyFactor + timingFactor + powerFactor;
        float threeRunWindow = threeRunShotFactor + goodWindow - difficultyFactor + timingFactor + speedFactor;
        float twoRunWindow = twoRunShotFactor + threeRunWindow - difficultyFactor + timingFactor + speedFactor;
        float oneRunWindow = oneRunShotFactor + twoRunWindow - difficultyFactor + timingFactor + speedFactor;

        setZOffset(gameManagerScript.TestRefShot.transform, idealShotTime);
        setZOffset(gameManagerScript.prefectShotTest1.transform, idealShotTime - perfectWindow);
        setZOffset(gameManagerScript.prefectShotTest2.transform, idealShotTime + perfectWindow);
        setZOffset(gameManagerScript.goodShotTest1.transform, idealShotTime - goodWindow);
        setZOffset(gameManagerScript.goodShotTest2.transform, idealShotTime + goodWindow);
        // The slider UI gets the same windows, clock and ideal time that are used for scoring
        // below.
        gameManagerScript.gamePlayUIScript.updateShotSliderBars(totalBallTime, perfectWindow, goodWindow, threeRunWindow, twoRunWindow, oneRunWindow, currentBallTime, idealShotTime);

        float remaining = ballTimeRemainingToReachPlayer;
        // Only times left between 0.01 s and 90% of the delivery are scored against the windows.
        if (remaining < maxReactionFraction * totalBallTime && remaining > 0.01f)
        {
            // Bounds are strict and checked from narrowest outward. On a 1 s delivery with default
            // factors, 0.2 s left lies within 0.175±0.05 and is PERFECT. 0.5 s left misses ±0.30
            // but falls within ±0.35, so it scores THREE RUNS. Past every window, less time left
            // than ideal is LATE and more is TOO EARLY.
            if (remaining > idealShotTime - perfectWindow && remaining < idealShotTime + perfectWindow)
                setShotResult(shotStatusEnum.PERFECT_SHOT, " PERFECT", GameStatusEnum.SHOT_HIT);
            else if (remaining > idealShotTime - goodWindow && remaining < idealShotTime + goodWindow)
                setShotResult(shotStatusEnum.GOOD_SHOT, " GOOD SHOT", GameStatusEnum.SHOT_HIT);
            else if (remaining > idealShotTime - threeRunWindow && remaining < idealShotTime + threeRunWindow)
                setShotResult(shotStatusEnum.THREE_RUN_SHOT, "  THREE RUNS", GameStatusEnum.SHOT_HIT);
            else if (remaining > idealShotTime - twoRunWindow && remaining < idealShotTime + twoRunWindow)
                setShotResult(shotStatusEnum.TWO_RUN_SHOT, " TWO RUNS", GameStatusEnum.SHOT_HIT);
            else if (remaining > idealShotTime - oneRunWindow && remaining < idealShotTime + oneRunWindow)
                setShotResult(shotStatusEnum.ONE_RUN_SHOT, " ONE RUN SHOT", GameStatusEnum.SHOT_HIT);
            else if (remaining < idealShotTime + oneRunWindow)
                setShotResult(shotStatusEnum.LATE_SHOT, " LATE SHOT", GameStatusEnum.SHOT_MISS);
            else
                setShotResult(shotStatusEnum.EARLY_SHOT, " TOO EARLY", GameStatusEnum.SHOT_MISS);
        }
        else
        {
            // Inputs outside the scored range, e.g. 0.005 s or 0.95 s left on a 1 s delivery,
            // count as late misses.
            setShotResult(shotStatusEnum.LATE_SHOT, " LATE SHOT", GameStatusEnum.SHOT_MISS);
        }
    }

    /// <summary>
    /// Fits the swing frames (total plus hit frame, 0.02 each) into the time left times the shot's
    /// factor. For the pull (24, 12, 1.5) with 0.4 s left this gives 36×0.02/(0.4×1.5) = 1.2. Early
    /// or late verdicts are never slowed below 1, and others are floored at 0.5. The parameter
    /// speedFactor hides the property of the same name.
    /// </summary>
    private void setBatAnimSpeed(int totalFramesInAnim, int hitFrameNum, float speedFactor = 1)
    {
        batAnimator.speed = (totalFramesInAnim + hitFrameNum) * 0.02f / (ballTimeRemainingToReachPlayer * speedFactor);
        if (batAnimator.speed < 1f && (shotStatus == shotStatusEnum.EARLY_SHOT || shotStatus == shotStatusEnum.LATE_SHOT))
        {
            batAnimator.speed = 1f;
            return;
        }
        if (batAnimator.speed < 0.5f)
            batAnimator.speed = 0.5f;
    }

    /// <summary>
    /// Time left at the last judged input; it keeps that value until setSweepTest runs again.
    /// </summary>
    public float getShotTime()
    {
        return ballTimeRemainingToReachPlayer;
    }

    /// <summary>
    /// Selects which branch of ExecuteInput reads input, via controlSelected.
    /// </summary>
    public enum ControlSelection
    {
        LEFT_RIGHT_BUTTON = 0,
        SWIPE_CONTROL = 1,
    }

    /// <summary>
    /// ExecuteInput produces only LEFT and RIGHT, and setShotButtonControl acts only on those two.
    /// </summary>
    public enum ShotDirection
    {
        NONE = 0,
        LEFT = 1,
        RIGHT = 2,
        FORWARD_LEFT = 3,
        FORWRD_RIGHT = 4,
    }
}
