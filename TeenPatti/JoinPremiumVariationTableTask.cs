#region

using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using System;
#endregion

/// <summary>
/// This task handles to join to premium Variation table.
/// </summary>
public class JoinPremiumVariationTableTask : XmppTask
{
    /// <summary>
    /// namespace of join premium variation table.
    /// </summary>
    protected static readonly string NS_MELVIZO_JOIN_PUBLIC_TABLE = "teenpatti:iq:joinvariationpremium";

    /// <summary>
    ///  query element
    /// </summary>
    protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_QUERY = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "query");

    /// <summary>
    ///  error element
    /// </summary>
    protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_ERROR = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "error");

    /// <summary>
    ///  Buy chips in app error element
    /// </summary>
    protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_ERROR_MESSAGE_BUY_CHIPS = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "buy_chips");

    /// <summary>
    ///  variation element
    /// </summary>
    protected static readonly QName QN_MELVIZO_JOIN_PUBLIC_TABLE_VARIATION = new QName(true, NS_MELVIZO_JOIN_PUBLIC_TABLE, "variation");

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
    /// This event is fired when JoinPremiumVariationTable succeeds
    /// </summary>
    public event EventHandler OnJoinPremiumVariationTableSuccess;

    /// <summary>
    /// This event is fired when JoinPremiumVariationTable error is generated
    /// </summary>
    public event EventHandler<GenericEventArgs2<string, bool>> OnJoinPremiumVariationTableError;

    #endregion

    #region constructor

    /// <summary>
    /// constructor
    /// </summary>
    public JoinPremiumVariationTableTask(Task parent)
		:base(parent, HandlerLevel.HL_SINGLE)
    {
        // After 30 seconds without a response, OnTimeout reports an error with the buy-chips alert
        // off.
        set_timeout_seconds(30);
    }

    #endregion

    #region OnTimeout

    protected override TaskState OnTimeout()
    {
        SignalJoinPremiumVariationTableError("JoinPremiumVariationTable Task timeout", false);
        // The task ends as done, not as an error, once the timeout has been reported.
        return TaskState.STATE_DONE;
    }

    #endregion

    #region Join Premium Variation Table

    /// <summary>
    ///   This method builds join request stanza.
    /// </summary>
    /// <param name="server">requesting jid.</param>
    /// <returns>task status.</returns>
    public XmppReturnStatus JoinPremiumVariationTable(Jid server)
    {
        // The request can only be built in the initial state, so a task sends at most one join
        // request.
        if (GetState() != TaskState.STATE_INIT)
        {
            return XmppReturnStatus.XMPP_RETURN_BADSTATE;
        }
        // The static counter gives ids such as "JoinPremiumVariationTableTask0", then
        // "JoinPremiumVariationTableTask1", unique across instances.
        id_ = NextId();

        XmlElement Iq = MakeIq("set", server, id_);

        XmlElement Query = new XmlElement(QN_MELVIZO_JOIN_PUBLIC_TABLE_QUERY, true);
        // An empty variation element inside query distinguishes this request within the
        // joinvariationpremium namespace.
        Query.AddElement(new XmlElement(QN_MELVIZO_JOIN_PUBLIC_TABLE_VARIATION));
        Iq.AddElement(Query);

        stanza_ = Iq;
        return XmppReturnStatus.XMPP_RETURN_OK;
    }

    /// <summary>
    /// This method call to get next join table request id.
    /// </summary>
    /// <returns></returns>
    public string NextId()
    {
        return "JoinPremiumVariationTableTask" + next_id++;
    }

    #endregion

    #region ProcessStart, ProcessResponse, HandleStanza

    protected override TaskState ProcessStart()
    {
        // A send failure ends the task in the error state without raising the error event.
        if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
        {
            return TaskState.STATE_ERROR;
        }
        return TaskState.STATE_RESPONSE;
    }

    protected override TaskState ProcessResponse()
    {
        // The task stays blocked until HandleStanza queues the reply.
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
        signal(stanza);
        return true;
    }

    #endregion

    #region event handles.

    /// <summary>
    /// This method is to signal join error.
    /// </summary>
    /// <param name="stanza">xml response stanza.</param>
    private void signal(XmlElement stanza)
    {
        // Any type other than result is treated as an error.
        if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
        {
            string Error = "Join Premium variation table error.";
            XmlElement Query = stanza.FirstNamed(QN_MELVIZO_JOIN_PUBLIC_TABLE_ERROR);
            if (Query != null)
            {
                Error = Query.BodyText();
            }
            bool showBuyChipsAlert = false;
            XmlElement QueryElement = stanza.FirstNamed(QN_MELVIZO_JOIN_PUBLIC_TABLE_QUERY);
            if (QueryElement != null)
            {
                // Only the presence of buy_chips inside query sets the alert flag.
                XmlElement ErrorElement = QueryElement.FirstNamed(QN_MELVIZO_JOIN_PUBLIC_TABLE_ERROR_MESSAGE_BUY_CHIPS);
                if (ErrorElement != null)
                {
                    showBuyChipsAlert = true;
                }
            }
            SignalJoinPremiumVariationTableError(Error, showBuyChipsAlert);
        }
    }

    private void SignalJoinPremiumVariationTableSuccess()
    {
        EventHandler invList = OnJoinPremiumVariationTableSuccess;
        if (invList != null)
        {
            invList(this,EventArgs.Empty);
        }
    }

    /// <summary>
    /// This method call when error occurred
    /// </summary>
    /// <param name="error"></param>
    private void SignalJoinPremiumVariationTableError(string error, bool showBuyChipsAlert)
    {

        // Copied to a local so the handler list cannot change between the null check and the call.
        EventHandler<GenericEventArgs2<string,bool>> joinTableError = OnJoinPremiumVariationTableError;
        if (joinTableError != null)
        {
            joinTableError(this, new GenericEventArgs2<string,bool>(error, showBuyChipsAlert));
        }
    }

    #endregion
}
