/*
 * Drives a bowled cricket ball: it picks a delivery from fixed velocity tables, launches the
 * rigidbody from its spawn point, bends it when it bounces on the pitch, and tells the GameManager
 * when the delivery is over. Initialize must run before resetToBowl, because decideBallVelocity
 * indexes the arrays that Initialize fills. Start records the spawn point and hides the object.
 * resetToBowl picks the next velocity and hides the ball, and throwPlayBowl shows and launches it.
 * m_Update is called from elsewhere; it moves the shadow and watches the game status to decide
 * when to report SHOT_COMPLETED. A second rigidbody, ballRecoder, is thrown with the same velocity
 * as a test, and stopRecording stores the travel time it reports.
 */
using UnityEngine;
using System;

public class BallBehavior : MonoBehaviour
{
    public Rigidbody ballRigidBody;
    /// <summary>
    /// A separate body thrown by setTestBowl from the same spawn point with the chosen
    /// ballVelocity; it is reset on its own and is never moved together with ballRigidBody.
    /// </summary>
    public Rigidbody ballRecoder;
    public GameObject trail;
    public GameObject FinalBatHitObj;
    public GameObject ballShadow;

    public bool isStartCalled { get; private set; }


    public GameObject threeRunLimiter;
    public GameObject twoRunLimiter;
    public GameObject oneRunLimiter;
    public GameObject FourSixLimiter;

    /// <summary>
    /// Member order matters: decideBallVelocity casts a random integer straight to this type, so
    /// the integer value of each member decides which delivery a draw gives.
    /// </summary>
    public enum ballThrownEnum { LEG_DRIVE_BALL, STRAIGHT_SHOT_BALL, SQUARECUT_SHOT_BALL, COVER_DRIVE_BALL, PULL_SHOT_BALL,OFF_SPIN_BALL, LEG_SPIN_BALL };
    public ballThrownEnum ballThrown { get; private set; }

    /// <summary>
    /// Linear velocity for the next delivery, set by Initialize or decideBallVelocity and applied
    /// in throwPlayBowl; it is public so it can be set by hand when isManulaVelocityTest skips the
    /// random choice.
    /// </summary>
    public Vector3 ballVelocity;
    /// <summary>
    /// Not applied as rigidbody spin: OnCollisionEnter adds this vector to the ball's linear
    /// velocity on a pitch bounce, which gives spin deliveries a sideways kick.
    /// </summary>
    public Vector3 angularVelocity;

    public Vector3 ballInitialPos;

    /// <summary>
    /// Launch-velocity tables, one per delivery kind; each delivery picks one entry at random. They
    /// stay null until Initialize runs.
    /// </summary>
    private Vector3[] pullShotBallVelocity;
    private Vector3[] straightShotBallVelocity;
    private Vector3[] coverDriveShotVelocity;
    private Vector3[] squareCutBallVelocity;
    private Vector3[] legDriveShotVelocity;
    private Vector3[] OffSpinShotVelocity;
    private Vector3[] LegSpinShotVelocity;


    public GameManager gameManagerScript;
    public float totalBallTime { get; private set; }
    public float shotMissTimer { get; set; }

    /// <summary>
    /// Value returned by the previous RandomDontRepeat call; it starts at 0.
    /// </summary>
    private int prevRandomInt;



    /// <summary>
    /// Captures the spawn position before the ball ever moves, then hides the object until
    /// throwPlayBowl activates it.
    /// </summary>
    void Start()
    {
        isStartCalled = true;
        ballInitialPos = ballRigidBody.transform.position;
        this.gameObject.SetActive(false);
    }

