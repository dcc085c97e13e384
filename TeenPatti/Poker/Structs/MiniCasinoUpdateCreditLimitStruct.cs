/*
 * Group id, player id and amount, all held as text and all empty until set; the amount is not
 * parsed as a number here.
 */
namespace Poker.Structs
{
	public class MiniCasinoUpdateCreditLimitStruct
	{
		public string m_groupId;
        public string m_playerId;
		public string m_amount;

		public MiniCasinoUpdateCreditLimitStruct()
		{
			m_groupId = string.Empty;
			m_playerId = string.Empty;
			m_amount = string.Empty;
		}
	}
}
