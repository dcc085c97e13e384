namespace TeenPatti.Tasks
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using libjingleCSharp.Interfaces.XMLLite;
    using libjingleCSharp.Source.talk_base;
    using libjingleCSharp.Source.talk_base.TalkEventArgs;
    using libjingleCSharp.Source.XMLLite;
    using libjingleCSharp.Source.XMPP;
    using TeenPatti.Structs;

    /// <summary>
    /// Task to send the game levels request.
    /// </summary>
    public class GetTeenPattiLevelsTask : XmppTask
    {
        /// <summary>
        /// Name space.
        /// </summary>
        protected static readonly string NS_MELVIZO_TEENPATTILEVEL_INDEX = "teenpatti:iq:levels";

        /// <summary>
        /// Query stanza name.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TEENPATTILEVEL_QUERY = new QName(true, NS_MELVIZO_TEENPATTILEVEL_INDEX, "query");

        /// <summary>
        /// Game levels stanza name.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TEENPATTILEVEL_LEVELS = new QName(true, NS_MELVIZO_TEENPATTILEVEL_INDEX, "levels");

        /// <summary>
        /// Level item name.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TEENPATTILEVEL_LEVEL = new QName(true, NS_MELVIZO_TEENPATTILEVEL_INDEX, "level");

        /// <summary>
        /// The game level max blinds.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TEENPATTILEVEL_NUM_BLINDS = new QName(true, NS_MELVIZO_TEENPATTILEVEL_INDEX, "maxblinds");

        /// <summary>
        /// The game level max bet.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TEENPATTILEVEL_MAX_BET = new QName(true, NS_MELVIZO_TEENPATTILEVEL_INDEX, "maxbet");

        /// <summary>
        /// The game level pot limit.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TEENPATTILEVEL_POT_LIMIT = new QName(true, NS_MELVIZO_TEENPATTILEVEL_INDEX, "potlimit");

        /// <summary>
        /// The game level user can join flag.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TEENPATTILEVEL_USER_CAN_JOIN = new QName(true, NS_MELVIZO_TEENPATTILEVEL_INDEX, "usercanjoin");

        /// <summary>
        /// The game levels error.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TEENPATTILEVEL_ERROR = new QName(true, NS_MELVIZO_TEENPATTILEVEL_INDEX, "error");
        
        /// <summary>
        /// The static id for each task.
        /// </summary>
        protected static int next_id = 0;

        /// <summary>
        /// The id_.
        /// </summary>
        private string id_;

        /// <summary>
        /// The stanza_.
        /// </summary>
        private XmlElement stanza_;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetTeenPattiLevelsTask"/> class.
        /// </summary>
        /// <param name="parent">
        /// Parent Task.
        /// </param>
        public GetTeenPattiLevelsTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
        {
            // After 30 seconds without a matching reply, OnTimeout reports an error.
            set_timeout_seconds(30);
        }

        /// <summary>
        /// Report game levels successfull. 
        /// </summary>
        public event EventHandler<GenericEventArgs1<List<TeenPattiLevelStruct>>> OnLevelListSuccess;

        /// <summary>
        /// Report game levels error.
        /// </summary>
        public event EventHandler<GenericEventArgs1<string>> OnLevelListError;

        /// <summary>
        /// Destructor
        /// </summary>
        public override void Destructor()
        {
            // Clearing both events drops every listener reference, so a destroyed task holds no
            // subscribers and cannot raise to them.
            base.Destructor();
            OnLevelListSuccess = null;
            OnLevelListError = null;
        }

        /// <summary>
        /// Function to Send the request to get the game levels list.
        /// </summary>
        /// <param name="server">
        /// Game levels server Address.
        /// </param>
        /// <returns>
        /// Stream status.
        /// </returns>
        public XmppReturnStatus GetTeenPattiLevels(Jid server)
        {
            // A task carries one request. Once it has left STATE_INIT this returns
            // XMPP_RETURN_BADSTATE and nothing is built.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            id_ = NextId();
            XmlElement stanza = MakeIq(XmppConstants.STR_GET, server, id_);
            // The query is sent empty; the server replies with every level.
            XmlElement pingQuery = new XmlElement(QN_MELVIZO_TEENPATTILEVEL_QUERY, true);
            stanza.AddElement(pingQuery);
            // Stored until ProcessStart sends it.
            stanza_ = stanza;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Returns the Next Task-Id.
        /// </summary>
        /// <returns>
        /// The Task-Id.
        /// </returns>
        protected virtual string NextId()
        {
            // The protected static counter is shared with any subclass that keeps this method,
            // giving "GetTeenPattiLevelsTask0", "GetTeenPattiLevelsTask1", and so on.
            StringBuilder sb = new StringBuilder("GetTeenPattiLevelsTask");
            sb.Append(next_id++);
            return sb.ToString();
        }

        /// <summary>
        /// Overriden event Task timeout event.
        /// </summary>
        /// <returns>
        /// The <see cref="TaskState"/>.
        /// </returns>
        protected override TaskState OnTimeout()
        {
            // A timeout is reported with empty text, which lets listeners tell it apart from
            // server errors since those always carry text. The base class then decides the state.
            FireGetTeenPattiLevelsListError(string.Empty);
            return base.OnTimeout();
        }

        /// <summary>
        /// Overriden event Task Started event.
        /// </summary>
        /// <returns>
        /// The <see cref="TaskState"/>.
        /// </returns>
        protected override TaskState ProcessStart()
        {
            // A failed send ends the task in STATE_ERROR without raising either event.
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
            // Parsing already happened in HandleStanza. This only consumes the queued reply,
            // staying blocked until one arrives.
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
            // Claims only the reply carrying id_ from the empty expected JID; returning false
            // declines all others.
            if (!MatchResponseIqFromArbitrary(stanza, expectedFrom, id_))
            {
                return false;
            }

            // Queued so ProcessResponse can end the task. ParseResponse raises the events before
            // that.
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        /// <summary>
        /// Function to Parse the game levels Response.
        /// </summary>
        /// <param name="stanza">
        /// Response Stanza.
        /// </param>
        protected void ParseResponse(XmlElement stanza)
        {
            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));

            // Any type other than "result" is an error. The error child's text is used when
            // present, otherwise the fixed message below, so listeners never get empty text here.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                string str;
                XmlElement failure = stanza.FirstNamed(QN_MELVIZO_TEENPATTILEVEL_ERROR);
                if (failure != null)
                {
                    str = failure.BodyText();
                }
                else
                {
                    str = "Can't retrive game levels from server.";
                }

                // Notify the listener of this error.
                FireGetTeenPattiLevelsListError(str);
            }
            else
            {
                XmlElement response = stanza.FirstNamed(QN_MELVIZO_TEENPATTILEVEL_QUERY);
                if (response != null)
                {
                    List<TeenPattiLevelStruct> levelsList = new List<TeenPattiLevelStruct>();
                    // Each entry is a "levels" element, and its boot value is read from the
                    // "level" child inside it. The loop advances across sibling "levels" elements
                    // in reply order.
                    XmlElement level = response.FirstNamed(QN_MELVIZO_TEENPATTILEVEL_LEVELS);
                    while (level != null)
                    {
                        TeenPattiLevelStruct levels = new TeenPattiLevelStruct();
                        // All five values are kept as text; none is parsed here.
                        levels.m_bootVal = level.FirstNamed(QN_MELVIZO_TEENPATTILEVEL_LEVEL).BodyText();
                        levels.m_numBlinds = level.FirstNamed(QN_MELVIZO_TEENPATTILEVEL_NUM_BLINDS).BodyText();
                        levels.m_maxBet = level.FirstNamed(QN_MELVIZO_TEENPATTILEVEL_MAX_BET).BodyText();
                        levels.m_potlimit = level.FirstNamed(QN_MELVIZO_TEENPATTILEVEL_POT_LIMIT).BodyText();
                        levels.usercanjoin = level.FirstNamed(QN_MELVIZO_TEENPATTILEVEL_USER_CAN_JOIN).BodyText();

                        levelsList.Add(levels);
                        level = level.NextNamed(QN_MELVIZO_TEENPATTILEVEL_LEVELS);
                    }

                    // Notify the listener of this sucess message.
                    FireGetTeenPattiLevelsListSuccess(levelsList);
                }
            }
        }

        /// <summary>
        /// Notify the game levels success.
        /// </summary>
        /// <param name="levelsList">
        /// game levels.
        /// </param>
        protected virtual void FireGetTeenPattiLevelsListSuccess(List<TeenPattiLevelStruct> levelsList)
        {
            if (OnLevelListSuccess != null)
            {
                this.OnLevelListSuccess(this, new GenericEventArgs1<List<TeenPattiLevelStruct>>(levelsList));
            }
        }

        /// <summary>
        /// Notify the game levels error.
        /// </summary>
        /// <param name="str">
        /// response string.
        /// </param>
        protected virtual void FireGetTeenPattiLevelsListError(string str)
        {
            if (OnLevelListError != null)
            {
                this.OnLevelListError(this, new GenericEventArgs1<string>(str));
            }
        }
    }
}
