using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using System;

namespace TeenPatti.Tasks
{
    /// <summary>
    /// One-shot task that sends a single join-tournament IQ set and reports the reply through
    /// OnJoinTournamentSuccess or OnJoinTournamentError.
    /// </summary>
    public class JoinTournamentTask : XmppTask
    {
        /// <summary>
        /// namespace of JoinTournament.
        /// </summary>
        protected static string NS_MELVIZO_JOIN_TOURNAMENT_TABLE;
        protected QName QN_MELVIZO_JOIN_TOURNAMENT_TABLE_QUERY;
        protected QName QN_MELVIZO_JOIN_TOURNAMENT_TABLE_ERROR;
        protected QName QN_MELVIZO_JOIN_TOURNAMENT_TABLE_LEVEL;
        protected QName QN_MELVIZO_JOIN_TOURNAMENT_TABLE_VERSION;
        
        #region public events

        /// <summary>
        /// This event is fired when JoinTournamentTable is Success
        /// </summary>
        public event EventHandler<GenericEventArgs2<string, string>> OnJoinTournamentSuccess;

        /// <summary>
        /// This event is fired when JoinTournamentTable Error is generated
        /// </summary>
        public event EventHandler<GenericEventArgs1<string>> OnJoinTournamentError;

        #endregion

        #region members

        /// <summary>
        /// id increment.
        /// </summary>
        protected static int next_id = 0;

        /// <summary>
        /// Id of our  join iq stanza.
        /// </summary>
        private string id_;

        /// <summary>
        /// xml of request stanza.
        /// </summary>
        private XmlElement stanza_;

        #endregion

        #region constructor

        public JoinTournamentTask(Task parent)
			:base(parent, HandlerLevel.HL_SINGLE)
		{
            NS_MELVIZO_JOIN_TOURNAMENT_TABLE = "teenpatti:iq:jointournament";
            QN_MELVIZO_JOIN_TOURNAMENT_TABLE_QUERY = new QName(true, NS_MELVIZO_JOIN_TOURNAMENT_TABLE, "query");
            QN_MELVIZO_JOIN_TOURNAMENT_TABLE_ERROR = new QName(true, NS_MELVIZO_JOIN_TOURNAMENT_TABLE, "error");
            QN_MELVIZO_JOIN_TOURNAMENT_TABLE_LEVEL = new QName(true, NS_MELVIZO_JOIN_TOURNAMENT_TABLE, "level");
            QN_MELVIZO_JOIN_TOURNAMENT_TABLE_VERSION = new QName(true, NS_MELVIZO_JOIN_TOURNAMENT_TABLE, "version");
            set_timeout_seconds(30);
        }
        #endregion

        #region Join Tournament Table

        /// <summary>
        /// This method builds the iq for join tournament request stanza.
        /// </summary>
        /// <param name="server">requesting jid.</param>
        /// <returns>status.</returns>
        public XmppReturnStatus JoinTournamentTable(Jid server, int level, string version)
        {
           
            // The request can only be built before the task starts. ProcessStart sends stanza_, so
            // this must run first.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            // HandleStanza matches the reply against this id, so it has to be set before the IQ is
            // sent.
            id_ = NextId();

            XmlElement Iq = MakeIq("set", server, id_);
            XmlElement Query = new XmlElement(QN_MELVIZO_JOIN_TOURNAMENT_TABLE_QUERY, true);
            // Version is left out when it is null or empty.
            if (!string.IsNullOrEmpty(version))
            {
                XmlElement Version = new XmlElement(QN_MELVIZO_JOIN_TOURNAMENT_TABLE_VERSION);
                Version.AddText(version);
                Query.AddElement(Version);
            }
            // Level is sent only when it is positive, so 0 or a negative value means "no level".
            if (level > 0)
            {
                XmlElement Level = new XmlElement(QN_MELVIZO_JOIN_TOURNAMENT_TABLE_LEVEL, true);
                Level.AddText(level.ToString());
                Query.AddElement(Level);
            }
            
            Iq.AddElement(Query);
            stanza_ = Iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        #endregion

        #region destructing object
        
        /// <summary>
        /// destructing object
        /// </summary>
        public override void Destructor()
        {
            base.Destructor();
            // Clearing the handlers means no further callbacks reach subscribers once the task is
            // destroyed.
            OnJoinTournamentSuccess = null;
            OnJoinTournamentError = null;
        }

        #endregion

        /// <summary>
        /// This method call to get next join tournament request id.
        /// </summary>
        /// <returns></returns>
        protected virtual string NextId()
        {
            // The counter is static, so ids run on across all instances: "JoinTournamentTask0",
            // then "JoinTournamentTask1", and so on.
            return "JoinTournamentTask" + next_id++;
        }

        #region ProcessStart

        protected override TaskState ProcessStart()
        {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }

        #endregion

        #region ProcessResponse
        
        /// <summary>
        /// This method is to get response of stanza.
        /// </summary>
        /// <returns>task state.</returns>
        protected override TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                // The task waits until HandleStanza queues a reply. Any queued reply ends it as
                // done, whether it reported success or error.
                return TaskState.STATE_BLOCKED;
            }

