/*
 * Throws a second physics ball from the real ball's start position and records where and when it
 * reaches a trigger tagged playercollider. throwTestBall resets the body and launches it. m_Update
 * adds up flight time, and the owner must call it each frame for that time to count. On reaching
 * the trigger it passes the hit object and the time to the ball script's stopRecording, stores its
 * position and deactivates itself. Each time it bounces on the pitch it adds the ball script's
 * angular velocity to its velocity and moves ballPrediction to the bounce point.
 */
using UnityEngine;


public class ballRecoder : MonoBehaviour
{

    /// <summary>
    /// Seconds since the current test throw. It grows only while isTestBallThrown is true.
    /// </summary>
    private float shotTime;

    Vector3 finalPos;
    Rigidbody ballRecordBody;

    bool isTestBallThrown = false;
    public GameManager gameManagerScript;
    public GameObject ballPrediction;

    /// <summary>
    /// Set at the end of Start. OnEnable checks it because OnEnable runs before Start on first
    /// activation, when ballRecordBody is still null.
    /// </summary>
    public bool isStartCalled { get; private set; }


    // Use this for initialization
    void Start()
    {
        this.ballRecordBody = GetComponent<Rigidbody>();
        this.isStartCalled = true;
    }

    public void Initialize()
    {
        if (this.gameManagerScript.ballBehaviorScript != null && this.ballRecordBody != null)
        {
            
            this.gameObject.transform.position = this.gameManagerScript.ballBehaviorScript.getBallInitialPos();

           
            if (!this.ballRecordBody.isKinematic)
            {
                this.ballRecordBody.velocity = Vector3.zero;
                this.ballRecordBody.angularVelocity = Vector3.zero;
            }
        }
    }

    void setTestBallToInitial()
    {
        // Velocities are cleared while the body is non-kinematic. The body is then made kinematic
        // so it stays at the start position until throwBall releases it.
        this.ballRecordBody.isKinematic = false;
        this.ballRecordBody.velocity = Vector3.zero;
        this.ballRecordBody.angularVelocity = Vector3.zero;
        this.ballRecordBody.isKinematic = true;
        this.ballRecordBody.transform.rotation = Quaternion.identity;
        this.ballRecordBody.transform.position = this.gameManagerScript.ballBehaviorScript.getBallInitialPos();
    }

    public void m_Update()
    {
        if (this.isTestBallThrown)
        {
            this.shotTime += Time.deltaTime;
        }

    }
    public Vector3 getBallFinalPos()
    {
        return this.finalPos;
    }
    public void throwTestBall(Vector3 initialVelocity)
    {
        this.setTestBallToInitial();
        this.isTestBallThrown = true;
        Vector3 angularVelocity = Vector3.zero;
        throwBall(initialVelocity, angularVelocity);
    }

    void throwBall(Vector3 initialVelocity, Vector3 angularVelocity)
    {

        // Making the body non-kinematic hands it to physics. shotTime starts again from zero for
        // this throw.
        this.ballRecordBody.isKinematic = false;
        this.ballRecordBody.velocity = initialVelocity;
        this.ballRecordBody.angularVelocity = angularVelocity;
        this.shotTime = 0;

    }

    void OnTriggerEnter(Collider collisionInfo)
    {
        // The isTestBallThrown check ignores contacts while the ball is at rest or after it has
        // already reported.
        if (isTestBallThrown && collisionInfo.CompareTag("playercollider"))
        {
            this.gameManagerScript.ballBehaviorScript.FinalBatHitObj = collisionInfo.gameObject;
            this.gameManagerScript.ballBehaviorScript.stopRecording(this.shotTime);
            finalPos = this.ballRecordBody.gameObject.transform.position;
            this.shotTime = 0;
            isTestBallThrown = false;
            // Because the ball is deactivated, the next activation runs OnEnable, and OnEnable
            // resets it through Initialize.
            this.gameObject.SetActive(false);

        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("pitch"))
        {
            // On every pitch contact, the ball script's angular-velocity vector is added to the
            // linear velocity.
            GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity + this.gameManagerScript.ballBehaviorScript.getBallAngularVelocity();

            ballPrediction.transform.position = transform.position;
        }
    }


    void OnEnable()
    {
        // Skipped on the first enable, since Start has not yet fetched the Rigidbody.
        if (this.isStartCalled)
        {
            this.Initialize();
        }
    }

}
