/*
 * Carries one outgoing game event: its kind, a loosely typed payload and spare value slots. The
 * constructor gives it an empty card list and stamps its creation time.
 */
namespace TeenPatti.Game
{
    using System.Collections.Generic;
    using TeenPatti.Helpers;
    
    //Network class used while sending network event
    public class OutgoingNetworkEvent
    {
        public OutgoingNetworkEventForGame m_event;
        public object m_data;
        public List<string> cards;

        public bool m_bool = false;
        public int m_int = 0;
        public int m_int1 = 0;
        public long m_long1 = 0;
        public string m_string, m_string1, m_string2, m_string3;

        public long created_at;

        public OutgoingNetworkEvent()
        {
            cards = new List<string>();
            m_bool = false;
            m_int = 0;
            // created_at is taken from TimeParser once, in the constructor, so it records when the
            // object was built.
            created_at = TimeParser.getCurrentTime();
        }
    }
}
