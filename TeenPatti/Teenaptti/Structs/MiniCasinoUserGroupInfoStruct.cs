/*
 * Holds one user's entry from a user group info reply, with every field kept as the raw element
 * text.
 */
using System;
namespace Teenaptti.Structs{
    public class MiniCasinoUserGroupInfoStruct{

        public String m_userId;
        public String m_userName;
        public String m_groupId;
        public String m_creditLimit;
        public String m_creditUsed;
        public String m_inviteCode;
        public String m_balance;
        public String m_joinDate;
        public String m_lastActive;
        public String m_turnover;
        public String m_handsPlayed;
        public String m_level;
        /// <summary>
        /// Set by the parser only from the presence of a status element; that element's text is not
        /// stored.
        /// </summary>
        public Boolean m_isActive;

        public String m_groupName;
        public String m_totalUsers;
        public String m_activeTablesClassic;
        public String m_activeTablesVariation;

        /// <summary>
        /// Every text field starts as String.Empty, so a field whose element is missing from the
        /// reply reads as empty text rather than null, and m_isActive starts false.
        /// </summary>
        public MiniCasinoUserGroupInfoStruct()
        {
            m_userId = String.Empty;
            m_userName = String.Empty;
            m_groupId = String.Empty;
            m_creditLimit = String.Empty;
            m_creditUsed = String.Empty;
            m_inviteCode = String.Empty;
            m_balance = String.Empty;
            m_joinDate = String.Empty;
            m_lastActive = String.Empty;
            m_turnover = String.Empty;
            m_handsPlayed = String.Empty;
            m_level = String.Empty;
            m_isActive = false;

            m_groupName = String.Empty;
            m_totalUsers = String.Empty;
            m_activeTablesClassic = String.Empty;
            m_activeTablesVariation = String.Empty;
        }
    }
}
