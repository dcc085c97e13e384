/*
 * Sends a group balance update as an IQ set in the teenpatti:iq:groupadminaddbalance namespace,
 * carrying version, platform, diamonds and amount, and reports the reply through an event.
 * addBalance must run while the task is still in its initial state; it fills stanza_ and id_, and
 * ProcessStart then sends the request. When a reply with the same id arrives, HandleStanza queues
 * it so ProcessResponse can finish the task. It also parses the reply at once and raises
 * OnGetAdminAddGroupBalInfoSuccess with the group id, diamonds and amount, unless the reply is an
 * error.
 */
using System;
using System.Text;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;

using Poker.Structs;

namespace Poker.Tasks
{
    public class MiniCasinoUpdateGroupBalanceTask : XmppTask
	{
		/// <summary>
		/// Request built by addBalance and sent by ProcessStart; it is null until addBalance
		/// succeeds.
		/// </summary>
		private XmlElement stanza_;
		/// <summary>
		/// Id of the outgoing IQ; HandleStanza accepts only replies that carry it.
		/// </summary>
		private string id_;
		
		/// <summary>
		/// Raised from inside HandleStanza, before the task reaches STATE_DONE, and only for an IQ
		/// reply that has the query and is not of type error.
		/// </summary>
		public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<MiniCasinoUpdateGroupBalance>> OnGetAdminAddGroupBalInfoSuccess;

        public MiniCasinoUpdateGroupBalanceTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
		{
			// A reply that takes longer than 30 seconds sends the task down its timeout path.
			set_timeout_seconds(30);
		}
		
