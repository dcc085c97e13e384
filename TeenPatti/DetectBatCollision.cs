/*
 * Handles the bat's trigger contact in a batting game: either it launches the ball toward a
 * randomly chosen shot target, or, when the shot was missed or late, it registers a bowled wicket.
 * A contact counts only once per delivery; reset() must be called before each ball to re-arm the
 * check. A valid bat hit starts a coroutine that waits one physics step, asks GameManager's card
 * selector for a target matching the current shot type, and aims the ball at a jittered point near
 * it. The shot status then picks the speed multiplier, score, ball drag and the value passed to
 * nextBallCouroutine.Reset.
 */
using UnityEngine;
using System.Collections;

public class DetectBatCollision : MonoBehaviour
{

    public GameObject ball;
    public GameObject batLower;
    public GameObject batMiddle;
    public GameObject bat;

    public GameObject pullTarget;
    public GameObject straightTarget;
    public GameObject coverDriveTarget;
    public GameObject squareCutTarget;
    public GameObject legDrive;

    public GameObject perfectShotTrail;
    public GameObject goodShotTrail;
    public DisplayScore displayScore;

    #region private variables
    private GameManager gameManagerScript = null;
    /// <summary>
    /// Starts false by C# default, so no contact is processed until reset() has run. Each branch of
    /// OnTriggerEnter clears it after it acts, which ignores any further trigger contacts on that
    /// delivery.
    /// </summary>
    private bool detectCollisionOnlyOnce;
	#endregion

    #region Multipliers
    /// <summary>
    /// Because the launch direction is normalised to length 1, each factor here becomes the ball's
    /// launch speed in units per second (e.g. goodShotFactor gives speed 2).
    /// </summary>
    private const float goodShotFactor = 2f;
    private const float lateShotFactor = 1f;
    private const float earlyShotFactor = 0.5f;
    private const float perfectShotFactor = 3f;
    private const float targetVariationFactor = 3f;
    private const float threeRunShotFactor = 1.6f;
    private const float tworunShotFactor = 0.75f;
    private const float oneRunShotFactor = 0.3f;
    #endregion

    // Use this for initialization
    void Start ()
	{
        gameManagerScript = GameManager.Instance;
    }

    public void reset()
    {
        detectCollisionOnlyOnce = true;
    }

