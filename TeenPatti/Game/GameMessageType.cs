namespace TeenPatti.Game
{
    //kind of a chat message (GameMessageStruct.m_type)
    public enum GameMessageType
    {
        RECEIVED_MSG,
        SENT_MSG,
        /// <summary>
        /// Used for table notices such as a requested dealer change.
        /// </summary>
        TABLE_INFO_MSG
    }
}