            return TaskState.STATE_DONE;
        }

        #endregion

        #region Handling Response

        /// <summary>
        /// This method used to handle response stanza.
        /// </summary>
        /// <param name="stanza">response stanza</param>
        /// <returns>status of stanza.</returns>
        public override bool HandleStanza(XmlElement stanza)
        {
            Jid jid = XmppConstants.JID_EMPTY;
            // JID_EMPTY accepts a matching reply from any sender. Only the IQ id has to match.
            if (!MatchResponseIqFromArbitrary(stanza, jid, id_))
            {
                return false;
            }
            // The stanza is queued so ProcessResponse can finish the task. The events are fired
            // here, inside HandleStanza, rather than from ProcessResponse.
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }
        /// <summary>
        /// This method is to signal event after get response of join  table  request.
        /// </summary>
        /// <param name="stanza">response stanza.</param>
        protected void ParseResponse(XmlElement stanza)
        {
            Jid jid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // Any type other than "result" is treated as an error.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                // This fallback text is used when the reply has no error element.
                string Error = "Tournament Error! Please try after some time.";
                XmlElement Query = stanza.FirstNamed(QN_MELVIZO_JOIN_TOURNAMENT_TABLE_ERROR);
                if (Query != null)
                {
                    Error = Query.BodyText();
                }
                FireJoinTournamentError(Error);
            }

            else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                // A result without a query element fires no event at all.
                XmlElement table = stanza.FirstNamed(QN_MELVIZO_JOIN_TOURNAMENT_TABLE_QUERY);
                if (table != null)
                {
                    // The table id is the sender's bare JID, with the resource dropped.
                    string tableId = jid.BareJid.Str();
                    // Level stays empty when the reply has no level element.
                    string level=string.Empty;
                    XmlElement myLevel = table.FirstNamed(QN_MELVIZO_JOIN_TOURNAMENT_TABLE_LEVEL);
                    if (myLevel != null)
                    {
                        level=myLevel.BodyText();
                    }
                    FireJoinTournamentSuccess(tableId,level);
                }
            }
        }

        /// <summary>
        /// This method is to call when Error response is come.
        /// </summary>
        /// <param name="error"></param>
        protected virtual void FireJoinTournamentError(string error)
        {
            // The handler is copied first so that an unsubscribe between the null check and the
            // call cannot null it.
            EventHandler<GenericEventArgs1<string>> joinTableSucceed = OnJoinTournamentError;
            if (joinTableSucceed != null)
            {
                joinTableSucceed(this, new GenericEventArgs1<string>(error));
            }
        }
        /// <summary>
        /// This method is to call when Success response is come.
        /// </summary>
        /// <param name="tableId"></param>
        protected virtual void  FireJoinTournamentSuccess(string tableId,string level)
        {
            EventHandler<GenericEventArgs2<string,string>> joinTableSucceed = OnJoinTournamentSuccess;
            if (joinTableSucceed != null)
            {
                joinTableSucceed(this, new GenericEventArgs2<string,string>(tableId,level));
            }
        }
        #endregion
    }
}
