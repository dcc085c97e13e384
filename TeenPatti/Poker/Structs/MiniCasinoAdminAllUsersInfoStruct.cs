/*
 * Plain data record for one member of a casino group. ManageCasinoScreenItemScript blocks "active"
 * members and unblocks "removed" ones by m_userId. Every field starts as an empty string, so a
 * default instance matches neither status.
 */
namespace Poker.Structs
{
	public class MiniCasinoAdminAllUsersInfoStruct
	{
		public string m_userId;
		public string m_userName;
		public string m_groupId;
		public string m_creditLimit;
		public string m_creditUsed;
		public string m_inviteCode;
		public string m_balance;
		public string m_joinDate;
		public string m_lastActive;
		public string m_turnover;
		public string m_handsPlayed;
		public string m_level;  // optional
		public string m_status;
		public string m_seatNumber;
		public MiniCasinoAdminAllUsersInfoStruct()
		{
			m_userId = string.Empty;
			m_userName = string.Empty;
			m_groupId = string.Empty;
			m_creditLimit = string.Empty;
			m_creditUsed = string.Empty;
			m_inviteCode = string.Empty;
			m_balance = string.Empty;
			m_joinDate = string.Empty;
			m_lastActive = string.Empty;
			m_turnover = string.Empty;
			m_handsPlayed = string.Empty;
			m_level = string.Empty;  // optional
			m_status = string.Empty;
			m_seatNumber = string.Empty;
		}
	}
}
