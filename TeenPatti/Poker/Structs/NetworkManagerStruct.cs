/*
 * Defines two data holders for mini-casino group messages. The first is a group information
 * update, with its amounts and counts kept as text and activity kept as a flag. The second is a
 * push-invitation record that carries only a group id.
 */
using UnityEngine;

namespace Poker.Structs
{
    public class MiniCasinoGroupInformationUpdateStruct
    {
        public string m_groupId;
        public string m_groupBalance;
        /// <summary>
        /// Set to true when the update contains a status element at all; the element's text is
        /// never read.
        /// </summary>
        public bool m_isActive;
        public string m_invitesLeft;
        public string m_registeredUsers;
        public string m_pendingTurnover;

        public MiniCasinoGroupInformationUpdateStruct()
        {
            m_groupId = string.Empty;
            m_groupBalance = string.Empty;
            m_isActive = false;
            m_invitesLeft = string.Empty;
            m_registeredUsers = string.Empty;
            m_pendingTurnover = string.Empty;
        }
    }

    public class MiniCasinoGroupSendPushInvitationStruct
    {

        /// <summary>
        /// Filled from the bare JID of the reply's sender, not from the reply body.
        /// </summary>
        public string groupId;
        public MiniCasinoGroupSendPushInvitationStruct()
        {
            groupId = string.Empty;
        }
    }
}
