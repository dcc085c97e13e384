/*
 * Asks the server to regenerate a coupon code for a group and reports the result. regenerateCoupon
 * builds and stores a set iq holding version, platform and the current coupon code, and it must be
 * called while the task is in its initial state. ProcessStart sends the iq and waits. HandleStanza
 * accepts a reply with the matching id, queues it for ProcessResponse, which ends the task, and
 * parses it immediately. A successful reply yields the group, the old and new codes, a deep link
 * and a seat, raised through OnGetRegenerateCouponCodeSuccess. The task times out after 30
 * seconds.
 */
using System;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.talk_base;
using Poker.Structs;

namespace teenpatti.Tasks
{
	public class MiniCasinoAdminGroupRegenerateCouponTask : XmppTask {
		protected static readonly string NS_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON = "teenpatti:iq:groupregenratecoupon";
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_QUERY	= new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON, "query");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_PLATFORM = new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON, "platform");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_VERSION = new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON, "version");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_GROUP_ID = new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON, "group_id");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_COUPON_CODE= new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON, "coupon_code");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_NEW_COUPON_CODE= new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON, "new_coupon_code");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_DEEPLINK = new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON, "deeplink");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_SEAT_NUMBER = new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON, "seat");
		protected static readonly QName QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_ERROR= new QName (true, NS_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON, "error");
		private XmlElement stanza_;
		private string id_;
		/// <summary>
		/// One counter for every instance of this task, so each regenerate request gets a distinct
		/// id.
		/// </summary>
		private static int next_id = 0;

		/// <summary>
		/// Raised from within HandleStanza, once for each accepted reply that is not of error type.
		/// </summary>
		public event EventHandler<GenericEventArgs1<MiniCasinoRegenerateCouponStruct>> OnGetRegenerateCouponCodeSuccess;

		public MiniCasinoAdminGroupRegenerateCouponTask (Task parent)
			: base (parent, HandlerLevel.HL_SINGLE)
		{
			set_timeout_seconds (30);
		}

		/// <summary>
		/// Sends the iq prepared by regenerateCoupon. A failed send ends the task in error;
		/// otherwise the task waits for the reply.
		/// </summary>
		protected override Task.TaskState ProcessStart () {
			if (SendStanza (stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
				return TaskState.STATE_ERROR;
			}

			return TaskState.STATE_RESPONSE;
		}

		/// <summary>
		/// Combines the prefix with the post-incremented counter, for example RegenerateCouponCode0
		/// on the first call and RegenerateCouponCode1 on the next.
		/// </summary>
		protected string NextId () {
			StringBuilder sb = new StringBuilder ("RegenerateCouponCode");
			sb.Append (next_id++);

			return sb.ToString ();
		}

		protected override Task.TaskState OnTimeout () {
			return base.OnTimeout ();
		}

		/// <summary>
		/// Blocks until a matching reply has been queued, then completes. Parsing and the event
		/// already happened in HandleStanza.
		/// </summary>
		protected override Task.TaskState ProcessResponse () {
			XmlElement stanza = NextStanza ();
			if (stanza == null) {
				return TaskState.STATE_BLOCKED;
			}
			return TaskState.STATE_DONE;
		}

		/// <summary>
		/// Rejected unless the task is still in its initial state. The group is identified only by
		/// the iq's destination JID, and coupon_code carries the code being replaced.
		/// </summary>
		public XmppReturnStatus regenerateCoupon(string version, string platform, string group_id, string couponCode, Jid server){
			if (GetState () != TaskState.STATE_INIT)
				return XmppReturnStatus.XMPP_RETURN_BADSTATE;

			id_ = NextId ();

			XmlElement iq = MakeIq (XmppConstants.STR_TYPE_SET, new Jid (group_id), id_);
			XmlElement query = new XmlElement (QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_QUERY, true);
			XmlElement v = new XmlElement (QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_VERSION);
			XmlElement p = new XmlElement (QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_PLATFORM);
			XmlElement c = new XmlElement (QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_COUPON_CODE);

			v.AddText (version);
			p.AddText (platform);
			c.AddText (couponCode);

			query.AddElement (v);
			query.AddElement (p);
			query.AddElement (c);
			iq.AddElement (query);

			stanza_ = iq;

			return XmppReturnStatus.XMPP_RETURN_OK;
		}

		public override bool HandleStanza (XmlElement stanza) {
			Jid Server = XmppConstants.JID_EMPTY;
			// Matches on the id stored in id_, with an empty JID given as the expected sender;
			// other stanzas are left for other handlers.
			if (!MatchResponseIqFromArbitrary (stanza, Server, id_)) {
				return false;
			}
			QueueStanza (stanza);
			ParseResponse (stanza);
			return true;
		}

		protected void ParseResponse(XmlElement stanza){
			if (stanza != null) {
				XmlElement query = stanza.FirstNamed (QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_QUERY);
				// Needs an iq holding this namespace's query and a type other than error; anything
				// else produces no event.
				if (!(stanza.Name ().Equals (XmppConstants.QN_IQ) && query != null) || "error".Equals (stanza.Attr (XmppConstants.QN_TYPE)))
					return;

				MiniCasinoRegenerateCouponStruct regenerateCodeInfo = new MiniCasinoRegenerateCouponStruct ();

                Jid fromJId = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                // Drops the resource part of the sender JID, so m_groupId is the group's bare JID.
                regenerateCodeInfo.m_groupId = fromJId.BareJid.Str();

                // Each value is copied from the first child of that name in the query; a missing
                // child leaves its field as the constructor set it.
                XmlElement couponCode = query.FirstNamed(QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_COUPON_CODE);

                if (couponCode != null)
                {
                    regenerateCodeInfo.m_couponCode = couponCode.BodyText();
                }

				XmlElement deepLink = query.FirstNamed (QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_DEEPLINK);

				if (deepLink != null)
				{
                    regenerateCodeInfo.m_deeplink = deepLink.BodyText();
				}

				XmlElement newCouponCode = query.FirstNamed (QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_NEW_COUPON_CODE);

				if (newCouponCode != null)
				{
					regenerateCodeInfo.m_newCouponCode = newCouponCode.BodyText ();
				}

				// The seat is kept as the element's text, without parsing it into a number.
				XmlElement seatNumber = query.FirstNamed (QN_MELVIZO_MINI_CASINO_GROUP_REGENERATE_COUPON_SEAT_NUMBER);

				if (seatNumber != null)
				{
					regenerateCodeInfo.m_seatNumber = seatNumber.BodyText ();
				}

				// Fires even when none of the optional children were present, provided the reply
				// passed the checks above.
				FireRegenerateCouponCodeInfoReceived (regenerateCodeInfo);
			}
		}

		protected virtual void FireRegenerateCouponCodeInfoReceived(MiniCasinoRegenerateCouponStruct regenerateCouponCodeInfoStruct){
			// Reads the delegate once into a local, so the null check and the call see the same
			// handler list.
			EventHandler<GenericEventArgs1<MiniCasinoRegenerateCouponStruct>> handler = OnGetRegenerateCouponCodeSuccess;
			if (handler != null) {
				handler (this, new GenericEventArgs1<MiniCasinoRegenerateCouponStruct> (regenerateCouponCodeInfoStruct));
			}
		}
	}
}
