namespace TeenPatti.Game
{
    //state of the table as the view shows it; the order matters, the view compares states with < and >
    public enum TeenPattiTableState
    {
        /// <summary>
        /// Values count from zero in declaration order, so a new state must sit where the view's
        /// comparisons expect it.
        /// </summary>
        TS_NONE,
        TS_CHOOSE_LOBBY,
        TS_TABLE_CREATED,
        TS_SEAT_SELECTED,
        TS_SELECT_VARIATION,
        TS_SHOW_TOURNEY_SIXCARD_INFO,
        TS_VARIATION_SELECTED,
        TS_WAITING_FOR_PLAYERS,
        TS_WAITING_GAME_START,
        TS_COLLECTING_BOOT,
        TS_GAME_STARTED,
        TS_MY_TURN,
        TS_OTHER_PLAYER_TURN,
        TS_RESULTS,
        TS_GAME_RESET,
        TS_KILL_TABLE
    }
}