    public void Initialize()
    {

        pullShotBallVelocity = new Vector3[2];
        straightShotBallVelocity = new Vector3[3];
        coverDriveShotVelocity = new Vector3[2];
        squareCutBallVelocity = new Vector3[2];
        legDriveShotVelocity = new Vector3[2];
        OffSpinShotVelocity = new Vector3[2];
        LegSpinShotVelocity = new Vector3[2];

        pullShotBallVelocity[0] = new Vector3(-0.1f, -0.7f, -2.6f);
        pullShotBallVelocity[1] = new Vector3(-0.15f, -0.6f, -2.4f);


        straightShotBallVelocity[0] = new Vector3(-0.06f, -0.05f, -2.3f);
        straightShotBallVelocity[1] = new Vector3(-0.075f, -0.0f, -2.0f);
        straightShotBallVelocity[2] = new Vector3(-0.05f, -0.1f, -1.8f);


        coverDriveShotVelocity[0] = new Vector3(0.02f, -0.05f, -2.5f);
        coverDriveShotVelocity[1] = new Vector3(0.02f, -0f, -1.5f);


        squareCutBallVelocity[0] = new Vector3(0.05f, -0.4f, -2.2f);
        squareCutBallVelocity[1] = new Vector3(0.05f, -0.4f, -2.2f);

        legDriveShotVelocity[0] = new Vector3(-0.05f, 0.02f, -1.5f);
        legDriveShotVelocity[1] = new Vector3(-0.09f, 0.01f, -2.2f);


        OffSpinShotVelocity[0] = new Vector3(-0.01f, 0.1f, -1.35f);
        OffSpinShotVelocity[1] = new Vector3(0.00f, 0.1f, -1.35f);

        LegSpinShotVelocity[0] = new Vector3(-0.05f, 0.1f, -1.35f);
        LegSpinShotVelocity[1] = new Vector3(-0.03f, 0.0f, -1.35f);

        // A default, so a throw made before the first resetToBowl still has a velocity.
        ballVelocity = straightShotBallVelocity[0];

    }

    /// <summary>
    /// Keeps the shadow under the ball at the shadow's own height and sizes it by the ball's
    /// height: the scale is three times the height above playGround, clamped to 0.15–0.3. For
    /// example, a height of 0.07 gives 0.21, a height of 0.02 gives 0.06, which is raised to 0.15,
    /// and a height of 0.5 gives 1.5, which is capped at 0.3.
    /// </summary>
    public void updateBallShadow()
    {
        ballShadow.transform.position = new Vector3(this.gameObject.transform.position.x, ballShadow.transform.position.y, this.gameObject.transform.position.z);

        float scale_factor = 3 * (this.transform.position.y - GameManager.Instance.playGround.transform.position.y);

        if (scale_factor > 0.3f)
        {
            scale_factor = 0.3f;
        }
        else if (scale_factor < 0.15f)
        {
            scale_factor = 0.15f;
        }

        ballShadow.transform.localScale = new Vector3(scale_factor, scale_factor, scale_factor);

    }


    public void m_Update()
    {
        // Counts up on every call; nothing in this class resets it, but its setter is public.
        shotMissTimer += Time.deltaTime;

        updateBallShadow();

        // After a hit, each run outcome has its own limiter object. The limit is that object's x
        // offset from the batsman, and the shot ends once the ball crosses it.
        if (gameManagerScript.gameStatus == GameStatusEnum.SHOT_HIT)
        {
            float limitRadius = 0f;

            switch (gameManagerScript.batsmanBehaviorScript.shotStatus)
            {
                case shotStatusEnum.THREE_RUN_SHOT:
                    limitRadius = threeRunLimiter.transform.position.x - gameManagerScript.batsmanBehaviorScript.transform.position.x;
                    if (isRunBorderCrossed(limitRadius))
                    {
                        // Raises drag once the shot is over so the ball slows. The two-run case
                        // uses 0.9, while the one-run and four/six cases keep the zero drag that
                        // throwPlayBowl set.
                        ballRigidBody.drag = 0.5f;
                        gameManagerScript.changeGameStatus(GameStatusEnum.SHOT_COMPLETED);
                    }

                    break;
                case shotStatusEnum.TWO_RUN_SHOT:
                    limitRadius = twoRunLimiter.transform.position.x - gameManagerScript.batsmanBehaviorScript.transform.position.x;
                    if (isRunBorderCrossed(limitRadius))
                    {
                        ballRigidBody.drag = 0.9f;
                        gameManagerScript.changeGameStatus(GameStatusEnum.SHOT_COMPLETED);
                    }

                    break;
                case shotStatusEnum.ONE_RUN_SHOT:
                    limitRadius = oneRunLimiter.transform.position.x - gameManagerScript.batsmanBehaviorScript.transform.position.x;
                    if (isRunBorderCrossed(limitRadius))
                    {
                        gameManagerScript.changeGameStatus(GameStatusEnum.SHOT_COMPLETED);
                    }

                    break;

                case shotStatusEnum.GOOD_SHOT:
                case shotStatusEnum.PERFECT_SHOT:
                    limitRadius = FourSixLimiter.transform.position.x - gameManagerScript.batsmanBehaviorScript.transform.position.x;
                    if (isRunBorderCrossed(limitRadius))
                    {
                        gameManagerScript.changeGameStatus(GameStatusEnum.SHOT_COMPLETED);
                    }

                    break;
            }
        }
        else if (gameManagerScript.gameStatus == GameStatusEnum.BOWL_THROWN || gameManagerScript.gameStatus == GameStatusEnum.SHOT_MISS)
        {

            // With no hit, the delivery ends once the ball's z falls below the batsman's z,
            // meaning it has gone past him.
            if (this.transform.position.z < gameManagerScript.batsmanBehaviorScript.transform.position.z)
            {
                gameManagerScript.changeGameStatus(GameStatusEnum.SHOT_COMPLETED);
            }
        }
    }


