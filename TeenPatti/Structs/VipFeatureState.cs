namespace TeenPatti.Structs
{
    //VIP (premium) tables for this player: INVALID until the server has told
    public enum VipFeatureState
    {
        /// <summary>
        /// INVALID is the zero value, so a default-initialised field reads as INVALID.
        /// </summary>
        INVALID,
        ENABLED,
        DISABLED
    };
}
