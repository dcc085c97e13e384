//Main Enums; mainly those used in switch case
namespace TeenPatti.NetworkInterface
{
    /// <summary>
    /// NONE is declared first and so equals zero, which means a default SHOW_PAGE shows no page.
    /// </summary>
    public enum SHOW_PAGE { NONE, LOGIN_PAGE, MAIN_PAGE };
}
