using System;

namespace libjingleCSharp.Source.engine
{
    /// <summary>
    /// Another game of the maker that the lobby promotes (GamePromotionsTask).
    /// </summary>
    public class PromotionalGame
    {
        /// <summary>
        /// All three values are fixed here, and the private setters stop callers from changing them
        /// later.
        /// </summary>
        public PromotionalGame(String name, String imageUrl, String appLink)
        {
            Name = name;
            ImageUrl = imageUrl;
            AppLink = appLink;
        }

        public String Name { get; private set; }
        public String ImageUrl { get; private set; }
        public String AppLink { get; private set; }
    }
}
