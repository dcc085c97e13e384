/*
 * Pairs a group id with a player id, both starting as empty strings rather than null.
 */
namespace Poker.Structs
{
	public class MiniCasinoSettleCreditUsedStruct
	{
		public string m_groupId;
        public string m_playerId;

		public MiniCasinoSettleCreditUsedStruct()
		{
			m_groupId = string.Empty;
            m_playerId = string.Empty;
		}
	}
}
