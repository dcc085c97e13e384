/*
 * Builds an IQ "set" that asks a group to create a coupon, sends it, and turns the reply into a
 * coupon info struct that is raised through an event. A caller first calls adminCouponCode while
 * the task is still in its initial state, which prepares the stanza. ProcessStart then sends it
 * and waits in the response state. HandleStanza accepts only an IQ whose id matches the request,
 * queues it for ProcessResponse and parses it at once, so the event fires before the task reaches
 * its done state.
 */
using System;
using System.Text;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMLLite;

namespace teenpatti.Tasks
{
    public class MiniCasinoAdminGroupCreateCouponTask : XmppTask
    {
        /// <summary>
        /// Namespace shared by every element name below; the reply's children must use it too,
        /// because parsing looks them up by these qualified names.
        /// </summary>
        protected static readonly string NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON = "teenpatti:iq:admingroupcreatecoupon";
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_QUERY = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON, "query");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_PLATFORM = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON, "platform");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_VERSION = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON, "version");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_SEAT_NUMBER = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON, "seat_no");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_COUPON_CODE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON, "coupon_code");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_DEEPLINK = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON, "deeplink");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_MESSAGE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON, "msg");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_ERROR = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON, "error");

        /// <summary>
        /// Set by adminCouponCode and read by ProcessStart and HandleStanza, so both depend on
        /// adminCouponCode having run first.
        /// </summary>
        private XmlElement stanza_;
        private string id_;
        public MiniCasinoAdminGroupCreateCouponTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE) {
            set_timeout_seconds(30);
        }

        /// <summary>
        /// Shared by every instance of the class, so ids keep growing across tasks, e.g.
        /// "AdminCouponCode0" then "AdminCouponCode1".
        /// </summary>
        private static int next_id = 0;

        /// <summary>
        /// Raised only for a non-error IQ reply that carries the query element; error replies and
        /// timeouts raise nothing.
        /// </summary>
        public event EventHandler<GenericEventArgs1<Poker.Structs.MiniCasinoAdminAllUsersInviteInfoStruct>> OnGetAdminGroupCouponCodeSuccess;

        /// <summary>
        /// Sends the stanza built by adminCouponCode; a failed send ends the task in the error
        /// state instead of waiting for a reply.
        /// </summary>
        protected override TaskState ProcessStart() {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
                return TaskState.STATE_ERROR;
            return TaskState.STATE_RESPONSE;
        }

        protected string NextId() {
            var idFormat = new StringBuilder("AdminCouponCode");
            idFormat.Append(next_id++);
            return idFormat.ToString();
        }

        protected override TaskState OnTimeout() {
            return base.OnTimeout();
        }

        /// <summary>
        /// Blocks until HandleStanza has queued a matching reply, then finishes; the reply's
        /// content was already handled by ParseResponse.
        /// </summary>
        protected override TaskState ProcessResponse() {
            var nextStanza = NextStanza();
            if (nextStanza == null) {
                return TaskState.STATE_BLOCKED;
            }
            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// Returns a bad-state status once the task has left its initial state, so one instance
        /// prepares at most one request. Only version and platform go into the query, and the IQ is
        /// addressed to the JID built from group_id.
        /// </summary>
        public XmppReturnStatus adminCouponCode(string version, string platform, string group_id, Jid server) {
            if (GetState() != TaskState.STATE_INIT) {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            // The id is kept so HandleStanza can match the reply to this request.
            id_ = NextId();
            var iq = MakeIq("set", new Jid(group_id), id_);
            var query = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_QUERY, true);

            var versionElement = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_VERSION);
            var platformElement = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_PLATFORM);
            versionElement.AddText(version);
            platformElement.AddText(platform);
            query.AddElement(versionElement);
            query.AddElement(platformElement);
            iq.AddElement(query);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public override bool HandleStanza(XmlElement stanza) {
            // An empty server JID is passed so the reply is matched by id rather than by a fixed
            // sender; non-matching stanzas return false and are left for other handlers.
            Jid server = XmppConstants.JID_EMPTY;
            if (!MatchResponseIqFromArbitrary(stanza, server, id_)) {
                return false;
            }

            // Queueing lets ProcessResponse move the task to done.
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        protected void ParseResponse(XmlElement stanza) {
            if (stanza == null)
                return;

            var query = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_QUERY);
            // Requires an IQ stanza that contains the query element; otherwise nothing is parsed
            // and no event fires.
            if (!stanza.Name().Equals(XmppConstants.QN_IQ) || query == null)
                return;
            if (stanza.Attr(XmppConstants.QN_TYPE) == "error")
                return;

            Poker.Structs.MiniCasinoAdminAllUsersInviteInfoStruct adminGroupCouponInfo = new Poker.Structs.MiniCasinoAdminAllUsersInviteInfoStruct();

            // The group id is taken from the bare form of the reply's sender JID, dropping any
            // resource part.
            var iqFrom = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            adminGroupCouponInfo.m_groupId = iqFrom.BareJid.Str();
            // Each child is optional; a missing one leaves its struct field at the value the new
            // struct starts with.
            var couponCode = query.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_COUPON_CODE);
            if (couponCode != null)
                adminGroupCouponInfo.m_couponCode = couponCode.BodyText();
            var deeplink = query.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_DEEPLINK);
            if (deeplink != null)
                adminGroupCouponInfo.m_deeplink = deeplink.BodyText();
            var message = query.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_MESSAGE);
            if (message != null)
                adminGroupCouponInfo.m_message = message.BodyText();
            var seat_number = query.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_CREATE_COUPON_SEAT_NUMBER);
            if (seat_number != null)
                adminGroupCouponInfo.m_seatNumber = seat_number.BodyText();
            FireAdminGroupCouponCodeInfoReceived(adminGroupCouponInfo);
        }


        protected virtual void FireAdminGroupCouponCodeInfoReceived(Poker.Structs.MiniCasinoAdminAllUsersInviteInfoStruct adminGroupCouponCodeInfoStruct) {
            // Copies the event to a local first so a handler removed between the null check and
            // the call cannot leave a null delegate to invoke.
            var handler = OnGetAdminGroupCouponCodeSuccess;
            if (handler != null) handler(this, new GenericEventArgs1<Poker.Structs.MiniCasinoAdminAllUsersInviteInfoStruct>(adminGroupCouponCodeInfoStruct));
        }
    }
}
