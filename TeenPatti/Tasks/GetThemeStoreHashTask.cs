namespace TeenPatti.Tasks
{
    using System;

    using libjingleCSharp.Interfaces.XMLLite;
    using libjingleCSharp.Source.talk_base;
    using libjingleCSharp.Source.talk_base.TalkEventArgs;
    using libjingleCSharp.Source.XMLLite;
    using libjingleCSharp.Source.XMPP;

    /// <summary>
    /// Task to send the get ThemeStore Hash request  
    /// </summary>
    public class GetThemeStoreHashTask : XmppTask
    {
        /// <summary>
        /// Name space.
        /// </summary>
        protected static readonly string NS_THEME_STORE_HASH = "game:iq:themehash";

        /// <summary>
        /// QName of Theme store hash query.
        /// </summary>
        protected static readonly QName NS_THEME_STORE_HASH_QUERY = new QName(true, NS_THEME_STORE_HASH, "query");

        /// <summary>
        /// QName of ThemeStore Hash .
        /// </summary>
        protected static readonly QName NS_THEME_STORE_HASH_THEMEHASH = new QName(true, NS_THEME_STORE_HASH, "themehash");

        /// <summary>
        /// The static id for each task.
        /// </summary>
        protected static int next_id = 0;

        /// <summary>
        /// The current task id.
        /// </summary>
        private string id_;

        /// <summary>
        /// Send Stanza.
        /// </summary>
        private XmlElement stanza_;

        /// <summary>
        /// Initializes a new instance of the GetThemeStoreHashTask class.
        /// </summary>
        /// <param name="parent">
        /// Parent Task.
        /// </param>
        public GetThemeStoreHashTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            // If no matching reply arrives within 30 seconds, OnTimeout reports an error to the
            // listeners.
            set_timeout_seconds(30);
        }

        /// <summary>
        /// Report theme store hash send successfull.
        /// </summary>
        public event EventHandler<GenericEventArgs1<string>> OnThemeStoreHashSuccess;

        /// <summary>
        /// Report theme store hash send Error.
        /// </summary>
        public event EventHandler<GenericEventArgs1<string>> OnThemeStoreHashError;

        /// <summary>
        /// Destructor
        /// </summary>
        public override void Destructor()
        {
            // The base teardown runs first. Clearing both events afterwards drops the subscriber
            // references, so no listener is called back from a destroyed task.
            base.Destructor();
            OnThemeStoreHashSuccess = null;
            OnThemeStoreHashError = null;
        }

        /// <summary>
        /// Function to Send the request to get the theme store hash.
        /// </summary>
        /// <param name="server">
        /// Theme Store Server Address.
        /// </param>
        /// <returns>
        /// Stream status.
        /// </returns>
        public XmppReturnStatus getThemeStoreHash(Jid server)
        {
            // The request can only be built before the task starts. A call after that returns
            // BADSTATE and leaves id_ and stanza_ unchanged.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            // The id is stored so HandleStanza can match the reply to this request.
            id_ = NextId();
            XmlElement stanza = MakeIq(XmppConstants.STR_GET, server, id_);
            XmlElement getQuery = new XmlElement(NS_THEME_STORE_HASH_QUERY, true);
            stanza.AddElement(getQuery);
            // ProcessStart sends this stanza, so getThemeStoreHash must succeed before the task is
            // started.
            stanza_ = stanza;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }
        
        /// <summary>
        /// Returns the Next Task-Id.
        /// </summary>
        /// <returns>
        /// The Task-Id.
        /// </returns>
        private string NextId()
        {
            // next_id is static, so ids are unique across all instances of this task. The first
            // call gives "GetThemeStoreHashTask0" and the next gives "GetThemeStoreHashTask1".
            return "GetThemeStoreHashTask" + next_id++;
        }

        /// <summary>
        /// Overriden event Task timeout event.
        /// </summary>
        /// <returns>
        /// The <see cref="TaskState"/>.
        /// </returns>
        protected override TaskState OnTimeout()
        {
            FireGetThemeStoreHashError("Task timeout! Try again later.");

            // If we get timeout we asume the iq has already been sent and no response is coming,
            // so end the task succesfully to avoid getting delayed.
            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// Overriden event Task Started event.
        /// </summary>
        /// <returns>
        /// The <see cref="TaskState"/>.
        /// </returns>
        protected override TaskState ProcessStart()
        {
            // A send failure ends the task in error without raising either event.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }

            return TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// Overridden  Response Event.
        /// </summary>
        /// <returns>
        /// The <see cref="TaskState"/>.
        /// </returns>
        protected override TaskState ProcessResponse()
        {
            // HandleStanza has already parsed and reported the reply; this only consumes the
            // queued stanza so the task can finish. With nothing queued yet, the task blocks until
            // a reply arrives.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }

            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// Overridden Xmpptask handle stanza.
        /// </summary>
        /// <param name="stanza">
        /// Xml Stanza.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public override bool HandleStanza(XmlElement stanza)
        {
            Jid expectedFrom = XmppConstants.JID_EMPTY;
            // Only an iq reply carrying this task's id is taken. Returning false leaves every
            // other stanza to other handlers.
            if (!MatchResponseIqFromArbitrary(stanza, expectedFrom, id_))
            {
                return false;
            }

            // Queueing wakes ProcessResponse. The listeners are notified here, before the task
            // reaches its done state.
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        /// <summary>
        /// Function to Parse the ThemeStore Hash Receive  Response.
        /// </summary>
        /// <param name="stanza">
        /// Response Stanza.
        /// </param>
        protected void ParseResponse(XmlElement stanza)
        {
            // Any type other than result, such as an error reply, is reported with a fixed
            // message. No detail from the reply is passed on.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                // Notify the listener of this error.
                FireGetThemeStoreHashError("Theme store hash error.");
            }
            else
            {
                // This stays empty when the query has no themehash child, and success is still
                // reported.
                string themeHash = string.Empty;
                XmlElement query = stanza.FirstNamed(NS_THEME_STORE_HASH_QUERY);
                XmlElement themehash = query.FirstNamed(NS_THEME_STORE_HASH_THEMEHASH);
                if (themehash != null)
                {
                    themeHash = themehash.BodyText(); 
                }

                // Notify the listener of this success message
                FireGetThemeStoreHashSuccess(themeHash);
            }
        }

        /// <summary>
        /// This function used to notify errors.
        /// </summary>
        /// <param name="error">
        /// string contains the reason for the error.
        /// </param>
        protected virtual void FireGetThemeStoreHashError(string error)
        {
            // When there are no subscribers, the event is skipped.
            if (OnThemeStoreHashError != null)
            {
                this.OnThemeStoreHashError(this, new GenericEventArgs1<string>(error));
            }
        }

        /// <summary>
        /// This function used to notify the theme hash sent Successful.
        /// </summary>
        /// <param name="themeHash">
        /// The theme hash.
        /// </param>
        protected virtual void FireGetThemeStoreHashSuccess(string themeHash)
        {
            if (OnThemeStoreHashSuccess != null)
            {
                this.OnThemeStoreHashSuccess(this, new GenericEventArgs1<string>(themeHash));
            }
        }
    }
}
