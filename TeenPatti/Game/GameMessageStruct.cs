/*
 * Holds one message tied to a table, with its sender, receiver, player name, text, time, type, key
 * and flags, and read-only properties over three of those fields.
 */
namespace TeenPatti.Game
{ 
    //struct for messages
    public class GameMessageStruct
    {
        public libjingleCSharp.Source.XMPP.Jid m_tableId;

        public string m_sender;
        public string m_receiver; 
        public string m_playerName;
        public string m_message;
        public string m_time;
        public bool m_self;
        public GameMessageType m_type;
        public bool m_isPrivate = false;
        public bool m_read;

        public string m_key;
        /// <summary>
        /// These properties only read the public fields, so code that writes the fields directly
        /// changes what the properties return.
        /// </summary>
        public string Sender
        {
            get
            {
                return m_sender;
            }
        }

        public string Message
        {
            get
            {
                return m_message;
            }
        }

        public string PlayerName
        {
            get
            {
                return m_playerName;
            }
        }
    }
}
