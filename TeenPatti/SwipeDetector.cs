/*
 * Reads the first touch each frame and turns it into a swipe direction for batting input.
 * DetectSwipe is polled: it records the start point on Began and updates a provisional direction
 * while the finger moves. On release it calls OnSwipeActionEnded, which classifies the net
 * movement against minSwipeDist and returns true when it settles on a direction. In bowler view
 * the touch positions are negated, which flips every direction. Instance and gameManagerScript are
 * set in Start, so DetectSwipe needs Start to have run.
 */
using UnityEngine;

public class SwipeDetector : MonoBehaviour
{
    public static SwipeDetector Instance;

    private Vector2 startPos;                                           // Position where the user first pressed down
    /// <summary>
    /// Reset to zero each time a touch begins.
    /// </summary>
    private int swipeDuration = 0;
    private float prevAngle;
    /// <summary>
    /// The last classified direction. Callers read it after DetectSwipe returns true.
    /// </summary>
    public SwipeDirection swipeDirection { get; private set; }
    /// <summary>
    /// Distance, in the same screen units as the touch positions, that one axis must exceed for the
    /// movement to count as a swipe.
    /// </summary>
    public float minSwipeDist = 0;
    public GameManager gameManagerScript;

    public SwipeDetector()
    {
    }

    public void Start()
    {
        Instance = this;
        this.gameManagerScript = GameManager.Instance;
    }

    public void Initialize()
    {
        
    }

    public bool DetectSwipe()
    {
        float swipeDistVertical = 0;
        float swipeDistHorizontal = 0;

        if (Input.touchCount > 0)                                       // If there is at least one touch on the screen
        {
            Touch touch = Input.touches[0];                             // Set touch to the first touch
            Vector2 touchPosition = touch.position;
            if(gameManagerScript.isBowlerViewEnabled())
            {
                // Negating both axes mirrors the gesture for the reversed view, so a swipe up the
                // screen is read as a swipe down.
                touchPosition = new Vector2(touchPosition.x * -1, touchPosition.y * -1);
            }
            switch (touch.phase)                                        // Check the phase of the touch first
            {
                case TouchPhase.Began:                                  // If the touch just began
                    startPos = touchPosition;                           // Register the point where the swipe started
                    swipeDirection = SwipeDirection.NONE;
                    this.swipeDuration = 0;
                    break;

                case TouchPhase.Ended:                                  // If the touch has ended
                    // These are unsigned distances along each axis. OnSwipeActionEnded works out
                    // the signs again from the raw position difference.
                    swipeDistVertical = (new Vector3(0, touchPosition.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;
                    swipeDistHorizontal = (new Vector3(touchPosition.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;

                    return this.OnSwipeActionEnded(swipeDistVertical, swipeDistHorizontal, touchPosition);

                    case TouchPhase.Moved:
                        // Kept so a change of provisional direction can be detected further down.
                        SwipeDirection oldDirection = swipeDirection;
                        swipeDistVertical = (new Vector3(0, touchPosition.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;
                        swipeDistHorizontal = (new Vector3(touchPosition.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;

                        if (swipeDistHorizontal > minSwipeDist || swipeDistVertical > minSwipeDist)
                        {
                            if (this.swipeDuration > 10)
                            {
                                this.swipeDuration++;
                                return this.OnSwipeActionEnded(swipeDistVertical,swipeDistHorizontal,touchPosition);
                            }
                            if (swipeDistHorizontal > 0)
                            {
                                if (swipeDistVertical > 0)
                                {
                                    swipeDirection = SwipeDirection.FORWARD_RIGHT;
                                }

                                else if (swipeDistVertical < 0)
                                {
                                    swipeDirection = SwipeDirection.RIGHT;
                                }
                                else
                                {
                                    swipeDirection = SwipeDirection.RIGHT;
                                }
                            }
                            else
                            {
                                if (swipeDistVertical > 0)
                                {
                                    swipeDirection = SwipeDirection.FORWARD_LEFT;
                                }

                                else if (swipeDistVertical < 0)
                                {
                                    swipeDirection = SwipeDirection.LEFT;
                                }
                                else
                                {
                                    swipeDirection = SwipeDirection.LEFT;
                                }
                            }
                            // When the provisional direction changes, the start point moves to the
                            // current touch. The final classification on release then measures
                            // only the movement since the last change.
                            if (oldDirection != swipeDirection)
                            {
                                startPos = touchPosition;
                            }
                        }
                        break;
                
            }
           
        }

        // Reached with no touch, on Began, Stationary and Canceled, and on Moved frames that do
        // not end the swipe.
        return false;
    }

    /// <summary>
    /// Classifies the movement since startPos. If the vertical distance passes the threshold,
    /// upward movement gives the FORWARD directions and downward movement gives the sideways ones.
    /// The sign of the horizontal movement then picks left or right. Example with minSwipeDist 50:
    /// (+80, +120) gives FORWARD_RIGHT, (0, +120) gives FORWARD, and (+80, -120) gives RIGHT. (+30,
    /// -120) returns false and leaves swipeDirection unchanged.
    /// </summary>
    private bool OnSwipeActionEnded(float swipeDistVertical,float swipeDistHorizontal,Vector2 touchPosition)
    {
        if (swipeDistVertical > minSwipeDist)
        {
            float swipeValue = Mathf.Sign(touchPosition.y - startPos.y);
            if (swipeValue > 0)
            {
                if (swipeDistHorizontal > minSwipeDist)
                {
                    float swipeValue1 = Mathf.Sign(touchPosition.x - startPos.x);
                    if (swipeValue1 > 0)
                    {
                        this.swipeDirection = SwipeDirection.FORWARD_RIGHT;
                        return true;
                    }
                    else if (swipeValue1 < 0)
                    {
                        this.swipeDirection = SwipeDirection.FORWARD_LEFT;
                        return true;
                    }
                }
                else
                {
                    this.swipeDirection = SwipeDirection.FORWARD;
                    return true;
                }
            }
            else if (swipeValue < 0)
            {
                if (swipeDistHorizontal > minSwipeDist)
                {
                    float swipeValue1 = Mathf.Sign(touchPosition.x - startPos.x);
                    if (swipeValue1 > 0)
                    {
                        this.swipeDirection = SwipeDirection.RIGHT;
                        return true;
                    }
                    else if (swipeValue1 < 0)
                    {
                        this.swipeDirection = SwipeDirection.LEFT;
                        return true;
                    }
                }
            }
        }
        else
        {
            // Here the vertical movement is under the threshold, so the only possible results are
            // left and right.
            if (swipeDistHorizontal > minSwipeDist)
            {
                float swipeValue1 = Mathf.Sign(touchPosition.x - startPos.x);
                if (swipeValue1 > 0)
                {
                    this.swipeDirection = SwipeDirection.RIGHT;
                    return true;
                }
                else if (swipeValue1 < 0)
                {
                    this.swipeDirection = SwipeDirection.LEFT;
                    return true;
                }
            }
        }
        return false;
    }
}
