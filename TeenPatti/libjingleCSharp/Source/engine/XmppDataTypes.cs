/*
 * Plain data for game lists, channels, views, calls, contact items and gender; declarations only,
 * no behaviour.
 */
using System.Collections.Generic;

using libjingleCSharp.Source.XMPP;

namespace libjingleCSharp.Source.engine
{
    /// <summary>
    /// Implicit values are Win 0, Loose 1, Tie 2, so a zeroed field reads as Win.
    /// </summary>
    public enum GameResultType { 
        Win,
        Loose,
        Tie
    };

    /// <summary>
    /// As a struct it is copied on assignment; its default has null strings and m_dealer false.
    /// </summary>
    public struct GamesListItemStruct {
        public string m_playerFbId;
        public string m_playerJabberId;
        public string m_playerName;
        public string m_gameId;
        public string m_gameName;
        public string m_gameState;//active, inactive, or resigned
        public string m_lastMoveTime;
        public bool m_dealer;
    };

    public struct ChannelInfo {
        public string iChannelName;
        public string iChannelInfo;
        public string iChannelNumber;
    };

    public struct ChannelListStruct{
        /// <summary>
        /// Without access modifiers both fields are private to this struct.
        /// </summary>
        Jid iJid;//to get info on a specific jabber account or component
        List<ChannelInfo> iChannelList;
    };

    public enum ApplicationViews {
        Chat,
        Call,
        Sms
    };

    /// <summary>
    /// NODIRECTION is 0, so an unset CallDirection means no direction.
    /// </summary>
    public enum CallDirection {
        NODIRECTION,
        MISSEDCALL,
        INCALL,
        OUTCALL,
        ALLCALLS
    };

    public enum ItemType {
        ITEM_MESSAGING,//skype, msn, google/myspace
        ITEM_PHONE,
        ITEM_EMAIL,
        ITEM_ADDRESS,
        ITEM_URL,
        ITEM_NOTE,
    };

    public enum Gender
    {
        Unknown,    // unknown
        Male,       // male
        Female      // female
    };
}
