namespace libjingleCSharp.Source.talk_base
{
    // Base class of the data a message carries.
    public class MessageData
    {
        public MessageData()
        {
        }
    }

    /// <summary>
    /// Carries one value of type T; the receiver casts pdata back to the same T that was used when
    /// posting.
    /// </summary>
    public class TypedMessageData<T> : MessageData
    {
        private T data_;

        public TypedMessageData(T data)
        {
            data_ = data;
        }

        public T data()
        {
            return data_;
        }
    }

    // A message in a TalkThread's queue: the handler it goes to, its id and its data.
    public class Message
    {
        /// <summary>
        /// Its OnMessage is called with this message when the owning thread's queue delivers it.
        /// </summary>
        public MessageHandler phandler;
        public uint messageID;
        public MessageData pdata;
    }
}
