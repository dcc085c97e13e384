/*
 * Asks the server to switch the user's table by sending an IQ get with an empty query in the
 * switch-table namespace to the table's Jid, then waits for the reply with the same id.
 * switchTable must run while the task is still in its initial state, because it builds the stanza
 * that ProcessStart later sends. HandleStanza accepts only that reply and queues it so
 * ProcessResponse can end the task. It raises OnSwichTableError when the reply is not of type
 * result, or when 30 seconds pass with no reply.
 */
using System;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

public class SwitchTableTask : XmppTask
{
	private static readonly string NS_SWITCH_TABLE = "teenpatti:iq:switchtable";
	private static readonly QName QN_SWITCH_TABLE_QUERY = new QName(true, NS_SWITCH_TABLE, "query");
	private static readonly QName QN_SWITCH_TABLE_ERROR = new QName(true, NS_SWITCH_TABLE, "error");
	private XmlElement stanza_;
	private string id_;
	/// <summary>
	/// Shared by all instances, so each call to NextId gets a new suffix: the first gives
	/// SwitchTableTask0 and the next SwitchTableTask1.
	/// </summary>
	private static int next_id = 0;

	public event EventHandler<GenericEventArgs1<string>> OnSwichTableError;

	public SwitchTableTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
	{
		set_timeout_seconds(30);
	}
	protected override TaskState OnTimeout()
	{
		signalSwitchTableError("Switch table task timeout");
		return TaskState.STATE_DONE;
	}
	public XmppReturnStatus switchTable(Jid tableId)
	{
		if (GetState() != TaskState.STATE_INIT) {
			return XmppReturnStatus.XMPP_RETURN_BADSTATE;
		}

		XmlElement iq = null;

		id_ = NextId();
		iq = MakeIq(XmppConstants.STR_GET, tableId, id_);

		XmlElement query = new XmlElement(QN_SWITCH_TABLE_QUERY, true);

		iq.AddElement(query);

		stanza_ = iq;
		return XmppReturnStatus.XMPP_RETURN_OK;
	}
	protected string NextId()
	{
		string id = null;
		StringBuilder buffer = new StringBuilder("SwitchTableTask");
		buffer.Append(next_id++);
		id = buffer.ToString();
		return id;
	}
	
	protected override TaskState ProcessStart()
	{
		if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
			return TaskState.STATE_ERROR;
		}
		return TaskState.STATE_RESPONSE;
	}

	protected override TaskState ProcessResponse()
	{
		XmlElement stanza = NextStanza();
		if (stanza == null) {
			return TaskState.STATE_BLOCKED;
		}

		return TaskState.STATE_DONE;
	}

	public override bool HandleStanza(XmlElement stanza)
	{
		
		Jid expected_from = XmppConstants.JID_EMPTY;
		if (!MatchResponseIqFromArbitrary(stanza, expected_from, id_)) {
			return false;
		}

		QueueStanza(stanza);
		Signal(stanza);
		return true;
	}
	private void Signal(XmlElement stanza)
	{
		// A result reply raises no event. Any other type reports an error, using the error
		// element's text when there is one and an empty string otherwise.
		if (!(stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))) {
			string error = string.Empty;
		
			if(stanza.FirstNamed(QN_SWITCH_TABLE_ERROR) != null){
				error = stanza.FirstNamed(QN_SWITCH_TABLE_ERROR).BodyText();
			}
			signalSwitchTableError(error);
			
		}
	}
	
	private void signalSwitchTableError(string error) {
		GenericEventArgs1<string> gevt = new GenericEventArgs1<string>(error);
		if (OnSwichTableError != null)
			OnSwichTableError(this, gevt);
	}
}
