using System.Collections.Generic;

namespace TeenPatti.Structs
{
    /// <summary>
    /// A message of the game's admin pushed by the server (ServerNotificationListenerTask):
    /// the text, the day of the daily bonus, an offer with the time left, and the bonus of each day.
    /// </summary>
    public class AdminMessageStruct
    {
        public string Message;
        public int Today;
        public string Offer;
        public long TimeLeft;
        /// <summary>
        /// Keyed by day; created empty, so a message without bonuses still has a dictionary.
        /// </summary>
        public Dictionary<int, long> LoyaltyBonusList = new Dictionary<int, long>();
    }
}
