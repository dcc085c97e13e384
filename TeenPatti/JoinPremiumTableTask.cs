#region
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using System;
#endregion

/// <summary>
/// JoinPremiumTableTask handles joining a premium table.
/// </summary>
public class JoinPremiumTableTask : XmppTask
{
    /// <summary>
    /// namespace of join premium table.
    /// </summary>
    protected static readonly string NS_MELVIZO_JOIN_PUBLIC_TABLE = "teenpatti:iq:joinpremium";

    /// <summary>
    ///  query element
    /// </summary>
    protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_QUERY = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "query");

    /// <summary>
    ///  error element
    /// </summary>
    protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_ERROR = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "error");

    /// <summary>
    ///  table_id element
    /// </summary>
    protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_TABLE_ID = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "tableid");

    /// <summary>
    ///  Buy chips in app error element
    /// </summary>
    protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_ERROR_MESSAGE_BUY_CHIPS = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "buy_chips");

    #region members
    /// <summary>
    /// Id of our join iq stanza.
    /// </summary>
    private string id_;

    /// <summary>
    /// xml of request stanza.
    /// </summary>
    private XmlElement stanza_;

    /// <summary>
    /// id increment.
    /// </summary>
    private static int next_id;


    #endregion

    #region public events

    /// <summary>
    /// This event is fired when OnJoinPremiumTableError is generated
    /// </summary>
    public event EventHandler<GenericEventArgs2<string, bool>> OnJoinPremiumTableError;

    /// <summary>
    /// This event is fired when JoinPremiumTable succeeds
    /// </summary>
    public event EventHandler<GenericEventArgs1<string>> OnJoinPremiumTableSuccess;


    #endregion

    #region constructor

    /// <summary>
    /// constructor
    /// </summary>
    public JoinPremiumTableTask(Task parent)
		:base(parent, HandlerLevel.HL_SINGLE)
    {
        // After 30 seconds without a response, OnTimeout reports an error with the buy-chips alert
        // off.
        set_timeout_seconds(30);
    }

    #endregion

    #region OnStop, OnTimeout, Destructor

    protected override TaskState OnTimeout()
    {
        FireJoinPremiumTableError("JoinPremiumTable Task timeout", false);
        // The task ends as done, not as an error, once the timeout has been reported.
        return TaskState.STATE_DONE;
    }

    /// <summary>
    /// destructing object
    /// </summary>
    public override void Destructor()
    {
        base.Destructor();
        // Clearing the events drops subscriber references, so no handler is kept or called after
        // the task is destroyed.
        OnJoinPremiumTableError = null;
        OnJoinPremiumTableSuccess = null;
    }

    #endregion

    #region Join Premium Table

    /// <summary>
    /// This method builds the iq for join premium table request stanza.
    /// </summary>
    /// <param name="server">requesting jid.</param>
    /// <returns>task status.</returns>
    public XmppReturnStatus JoinPremiumTable(Jid server)
    {
        // The request can only be built in the initial state, so a task sends at most one join
        // request.
        if (GetState() != TaskState.STATE_INIT)
        {
            return XmppReturnStatus.XMPP_RETURN_BADSTATE;
        }
        // The counter is static, so ids are unique across all instances of this class:
        // "JoinPremiumTableTask0", then "JoinPremiumTableTask1", and so on.
        id_ = NextId();
    
        XmlElement Iq = MakeIq("set", server, id_);
        
        XmlElement EloRank = new XmlElement(QN_MELVIZO_JOIN_PUBLIC_TABLE_QUERY, true);
        Iq.AddElement(EloRank);
        
        // The stanza is only stored here; ProcessStart sends it.
        stanza_ = Iq;
        return XmppReturnStatus.XMPP_RETURN_OK;
    }

    /// <summary>
    /// This method call to get next join table request id.
    /// </summary>
    /// <returns></returns>
    public string NextId()
    {
        return "JoinPremiumTableTask" + next_id++;
    }

    #endregion

    #region ProcessStart, ProcessResponse, HandleStanza

    protected override TaskState ProcessStart()
    {
        // A send failure ends the task in the error state without raising OnJoinPremiumTableError.
        if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
        {
            return TaskState.STATE_ERROR;
        }
        return TaskState.STATE_RESPONSE;
    }

    protected override TaskState ProcessResponse()
    {
        // With nothing queued yet, the task stays blocked until HandleStanza queues the reply.
        XmlElement stanza = NextStanza();
        if (stanza == null)
        {
            return TaskState.STATE_BLOCKED;
        }
        
        return TaskState.STATE_DONE;
    }

    public override bool HandleStanza(XmlElement stanza)
    {
        Jid jid = XmppConstants.JID_EMPTY;
        // Returning false leaves stanzas that do not match id_ to other handlers.
        if (!MatchResponseIqFromArbitrary(stanza, jid, id_))
        {
            return false;
        }
        QueueStanza(stanza);
        // Events are raised here, before ProcessResponse dequeues the stanza and finishes the
        // task.
        signal(stanza);
        return true;
    }

    #endregion

    #region event handles.

    /// <summary>
    /// This method is to signal join success or error.
    /// </summary>
    /// <param name="stanza">xml response stanza.</param>
    private void signal(XmlElement stanza)
    {
        Jid jid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
        // Any type other than result is treated as an error.
        if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
        {
            string Error = "Join Premium table error.";
            // The error text comes from an error element directly under the stanza; otherwise the
            // generic message above is used.
            XmlElement Query = stanza.FirstNamed(QN_MELVIZO_JOIN_PUBLIC_TABLE_ERROR);
            if (Query != null)
            {
                Error = Query.BodyText();
            }
            bool showBuyChipsAlert = false;
            XmlElement QueryElement = stanza.FirstNamed(QN_MELVIZO_JOIN_PUBLIC_TABLE_QUERY);
            if (QueryElement != null)
            {
                // Only the presence of buy_chips inside query matters; its content is not read.
                XmlElement ErrorElement = QueryElement.FirstNamed(QN_MELVIZO_JOIN_PUBLIC_TABLE_ERROR_MESSAGE_BUY_CHIPS);
                if (ErrorElement != null)
                {
                    showBuyChipsAlert = true;
                }
            }
            FireJoinPremiumTableError(Error, showBuyChipsAlert);
        }

        else
        {
            // Success is raised only when the reply carries the query element. The table id is the
            // bare JID of the sender, not the tableid element.
            XmlElement table = stanza.FirstNamed(QN_MELVIZO_JOIN_PUBLIC_TABLE_QUERY);
            if (table != null)
            {
                string tableId = jid.BareJid.Str();
                FireJoinPremiumTableSuccess(tableId);
            }
        }
    }



    /// <summary>
    /// This method call when error occurred
    /// </summary>
    /// <param name="error"></param>
    private void FireJoinPremiumTableError(string error, bool showBuyChipsAlert)
    {

        // Copied to a local so the handler list cannot change between the null check and the call.
        EventHandler<GenericEventArgs2<string, bool>> joinTableError = OnJoinPremiumTableError;
        if (joinTableError != null)
        {
            joinTableError(this, new GenericEventArgs2<string, bool>(error, showBuyChipsAlert));
        }
    }


    /// <summary>
    /// This method is to call when success response is come from server.
    /// </summary>
    /// <param name="tableId"></param>
    private void FireJoinPremiumTableSuccess(string tableId)
    {
        EventHandler<GenericEventArgs1<string>> joinTableSucceed = OnJoinPremiumTableSuccess;
        if (joinTableSucceed != null)
        {
            joinTableSucceed(this, new GenericEventArgs1<string>(tableId));
        }
    }

    #endregion
}
