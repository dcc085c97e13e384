/// <summary>
/// States of the cricket poker game, in the order a ball is played
/// </summary>
public enum GameStatusEnum
{
    /// <summary>
    /// Each ball moves from BOWLER_READY through the bowling and shot states to SHOT_COMPLETED.
    /// </summary>
    GAME_READY,
    GAME_STARTED,
    BOWLER_READY,
    BOWLER_BOWLING,
    BOWLER_THROWING,
    BOWL_THROWN,
    SHOT_HIT,
    SHOT_MISS,
    SHOT_COMPLETED,
    GAME_OVER,
    /// <summary>
    /// GAME_PAUSE and GAME_RESUME can come from any state and are not steps in that order.
    /// </summary>
    GAME_PAUSE,
    GAME_RESUME,
}

/// <summary>
/// Game modes; the next level is the next value (GameManager.onNextLevelPressed).
/// TESTING (the cricket poker rules) comes first: it is what a MainApplication with no mode chosen plays.
/// </summary>
public enum GameModeEnum
{
    /// <summary>
    /// TESTING must stay at value 0, the default of an unset GameModeEnum.
    /// </summary>
    TESTING,
    CHALLENGE,
    MULTIPLAYER,
    TIME_ATTACK,
    BOUNDARY_COMBOS,
    BOUNDARY_CHALLENGE,
    STRIKER,
    LAST_MAN_STANDING,
    TARGET,
    SURVIVAL,
}

/// <summary>
/// Screens of the cricket scene, shown by ScreenManager.SetGameScreen
/// </summary>
public enum ScreenModeEnum
{
    MENUCRICKET,
    INSTRUCTIONSCREEN,
    PAYTABLE,
    QUITSCREEN,
    RESUMESCREEN,
    WINNINGSCREEN,
    MENUSCREEN,
    STORESCREEN,
}
