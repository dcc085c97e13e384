/*
 * Plain holder for a group id, an old and a new coupon code, a seat number and a deep link, all
 * kept as strings that start as string.Empty, so an unset field reads as empty rather than null.
 */
using System;

namespace Poker.Structs
{
	public class MiniCasinoRegenerateCouponStruct
	{
		public string m_groupId;
        public string m_couponCode;
		public string m_newCouponCode;
		public string m_seatNumber;
		public string m_deeplink;

		public MiniCasinoRegenerateCouponStruct()
		{
			m_groupId = string.Empty;
            m_couponCode = string.Empty;
			m_newCouponCode = string.Empty;
            m_seatNumber = String.Empty;
			m_deeplink = String.Empty;
		}		
	}
}
