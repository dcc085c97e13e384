/*
 * Carries only a group id, which starts as an empty string.
 */
namespace Poker.Structs
{
	public class MiniCasinoSettleRakeStruct
	{
		public string m_groupId;

		public MiniCasinoSettleRakeStruct()
		{
			m_groupId = string.Empty;
		}
    }
}
