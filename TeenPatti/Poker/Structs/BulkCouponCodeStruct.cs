/*
 * Holds one bulk coupon's group id, code, deeplink and message as plain fields.
 */
namespace Poker.Structs
{
    public class BulkCouponCodeStruct
    {
		public string m_groupId;
		public string m_couponCode;
		public string m_deeplink;
		public string m_message;
    }
}
