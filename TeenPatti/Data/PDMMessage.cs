/*
 * Holds one predefined-message text together with a user-defined flag and an id. Setting the text
 * or the flag raises PropertyChanged with that property's name, so bound views can refresh.
 */
namespace TeenPatti.Data
{
    using System.ComponentModel;


    public class PDMMessage : INotifyPropertyChanged
    {
        // fields
        private string pdmMessage_;
        private bool isUserDefined_;

        public event PropertyChangedEventHandler PropertyChanged;

        // constructors
        public PDMMessage(string message, bool isUserDefined = false, int messageId = -1)
        {
            this.PdmMessage = message;
            this.IsUserDefined = isUserDefined;
            // The id defaults to -1 when the caller passes none.
            this.PdmMessageId = messageId;
        }

        // properties
        protected internal int PdmMessageId
        { get; protected set; }

        public string PdmMessage
        {
            get { return this.pdmMessage_; }
            // Setters are protected, so only the constructor or a derived class can change values.
            // Every set raises the event, even when the value is unchanged.
            protected set
            {
                this.pdmMessage_ = value;
                this.NotifyProperttChanged("PdmMessage");
            }
        }

        public bool IsUserDefined
        {
            get { return this.isUserDefined_; }
            protected set
            {
                this.isUserDefined_ = value;
                this.NotifyProperttChanged("IsUserDefined");
            }
        }

        // methods
        protected void NotifyProperttChanged(string propertyName)
        {
            // Copies the handler to a local before the null check, so an unsubscribe between the
            // check and the call cannot leave it null.
            PropertyChangedEventHandler pce = this.PropertyChanged;

            if (pce != null)
            {
                pce(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }//class PDMMessage
}
