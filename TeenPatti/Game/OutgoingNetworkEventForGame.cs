namespace TeenPatti.Game
{
    //events the game sends to the network; SEND_NONE while no reply is awaited
    public enum OutgoingNetworkEventForGame
    {
        SEND_NONE,
        SEND_SEAT_INDEX,
        SEND_LEAVE,
        SEND_STANDUP,
        SEND_GET_PLAYER_INFO,
        SEND_SEE_CARDS,
        SEND_BET,
        SEND_SIDESHOW,
        SEND_SIDESHOW_REPLY,
        SEND_SHOW,
        SEND_PURCHASE_GIFT,
        SEND_CHANGE_DEALER,
        SEND_TIP_DEALER,
        SEND_GAME_CHAT_ACTION,
        SEND_SELECT_VARIATION,
        SEND_REDEEME_DIAMOND,
        /// <summary>
        /// CREDIT_USE is the only kind without the SEND_ prefix; its replies are USE_CREDIT_SUCCESS
        /// and USE_CREDIT_ERROR.
        /// </summary>
        CREDIT_USE
    }
}
