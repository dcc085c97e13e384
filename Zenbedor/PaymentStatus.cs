namespace Zenbedor
{
    public struct PaymentStatus
    {
        /// <summary>
        /// The status string for Billed is "ok", not "billed", so compare against these constants.
        /// </summary>
        public const string Billed = "ok";
        public const string Cancelled = "cancelled";
        public const string Failed = "failed";
        public const string Pending = "pending";
    }
}
