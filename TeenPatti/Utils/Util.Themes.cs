namespace TeenPatti.Utils
{
    public static partial class Util
    {
        /// <summary>
        /// The theme name as one word ("Royal Gold" -> "RoyalGold"): the name of its zip and folder.
        /// </summary>
        public static string GetThemecontinuousName(string themeName)
        {
            // Only spaces are removed; a null name gives null rather than an exception.
            return themeName == null ? null : themeName.Replace(" ", string.Empty);
        }
    }
}