		protected static readonly string NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE		= "teenpatti:iq:groupadminaddbalance";

		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_QUERY 	= new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE, "query");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_PLATFORM 	= new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE, "platform");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_VERSION 	= new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE, "version");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_DIAMONDS 	= new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE, "diamonds");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_AMOUNT 	= new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE, "amount");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_ERROR 	= new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE, "error");

		/// <summary>
		/// Static counter shared by every instance of this class, giving GroupAdminAddBalance0,
		/// GroupAdminAddBalance1 and so on.
		/// </summary>
		private static int next_id = 0;
		
		protected override TaskState ProcessStart() 
		{
			// A successful send leaves the task waiting for a reply; a failed send ends it in
			// STATE_ERROR.
			TaskState mAdminAddGroupBalanceResult = TaskState.STATE_RESPONSE;
			
			if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
				mAdminAddGroupBalanceResult = TaskState.STATE_ERROR;
			}

			return mAdminAddGroupBalanceResult;
		}

		protected string NextId()
		{
			StringBuilder mIdAdminAddBalance = new StringBuilder("GroupAdminAddBalance");
			// Appends the counter's value before incrementing it, so the first id ends in 0.
			mIdAdminAddBalance.Append(next_id++);
			
			return  mIdAdminAddBalance.ToString();
		}

		protected override TaskState OnTimeout() 
		{
			// No extra handling; the base class decides what a timeout does.
			return base.OnTimeout();
		}

		protected override TaskState ProcessResponse() 
		{
			// Takes the stanza HandleStanza queued; with none queued yet the task blocks.
			XmlElement stanza = NextStanza();

			if (stanza == null) {
				return TaskState.STATE_BLOCKED;
			}

			// The event has already fired during HandleStanza, so only the task's completion is
			// left.
			return TaskState.STATE_DONE;
		}

		/// <summary>
		/// All four values go into the request as text exactly as given; diamonds and amount are
		/// neither parsed nor range-checked here.
		/// </summary>
		public XmppReturnStatus addBalance (string version, string platform, string diamonds, string amount, string group_id, Jid server)
		{
			// Calls made after the task has left STATE_INIT return XMPP_RETURN_BADSTATE and leave
			// the stored request as it was.
			if (GetState() != TaskState.STATE_INIT) {
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;
			}

			// A repeated call before start takes a new id and replaces the earlier request.
			id_ = NextId();

			// The set IQ is addressed to group_id parsed as a Jid.
			XmlElement stanza = MakeIq(XmppConstants.STR_SET, new Jid(group_id), id_);

			// The true argument writes the namespace on the query as its default namespace, so the
			// child elements that share it need no prefix.
			XmlElement query  = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_QUERY, true);

			XmlElement versionElement = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_VERSION);
			XmlElement platformElement = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_PLATFORM);
			XmlElement diamondsElement = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_DIAMONDS);
			XmlElement amountElement = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_AMOUNT);

			versionElement.AddText(version);
			platformElement.AddText(platform);
			diamondsElement.AddText(diamonds);
			amountElement.AddText(amount);

			// Children go in the order version, platform, diamonds, amount.
			query.AddElement(versionElement);
			query.AddElement(platformElement);
			query.AddElement(diamondsElement);
			query.AddElement(amountElement);
			stanza.AddElement(query);

			// Kept for ProcessStart, which performs the actual send.
			stanza_ = stanza;

			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		public override bool HandleStanza(XmlElement stanza) 
		{
			Jid empty = XmppConstants.JID_EMPTY;
			// Any stanza that is not a reply IQ with id_ is passed over by returning false,
			// leaving it for other handlers.
			if (!MatchResponseIqFromArbitrary(stanza, empty, id_)) {
				return false;
			}
			
			// Queued so ProcessResponse can finish the task, then parsed straight away on the same
			// call.
			QueueStanza(stanza);
			
			ParseResponse(stanza);
			
			return true;
		}
		
		protected void ParseResponse (XmlElement stanza)
		{
			MiniCasinoUpdateGroupBalance minicasino_invite_group_balance_data = new MiniCasinoUpdateGroupBalance();
			
			if (stanza != null) {

				XmlElement queryElement = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_QUERY);

				// A non-IQ stanza, a reply without the query, or an IQ of type error raises no
				// event; the task still finishes because the stanza was already queued.
				if (!stanza.Name().Equals(XmppConstants.QN_IQ) || queryElement == null || "error".Equals(stanza.Attr(XmppConstants.QN_TYPE))) {
					return;
				}

				Jid minicasinoInvitegroupbalanceUserJID = new Jid(stanza.Attr(XmppConstants.QN_FROM));

				// The bare Jid drops any resource from the sender address, leaving the group id.
				minicasino_invite_group_balance_data.groupId = minicasinoInvitegroupbalanceUserJID.BareJid.Str();
				
				// A missing diamonds or amount element leaves the constructor's string.Empty in
				// place; for example, a reply holding only amount gives handlers an m_diamonds of
				// "" rather than null.
				XmlElement diamondsElement = queryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_DIAMONDS);
				if (diamondsElement != null)
				{
					minicasino_invite_group_balance_data.m_diamonds = diamondsElement.BodyText();
				}

				XmlElement amountElement = queryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_UPDATE_GROUP_BALANCE_AMOUNT);
				if (amountElement != null)
				{
					minicasino_invite_group_balance_data.m_amount = amountElement.BodyText();
				}

				// Reached only after the checks above pass, so handlers never receive a parsed
				// error reply.
				FireAdminAddGroupBalInfoReceived(minicasino_invite_group_balance_data);

			}
		}
		
		protected virtual void FireAdminAddGroupBalInfoReceived(MiniCasinoUpdateGroupBalance adminAddGroupBalInfoStruct)
		{
			// The null check lets the task parse a reply even when it has no subscribers; the
			// method is virtual, so a subclass can change how the result is delivered.
			if (OnGetAdminAddGroupBalInfoSuccess != null)
			{
				OnGetAdminAddGroupBalInfoSuccess(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<MiniCasinoUpdateGroupBalance>(
					adminAddGroupBalInfoStruct
					) );
			}
		}
	}
}
