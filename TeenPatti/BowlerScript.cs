/*
 * Runs the bowler's run-up and delivery as a state machine that the caller steps through m_Update.
 * startBowling sets the script state to RUNNING, tells the animator to throw and plays the
 * parent's movement clip. Entering a bowlerActionTrigger collider switches the state to THROWING
 * and reports BOWLER_THROWING. When the animator reaches bowlingThrow the game status becomes
 * BOWL_THROWN, and the bowler goes idle once the animator returns to Ideal. Initialize fetches the
 * animator and movement clip that the other calls use.
 */
using UnityEngine;

public class BowlerScript : MonoBehaviour
{
    private Animator bowlerAnimator;
    private Animation bowlerMoveAnimation;
    public float bowlerAcceleration;
    public Vector3 bowlerInitialPosition;
    public Vector3 bowlerFinalPosition;
    public GameManager gameManagerScript;
    private bowlerState currentBowlerState;
    private GameObject ballAttachToBowler;

    public bool isStartCalled { get; private set; }

    private void Start()
    {
        isStartCalled = true;
    }

    public void Initialize()
    {
        currentBowlerState = bowlerState.IDEAL;
        bowlerAnimator = GetComponent<Animator>();
        bowlerMoveAnimation = transform.parent.gameObject.GetComponent<Animation>();
        bowlerInitialPosition = transform.position;
        // Keeps the inspector-set z of the final position and takes x and y from the current
        // position.
        bowlerFinalPosition = new Vector3(transform.position.x, transform.position.y, bowlerFinalPosition.z);
        bowlerAcceleration = 0.01f;
        // The tag search runs only while no attached ball has been found yet.
        if (ballAttachToBowler == null)
            ballAttachToBowler = GameObject.FindGameObjectWithTag(CricketHelper.tag_ballAttachToBowler);
    }

    public void activateBallAttachedToBowler(bool isActivate)
    {
        ballAttachToBowler.SetActive(isActivate);
    }

    public void m_Update()
    {
        switch (currentBowlerState)
        {
            case bowlerState.IDEAL:
                break;
            case bowlerState.RUNNING:
                bowlerAcceleration = 0.01f;
                setBowlerRunning();
                break;
            case bowlerState.THROWING:
                bowlerAcceleration = 0.008f;
                // Returning to Ideal during THROWING ends the throw without reporting BOWL_THROWN.
                if (bowlerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Ideal"))
                {
                    currentBowlerState = bowlerState.IDEAL;
                    setBowlerAnimatorStateChange(bowlerState.IDEAL);
                }
                else
                {
                    setBowlerRunning();
                    // The status check keeps BOWL_THROWN from being reported twice; the parameter
                    // is then left at -1.
                    if (bowlerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.bowlingThrow")
                        && gameManagerScript.gameStatus != GameStatusEnum.BOWL_THROWN)
                    {
                        gameManagerScript.changeGameStatus(GameStatusEnum.BOWL_THROWN);
                        currentBowlerState = bowlerState.THROWN;
                        setBowlerAnimatorStateChange(-1);
                    }
                }
                break;
            case bowlerState.THROWN:
                if (bowlerAnimator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Ideal"))
                {
                    // Both writes happen in the same frame, so the parameter ends at the IDEAL
                    // value.
                    setBowlerAnimatorStateChange(-1);
                    currentBowlerState = bowlerState.IDEAL;
                    setBowlerAnimatorStateChange(bowlerState.IDEAL);
                }
                break;
        }
    }

    private void setBowlerAnimatorStateChange(bowlerState state)
    {
        bowlerAnimator.SetInteger(CricketHelper.animator_bowlerTriggerParameter, (int)state);
    }

    private void setBowlerAnimatorStateChange(int stateCode)
    {
        bowlerAnimator.SetInteger(CricketHelper.animator_bowlerTriggerParameter, stateCode);
    }

    private void setBowlerRunning()
    {
    }

    public void startBowling()
    {
        CricketAudioManager.INSTANCE.playBowlerGruntAudio();
        currentBowlerState = bowlerState.RUNNING;
        // The animator is told THROWING at once, while the script stays RUNNING until the trigger
        // collider switches it.
        setBowlerAnimatorStateChange(bowlerState.THROWING);
        if (!bowlerMoveAnimation.IsPlaying("bowlerRunningPosition"))
            bowlerMoveAnimation.Play("bowlerRunningPosition");
    }

    public void resetBowler()
    {
        currentBowlerState = bowlerState.IDEAL;
        // Rewinds the run-up clip to its start; the null check allows a reset before Initialize.
        if (bowlerMoveAnimation != null)
            bowlerMoveAnimation["bowlerRunningPosition"].time = 0f;
    }

    public void startThrowingAction()
    {
        // After GAME_OVER the status is left unchanged, but the bowler still enters THROWING.
        if (gameManagerScript.gameStatus != GameStatusEnum.GAME_OVER)
            gameManagerScript.changeGameStatus(GameStatusEnum.BOWLER_THROWING);
        currentBowlerState = bowlerState.THROWING;
    }

    private void ReleaseBall()
    {
        gameManagerScript.ballBehaviorScript.throwPlayBowl();
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(CricketHelper.tag_bowlerActionTrigger))
            startThrowingAction();
    }

    public bowlerState getBowlerState()
    {
        return currentBowlerState;
    }
}
