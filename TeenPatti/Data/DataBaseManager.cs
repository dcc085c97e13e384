/*
 * Stores chat messages in one text file. Every public call loads the whole file into a list and
 * filters or changes it, and writes rewrite the whole file. Each text field is percent-escaped
 * before the fields are joined with tabs, so tabs and line breaks inside a message cannot split a
 * line or a field.
 */
namespace TeenPatti.Data
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using TeenPatti.Game;
    using UnityEngine;

    //the private chat messages, kept in a plain file under the data path (one message a line, fields escaped and tab-separated)
    public class DataBaseManager
    {
        private const string CHAT_FILE_NAME = "chat_messages.txt";

        private readonly string filePath_;

        public DataBaseManager()
        {
            // The full path is "<persistentDataPath>/chat_messages.txt".
            filePath_ = Application.persistentDataPath + "/" + CHAT_FILE_NAME;
        }

        // adds a message and gives back the key it is stored under
        public string AddChatItem(GameMessageStruct item)
        {
            List<GameMessageStruct> messages = Load();
            int key = 0;
            foreach (GameMessageStruct message in messages)
            {
                // The new key is one above the largest stored key: with keys "3" and "7" it is
                // "8", and on an empty or missing file it is "1". A non-numeric stored key throws
                // FormatException.
                key = Math.Max(key, Convert.ToInt32(message.m_key));
            }
            item.m_key = (key + 1).ToString();
            messages.Add(item);
            Save(messages);
            return item.m_key;
        }

        // the messages between the user and a friend, oldest first
        public List<GameMessageStruct> GetMessages(string userJid, string friendJid)
        {
            List<GameMessageStruct> result = new List<GameMessageStruct>();
            foreach (GameMessageStruct message in Load())
            {
                // Both directions of the conversation match, and results keep file order, which is
                // the order messages were added.
                if ((message.m_sender == userJid && message.m_receiver == friendJid) ||
                    (message.m_sender == friendJid && message.m_receiver == userJid))
                {
                    result.Add(message);
                }
            }
            return result;
        }

        public List<GameMessageStruct> getUnreadMessage(string userJid)
        {
            List<GameMessageStruct> result = new List<GameMessageStruct>();
            foreach (GameMessageStruct message in Load())
            {
                // Only messages received by userJid are returned; messages it sent never count as
                // unread.
                if (message.m_receiver == userJid && !message.m_read)
                {
                    result.Add(message);
                }
            }
            return result;
        }

        public void markMessagesAsRead(string userJid, string senderJid)
        {
            // Marks what senderJid sent; markAsRead adds the check that userJid is the receiver.
            markAsRead(userJid, message => message.m_sender == senderJid);
        }

        public void markMessagesIdAsRead(string userJid, string messageID)
        {
            markAsRead(userJid, message => message.m_key == messageID);
        }

        public void markAllMessagesAsRead(string userJid)
        {
            markAsRead(userJid, message => true);
        }

        private void markAsRead(string userJid, Predicate<GameMessageStruct> match)
        {
            List<GameMessageStruct> messages = Load();
            foreach (GameMessageStruct message in messages)
            {
                // The receiver check applies to every mark call, so messages sent by userJid are
                // never changed.
                if (message.m_receiver == userJid && match(message))
                {
                    message.m_read = true;
                }
            }
            // The file is rewritten even when nothing matched.
            Save(messages);
        }

        private List<GameMessageStruct> Load()
        {
            List<GameMessageStruct> messages = new List<GameMessageStruct>();
            // Before the first save there is no file, and that reads as an empty list.
            if (!File.Exists(filePath_))
            {
                return messages;
            }
            foreach (string line in File.ReadAllLines(filePath_))
            {
                // A line with fewer than eight fields throws IndexOutOfRangeException, and an
                // unknown type name throws from Enum.Parse.
                string[] fields = line.Split('\t');
                GameMessageStruct message = new GameMessageStruct();
                message.m_key = Uri.UnescapeDataString(fields[0]);
                message.m_sender = Uri.UnescapeDataString(fields[1]);
                message.m_receiver = Uri.UnescapeDataString(fields[2]);
                message.m_playerName = Uri.UnescapeDataString(fields[3]);
                message.m_message = Uri.UnescapeDataString(fields[4]);
                message.m_time = Uri.UnescapeDataString(fields[5]);
                message.m_type = (GameMessageType)Enum.Parse(typeof(GameMessageType), fields[6]);
                // Parses the "True" or "False" that bool.ToString wrote in Save.
                message.m_read = bool.Parse(fields[7]);
                messages.Add(message);
            }
            return messages;
        }

        private void Save(List<GameMessageStruct> messages)
        {
            List<string> lines = new List<string>();
            foreach (GameMessageStruct message in messages)
            {
                lines.Add(string.Join("\t", new string[] {
                    Escape(message.m_key), Escape(message.m_sender), Escape(message.m_receiver),
                    Escape(message.m_playerName), Escape(message.m_message), Escape(message.m_time),
                    message.m_type.ToString(), message.m_read.ToString() }));
            }
            // WriteAllLines creates the file or replaces it.
            File.WriteAllLines(filePath_, lines.ToArray());
        }

        private static string Escape(string value)
        {
            // A null field is stored as empty, so Load returns it as "" rather than null.
            return Uri.EscapeDataString(value ?? string.Empty);
        }
    }
}
