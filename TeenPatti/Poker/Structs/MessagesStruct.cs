/*
 * Holds the text fields of a per-user money update within a group; every field starts as an empty
 * string, so an update that lacks an element leaves that field empty rather than null.
 */
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;

namespace Poker.Structs
{
    public class MiniCasinoGroupUserMoneyUpdateStruct
    {
        public string m_groupId;
        public string m_userBalance;
        public string m_status;
        public string m_creditLimit;
        public string m_creditUsed;
        public string m_actionKey;

        public MiniCasinoGroupUserMoneyUpdateStruct()
        {

            // The parser fills only the fields whose elements are present, so these defaults are
            // what callers see for the rest.
            m_groupId = string.Empty;
            m_userBalance = string.Empty;
            m_status = string.Empty;
            m_creditLimit = string.Empty;
            m_creditUsed = string.Empty;
            m_actionKey = string.Empty;
        }

    }
}
