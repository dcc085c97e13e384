/*
 * Builds one XMPP iq "set" request to join a public table, sends it, and turns the matching reply
 * into an OnJoinSuccess or OnJoinError event. JoinPublicTable must be called while the task is
 * still in STATE_INIT; it stores id_ and stanza_, which ProcessStart sends and HandleStanza uses
 * to pick out the reply. HandleStanza queues that reply so ProcessResponse can end the task, and
 * parses it at once through ParseResponse, which raises the events. If no reply arrives within 30
 * seconds, OnTimeout raises OnJoinError with an empty message.
 */
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using System;
using System.Text;

namespace TeenPatti.Tasks
{

    /// <summary>
    /// Subclasses can override the two Fire methods to change how outcomes are reported, but
    /// ParseResponse itself is not virtual.
    /// </summary>
    internal class JoinPublicTableTask : XmppTask
    {
        /// <summary>
        /// namespace of join public table.
        /// </summary>
        protected static readonly string NS_MELVIZO_JOIN_PUBLIC_TABLE = "teenpatti:iq:jointable";

        /// <summary>
        ///  query element
        /// </summary>
        protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_QUERY = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "query");

        /// <summary>
        ///  table_id element
        /// </summary>
        protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_TABLEID = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "tableid");

        /// <summary>
        ///  group_id element
        /// </summary>
        protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_GROUPID = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "group_id");

        /// <summary>
        ///  error element
        /// </summary>
        protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_ERROR = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "error");

        /// <summary>
        ///  platform element
        /// </summary>
        protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_PLATFORM = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "platform");

        /// <summary>
        ///  variation element
        /// </summary>
        protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_VARIATION = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "variation");

        /// <summary>
        ///  Buy chips in app error element
        /// </summary>
        protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_ERROR_MESSAGE_BUY_CHIPS = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "buy_chips");

        /// <summary>
        /// This event is fired when join public table error is generated
        /// </summary>
        public event EventHandler<GenericEventArgs2<string, bool>> OnJoinError;

        /// <summary>
        /// This event is fired when join public table status is generated
        /// </summary>
        public event EventHandler<GenericEventArgs1<string>> OnJoinSuccess;

        /// <summary>
        /// This counter is static, so it is shared by every instance: the first id is
        /// "JoinPublicTableTask0", the next "JoinPublicTableTask1", and so on.
        /// </summary>
        protected static int nextId_ = 0;

        /// <summary>
        /// This stays null until JoinPublicTable runs, and only replies carrying this id are
        /// accepted in HandleStanza.
        /// </summary>
        private string id_;

        private XmlElement stanza_;

        public JoinPublicTableTask( Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            // OnTimeout runs if no matching reply arrives within this time.
            set_timeout_seconds(30);
        }

        /// <summary>
        /// destructing object
        /// </summary>
        public override void Destructor()
        {
            base.Destructor();
            // Clearing both events after base teardown drops the references to subscribers, so
            // later Fire calls reach no one.
            OnJoinSuccess = null;
            OnJoinError = null;
        }

        #region Join Public Table

        /// <summary>
        /// This method builds the iq for join public table request stanza.
        /// </summary>
        /// <param name="server">requesting jid.</param>
        /// <param name="tableId">table id.</param>
        /// <param name="platform">platform.</param>
        /// <param name="groupId">group id.</param>
        /// <returns>XmppReturnStatus.</returns>
        public XmppReturnStatus JoinPublicTable(Jid server, string tableId, string platform, string groupId)
        {
            // A null server, or any call after the task has left STATE_INIT, is refused, so one
            // task instance sends at most one request.
            if ((server == null) || (GetState() != TaskState.STATE_INIT))
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }
            id_ = NextId();
            var Iq = MakeIq(XmppConstants.STR_SET, server, id_);
            XmlElement Query = new XmlElement(QN_MELVIZO_JOIN_PUBLIC_TABLE_QUERY, true);
            // Table id and group id are optional. For example, tableId "" with groupId "g1" yields
            // a query holding group_id, platform and variation, but no tableid.
            if(!string.IsNullOrEmpty(tableId))
            {
                XmlElement TableIdElement = new XmlElement(QN_MELVIZO_JOIN_PUBLIC_TABLE_TABLEID, true);
                TableIdElement.SetBodyText(tableId);
                Query.AddElement(TableIdElement);
            }

            if (!string.IsNullOrEmpty(groupId))
            {
                XmlElement GroupIdElement = new XmlElement(QN_MELVIZO_JOIN_PUBLIC_TABLE_GROUPID, true);
                GroupIdElement.SetBodyText(groupId);
                Query.AddElement(GroupIdElement);
            }
           
            Iq.AddElement(Query);

            // Unlike table id and group id, platform is always added with whatever text the
            // argument holds, and variation is always added as an empty element.
            XmlElement platformElement = new XmlElement(QN_MELVIZO_JOIN_PUBLIC_TABLE_PLATFORM);
            platformElement.SetBodyText(platform);
            Query.AddElement(platformElement);
            Query.AddElement(new XmlElement(QN_MELVIZO_JOIN_PUBLIC_TABLE_VARIATION));
            

            stanza_ = Iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }


        /// <summary>
        /// This method call to get next join table request id.
        /// </summary>
        /// <returns></returns>
        public string NextId()
        {
            StringBuilder id = new StringBuilder("JoinPublicTableTask");
            id.Append(nextId_++);
            return id.ToString();
        }

        #endregion

        #region OnTimeout

        protected override TaskState OnTimeout()
        {
            // A timeout reports an empty message and no buy-chips flag, which is the same payload
            // as an error reply that has no error element.
            FireJoinPublicTableError(string.Empty, false);
            return base.OnTimeout();
        }

        #endregion

        #region ProcessStart

        protected override TaskState ProcessStart()
        {
            // If sending fails, the task goes to STATE_ERROR without raising either event.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }

        #endregion

        #region ProcessResponse

        protected override TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                // The task waits here until HandleStanza queues a reply. By the time it gets here,
                // the events for that reply have already fired.
                return TaskState.STATE_BLOCKED;
            }

            return TaskState.STATE_DONE;
        }

        #endregion

        #region HandleStanza

        public override bool HandleStanza(XmlElement stanza)
        {
            Jid jid = XmppConstants.JID_EMPTY;
            // The reply is matched on id_, with JID_EMPTY as the expected sender. Returning false
            // means this task does not take the stanza.
            if (!MatchResponseIqFromArbitrary(stanza, jid, id_))
            {
                return false;
            }
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        /// <summary>
        /// This method is to signal event after get response of join table request.
        /// </summary>
        /// <param name="stanza">response stanza.</param>
        protected void ParseResponse(XmlElement stanza)
        {
            Jid jid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // Any type other than "result", such as "error", is treated as a failed join.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {

                string Error = string.Empty;
                XmlElement Query = stanza.FirstNamed(QN_MELVIZO_JOIN_PUBLIC_TABLE_ERROR);
                if (Query != null)
                {
                    Error = Query.BodyText();
                }

                bool showBuyChipsAlert = false;
                // buy_chips is looked for inside the query element, while the error text is taken
                // from a direct child of the stanza.
                XmlElement QueryElement = stanza.FirstNamed(QN_MELVIZO_JOIN_PUBLIC_TABLE_QUERY);
                if (QueryElement != null)
                {
                    showBuyChipsAlert = (QueryElement.FirstNamed(QN_MELVIZO_JOIN_PUBLIC_TABLE_ERROR_MESSAGE_BUY_CHIPS) != null);
                }
                FireJoinPublicTableError(Error, showBuyChipsAlert);
            }
            else
            {
                // A result that has no query element raises no event, yet ProcessResponse still
                // ends the task.
                XmlElement table = stanza.FirstNamed(QN_MELVIZO_JOIN_PUBLIC_TABLE_QUERY);
                if (table != null)
                {
                    // The table id is the reply sender's JID without its resource part.
                    string tableId = jid.BareJid.Str();
                    FireJoinPublicTableSuccess(tableId);
                }
            }
        }

        protected virtual void FireJoinPublicTableSuccess(string tableId)
        {
            // Copying the delegate to a local means the null check and the invocation use the same
            // handler list.
            EventHandler<GenericEventArgs1<string>> joinTableSucceed = OnJoinSuccess;
            if (joinTableSucceed != null)
            {
                joinTableSucceed(this, new GenericEventArgs1<string>(tableId));
            }
        }

        protected virtual void FireJoinPublicTableError(string error, bool showChipsDialog)
        {
            // The event carries the message and the buy-chips flag, in that order.
            EventHandler<GenericEventArgs2<string, bool>> joinTableFailed = OnJoinError;
            if (joinTableFailed != null)
            {
                joinTableFailed(this, new GenericEventArgs2<string,bool>(error, showChipsDialog));
            }
        }
        #endregion
    }
}
