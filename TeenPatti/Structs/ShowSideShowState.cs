/*
 * Which show-related button applies; NO_BUTTON is 0, so it is the default.
 */
namespace TeenPatti.Structs
{
    public enum ShowSideShowState
    {
        NO_BUTTON,
        SHOW_BUTTON,
        SIDESHOW_BUTTON,
        BET_SHOW_BUTTON
    };
}
