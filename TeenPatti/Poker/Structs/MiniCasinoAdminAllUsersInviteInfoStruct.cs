namespace Poker.Structs
{
    public class MiniCasinoAdminAllUsersInviteInfoStruct
    {
        public string m_groupId;
        public string m_couponCode;
        public string m_createDate;
        public string m_redeemDate;
        public string m_deeplink;
        public string m_seatNumber;
        public string m_message;

        public MiniCasinoAdminAllUsersInviteInfoStruct()
        {
            m_groupId = string.Empty;
            m_couponCode = string.Empty;
            m_createDate = string.Empty;
            m_redeemDate = string.Empty;
            m_deeplink = string.Empty;
            m_seatNumber = string.Empty;
            m_message = string.Empty;
        }
    }
}
