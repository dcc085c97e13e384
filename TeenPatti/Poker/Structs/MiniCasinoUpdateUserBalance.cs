/*
 * Group id, player id and amount, all kept as strings and each initialised to empty rather than
 * left null.
 */
using System;

namespace Poker.Structs
{
	public class MiniCasinoUpdateUserBalance
	{
		public string m_groupId;
        public string m_playerId;
		public string m_amount;

		public MiniCasinoUpdateUserBalance()
		{
			m_groupId = String.Empty;
			m_playerId = String.Empty;
			m_amount = string.Empty;
		}
	}
}
