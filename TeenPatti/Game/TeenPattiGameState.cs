namespace TeenPatti.Game
{
    //state of the game at a table, in the order a round goes through them
    public enum TeenPattiGameState
    {
        /// <summary>
        /// Members take values from zero in declaration order, so adding one renumbers every later
        /// state.
        /// </summary>
        GAMESTATE_CREATED,
        GAMESTATE_TABLECREATED,
        GAMESTATE_SELECT_VARIATION,
        GAMESTATE_SHOW_TOURNEY_SIXCARD_INFO,
        GAMESTATE_VARIATION_SELECTED,
        GAMESTATE_WAIT_FOR_PLAYERS,
        GAMESTATE_COLLECTING_BOOT,
        GAMESTATE_DEALING_CARDS,
        GAMESTATE_TURN,
        GAMESTATE_OTHER_PLAYER_TURN,
        GAMESTATE_GAME_RESULT,
        GAMESTATE_GAME_RESET,
        GAMESTATE_GAME_DESTROY
    }
}