    /// <summary>
    /// A late shot never reaches the hit branch, even with a bat hit object set; it falls through
    /// to the wicket check. A non-late, non-NOT_HIT status with no bat hit object matches neither
    /// branch.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (detectCollisionOnlyOnce) {
			if (gameManagerScript.ballBehaviorScript.FinalBatHitObj != null && gameManagerScript.batsmanBehaviorScript.shotStatus != shotStatusEnum.LATE_SHOT)
			{
				if (gameManagerScript.gameStatus == GameStatusEnum.SHOT_HIT && other.gameObject.CompareTag ("playercollider"))
				{
                    // Only contacts tagged "playercollider" while the game is in SHOT_HIT launch
                    // the ball; other colliders leave the flag armed so a later contact can still
                    // count.
                    setVelocityWithoutCollision(other);
                    detectCollisionOnlyOnce = false;
                }
			}
			else if (gameManagerScript.batsmanBehaviorScript.shotStatus == shotStatusEnum.NOT_HIT || gameManagerScript.batsmanBehaviorScript.shotStatus == shotStatusEnum.LATE_SHOT)
			{
				// Bowled path: increments the wicket count, plays the audio, sets the animator's
				// "out" parameter and ends the shot by moving the game to SHOT_COMPLETED.
				if (other.gameObject != null && !string.IsNullOrEmpty (other.gameObject.tag) && other.gameObject.CompareTag ("wicket")) {
                    
					gameManagerScript.scoreInfo.wickets++;
                    CricketAudioManager.INSTANCE.playBatsManTapBowlledAudio();
                    gameManagerScript.wicketAnimator.SetInteger ("out", 1);
                    gameManagerScript.changeGameStatus (GameStatusEnum.SHOT_COMPLETED);
					detectCollisionOnlyOnce = false;
				}
            }
		}
    }
    private void setVelocityWithoutCollision(Collider other)
    {
        float deltaTime = 0f;
        // The per-shot value picked here is passed on to checkIfShotMiss, which does not read it;
        // the shot type is switched on again after the physics wait.
        switch (gameManagerScript.batsmanBehaviorScript.shotToBePlayed)
        {
            case shotToBePlayedEnum.PULL_SHOT:
                deltaTime = oneRunShotFactor;
                checkIfShotMiss(other, deltaTime);
                break;

            case shotToBePlayedEnum.COVER_DRIVE:
                deltaTime = 0.2f;
                checkIfShotMiss(other, deltaTime);
                break;

            case shotToBePlayedEnum.STRAIGHT_DRIVE:
                deltaTime = 0.2f;
                checkIfShotMiss(other, deltaTime);
                break;

            case shotToBePlayedEnum.LEG_DRIVE:
                deltaTime = 0.2f;
                checkIfShotMiss(other, deltaTime);
                break;

            case shotToBePlayedEnum.SQUARE_CUT:
                deltaTime = 0.1f;
                checkIfShotMiss(other, deltaTime);
                break;
        }
    }

    #region NEW CODE Coroutine
    private void checkIfShotMiss(Collider other, float deltaTime)
    {
            // Running as a coroutine lets the velocity change happen after the trigger callback
            // has returned rather than inside it.
            StartCoroutine(setShot(other));
    }

    public IEnumerator setShot(Collider collisionInfo)
    {
        // Resumes after the next fixed physics step, and only then reads the ball's Rigidbody and
        // sets its velocity.
        yield return new WaitForFixedUpdate();
        Rigidbody ballBody = ball.GetComponent<Rigidbody>();
        setshotVelocity(collisionInfo, ballBody);
    }

    #endregion

    private void setshotVelocity(Collider collisionInfo, Rigidbody ballBody)
    {
        switch (gameManagerScript.batsmanBehaviorScript.shotToBePlayed)
        {
            case shotToBePlayedEnum.PULL_SHOT:
                setShotVelocity(ballBody, GameManager.Instance.cardSelector.getRandomPullShotCardObj().transform);
                break;

            case shotToBePlayedEnum.LEG_DRIVE:
                setShotVelocity(ballBody, GameManager.Instance.cardSelector.getRandomLegDriveCardObj().transform);
                break;

            case shotToBePlayedEnum.COVER_DRIVE:
                setShotVelocity(ballBody, GameManager.Instance.cardSelector.getRandomCoverDriveCardObj().transform);
                break;

            case shotToBePlayedEnum.STRAIGHT_DRIVE:
                setShotVelocity(ballBody, GameManager.Instance.cardSelector.getRandomStraightDriveCardObj().transform);
                break;

            case shotToBePlayedEnum.SQUARE_CUT:
                setShotVelocity(ballBody, GameManager.Instance.cardSelector.getRandomSquareCutCardObj().transform);
                break;
        }
    }

    private void setShotVelocity(Rigidbody ballBody, Transform target)
    {
        // Variate target position
        float lowTargetFactor = 0;
        float highTargetFactor = 0;
        // The x jitter is one-sided and follows the ball's sideways travel. With velocity.x = -2
        // the range is Random.Range(0, -3), giving an offset between -3 and 0. Otherwise it is
        // Random.Range(3, 0), giving 0 to 3. The z offset is always within ±3.
        if ((gameManagerScript.ballBehaviorScript.ballRigidBody.velocity.x) < 0)
        {
            highTargetFactor = -targetVariationFactor;
        }
        else
        {
            lowTargetFactor = targetVariationFactor;
        }

        Vector3 varietedTargetPos = new Vector3(target.position.x + Random.Range(lowTargetFactor, highTargetFactor), target.position.y, target.position.z + Random.Range(-targetVariationFactor, +targetVariationFactor));

        // Calculate direction
        Vector3 direction = varietedTargetPos - ball.transform.position;
        // Normalising gives a unit vector, so the multiplier applied later alone sets the speed.
        direction = direction / direction.magnitude;

        setVelocityToBall(ballBody, direction, target);
    }

    private void setVelocityToBall(Rigidbody ballBody, Vector3 direction, Transform target)
    {
        Vector3 finalVelocity = Vector3.zero;

        // An EARLY_SHOT leaves the ball's velocity untouched and only passes 1 to
        // nextBallCouroutine.Reset. Every other case overwrites the Rigidbody velocity.
        switch (gameManagerScript.batsmanBehaviorScript.shotStatus)
        {
            case shotStatusEnum.EARLY_SHOT:
                gameManagerScript.nextBallCouroutine.Reset(1f,false);
                break;

            case shotStatusEnum.GOOD_SHOT:
            	CricketAudioManager.INSTANCE.playHitMidAudio ();
                adjustBallFinalVelocity(finalVelocity, direction, ballBody, goodShotFactor);
                setScore(4);
                gameManagerScript.nextBallCouroutine.Reset(3f ,false);
                break;

            case shotStatusEnum.LATE_SHOT:
                adjustBallFinalVelocity(finalVelocity, direction, ballBody, lateShotFactor);
                gameManagerScript.nextBallCouroutine.Reset(1f,false);
                break;

            case shotStatusEnum.PERFECT_SHOT:
            	CricketAudioManager.INSTANCE.playHitHardAudio ();
                gameManagerScript.ballBehaviorScript.trail.SetActive(true);
                gameManagerScript.setCameraToFollowBall();

                // Replacing the unit vector's y with 0.2–0.35 forces a rising launch. After the ×3
                // factor, vertical speed is 0.6–1.05 while x and z keep their unit-vector share,
                // also tripled.
                float lowYDir = Random.Range(0.2f, 0.35f);
                direction = new Vector3(direction.x, lowYDir, direction.z);
                finalVelocity = direction * perfectShotFactor;
                ballBody.velocity = finalVelocity;
                setScore(6);
                gameManagerScript.nextBallCouroutine.Reset(4f,false);
                break;

            case shotStatusEnum.THREE_RUN_SHOT:
                adjustBallFinalVelocity(finalVelocity, direction, ballBody, threeRunShotFactor);
                setScore(3);
                // Drag differs by outcome (0.2, 0.5, 1.7): higher drag makes the ball slow sooner
                // for the lower-scoring shots.
                gameManagerScript.ballBehaviorScript.ballRigidBody.drag = 0.2f;
                gameManagerScript.nextBallCouroutine.Reset(3f,false);
                break;

            case shotStatusEnum.TWO_RUN_SHOT:
                adjustBallFinalVelocity(finalVelocity, direction, ballBody, threeRunShotFactor);
                setScore(2);
                gameManagerScript.ballBehaviorScript.ballRigidBody.drag = 0.5f;
                gameManagerScript.nextBallCouroutine.Reset(2f,false);
                break;

            case shotStatusEnum.ONE_RUN_SHOT:
                // Clamping a positive y to 0 keeps a one-run ball from lifting; a downward y is
                // kept as is.
                if (direction.y > 0)
                {
                    direction.y = 0;
                }
                adjustBallFinalVelocity(finalVelocity, direction, ballBody, threeRunShotFactor);
                setScore(1);
                gameManagerScript.ballBehaviorScript.ballRigidBody.drag = 1.7f;
                gameManagerScript.nextBallCouroutine.Reset(2f,false);
                break;
        }
    }



    private void adjustBallFinalVelocity(Vector3 finalVelocity, Vector3 direction, Rigidbody ballBody, float adjustmentFactor)
    {
		CricketAudioManager.INSTANCE.playHitSmallAudio ();
        // Writes the result straight to ballBody.velocity; the finalVelocity argument is only used
        // as a local here.
        finalVelocity = direction * adjustmentFactor;
        ballBody.velocity = finalVelocity;
    }

    private void setScore(int score)
    {
        StartCoroutine(showScoreAnim(score));
    }

    private IEnumerator showScoreAnim(int score)
    {
        // The score is stored before the one-second wait, so readers of perShotScore see it right
        // away.
        gameManagerScript.scoreInfo.perShotScore = score;
        yield return new WaitForSeconds(1f);
    }

    #region Calculations of velocity required to hit the ball at a target
    /// <summary>
    /// Computes a ballistic launch speed for a fixed launch angle and aims the ball at the target.
    /// </summary>
    void calculateVelocityForTarget(Transform target)
    {
        Vector3 direction = target.position - ball.transform.position;
        // Integer Random.Range excludes its max, so the angle is a whole number from 7 to 11
        // degrees.
        float angle = Random.Range(7, 12);
        float h = direction.y;
        direction.y = 0;
        float distance = direction.magnitude;
        float a = angle * Mathf.Deg2Rad;
        // Tilts the flattened horizontal direction up by angle a; h / tan(a) then adjusts the
        // horizontal distance for the target's height difference.
        direction.y = distance * Mathf.Tan(a);
        distance += h / Mathf.Tan(a);

        // calculate velocity
        float velocity = Mathf.Sqrt(distance * Physics.gravity.magnitude / Mathf.Sin(2 * a));

        ball.GetComponent<Rigidbody>().velocity = direction.normalized * velocity;
    }
    #endregion

    #region IMPORTANT: Works as expected
    /// <summary>
    /// Moves the ball by hand each frame instead of through physics; the Rigidbody velocity is
    /// zeroed first.
    /// </summary>
    IEnumerator SimulateProjectile(Transform target)
    {
        ball.GetComponent<Rigidbody>().velocity = Vector3.zero;

        // Calculate distance to target
        float target_Distance = Vector3.Distance(ball.gameObject.transform.position, target.position);

        // Calculate the velocity needed to throw the object to the target at specified angle.
        float firingAngle = 15.0f;
        float gravity = Physics.gravity.y;
        // Physics.gravity.y is negative, so the negated ratio is positive and equals speed
        // squared. For distance 10 and g = -9.81: 10 × 9.81 / sin 30° = 196.2, speed ≈ 14.0, Vx ≈
        // 13.5, Vy ≈ 3.6, flight ≈ 0.74 s.
        float projectile_Velocity = (-1 * target_Distance)/ (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

        // Extract the X  Y componenent of the velocity
        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        // Calculate flight time.
        float flightDuration = target_Distance / Vx;

        float elapse_time = 0;

        while (elapse_time < flightDuration)
        {
            // Move projectile to the desired position
            ball.transform.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);


            elapse_time += Time.deltaTime;

            yield return null;
        }
    }
    #endregion

}
