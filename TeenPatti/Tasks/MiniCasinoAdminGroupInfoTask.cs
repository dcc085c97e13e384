/*
 * Sends one IQ of type set carrying a client version, a platform and an info type, then turns the
 * matching reply into a single info object and raises OnGetAdminGroupInfoInfoSuccess with it. That
 * object holds up to four lists: the admin's groups, the group types on offer, users, and invites.
 * The caller must first call adminGroupInfo while the task is still in its initial state. That
 * call builds the stanza and stores it in stanza_, and stores the request id in id_; starting the
 * task then lets ProcessStart send the stanza. HandleStanza accepts only the reply whose id equals
 * id_, queues it so ProcessResponse can end the task, and parses it at once, so the event fires
 * before the task finishes. A reply whose type is not result, or that lacks the query element,
 * ends the task without any event, and most values are kept as text rather than parsed.
 */
namespace TeenPatti.Tasks
{
    using libjingleCSharp.Interfaces.XMLLite;
    using libjingleCSharp.Source.talk_base;
    using libjingleCSharp.Source.talk_base.TalkEventArgs;
    using libjingleCSharp.Source.XMLLite;
    using libjingleCSharp.Source.XMPP;
    using Poker.Structs;
    using System.Collections.Generic;
    using System.Text;
    using System;
    using UnityEngine;
    
    /// <summary>
    /// A single-use task. Each instance holds one request id and one stored stanza, and
    /// adminGroupInfo refuses to run once the state has left STATE_INIT, so each new request needs
    /// a new instance.
    /// </summary>
    public class MiniCasinoAdminGroupInfoTask : XmppTask
    {
        /// <summary>
        /// The parent task owns and runs this one, and HL_SINGLE is the handler level passed on to
        /// the base XmppTask.
        /// </summary>
        public MiniCasinoAdminGroupInfoTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            // If the task is still waiting after 30 seconds it times out and OnTimeout runs. The
            // success event is raised only from ParseResponse, so a timeout produces no event.
            set_timeout_seconds(30);
        }

        /// <summary>
        /// Raised when the load has fully completed.
        /// </summary>
        public event EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>> OnGetAdminGroupInfoInfoSuccess;

        /// <summary>
        /// The request query IQ stanza.
        /// </summary>
        private XmlElement stanza_;

        /// <summary>
        /// The ID of the request query IQ stanza.
        /// </summary>
        private string id_;

        /// <summary>
        /// The XMPP namespace for this admin group info task.
        /// </summary>
        protected static readonly string NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO = "teenpatti:iq:admingroupinfo";

