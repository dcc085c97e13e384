/*
 * Plain data record for one casino group as its admin sees it. Numeric values such as
 * m_pendingTurnOver, m_groupBalance and m_registeredUsers are kept as strings and parsed by the
 * screens that use them. The constructor sets every string to empty and every bool to false. An
 * unset numeric field therefore makes Convert.ToInt32 throw FormatException, and a default
 * instance reads as an inactive group.
 */
namespace Poker.Structs
{
	public class MiniCasinoAdminAllGroupsInfoStruct
	{
		public string m_groupId;   //optional
		public string m_groupName;
		public string m_groupType;
		public bool m_isTrialGroup;  //optional
		public bool m_isNoLimit;     // optional
		public string m_groupBalance;
		public string m_adminRake;
		public string m_melvizoRake;
		public string m_invitesLeft;
		public string m_gracePeriod;
		public bool m_isActive;
		public string m_pendingTurnOver;
		public string m_graceDate;
		public string m_registeredUsers;
		public string m_moneyStep;		// optional
		public bool m_isCreditEnabled;
		public string m_bulkInviteCouponCode; // optional
		public string m_bulkInviteDeeplink;		//  optional
		public string m_bulkInviteMessage;	//  optional
		public string m_groupIconUrl;
		public MiniCasinoAdminAllGroupsInfoStruct()
		{
			m_groupId = string.Empty;
			m_groupName = string.Empty;
			m_groupType = string.Empty;
			m_isTrialGroup = false;  //optional
			m_isNoLimit = false;     // optional
			m_groupBalance = string.Empty;
			m_adminRake = string.Empty;
			m_melvizoRake = string.Empty;
			m_invitesLeft = string.Empty;
			m_gracePeriod = string.Empty;
			m_isActive = false;
			m_pendingTurnOver = string.Empty;
			m_graceDate = string.Empty;
			m_registeredUsers = string.Empty;
			m_moneyStep = string.Empty;		// optional
			m_isCreditEnabled = false;
			m_bulkInviteCouponCode = string.Empty;
			m_bulkInviteDeeplink = string.Empty;	//  optional
			m_bulkInviteMessage = string.Empty;	//  optional
			m_groupIconUrl = string.Empty;
		}
	}
}
