//Cardscreen related declarations

namespace TeenPatti.Structs
{
    /// <summary>
    /// Values are implicit, from INITIAL_BOOT at 0 to RAISE at 10, so inserting or reordering
    /// members shifts the later numbers.
    /// </summary>
    public enum PLAYER_LAST_BET
    {
        INITIAL_BOOT,
        BLIND,
        CHAAL,
        BLIND_RAISE,
        CHAAL_RAISE,
        SHOW,
        SIDE_SHOW,
        NO_BET,
        PACK,
        BLIND_CHAAL,
        RAISE
    };
}
