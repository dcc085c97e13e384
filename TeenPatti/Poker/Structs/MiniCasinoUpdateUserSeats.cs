/*
 * Group id and users text read from a seats reply; both start empty.
 */
namespace Poker.Structs
{
	public class MiniCasinoUpdateUserSeats
	{
		public string m_groupId;
		public string m_users;

		public MiniCasinoUpdateUserSeats()
		{
			m_groupId = string.Empty;
			m_users = string.Empty;
		}
	}
}
