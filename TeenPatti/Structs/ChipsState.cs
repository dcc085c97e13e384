/*
 * Chip availability states; NO_CHIPS has value 0, so it is the default.
 */
namespace TeenPatti.Structs
{
    public enum ChipsState
    {
        NO_CHIPS,
        NEED_CHIPS,
        GET_CHIPS
    }

}
