/*
 * Filled by the group balance task from a reply: group id, diamonds and amount as text, each empty
 * by default.
 */
namespace Poker.Structs
{
	public class MiniCasinoUpdateGroupBalance
	{
		public string groupId;
		public string m_diamonds;
		public string m_amount;
		
		public MiniCasinoUpdateGroupBalance()
		{
			groupId = string.Empty;
			m_diamonds = string.Empty;
			m_amount = string.Empty;
		}
	}
}
