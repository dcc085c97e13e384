/*
 * Sends one request to join a variation table and reports how it went through two events. A caller
 * builds the request with joinVariationTable while the task is still in its initial state.
 * ProcessStart then sends it and moves to the response state, where ProcessResponse blocks until
 * HandleStanza has queued the reply. HandleStanza accepts only the iq response that carries this
 * request's id, and Signal turns that reply into a success or error event. If no reply comes
 * within 30 seconds, OnTimeout raises the error event instead and ends the task.
 */
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using System;
using libjingleCSharp.Interfaces.XMLLite;

public class JoinVariationTableTask : XmppTask
{
	/// Exposed events.
	public event EventHandler OnJoinVariationTableSuccess;
	/// <summary>
	/// The arguments carry the error text and whether the reply asked the player to buy chips.
	/// </summary>
	public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs2<string, bool>> OnJoinVariationTableError;

	/// Constants.
	private static readonly string NS_MELVIZO_JOIN_VARIATION_TABLE = "teenpatti:iq:joinvariation";
	private static readonly QName QN_MELVIZO_JOIN_VARIATION_TABLE_QUERY = new QName(true, JoinVariationTableTask.NS_MELVIZO_JOIN_VARIATION_TABLE, "query");
	private static readonly QName QN_MELVIZO_JOIN_VARIATION_TABLE_ERROR = new QName(true, JoinVariationTableTask.NS_MELVIZO_JOIN_VARIATION_TABLE, "error");
	private static readonly QName QN_MELVIZO_JOIN_VARIATION_TABLE_VERSION = new QName(true, JoinVariationTableTask.NS_MELVIZO_JOIN_VARIATION_TABLE, "version");
	private static readonly QName QN_MELVIZO_JOIN_VARIATION_TABLE_PLATFORM = new QName(true, JoinVariationTableTask.NS_MELVIZO_JOIN_VARIATION_TABLE, "platform");
	private static readonly QName QN_MELVIZO_JOIN_VARIATION_TABLE_ERROR_MESSAGE_BUY_CHIPS = new QName(true, JoinVariationTableTask.NS_MELVIZO_JOIN_VARIATION_TABLE, "buy_chips");
	/// <summary>
	/// Shared by every instance, so each request gets a distinct id suffix; the first call uses
	/// suffix 0.
	/// </summary>
	private static int next_id = 0;

	/// Stanza to send back to server.
	private XmlElement stanza_;
	private string id_;

	/// Constructor.
	public JoinVariationTableTask(Task parent)
		: base(parent, HandlerLevel.HL_SINGLE)
	{
		// If the task has not finished after 30 seconds, the base task calls OnTimeout.
		set_timeout_seconds(30);
	}

    protected override Task.TaskState OnTimeout() 
	{
		// A timeout never asks for the buy-chips prompt, so the flag is false.
		SignalJoinVariationTableError("JoinVariationTable task timeout", false);
		return Task.TaskState.STATE_DONE;
	}

	/// Helpers.
	public XmppReturnStatus joinVariationTable(Jid server, string platform, string version)
	{
		// Only a task that has not started can be given a request; otherwise stanza_ is left as it
		// was.
		if (GetState() != Task.TaskState.STATE_INIT)
			return XmppReturnStatus.XMPP_RETURN_BADSTATE;

		// The id is kept so HandleStanza can match the server's reply to this request.
		id_ = NextId();
		XmlElement iq = MakeIq(XmppConstants.STR_SET, server, id_);
		XmlElement versionElement = new XmlElement(JoinVariationTableTask.QN_MELVIZO_JOIN_VARIATION_TABLE_VERSION);
		XmlElement platformElement = new XmlElement(JoinVariationTableTask.QN_MELVIZO_JOIN_VARIATION_TABLE_PLATFORM);
		versionElement.SetBodyText(version);
		platformElement.SetBodyText(platform);

		XmlElement query = new XmlElement(JoinVariationTableTask.QN_MELVIZO_JOIN_VARIATION_TABLE_QUERY, true);
		query.AddElement(versionElement);
		query.AddElement(platformElement);
		iq.AddElement(query);

		// The stanza is stored, not sent; ProcessStart sends it once the task runs, so this method
		// must be called before then.
		stanza_ = iq;
		return XmppReturnStatus.XMPP_RETURN_OK;
	}
	
	/// <summary>
	/// Example: the first call in the process returns "JoinVariationTableTask0" and the next
	/// returns "JoinVariationTableTask1".
	/// </summary>
	public string NextId()
	{
		return "JoinVariationTableTask" + JoinVariationTableTask.next_id++;
	}

	
	/// State processors.
	protected override Task.TaskState ProcessStart()
	{
		if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
		{
			return Task.TaskState.STATE_ERROR;
		}
		// Sending worked, so the task waits for the reply in ProcessResponse.
		return Task.TaskState.STATE_RESPONSE;
	}
	
	protected override Task.TaskState ProcessResponse()
	{   
		// HandleStanza queues the reply; until then the task stays blocked, and after one reply it
		// is done.
		XmlElement stanza = NextStanza();
		if (stanza == null)
		{
			return Task.TaskState.STATE_BLOCKED;
		}

		return Task.TaskState.STATE_DONE;
	}

	// Filter handlers.
	public override bool HandleStanza(XmlElement stanza)
	{
		// Match all response.
		if (!MatchResponseIqFromArbitrary(stanza, XmppConstants.JID_EMPTY ,id_))
			return false;
		
		// The reply is queued so ProcessResponse can finish the task, and Signal is called at once
		// so listeners hear the outcome while the stanza is handled.
		QueueStanza(stanza);
		Signal(stanza);
		return true;
	}
	
	void Signal(XmlElement stanza)
	{
		// Any type other than "result", such as an error reply, is reported as a failure.
		if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) 
		{
			string error = string.Empty;
			bool showBuyChipsAlert = false;
			// The error text is read from a direct child of the iq; without that element the
			// message stays empty.
			if (stanza.FirstNamed(JoinVariationTableTask.QN_MELVIZO_JOIN_VARIATION_TABLE_ERROR) != null)
			{
				error = stanza.FirstNamed(JoinVariationTableTask.QN_MELVIZO_JOIN_VARIATION_TABLE_ERROR).BodyText();
			}
			XmlElement query = stanza.FirstNamed(QN_MELVIZO_JOIN_VARIATION_TABLE_QUERY);
			if(query != null)
			{
				// Only the presence of a buy_chips element inside the query matters; its content
				// is not read.
				showBuyChipsAlert = query.FirstNamed(JoinVariationTableTask.QN_MELVIZO_JOIN_VARIATION_TABLE_ERROR_MESSAGE_BUY_CHIPS) != null;
			}
			SignalJoinVariationTableError(error, showBuyChipsAlert);
		} 
		else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
		{
			SignalJoinVariationTableSuccess();
		}
	}

	void SignalJoinVariationTableSuccess()
	{
		EventHandler handler = OnJoinVariationTableSuccess;
		if (handler != null)
			handler(this, EventArgs.Empty);
	}

	void SignalJoinVariationTableError(string error, bool showBuyChipsAlert)
	{
		EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs2<string, bool>> handler = OnJoinVariationTableError;
		if (handler != null)
			handler(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs2<string, bool>(error, showBuyChipsAlert));
	}

}
