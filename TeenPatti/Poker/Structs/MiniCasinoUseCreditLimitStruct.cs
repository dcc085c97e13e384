/*
 * Table id, amount and error text as strings; all three start empty, so an empty m_error is the
 * default state.
 */
namespace Poker.Structs
{
	public class MiniCasinoUseCreditLimitStruct
	{
		public string m_tableId;
		public string m_amount;
        public string m_error;
		public MiniCasinoUseCreditLimitStruct()
		{
			m_tableId = string.Empty;
            m_amount = string.Empty;
			m_error = string.Empty;
		}
	}
}
