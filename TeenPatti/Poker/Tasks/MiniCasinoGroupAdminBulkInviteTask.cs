/*
 * Sends a group admin's bulk invite request and reads the coupon code, deep link and message from
 * the reply. adminBulkInvite must be called in the initial state to build and store the iq.
 * ProcessStart then sends the iq and waits. HandleStanza takes a reply carrying the request's id,
 * queues it so ProcessResponse can end the task, and parses it into a BulkCouponCodeStruct. The
 * task allows 30 seconds for the reply.
 */
using System;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.talk_base;
using Poker.Structs;

namespace Poker.Tasks
{
	public class MiniCasinoGroupAdminBulkInviteTask : XmppTask {
		protected static readonly string NS_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE = "teenpatti:iq:groupadminbulkinvite";
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_QUERY	= new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE, "query");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_PLATFORM = new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE, "platform");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_VERSION = new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE, "version");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_BULK_COUPON_CODE= new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE, "bulk_coupon_code");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_COUPON_CODE = new QName(true, NS_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE, "coupon_code");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_DEEPLINK = new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE, "deeplink");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_MESSAGE= new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE, "msg");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_ERROR= new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE, "error");
		private XmlElement stanza_;
		private string id_;
		/// <summary>
		/// Shared by all instances of this task, so request ids stay distinct across tasks within
		/// the process.
		/// </summary>
		private static int next_id = 0;

		public MiniCasinoGroupAdminBulkInviteTask (Task parent)
			: base (parent, HandlerLevel.HL_SINGLE)
		{
			set_timeout_seconds (30);
		}

		/// <summary>
		/// Sends the iq stored by adminBulkInvite. A send failure ends the task in error; otherwise
		/// the task moves on to wait for the reply.
		/// </summary>
		protected override Task.TaskState ProcessStart () {
			if (SendStanza (stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
				return TaskState.STATE_ERROR;
			}

			return TaskState.STATE_RESPONSE;
		}

		/// <summary>
		/// Prefix plus post-incremented shared counter: the first call yields AdminBulkInvite0 and
		/// the second yields AdminBulkInvite1.
		/// </summary>
		protected string NextId () {
			StringBuilder sb = new StringBuilder ("AdminBulkInvite");
			sb.Append (next_id++);

			return sb.ToString ();
		}

		protected override Task.TaskState OnTimeout () {
			return base.OnTimeout ();
		}

		/// <summary>
		/// Returns blocked while no reply has been queued by HandleStanza, which keeps the task
		/// waiting until a reply arrives or the timeout hits. Once a reply is queued, the task is
		/// done.
		/// </summary>
		protected override Task.TaskState ProcessResponse () {
			XmlElement stanza = NextStanza ();
			if (stanza == null) {
				return TaskState.STATE_BLOCKED;
			}
			return TaskState.STATE_DONE;
		}

		/// <summary>
		/// Must be called while the task is in its initial state and before it starts, because
		/// ProcessStart sends the stanza stored here. The set iq goes to the group's JID and
		/// carries only version and platform under the query.
		/// </summary>
		public XmppReturnStatus adminBulkInvite(string version, string platform, string group_id, Jid server){
			if (GetState () != TaskState.STATE_INIT)
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;

			id_ = NextId ();

			XmlElement iq = MakeIq (XmppConstants.STR_TYPE_SET, new Jid (group_id), id_);
			XmlElement query = new XmlElement (QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_QUERY, true);
			XmlElement v = new XmlElement (QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_VERSION);
			XmlElement p = new XmlElement (QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_PLATFORM);

			v.AddText (version);
			p.AddText (platform);

			query.AddElement (v);
			query.AddElement (p);
			iq.AddElement (query);

			stanza_ = iq;

			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		public override bool HandleStanza (XmlElement stanza) {
			Jid Server = XmppConstants.JID_EMPTY;
			// Only a stanza matching the id stored in id_ is taken; the empty JID is passed as the
			// expected sender.
			if (!MatchResponseIqFromArbitrary (stanza, Server, id_)) {
				return false;
			}
			QueueStanza (stanza);
			ParseResponse (stanza);
			return true;
		}

		protected void ParseResponse(XmlElement stanza){
			if (stanza != null) {
				XmlElement query = stanza.FirstNamed (QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_QUERY);
				// Parses any iq that contains this namespace's query; the reply's type attribute
				// plays no part in this check.
				if (!(stanza.Name ().Equals (XmppConstants.QN_IQ) && query != null))
					return;

				BulkCouponCodeStruct bulkCouponCodeInfo = new BulkCouponCodeStruct ();

                Jid fromJId = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                // The bare form drops the resource after the slash, leaving the group's own JID.
                bulkCouponCodeInfo.m_groupId = fromJId.BareJid.Str();

                // Each of the three values comes from the first child of that name under the
                // query; a missing child leaves the field as the constructor set it.
                XmlElement bulkCouponCode = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_BULK_COUPON_CODE);

                if (bulkCouponCode != null)
                {
                    bulkCouponCodeInfo.m_couponCode = bulkCouponCode.BodyText();
                }

				XmlElement deepLink = query.FirstNamed (QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_DEEPLINK);

				if (deepLink != null)
				{
                    bulkCouponCodeInfo.m_deeplink = deepLink.BodyText();
				}

				XmlElement message = query.FirstNamed (QN_MELVIZO_MINI_CASINO_GROUP_ADMIN_BULK_INVITE_MESSAGE);

				if (message != null)
				{
					bulkCouponCodeInfo.m_message = message.BodyText ();
				}
			}
		}
	}
}