        /// <summary>
        /// The qualified XML name for the admin group info query stanza.
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_QUERY = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "query");

        /// <summary>
        /// Client platform
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_PLATFORM = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "platform");

        /// <summary>
        /// Version of the client:
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CLIENT_VERSION = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "version");

        /// <summary>
        /// Request Information type
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INFO_TYPE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "info_type");

        /// <summary>
        /// Group details response
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUPS = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "groups");

        /// <summary>
        /// Group details
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "group");

        /// <summary>
        /// Group ID
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_ID = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "group_id");

        /// <summary>
        /// Group name
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_NAME = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "group_name");

        /// <summary>
        /// Group Type
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_TYPE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "group_type");

        /// <summary>
        /// Is Trial group
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_IS_TRIAL_GROUP = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "is_trial_group");

        /// <summary>
        /// NO Limit
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_NOLIMIT = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "nolimit");

        /// <summary>
        /// Group Balance
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_BALANCE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "group_balance");

        /// <summary>
        /// Admin Rake
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_ADMIN_RAKE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "admin_rake");

        /// <summary>
        /// Platform Rake
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_MELVIZO_RAKE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "melvizo_rake");

        /// <summary>
        /// Invites Left
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INVITES_LEFT = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "invites_left");

        /// <summary>
        /// Grace Period
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GRACE_PERIOD = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "grace_period");

        /// <summary>
        /// Is Active
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_IS_ACTIVE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "is_active");

        /// <summary>
        /// Pending Turn Over
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_PENDING_TURNOVER = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "pending_turnover");

        /// <summary>
        /// Grace Date
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GRACE_DATE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "grace_date");

        /// <summary>
        /// Registered Users
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_REGISTERED_USERS = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "registered_users");

        /// <summary>
        /// Credit enabled
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CREDIT_ENABLED = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "credit_enabled");

        /// <summary>
        /// Money Step
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_MONEY_STEP = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "money_step");

        /// <summary>
        /// Bulk Coupon Code
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_BULK_COUPON_CODE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "bulk_coupon_code");
        /// <summary>
        /// Message tag
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_MESSAGE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "msg");

        /// <summary>
        /// Group Icon URL
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_ICON_URL = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "icon_url");

        /// <summary>
        /// Error message
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_ERROR = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "error");

        /// <summary>
        /// Available group info
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_INFO = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "group_info");

        /// <summary>
        /// Invites
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INVITES = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "invites");

        /// <summary>
        /// Per User balance
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_PER_USER_BALANCE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "per_user_balance");

        /// <summary>
        /// Admin Rake Enabled
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_ADMIN_RAKE_ENABLED = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "admin_rake_enabled");

        /// <summary>
        /// Create in diamonds
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CREATE_DIAMONDS = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "create_diamonds");

        /// <summary>
        /// Add user diamonds
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_ADD_USER_DIAMONDS = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "add_user_diamonds");

        /// <summary>
        /// Per diamond balance
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_PER_DIAMOND_BALANCE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "per_diamond_balance");

        /// <summary>
        /// Per diamond rake
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_PER_DIAMOND_RAKE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "per_diamond_rake");

        /// <summary>
        /// No Limit
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_NO_LIMIT = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "no_limit");

        /// <summary>
        /// Max Admin Rake
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_MAX_ADMIN_RAKE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "max_admin_rake");

        /// <summary>
        /// Max Group Users
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_MAX_GROUP_USERS = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "max_group_users");

        /// <summary>
        /// Admin Rake message tag
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_ADMIN_RAKE_MESSAGE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "admin_rake_msg");

        /// <summary>
        /// Running cost message tag
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_RUNNING_COST_MESSAGE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "running_cost_msg");

        /// <summary>
        /// Smallblind value
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_SMALLBLIND_VALUE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "boot_value");

        /// <summary>
        /// Bigblind value
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_BIGBLIND_VALUE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "bigblind_value");

        /// <summary>
        /// Users
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_USERS = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "users");

        /// <summary>
        /// User
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_USER = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "user");

        /// <summary>
        /// User id
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_USER_ID = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "user_id");

        /// <summary>
        /// User name
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_USER_NAME = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "user_name");

        /// <summary>
        /// Credit Limit
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CREDIT_LIMIT = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "credit_limit");

        /// <summary>
        /// Credit Used
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CREDIT_USED = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "credit_used");

        /// <summary>
        /// Invite Code
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INVITE_CODE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "invite_code");

        /// <summary>
        /// Balance
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_BALANCE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "balance");

        /// <summary>
        /// Join date
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_JOIN_DATE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "join_date");

        /// <summary>
        /// Last Active
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_LAST_ACTIVE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "last_active");

        /// <summary>
        /// Turnover
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_TURNOVER = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "turnover");

        /// <summary>
        /// Hands Played
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_HANDS_PLAYED = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "hands_played");

        /// <summary>
        /// Level
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_LEVEL = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "level");

        /// <summary>
        /// Status
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_STATUS = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "status");

        /// <summary>
        /// Seat no
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_SEAT_NO = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "seat_no");

        /// <summary>
        /// Invite
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INVITE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "invite");

        /// <summary>
        /// Coupon code
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_COUPON_CODE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "coupon_code");

        /// <summary>
        /// Create date
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CREATE_DATE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "create_date");

        /// <summary>
        /// Redeem date
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_REDEEM_DATE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "redeem_date");

        /// <summary>
        /// deeplink
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_DEEPLINK = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "deeplink");

        /// <summary>
        /// button
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_BUTTON = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "button");

        /// <summary>
        /// index
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INDEX = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "index");

        /// <summary>
        /// text
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_TEXT = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "text");

        /// <summary>
        /// ClaimUrl
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CLAIM_URL = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "claimurl");

        /// <summary>
        /// ButtonImageUrl
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_BTN_IMAGE_URL = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "btnimageurl");

        /// <summary>
        /// ButtonImageHash
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_BTN_IMAGE_HASH = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "btnimagehash");

        /// <summary>
        /// FreeGroupAvilableStatus
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_FREE_GROUP_AVAILABLE = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "free_group_available");

        /// <summary>
        /// IntroductoryDiamondUserBalanceText
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INTRODUCTORY_DIAMOND_TEXT = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "introductory_diamond_text");

        /// <summary>
        /// IntroductoryRakeText
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INTRODUCTORY_RAKE_TEXT = new QName(true, NS_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO, "introductory_rake_text");

        /// <summary>
        /// The ID counter for the admin group info task.
        /// </summary>
        private static int next_id = 0;

        /// <summary>
        /// Builds the request but does not send it; the stored stanza goes out only when the task
        /// runs ProcessStart, so this must be called before the task is started. The version,
        /// platform and info_type arguments are copied into child elements as text, and groupId
        /// chooses the addressee. If the task has already left STATE_INIT, it returns
        /// XMPP_RETURN_BADSTATE before id_ or stanza_ are touched.
        /// </summary>
        public XmppReturnStatus adminGroupInfo(string version, string platform, string info_type, string groupId, Jid server)
        {
            // You can only perform this action when the task is in the initial(0) state.
            if (GetState() != libjingleCSharp.Source.talk_base.Task.TaskState.STATE_INIT)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            // Make a new unique ID for this request.
            id_ = NextId();

            // Starts as null but is assigned in both branches below, so the element built up
            // afterwards is always a freshly made IQ.
            XmlElement stanza = null;

            // groupId must not be null, because its Length is read. A non-empty value is turned
            // into a Jid and becomes the recipient, while an empty string sends the request to the
            // server Jid passed in. For example, groupId "" addresses the server, whereas any
            // non-empty group id addresses that group's Jid instead.
            if (groupId.Length > 0)
            {
                // Make the query stanza with the group JID and 'set' type.
                stanza = MakeIq("set", new Jid(groupId), id_);
            }
            else
            {
                // With no group id the request goes to the given server. Both branches use type
                // set and the same id_, so the reply check in HandleStanza works the same way for
                // either addressee.
                stanza = MakeIq("set", server, id_);
            }
            // Add the <query> element with the admin group info namespace.

            XmlElement queryElement = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_QUERY, true);

            // Setting all the parameters for Info request
            XmlElement client_version = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CLIENT_VERSION);
            // The platform and info_type children use the same namespace as version and query, so
            // a reply or server-side reader can find all three under one query element.
            XmlElement client_platform = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_PLATFORM);
            XmlElement request_info_type = new XmlElement(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INFO_TYPE);

            // Each argument becomes the body text of its own element. The element is created and
            // added whatever the value, so an empty argument still yields an element, just without
            // meaningful text.
            client_version.AddText(version);
            client_platform.AddText(platform);
            request_info_type.AddText(info_type);

            // Children are appended in the order version, platform, info_type, which is the order
            // they appear inside query.
            queryElement.AddElement(client_version);
            queryElement.AddElement(client_platform);
            queryElement.AddElement(request_info_type);
            // The query is attached only after its children are filled in, so the stanza is
            // complete by the time it is stored.
            stanza.AddElement(queryElement);

            // Storing the stanza is the only hand-off to ProcessStart. If adminGroupInfo was never
            // called on this instance, stanza_ is still null when the task starts.
            stanza_ = stanza;
            // The stanza has been composed, so the task can begin processing it.
            return XmppReturnStatus.XMPP_RETURN_OK;
        }


        /// <summary>
        /// Gets the ID that should be used for the next admin group info request.
        /// </summary>
        /// <returns>A string containing the request ID.</returns>
        protected string NextId()
        {
            // The fixed prefix plus a decimal counter gives ids such as AdminGroupInfo0, then
            // AdminGroupInfo1; HandleStanza compares the reply's id against this value.
            StringBuilder sb = new StringBuilder("AdminGroupInfo");

            // Post-increment appends the current counter value and then advances it. next_id is
            // static, so every instance of this task draws from one sequence. Past int.MaxValue,
            // C#'s default unchecked arithmetic wraps the counter to negative numbers.
            sb.Append(next_id++);

            return sb.ToString();
        }

        /// <summary>
        /// Called when the admin group info task times out.
        /// </summary>
        /// <returns>The next task state.</returns>
        protected override Task.TaskState OnTimeout()
        {
            // Adds no handling of its own: the base timeout result decides the next state, and no
            // success event is raised here.
            return base.OnTimeout();
        }

        /// <summary>
        /// Called when the task is started. We send the query stanza here.
        /// </summary>
        /// <returns>The next task state.</returns>
        protected override Task.TaskState ProcessStart()
        {
            // Sends the stanza built by adminGroupInfo. A send result other than OK moves the task
            // straight to STATE_ERROR, and no reply is awaited.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                // Ending in the error state skips ProcessResponse entirely, so no event is raised
                // for a request that never left.
                return Task.TaskState.STATE_ERROR;
            }
            // After a successful send the task waits in the response state, where ProcessResponse
            // runs each time the task is woken.
            return Task.TaskState.STATE_RESPONSE;
        }

        protected override Task.TaskState ProcessResponse()
        {
            // NextStanza takes from the queue that HandleStanza fills through QueueStanza. The
            // reply has already been parsed and the event raised by then, so this method only
            // decides when the task ends.
            XmlElement stanza = this.NextStanza();
            if (stanza == null)
            {
                // An empty queue means no matching reply has been handled yet, so the task blocks
                // until one is queued or the timeout fires.
                return Task.TaskState.STATE_BLOCKED;
            }
            // Any queued stanza ends the task, whether it was a result or an error, because its
            // content is not inspected here.
            return Task.TaskState.STATE_DONE;
        }

        /// <summary>
        /// Called when a new top-level stanza arrives. If the stanza is an IQ, then we
        /// process it as a response to the admin group info request.
        /// </summary>
        /// <param name="stanza">The incoming stanza. This object must not be used after
        /// this method completes.</param>
        /// <returns>True if the stanza was handled by this task. The current implementation
        /// always returns true if the IQ ID matches the request, regardless of whether
        /// the IQ was an error or not.</returns>
        public override bool HandleStanza(XmlElement stanza)
        {
            //If we don't care about the source of the stanza:
            Jid expectedJid = XmppConstants.JID_EMPTY;
            // Passing JID_EMPTY leaves the sender address unchecked, so only the IQ id has to
            // match. This matters because the request may have gone either to a group Jid or to
            // the server.
            if (!MatchResponseIqFromArbitrary(stanza, expectedJid, id_))
            {
                // Returning false leaves the stanza unqueued and unparsed, so a reply with a
                // different id never ends this task or fires its event.
                return false;
            }

            // Queuing comes before parsing, so ProcessResponse still finds the stanza and finishes
            // the task even when parsing raises no event.
            QueueStanza(stanza);
            // Parsing runs synchronously here, so subscribers to the success event are called from
            // inside HandleStanza, on whatever thread delivers incoming stanzas, and before the
            // task leaves the response state.
            this.ParseResponse(stanza);
            // Returning true claims the reply for this task, for results and error replies alike.
            return true;
        }

        /// <summary>
        /// Parses the returned admin group info XML.
        /// </summary>
        /// <param name="stanza">The incoming XML.</param>
        protected void ParseResponse(XmlElement stanza)
        {
            // Only a reply whose type attribute equals the result string is parsed. An error reply
            // with the matching id is still consumed and still ends the task through
            // ProcessResponse, but raises no event.
            if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                // One object collects all four sections. The groups, group_info and users lists
                // are set only when their container element exists; otherwise they stay as a new
                // object leaves them.
                miniCasinoAdminInfoStruct adminInfoStruct = new miniCasinoAdminInfoStruct();

                // Only the first query child is read; any later query elements in the same reply
                // are ignored.
                XmlElement adminGroupInfoElement = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_QUERY);

                // Without a query element in the result, nothing is parsed and nothing is fired.
                if (adminGroupInfoElement != null)
                {
                    // The try covers all four sections. If any step throws, the exception is
                    // logged, the remaining sections are skipped, and the partly filled object is
                    // still passed to the event.
                    try
                    {
                        //AdminAllGroupsInfoStruct
                        XmlElement groupsElement = adminGroupInfoElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUPS);
                        // The list is created only when a groups container exists. An empty groups
                        // element therefore yields an empty list, while a missing one leaves the
                        // field unset.
                        if (groupsElement != null)
                        {
                            // The list is created fresh for each reply, so entries never
                            // accumulate across replies.
                            adminInfoStruct.m_miniCasinoAdminAllGroupsInfoStruct = new List<MiniCasinoAdminAllGroupsInfoStruct>();

                            // FirstNamed and NextNamed visit only the group children of groups, in
                            // document order, skipping any other children. Three group elements
                            // produce three list items in the same order.
                            XmlElement groupElement = groupsElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP);
                            // The loop ends only when NextNamed finds no further group sibling.
                            while (groupElement != null)
                            {

                                // Each group element gets a new entry, so no field carries over
                                // from one group to the next.
                                MiniCasinoAdminAllGroupsInfoStruct miniCasinoAdminGroupInfoStruct = new MiniCasinoAdminAllGroupsInfoStruct();

                                // Each field lookup takes the first matching child only. A
                                // repeated field inside one group counts only its first
                                // occurrence, and a missing one leaves that field at its default.
                                XmlElement groupIdElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_ID);

                                if (groupIdElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_groupId = groupIdElement.BodyText();
                                }

                                XmlElement groupNameElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_NAME);

                                if (groupNameElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_groupName = groupNameElement.BodyText();
                                }

                                XmlElement groupTypeElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_TYPE);

                                if (groupTypeElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_groupType = groupTypeElement.BodyText();
                                }

                                // A presence flag: the element's text is never read, so an
                                // is_trial_group element containing 0 still sets true. Only an
                                // absent element leaves the flag at its default.
                                XmlElement isTrialGroupElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_IS_TRIAL_GROUP);

                                if (isTrialGroupElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_isTrialGroup = true;
                                }

                                // nolimit uses the same presence rule: any such child, whatever
                                // its text, sets the flag to true.
                                XmlElement isNoLimitElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_NOLIMIT);

                                if (isNoLimitElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_isNoLimit = true;
                                }

                                // Balance, rakes, invites left and the amounts that follow are
                                // stored as strings with no numeric parsing, so their formatting
                                // reaches the consumer as sent.
                                XmlElement groupBalanceElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_BALANCE);

                                if (groupBalanceElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_groupBalance = groupBalanceElement.BodyText();
                                }

                                XmlElement adminRakeElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_ADMIN_RAKE);

                                if (adminRakeElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_adminRake = adminRakeElement.BodyText();
                                }

                                XmlElement melvizoRakeElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_MELVIZO_RAKE);
                                if (melvizoRakeElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_melvizoRake = melvizoRakeElement.BodyText();
                                }

                                XmlElement invitesLeftElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INVITES_LEFT);

                                if (invitesLeftElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_invitesLeft = invitesLeftElement.BodyText();
                                }

                                XmlElement gracePeriodElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GRACE_PERIOD);

                                if (gracePeriodElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_gracePeriod = gracePeriodElement.BodyText();
                                }

                                XmlElement isActiveElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_IS_ACTIVE);

                                if (isActiveElement != null)
                                {
                                    // Unlike the presence flags, is_active is read by value.
                                    // Exactly "0" gives false, and any other body text gives true,
                                    // including "false" or an empty body. An absent element leaves
                                    // the default.
                                    if (isActiveElement.BodyText() == "0")
                                    {
                                        miniCasinoAdminGroupInfoStruct.m_isActive = false;
                                    }
                                    else
                                    {
                                        miniCasinoAdminGroupInfoStruct.m_isActive = true;
                                    }
                                }

                                XmlElement pendingTurnOverElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_PENDING_TURNOVER);

                                if (pendingTurnOverElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_pendingTurnOver = pendingTurnOverElement.BodyText();
                                }

                                XmlElement graceDateElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GRACE_DATE);

                                if (graceDateElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_graceDate = graceDateElement.BodyText();
                                }

                                XmlElement registeredUsersElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_REGISTERED_USERS);

                                if (registeredUsersElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_registeredUsers = registeredUsersElement.BodyText();
                                }

                                XmlElement moneyStepElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_MONEY_STEP);

                                if (moneyStepElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_moneyStep = moneyStepElement.BodyText();
                                }

                                // credit_enabled is a presence flag like is_trial_group: any such
                                // child, whatever its text, sets true.
                                XmlElement creditEnabledElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CREDIT_ENABLED);

                                if (creditEnabledElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_isCreditEnabled = true;
                                }

                                // bulk_coupon_code is a container whose coupon_code, deeplink and
                                // msg children fill three separate bulk-invite fields, each
                                // optional on its own. A container holding only coupon_code sets
                                // the code and leaves the deeplink and message unset.
                                XmlElement bulkCouponCodeElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_BULK_COUPON_CODE);

                                if (bulkCouponCodeElement != null)
                                {
                                    XmlElement couponElement = bulkCouponCodeElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_COUPON_CODE);
                                    if (couponElement != null)
                                    {
                                        miniCasinoAdminGroupInfoStruct.m_bulkInviteCouponCode = couponElement.BodyText();
                                    }

                                    XmlElement deeplinkElement = bulkCouponCodeElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_DEEPLINK);
                                    if (deeplinkElement != null)
                                    {
                                        miniCasinoAdminGroupInfoStruct.m_bulkInviteDeeplink = deeplinkElement.BodyText();
                                    }

                                    XmlElement bulkMessageElement = bulkCouponCodeElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_MESSAGE);
                                    if (bulkMessageElement != null)
                                    {
                                        miniCasinoAdminGroupInfoStruct.m_bulkInviteMessage = bulkMessageElement.BodyText();
                                    }
                                }

                                // The icon URL is read from the group element itself, not from
                                // inside the bulk_coupon_code container.
                                XmlElement groupIconUrlElement = groupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_ICON_URL);

                                if (groupIconUrlElement != null)
                                {
                                    miniCasinoAdminGroupInfoStruct.m_groupIconUrl = groupIconUrlElement.BodyText();
                                }

                                // The entry is added even if none of its fields were found, so
                                // every group element yields exactly one list item.
                                adminInfoStruct.m_miniCasinoAdminAllGroupsInfoStruct.Add(miniCasinoAdminGroupInfoStruct);
                                // NextNamed moves to the next sibling with the group name and
                                // yields null when none remains, which ends the loop.
                                groupElement = groupElement.NextNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP);
                            }
                        }
                        //End

                        //AvailableGroupInfo
                        XmlElement availableGroupElement = adminGroupInfoElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_INFO);
                        // group_info reuses the group element name under a different parent and
                        // carries different fields. Because each loop starts from its own
                        // container, the two loops never read each other's entries.
                        if (availableGroupElement != null)
                        {
                            // As with the groups list, this list is created only when group_info
                            // is present.
                            adminInfoStruct.m_miniCasinoAvailableGroupInfoStruct = new List<MiniCasinoAvailableGroupInfoStruct>();

                            XmlElement availableQueryElement = availableGroupElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP);
                            // Each group under group_info becomes one entry, in document order.
                            while (availableQueryElement != null)
                            {

                                MiniCasinoAvailableGroupInfoStruct minicasinoAvailableGroupInfoStruct = new MiniCasinoAvailableGroupInfoStruct();
                                XmlElement groupTypeElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_TYPE);
                                if (groupTypeElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_groupType = groupTypeElement.BodyText();
                                }

                                // Field names differ from element names in this section: the
                                // invites child fills m_minPlayersInGroup, and further down
                                // max_group_users fills m_maxPlayersInGroup.
                                XmlElement invitesElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INVITES);
                                if (invitesElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_minPlayersInGroup = invitesElement.BodyText();
                                }

                                XmlElement perUserBalanceElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_PER_USER_BALANCE);
                                if (perUserBalanceElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_perUserBalance = perUserBalanceElement.BodyText();
                                }

                                XmlElement melvizoRakeElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_MELVIZO_RAKE);
                                if (melvizoRakeElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_melvizoRake = melvizoRakeElement.BodyText();
                                }

                                // In this section credit_enabled, admin_rake_enabled and nolimit
                                // also follow the presence rule: the element existing sets true,
                                // and its text is ignored.
                                XmlElement creditEnabledElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CREDIT_ENABLED);
                                if (creditEnabledElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_isCreditEnabled = true;
                                }

                                XmlElement adminRakeEnabledElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_ADMIN_RAKE_ENABLED);
                                if (adminRakeEnabledElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_isAdminRakeEnabled = true;
                                }

                                // The diamond amounts and per-diamond figures are copied as text,
                                // just like the other amounts.
                                XmlElement createAmountInDiamondsElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CREATE_DIAMONDS);
                                if (createAmountInDiamondsElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_createAmountInDiamonds = createAmountInDiamondsElement.BodyText();
                                }

                                XmlElement amountForAddSingleUserElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_ADD_USER_DIAMONDS);
                                if (amountForAddSingleUserElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_amountForAddSingleUser = amountForAddSingleUserElement.BodyText();
                                }

                                XmlElement perDiamondUserBalanceElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_PER_DIAMOND_BALANCE);
                                if (perDiamondUserBalanceElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_perDiamondUserBalance = perDiamondUserBalanceElement.BodyText();
                                }

                                XmlElement perDiamondRakeElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_PER_DIAMOND_RAKE);
                                if (perDiamondRakeElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_perDiamondRake = perDiamondRakeElement.BodyText();
                                }

                                XmlElement noLimitElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_NOLIMIT);
                                if (noLimitElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_isNoLimit = true;
                                }

                                XmlElement maxAdminRakeElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_MAX_ADMIN_RAKE);
                                if (maxAdminRakeElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_maxAdminRake = maxAdminRakeElement.BodyText();
                                }

                                XmlElement maxGroupUsersElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_MAX_GROUP_USERS);
                                if (maxGroupUsersElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_maxPlayersInGroup = maxGroupUsersElement.BodyText();
                                }

                                XmlElement adminRakeMessageElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_ADMIN_RAKE_MESSAGE);
                                if (adminRakeMessageElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_adminRakeMessage = adminRakeMessageElement.BodyText();
                                }

                                XmlElement runningCostMessageElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_RUNNING_COST_MESSAGE);
                                if (runningCostMessageElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_runningCostMessage = runningCostMessageElement.BodyText();
                                }

                                // The boot_value element fills m_smallBlind, while bigblind_value
                                // below fills m_bigBlind.
                                XmlElement smallBlindElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_SMALLBLIND_VALUE);
                                if (smallBlindElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_smallBlind = smallBlindElement.BodyText();
                                }

                                XmlElement bigBlindElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_BIGBLIND_VALUE);
                                if (bigBlindElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_bigBlind = bigBlindElement.BodyText();
                                }

                                XmlElement groupIconUrlElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_ICON_URL);

                                if (groupIconUrlElement != null)
                                {
                                    minicasinoAvailableGroupInfoStruct.m_groupIconUrl = groupIconUrlElement.BodyText();
                                }

                                // free_group_available is a container whose two introductory text
                                // children are copied. The container itself sets no flag, so its
                                // presence is not recorded when both children are missing.
                                XmlElement freeGroupAvailableElement = availableQueryElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_FREE_GROUP_AVAILABLE);

                                if (freeGroupAvailableElement != null)
                                {
                                    XmlElement introDiamondElement = freeGroupAvailableElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INTRODUCTORY_DIAMOND_TEXT);
                                    if (introDiamondElement != null)
                                    {
                                        minicasinoAvailableGroupInfoStruct.m_introDiamondText = introDiamondElement.BodyText();
                                    }

                                    // Each introductory text is optional on its own, so either may
                                    // be set without the other.
                                    XmlElement introRakeElement = freeGroupAvailableElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INTRODUCTORY_RAKE_TEXT);
                                    if (introRakeElement != null)
                                    {
                                        minicasinoAvailableGroupInfoStruct.introRakeText = introRakeElement.BodyText();
                                    }
                                }

                                // As with groups, every group element under group_info yields one
                                // list item even when it has no recognised children.
                                adminInfoStruct.m_miniCasinoAvailableGroupInfoStruct.Add(minicasinoAvailableGroupInfoStruct);
                                availableQueryElement = availableQueryElement.NextNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP);
                            }
                        }
                        //End

                        //AdminAllUsersInfoStruct
                        XmlElement usersElement = adminGroupInfoElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_USERS);
                        // The users list likewise exists only when a users container is present;
                        // each user child becomes one entry in document order.
                        if (usersElement != null)
                        {
                            adminInfoStruct.m_minicasinoAdminAllUsersInfoStruct = new List<MiniCasinoAdminAllUsersInfoStruct>();

                            XmlElement userElement = usersElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_USER);
                            while (userElement != null)
                            {

                                MiniCasinoAdminAllUsersInfoStruct miniCasinoAdminUsersInfoStruct = new MiniCasinoAdminAllUsersInfoStruct();

                                // All user fields, including dates, turnover, level, status and
                                // seat number, are copied as raw text for callers to parse or
                                // format.
                                XmlElement userIdElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_USER_ID);

                                if (userIdElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_userId = userIdElement.BodyText();
                                }

                                XmlElement userNameElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_USER_NAME);

                                if (userNameElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_userName = userNameElement.BodyText();
                                }

                                // The group id is read from each user element, so every entry in
                                // the flat users list records its own group.
                                XmlElement groupIdElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_ID);

                                if (groupIdElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_groupId = groupIdElement.BodyText();
                                }

                                XmlElement creditLimitElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CREDIT_LIMIT);

                                if (creditLimitElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_creditLimit = creditLimitElement.BodyText();
                                }

                                XmlElement creditUsedElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CREDIT_USED);

                                if (creditUsedElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_creditUsed = creditUsedElement.BodyText();
                                }

                                XmlElement inviteCodeElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INVITE_CODE);

                                if (inviteCodeElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_inviteCode = inviteCodeElement.BodyText();
                                }

                                XmlElement balanceElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_BALANCE);

                                if (balanceElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_balance = balanceElement.BodyText();
                                }

                                XmlElement joinDateElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_JOIN_DATE);

                                if (joinDateElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_joinDate = joinDateElement.BodyText();
                                }

                                XmlElement lastActiveElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_LAST_ACTIVE);

                                if (lastActiveElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_lastActive = lastActiveElement.BodyText();
                                }

                                XmlElement turnoverElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_TURNOVER);

                                if (turnoverElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_turnover = turnoverElement.BodyText();
                                }

                                XmlElement handsPlayedElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_HANDS_PLAYED);

                                if (handsPlayedElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_handsPlayed = handsPlayedElement.BodyText();
                                }

                                XmlElement levelElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_LEVEL);

                                if (levelElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_level = levelElement.BodyText();
                                }

                                XmlElement statusElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_STATUS);

                                if (statusElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_status = statusElement.BodyText();
                                }

                                XmlElement seatNumberElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_SEAT_NO);

                                if (seatNumberElement != null)
                                {
                                    miniCasinoAdminUsersInfoStruct.m_seatNumber = seatNumberElement.BodyText();
                                }

                                // Added unconditionally, even if the user element had no known
                                // fields.
                                adminInfoStruct.m_minicasinoAdminAllUsersInfoStruct.Add(miniCasinoAdminUsersInfoStruct);
                                userElement = userElement.NextNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_USER);
                            }
                        }
                        //End

                        //AdminAllUsersInviteInfoStruct
                        XmlElement invitesElemen = adminGroupInfoElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INVITES);
                        // Unlike the other three lists, this one is assigned before its container
                        // is checked. Whenever parsing gets this far the invites list exists, and
                        // it is empty when the reply has no invites element. The same invites name
                        // is also read inside each group_info group, but here it is looked up as a
                        // direct child of query.
                        adminInfoStruct.m_minicasinoAllUsersInviteInfoStruct = new List<MiniCasinoAdminAllUsersInviteInfoStruct>();
                        if (invitesElemen != null)
                        {
                            Debug.LogError("all users invite ===========");
                            // Each invite child of invites becomes one entry; the loop variable is
                            // named userElement but walks invite elements.
                            XmlElement userElement = invitesElemen.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INVITE);
                            while (userElement != null)
                            {

                                MiniCasinoAdminAllUsersInviteInfoStruct miniCasinoAdminUsersInviteInfoStruct = new MiniCasinoAdminAllUsersInviteInfoStruct();

                                // Each invite carries its own group id, so invites from several
                                // groups can share this one list.
                                XmlElement groupIdElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_GROUP_ID);

                                if (groupIdElement != null)
                                {
                                    miniCasinoAdminUsersInviteInfoStruct.m_groupId = groupIdElement.BodyText();
                                }

                                XmlElement couponCodeElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_COUPON_CODE);

                                if (couponCodeElement != null)
                                {
                                    miniCasinoAdminUsersInviteInfoStruct.m_couponCode = couponCodeElement.BodyText();
                                }

                                XmlElement createDateElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_CREATE_DATE);

                                if (createDateElement != null)
                                {
                                    miniCasinoAdminUsersInviteInfoStruct.m_createDate = createDateElement.BodyText();
                                }

                                XmlElement redeemDateElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_REDEEM_DATE);

                                if (redeemDateElement != null)
                                {
                                    miniCasinoAdminUsersInviteInfoStruct.m_redeemDate = redeemDateElement.BodyText();
                                }

                                XmlElement deeplinkElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_DEEPLINK);

                                if (deeplinkElement != null)
                                {
                                    miniCasinoAdminUsersInviteInfoStruct.m_deeplink = deeplinkElement.BodyText();
                                }

                                XmlElement seatNumberElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_SEAT_NO);

                                if (seatNumberElement != null)
                                {
                                    miniCasinoAdminUsersInviteInfoStruct.m_seatNumber = seatNumberElement.BodyText();
                                }

                                // msg is the same element name used inside bulk_coupon_code; here
                                // it fills the per-invite message.
                                XmlElement messageElement = userElement.FirstNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_MESSAGE);

                                if (messageElement != null)
                                {
                                    miniCasinoAdminUsersInviteInfoStruct.m_message = messageElement.BodyText();
                                }

                                // Every invite element produces one entry, in document order.
                                adminInfoStruct.m_minicasinoAllUsersInviteInfoStruct.Add(miniCasinoAdminUsersInviteInfoStruct);
                                userElement = userElement.NextNamed(QN_MELVIZO_MINI_CASINO_ADMIN_GROUP_INFO_INVITE);
                            }
                        }
                        //End
                    }
                    catch (Exception ex)
                    {
                        // The exception is only logged. Control then falls through to the fire
                        // call, so subscribers may receive an object whose later sections were
                        // never filled.
                        UnityEngine.Debug.LogError("Inside MiniCasinoAdminGroupInfoTask : Catched Exception is : " + ex);
                    }

                    // Reached for every result that contains a query element, whether parsing
                    // finished or stopped on an exception.
                    FireAdminGroupInfoReceived(adminInfoStruct);
                }

            }
        }

        /// <summary>
        /// Virtual, so a subclass can override how the parsed result is delivered.
        /// </summary>
        protected virtual void FireAdminGroupInfoReceived(miniCasinoAdminInfoStruct adminInfoStruct)
        {
            // Copying the delegate to a local before the null test means a subscriber that
            // unsubscribes between the test and the call cannot turn the invocation into a null
            // call.
            EventHandler<GenericEventArgs1<miniCasinoAdminInfoStruct>> handler = this.OnGetAdminGroupInfoInfoSuccess;
            // With no subscribers the parsed result is dropped; the task keeps no reference to it.
            if (handler != null)
            {
                // The task passes itself as sender and wraps the whole parsed object in a single
                // event argument.
                handler(this, new GenericEventArgs1<miniCasinoAdminInfoStruct>(adminInfoStruct));
            }
        }
    }
}
