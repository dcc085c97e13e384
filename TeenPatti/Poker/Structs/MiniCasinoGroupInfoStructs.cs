/*
 * Plain data holders for mini casino groups. One carries the settings of a group type that can be
 * created; the other names a group and a player for a block-user reply. Neither holds logic beyond
 * constructors that give every field a starting value.
 */
namespace Poker.Structs
{
    /// <summary>
    /// Holds the settings for one group type. Amounts, limits, blinds and messages are kept as
    /// strings, so a caller must parse them before doing any arithmetic.
    /// </summary>
    public class MiniCasinoAvailableGroupInfoStruct
    {
		public string m_groupType;
		public string m_minPlayersInGroup;
		public string m_perUserBalance;
		public string m_melvizoRake;
		public bool m_isCreditEnabled;
		public bool m_isAdminRakeEnabled;
		public string m_createAmountInDiamonds;
		public string m_amountForAddSingleUser;
		public string m_perDiamondUserBalance;
		public string m_perDiamondRake;
		public bool m_isNoLimit;
		public string m_maxAdminRake;
		public string m_maxPlayersInGroup;
		public string m_adminRakeMessage;
		public string m_runningCostMessage;
		public string m_smallBlind;
		public string m_bigBlind;
		public string m_groupIconUrl;
		public string m_introDiamondText;
		public string introRakeText;

        /// <summary>
        /// Sets each string to empty and each flag to false, so a field left unfilled reads as
        /// empty text rather than null.
        /// </summary>
        public MiniCasinoAvailableGroupInfoStruct()
        {
			m_groupType = string.Empty;
			m_minPlayersInGroup = string.Empty;
			m_perUserBalance = string.Empty;
			m_melvizoRake = string.Empty;
			m_isCreditEnabled = false;
			m_isAdminRakeEnabled = false;
			m_createAmountInDiamonds = string.Empty;
			m_amountForAddSingleUser = string.Empty;
			m_perDiamondUserBalance = string.Empty;
			m_perDiamondRake = string.Empty;
			m_isNoLimit = false;
			m_maxAdminRake = string.Empty;
			m_maxPlayersInGroup = string.Empty;
			m_adminRakeMessage = string.Empty;
			m_runningCostMessage = string.Empty;
			m_smallBlind = string.Empty;
			m_bigBlind = string.Empty;
			m_groupIconUrl = string.Empty;
			m_introDiamondText = string.Empty;
			introRakeText = string.Empty;
        }
    }

	/// <summary>
	/// Filled by the block-user task's reply parser: m_groupId gets the bare sender JID of the
	/// reply, and m_playerId gets the user_id text when it is present.
	/// </summary>
	public class MiniCasinoGroupAdminBlockUserStruct : UnityEngine.MonoBehaviour{
		public string m_groupId;
		public string m_playerId;

		public MiniCasinoGroupAdminBlockUserStruct(){
			m_groupId =string.Empty;
			m_playerId = string.Empty;
		}
	}
}
