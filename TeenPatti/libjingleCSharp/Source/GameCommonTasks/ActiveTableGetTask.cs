using System;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace libjingleCSharp.Source.GameCommonTasks
{
    /// <summary>
    /// Task to retrieve the active table in progress.
    /// </summary>
    public class ActiveTableGetTask : XmppTask
    {
        /// <summary>
        /// Namespace for ActiveTableGetTask.
        /// </summary>
        protected static readonly String NS_ACTIVE_TABLE;

        /// <summary>
        /// The query QName.
        /// </summary>
        protected static readonly QName QN_ACTIVE_TABLE_QUERY;

        /// <summary>
        /// The table QName.
        /// </summary>
        protected static readonly QName QN_ACTIVE_TABLE_TABLE;

        /// <summary>
        /// The error QName
        /// </summary>
        protected static readonly QName QN_ACTIVE_TABLE_ERROR;

        /// <summary>
        /// Event to send ActiveTables Get Response.
        /// </summary>
        public event EventHandler<GenericEventArgs1<Jid>> OnActiveTableRetrieved;

        /// <summary>
        /// Event to send ActiveTables Get Error Response.
        /// </summary>
        public event EventHandler<GenericEventArgs1<String>> OnActiveTableRetrieveError;

        /// <summary>
        /// Unique Id to be used to identify package sent during game play.
        /// </summary>
        private static int nextId_;

        /// <summary>
        /// The identifier.
        /// </summary>
        protected String id_;

        /// <summary>
        /// The stanza.
        /// </summary>
        protected XmlElement stanza_;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:libjingleCSharp.Source.GameCommonTasks.ActiveTableGetTask"/> class.
        /// </summary>
        /// <param name="parent">Parent.</param>
        public ActiveTableGetTask(Task parent)
           : base(parent, HandlerLevel.HL_SINGLE)
        {
            // If no matching reply arrives within 30 seconds, OnTimeout raises
            // OnActiveTableRetrieveError with an empty string.
            set_timeout_seconds(30);
        }

        /// <summary>
        /// Initializes the <see cref="T:libjingleCSharp.Source.GameCommonTasks.ActiveTableGetTask"/> class.
        /// </summary>
        static ActiveTableGetTask()
        {
            // The query, table and error elements all share this namespace. Changing it changes
            // both the request sent and what parseResponse matches.
            NS_ACTIVE_TABLE = "game:iq:activetable";
            QN_ACTIVE_TABLE_QUERY = new QName(true, NS_ACTIVE_TABLE, "query");
            QN_ACTIVE_TABLE_TABLE = new QName(true, NS_ACTIVE_TABLE, "table");
            QN_ACTIVE_TABLE_ERROR = new QName(true, NS_ACTIVE_TABLE, "error");
            // Ids are numbered from 0 across all instances of this task in the process.
            nextId_ = 0;
        }

        /// <summary>
        /// Gets the active tables.
        /// </summary>
        /// <returns>The active tables.</returns>
        /// <param name="server">Server.</param>
        public XmppReturnStatus GetActiveTables(Jid server)
        {
            // The request can only be built before the task starts, and a null server is refused
            // the same way. The stanza is only stored here; ProcessStart sends it.
            if (GetState() != TaskState.STATE_INIT || server == null)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            id_ = nextId();
            XmlElement stanza = MakeIq(XmppConstants.STR_GET, server, id_);
            XmlElement query = new XmlElement(QN_ACTIVE_TABLE_QUERY, true);
            stanza.AddElement(query);

            stanza_ = stanza;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Handles the stanza.
        /// </summary>
        /// <returns><c>true</c>, if stanza was handled, <c>false</c> otherwise.</returns>
        /// <param name="stanza">Stanza.</param>
        public override bool HandleStanza(XmlElement stanza)
        {
            // Replies are accepted from any sender as long as the iq id matches id_.
            Jid jid = XmppConstants.JID_EMPTY;

            if (!MatchResponseIqFromArbitrary(stanza, jid, id_))
            {
                return false;
            }

            // Parsing and event firing happen here, on arrival. The queued copy only lets
            // ProcessResponse move the task to done.
            QueueStanza(stanza);
            parseResponse(stanza);
            return true;
        }

        /// <summary>
        /// Ons the timeout.
        /// </summary>
        /// <returns>The timeout.</returns>
        protected override TaskState OnTimeout()
        {
            // A timeout is reported with an empty string, the same as an error reply that has no
            // error element, so listeners cannot tell the two apart.
            FireActiveTablesGetErrorEvent(String.Empty);
            return base.OnTimeout();
        }

        /// <summary>
        /// Sends the request stanza.
        /// </summary>
        /// <returns>The start.</returns>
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
        /// Event to trigger on receiving was response from the server.
        /// </summary>
        /// <returns>The response.</returns>
        protected override TaskState ProcessResponse()
        {
            // Stays blocked until HandleStanza queues the matching reply; a single reply finishes
            // the task.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }

            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// Gets the next identifier.
        /// </summary>
        /// <returns>The identifier.</returns>
        protected String nextId()
        {
            // For example, the third id produced is "ActiveTableGetTask2". The counter is static,
            // so ids stay distinct across instances.
            StringBuilder sb = new StringBuilder("ActiveTableGetTask");
            sb.Append(nextId_++);

            return sb.ToString();
        }

        /// <summary>
        /// Parses the response.
        /// </summary>
        /// <param name="stanza">Stanza.</param>
        protected void parseResponse(XmlElement stanza)
        {
            if (stanza == null)
            {
                return;
            }

            String type = stanza.Attr(XmppConstants.QN_TYPE);
            // Any type other than result, including a missing one, counts as an error. The error
            // text is the body of the error element, or empty if there is none.
            if (type == null || !type.Equals(XmppConstants.STR_RESULT))
            {
                XmlElement error = stanza.FirstNamed(QN_ACTIVE_TABLE_ERROR);
                String errorString = (error == null ? String.Empty : error.BodyText());

                FireActiveTablesGetErrorEvent(errorString);
                return;
            }

            XmlElement query = stanza.FirstNamed(QN_ACTIVE_TABLE_QUERY);
            // A result without a query element raises neither event.
            if (query == null)
            {
                return;
            }

            XmlElement table = query.FirstNamed(QN_ACTIVE_TABLE_TABLE);
            String tableStr = (table == null ? String.Empty : table.BodyText());
            // An absent or empty table element gives a null Jid, so success listeners must handle
            // a null table id.
            Jid tableId = !String.IsNullOrEmpty(tableStr) ? new Jid(tableStr) : null;

            FireActiveTablesGetSuccessEvent(tableId);
        }

        /// <summary>
        /// Fires the active tables get success event.
        /// </summary>
        /// <param name="tableId">Table identifier.</param>
        protected void FireActiveTablesGetSuccessEvent(Jid tableId)
        {
            // Copying the delegate to a local means a listener removed between the check and the
            // call cannot cause a null dereference.
            EventHandler<GenericEventArgs1<Jid>> h = OnActiveTableRetrieved;
            if (h != null)
            {
                h(this, new GenericEventArgs1<Jid>(tableId));
            }
        }

        /// <summary>
        /// Fires the active tables get error event.
        /// </summary>
        /// <param name="error">Error.</param>
        protected void FireActiveTablesGetErrorEvent(String error)
        {
            EventHandler<GenericEventArgs1<String>> h = OnActiveTableRetrieveError;
            if (h != null)
            {
                h(this, new GenericEventArgs1<String>(error));
            }
        }
    }
}
