/*
 * Game event kinds; NO_EVENT is 0, the value a default EVENT_TYPE holds.
 */
namespace TeenPatti.Structs
{
    public enum EVENT_TYPE
    {
        NO_EVENT,
        INITIAL_BET,
        PLAYED_BLIND,
        PLAYED_CHAAL,
        ASKED_FOR_SHOW,
        ASKED_FOR_SIDESHOW,
        PACK
    };
}
