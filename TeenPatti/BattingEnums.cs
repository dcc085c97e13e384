/// <summary>
/// Result of the timing of a shot (BatBehavior.setSweepTest)
/// </summary>
public enum shotStatusEnum
{
    NOT_HIT,
    EARLY_SHOT,
    LATE_SHOT,
    ONE_RUN_SHOT,
    TWO_RUN_SHOT,
    THREE_RUN_SHOT,
    GOOD_SHOT,
    PERFECT_SHOT,
}

public enum shotToBePlayedEnum
{
    STRAIGHT_DRIVE,
    COVER_DRIVE,
    LEG_DRIVE,
    PULL_SHOT,
    SQUARE_CUT,
}

/// <summary>
/// Read from SwipeDetector in setShotSwipeControl. NONE keeps the shot chosen by the timing test.
/// </summary>
public enum SwipeDirection
{
    NONE,
    FORWARD,
    FORWARD_LEFT,
    FORWARD_RIGHT,
    LEFT,
    RIGHT,
}

/// <summary>
/// Bowler's run-up cycle; the value is the animator's "bowlerstate" parameter
/// </summary>
public enum bowlerState
{
    IDEAL,
    RUNNING,
    THROWING,
    THROWN,
}