    /// <summary>
    /// Treats borderRadius as a symmetric bound on the ball's world x and z, and checks only the
    /// side the ball is moving toward on each axis. For example, with a radius of 10, a ball moving
    /// toward +x returns true at x = 11, while a ball moving toward −x returns true only once x
    /// &lt; −10. If neither axis has crossed, the result is false.
    /// </summary>
    private bool isRunBorderCrossed(float borderRadius)
    {

        if (ballRigidBody.velocity.x > 0)
        {
            if (borderRadius < ballRigidBody.transform.position.x)
            {
                return true;
            }
        }
        else
        {
            if (-1 * borderRadius > ballRigidBody.transform.position.x)
            {
                return true;
            }
        }


        if (ballRigidBody.velocity.z > 0)
        {
            if (borderRadius < ballRigidBody.transform.position.z)
            {
                return true;
            }
        }
        else
        {
            if (-1 * borderRadius > ballRigidBody.transform.position.z)
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// resets ball to bowl.
    /// </summary>
    public void resetToBowl()
    {

        // Chooses the next delivery first; the ball then stays hidden until throwPlayBowl shows
        // and launches it.
        decideBallVelocity();
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// Throws the recorder body with the current ballVelocity; its ballRecoder component later
    /// reports the travel time through stopRecording.
    /// </summary>
    public void setTestBowl()
    {
        setTestBallToInitial();
        this.ballRecoder.gameObject.SetActive(true);
        this.ballRecoder.GetComponent<ballRecoder>().throwTestBall(ballVelocity);

    }

    /// <summary>
    /// Draws an int in [minRange, maxRange) that differs from the previous draw, so the same value
    /// never comes out twice in a row.
    /// </summary>
    int RandomDontRepeat(int minRange, int maxRange)
    {
        int randValue;
        do
        {
            randValue = UnityEngine.Random.Range(minRange, maxRange);
        } while (prevRandomInt == randValue);

        prevRandomInt = randValue;
        return randValue;
    }

    private void decideBallVelocity()
    {

        // In manual test mode, the ball keeps whatever ballVelocity and angularVelocity are
        // already set.
        if (gameManagerScript.isManulaVelocityTest)
        {
            return;
        }


        // Unity's integer Range excludes its upper bound, so with seven members this draws from 1
        // to 6, and each draw differs from the previous delivery's value.
        int thrown = RandomDontRepeat(1, (Enum.GetNames(typeof(ballThrownEnum)).Length) );

        ballThrown = (ballThrownEnum)thrown;

        // Cleared for every delivery; only the two spin cases set it, off spin to −0.1 on x and
        // leg spin to +0.1.
        angularVelocity = Vector3.zero;


        switch (ballThrown)
        {
            case ballThrownEnum.LEG_DRIVE_BALL:
                ballVelocity = legDriveShotVelocity[UnityEngine.Random.Range(0, legDriveShotVelocity.Length)];
                break;

            case ballThrownEnum.STRAIGHT_SHOT_BALL:
                ballVelocity = straightShotBallVelocity[UnityEngine.Random.Range(0, straightShotBallVelocity.Length)];
                break;

            case ballThrownEnum.SQUARECUT_SHOT_BALL:
                ballVelocity = squareCutBallVelocity[UnityEngine.Random.Range(0, squareCutBallVelocity.Length)];
                break;

            case ballThrownEnum.COVER_DRIVE_BALL:
                ballVelocity = coverDriveShotVelocity[UnityEngine.Random.Range(0, coverDriveShotVelocity.Length)];
                break;

            case ballThrownEnum.PULL_SHOT_BALL:
                ballVelocity = pullShotBallVelocity[UnityEngine.Random.Range(0, pullShotBallVelocity.Length)];
                break;

            case ballThrownEnum.OFF_SPIN_BALL:
                ballVelocity = OffSpinShotVelocity[UnityEngine.Random.Range(0, OffSpinShotVelocity.Length)];
                angularVelocity = new Vector3(-0.1f, 0, 0);
                break;

            case ballThrownEnum.LEG_SPIN_BALL:
                ballVelocity = LegSpinShotVelocity[UnityEngine.Random.Range(0, LegSpinShotVelocity.Length)];
                angularVelocity = new Vector3(0.1f, 0, 0);
                break;
        }

    }


    public void throwPlayBowl()
    {
        // Activates the object first, so that the shadow is switched on through OnEnable before
        // the ball is placed.
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        setBallToInitial();

        // Restores physics after setBallToInitial froze the body: a solid collider, a dynamic body
        // and no drag, with the launch velocity set last, once the body is dynamic.
        ballRigidBody.GetComponent<Collider>().isTrigger = false;
        ballRigidBody.isKinematic = false;
        ballRigidBody.drag = 0.0f;
        ballRigidBody.velocity = ballVelocity;

    }

    /// <summary>
    /// Zeroes motion while the body is still dynamic, then makes it kinematic so it stays at the
    /// spawn point with no rotation. The trail is hidden so it does not streak from the previous
    /// position.
    /// </summary>
    private void setBallToInitial()
    {

        if (!ballRigidBody.isKinematic)
        {
            ballRigidBody.velocity = Vector3.zero;
            ballRigidBody.angularVelocity = Vector3.zero;
            ballRigidBody.isKinematic = true;
        }

        ballRigidBody.transform.rotation = Quaternion.identity;
        ballRigidBody.transform.position = ballInitialPos;
        trail.SetActive(false);
    }

    public Vector3 getBallInitialPos()
    {
        return ballInitialPos;
    }

    public Vector3 getBallAngularVelocity()
    {
        return angularVelocity;
    }


    /// <summary>
    /// The same reset as setBallToInitial, applied to the recorder body, which has no trail to
    /// hide.
    /// </summary>
    private void setTestBallToInitial()
    {

        if (!ballRecoder.isKinematic)
        {
            ballRecoder.velocity = Vector3.zero;
            ballRecoder.angularVelocity = Vector3.zero;
            ballRecoder.isKinematic = true;
        }

        ballRecoder.transform.rotation = Quaternion.identity;
        ballRecoder.transform.position = ballInitialPos;

    }

    public void stopRecording(float TimeTakenToReachPlayer)
    {
        totalBallTime = TimeTakenToReachPlayer;
    }

    /// <summary>
    /// On each pitch contact while the delivery is in flight, this plays the bounce sound and adds
    /// angularVelocity to the velocity the collision left. For example, a leg-spin ball leaving the
    /// bounce at (−0.05, 0.3, −1.35) ends up at (0.05, 0.3, −1.35).
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (gameManagerScript.gameStatus == GameStatusEnum.BOWL_THROWN && collision.gameObject.CompareTag("pitch"))
        {
            CricketAudioManager.INSTANCE.playBawlbounceAudio();

            ballRigidBody.velocity = ballRigidBody.velocity + (angularVelocity); 
        }


    }


    void OnEnable()
    {
        // The shadow follows the ball's active state; the null check skips this when no shadow is
        // assigned.
        if (ballShadow != null)
        {
            ballShadow.SetActive(true);
        }
    }

    void OnDisable()
    {
        if (ballShadow != null)
        {
            ballShadow.SetActive(false);
        }
    }

}
