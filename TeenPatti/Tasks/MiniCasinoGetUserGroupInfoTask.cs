/*
 * Builds one XMPP "set" iq that asks a server for mini-casino user group info, sends it, and turns
 * the matching result into a MiniCasinoUserInfoVectorStruct for listeners. A caller first runs
 * userGroupInfo while the task is still in its initial state; that stores the request stanza and
 * its id in fields. ProcessStart then sends the stored stanza and moves the task to wait for a
 * reply. HandleStanza takes the reply whose id matches, queues it and parses it at once, raising
 * OnGetUserGroupInfoInfoSuccess. ProcessResponse then only drains the queue to finish the task,
 * and the task gives up after 30 seconds without a reply.
 */
using System;
using System.Collections.Generic;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMLLite;

using System.Text;

using Teenaptti.Structs;
using Poker.Structs;
namespace TeenPatti.Tasks
{

    public class MiniCasinoUserGroupInfoTask : XmppTask
    {

        /// <summary>
        /// Request stanza built by userGroupInfo and read by ProcessStart, so userGroupInfo has to
        /// run before the task starts or there is nothing prepared to send.
        /// </summary>
        private XmlElement stanza_;
        /// <summary>
        /// Id placed on the outgoing iq; HandleStanza compares replies against it, so only the
        /// answer to this task's own request is claimed.
        /// </summary>
        private string id_;

        public MiniCasinoUserGroupInfoTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)

        {
            set_timeout_seconds(30); //Cancel this task if the server doesn't respond in 30 seconds.
        }

        /// <summary>
        /// Every request and response element below is qualified with this namespace, so a reply
        /// whose children use another namespace will not be found by any FirstNamed lookup and its
        /// fields stay unset.
        /// </summary>
        protected static readonly string NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO = "teenpatti:iq:usergroupinfo";

        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_QUERY = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "query");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_PLATFORM = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "platform");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_VERSION = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "version");

        /// <summary>
        /// Container and repeated entry elements of the reply; each user element under users
        /// becomes one entry in the result vector.
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_USERS = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "users");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_USER = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "user");

        /// <summary>
        /// Per-user child elements; each one is optional, and a missing one leaves the matching
        /// struct field at its default.
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_USER_ID = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "user_id");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_USER_NAME = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "user_name");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_GROUP_ID = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "group_id");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_CREDIT_LIMIT = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "credit_limit");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_CREDIT_USED = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "credit_used");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_INVITE_CODE = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "invite_code");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_BALANCE = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "balance");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_JOIN_DATE = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "join_date");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_LAST_ACTIVE = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "last_active");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_TURNOVER = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "turnover");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_HANDS_PLAYED = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "hands_played");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_LEVEL = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "level");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_STATUS = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "status");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_GROUP_NAME = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "group_name");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_TOTAL_USERS = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "total_users");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_ACTIVE_TABLES = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "active_tables");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_ACTIVE_TABLES_CLASSIC = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "active_tables_classic");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_ACTIVE_TABLES_VARIATION = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "active_tables_variation");

        /// <summary>
        /// Declared with the other names but never looked up in ParseResponse, which only reads
        /// responses of type result.
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_ERROR = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "error");

        /// <summary>
        /// Button entries sit directly under query, as siblings of users, and each one becomes a
        /// PlaceHolderStruct built from these child elements.
        /// </summary>
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_BUTTON = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "button");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_INDEX = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "index");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_TEXT = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "text");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLAIM_URL = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "claimurl");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_BTN_IMAGE_URL = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "btnimageurl");
        protected static readonly QName QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_BTN_IMAGE_HASH = new QName(true, NS_MELVIZO_MINI_CASINO_USER_GROUP_INFO, "btnimagehash");


        /// <summary>
        /// Static, so the counter is shared by every instance of this task and ids keep rising
        /// across requests; the first request in the process gets "UserGroupInfo0", the next
        /// "UserGroupInfo1".
        /// </summary>
        private static int next_id = 0;
        /// <summary>
        /// Raised at most once per task, from ParseResponse, carrying everything parsed from a
        /// result reply.
        /// </summary>
        public event EventHandler<GenericEventArgs1<MiniCasinoUserInfoVectorStruct>> OnGetUserGroupInfoInfoSuccess;

        /// <summary>
        /// Prepares the request but does not send it; sending happens in ProcessStart once the task
        /// runs, and the stanza is kept in stanza_ until then.
        /// </summary>
        public XmppReturnStatus userGroupInfo(string version, string platform, Jid server)
        {

            // Once the task has left its initial state the request can no longer be rebuilt, so
            // each instance prepares only one query and a second call returns BADSTATE.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            // The id is drawn before the iq is made so the same value goes on the stanza and into
            // id_ for later matching.
            id_ = NextId();
            XmlElement stanza = null;

            // A "set" iq addressed to the given server, carrying the new id so the reply can be
            // paired with it.
            stanza = MakeIq("set", server, id_);

            XmlElement queryElem = new XmlElement(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_QUERY, true);

            // The query carries only the client version and platform as text children, in that
            // order; the server is expected to work out the user from the session.
            XmlElement versionelem = new XmlElement(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_VERSION);
            XmlElement platformElem = new XmlElement(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_PLATFORM);

            versionelem.AddText(version);
            platformElem.AddText(platform);

            queryElem.AddElement(versionelem);
            queryElem.AddElement(platformElem);
            stanza.AddElement(queryElem);
            stanza_ = stanza;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        //Generate an id like: "UserGroupInfo42"
        protected string NextId()
        {
            // next_id++ hands over the current value before raising it, so a counter at 5 yields
            // "UserGroupInfo5" and leaves 6 for the next call.
            var id = new StringBuilder("UserGroupInfo");
            id.Append(next_id++);
            return id.ToString();
        }

        /// <summary>
        /// Defers to the base timeout handling; the 30-second limit comes from set_timeout_seconds
        /// in the constructor.
        /// </summary>
        protected override Task.TaskState OnTimeout()
        {
            //It's taking longer than 30 seconds to get a response from the server.
            return base.OnTimeout();
        }

        /// <summary>
        /// Runs after userGroupInfo has stored stanza_; a failed send ends the task in error,
        /// otherwise it moves to waiting for the reply.
        /// </summary>
        protected override Task.TaskState ProcessStart()
        {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }

            return TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// The reply has already been parsed and reported in HandleStanza, so this step only pulls
        /// the queued stanza to know the reply arrived and finish the task.
        /// </summary>
        protected override Task.TaskState ProcessResponse()
        {
            XmlElement stanza = this.NextStanza();
            // Returning BLOCKED parks the task until HandleStanza queues a matching stanza.
            if (stanza == null) //There are no stanza's in the queue, so we haven't received a response yet.
                return TaskState.STATE_BLOCKED;


            return TaskState.STATE_DONE;
        }

        //Handle an XmppStanza
        public override bool HandleStanza(XmlElement stanza)
        {
            Jid bare = XmppConstants.JID_EMPTY;
            // Matching uses the empty jid together with this task's id_; a stanza that does not
            // match returns false, so this task does not claim it.
            if (!MatchResponseIqFromArbitrary(stanza, bare, this.id_))
                return false;

            // Queueing wakes ProcessResponse, and parsing here raises the event right away instead
            // of waiting for the task loop to step again.
            this.QueueStanza(stanza);
            this.ParseResponse(stanza);

            return true;
        }

        /// <summary>
        /// Reads the reply into one result struct: a list of users from query/users/user and an
        /// optional list of buttons from query/button.
        /// </summary>
        protected void ParseResponse(XmlElement stanza)
        {
            // Only replies of type result are parsed; any other type, such as an error reply,
            // raises no event and the caller learns nothing from this method.
            if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                MiniCasinoUserInfoVectorStruct userInfoStruct = new MiniCasinoUserInfoVectorStruct();
                XmlElement queryElem = stanza.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_QUERY);

                // A result without a query element raises no event at all, while a query with no
                // users or buttons still raises it with no entries.
                if (queryElem != null)
                {
                    // Any exception while reading fields is logged and parsing stops, yet the
                    // event below still fires with what was gathered so far; if the third user
                    // fails, listeners get the first two users and no buttons.
                    try
                    {
                        XmlElement usersElem = queryElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_USERS);
                        if (usersElem != null)
                        {
                            // FirstNamed then NextNamed walks the user siblings in document order,
                            // so a reply with three user elements yields three entries in the same
                            // order.
                            XmlElement userElem = usersElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_USER);
                            while (userElem != null)
                            {
                                // A fresh struct per user, so a field missing from one user never
                                // carries over a value from the previous user.
                                MiniCasinoUserGroupInfoStruct miniCasinoUserGroupInfoStruct = new MiniCasinoUserGroupInfoStruct();

                                XmlElement userIdElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_USER_ID);
                                if (userIdElem != null)
                                {
                                    // All user values are kept as raw body text, with no parsing
                                    // into numbers or dates, so a malformed credit or balance
                                    // value cannot throw here.
                                    miniCasinoUserGroupInfoStruct.m_userId = userIdElem.BodyText();
                                }

                                XmlElement userNameElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_USER_NAME);
                                if (userNameElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_userName = userNameElem.BodyText();
                                }

                                XmlElement groupIdElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_GROUP_ID);
                                if (groupIdElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_groupId = groupIdElem.BodyText();
                                }

                                XmlElement creditLimitElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_CREDIT_LIMIT);
                                if (creditLimitElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_creditLimit = creditLimitElem.BodyText();
                                }

                                XmlElement creditUsedElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_CREDIT_USED);
                                if (creditUsedElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_creditUsed = creditUsedElem.BodyText();
                                }

                                XmlElement inviteCodeElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_INVITE_CODE);
                                if (inviteCodeElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_inviteCode = inviteCodeElem.BodyText();
                                }

                                XmlElement balanceElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_BALANCE);
                                if (balanceElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_balance = balanceElem.BodyText();
                                }
                                XmlElement joinDateElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_JOIN_DATE);
                                if (joinDateElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_joinDate = joinDateElem.BodyText();
                                }
                                XmlElement lastActiveElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_LAST_ACTIVE);
                                if (lastActiveElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_lastActive = lastActiveElem.BodyText();
                                }
                                XmlElement turnOverElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_TURNOVER);
                                if (turnOverElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_turnover = turnOverElem.BodyText();
                                }
                                XmlElement handsPlayedElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_HANDS_PLAYED);
                                if (handsPlayedElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_handsPlayed = handsPlayedElem.BodyText();
                                }
                                XmlElement levelElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_LEVEL);
                                if (levelElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_level = levelElem.BodyText();
                                }
                                XmlElement statusElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_STATUS);
                                if (statusElem != null)
                                {
                                    // Exact, case-sensitive match: "active" gives true, while
                                    // "Active" or "inactive" give false; without a status element
                                    // the field keeps its default.
                                    miniCasinoUserGroupInfoStruct.m_isActive = statusElem.BodyText() == "active";
                                }
                                // Group name, total users and table counts are read from inside
                                // each user element, so every user entry carries its own copy of
                                // these values.
                                XmlElement groupNameElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_GROUP_NAME);
                                if (groupNameElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_groupName = groupNameElem.BodyText();
                                }
                                XmlElement totalUsersElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_TOTAL_USERS);
                                if (totalUsersElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_totalUsers = totalUsersElem.BodyText();
                                }

                                XmlElement activeTablesClassicElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_ACTIVE_TABLES_CLASSIC);
                                if (activeTablesClassicElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_activeTablesClassic = activeTablesClassicElem.BodyText();
                                }
                                XmlElement activeTablesVariationElem = userElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_ACTIVE_TABLES_VARIATION);
                                if (activeTablesVariationElem != null)
                                {
                                    miniCasinoUserGroupInfoStruct.m_activeTablesVariation = activeTablesVariationElem.BodyText();
                                }
                               
                                // An entry is added only after all its fields are read, so a user
                                // whose parsing throws partway through is left out of the vector.
                                userInfoStruct.m_miniCasinoUserGroupInfoVector.Add(miniCasinoUserGroupInfoStruct);
                                userElem = userElem.NextNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLIENT_USER);
                            }

                        }


                        // Looked up again from the query, not from users, so buttons are found
                        // even when the reply has no users element.
                        XmlElement buttonsElem = queryElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_BUTTON);

                        if (buttonsElem != null)
                        {
                            // The list is replaced only when at least one button exists; with
                            // none, the field keeps whatever the struct held when it was created.
                            userInfoStruct.m_placeHolderVector = new List<PlaceHolderStruct>();

                            while (buttonsElem != null)
                            {
                                PlaceHolderStruct struct1 = new PlaceHolderStruct();
                                // Button fields are also kept as raw text; index stays a string,
                                // so listeners must convert it before using it as a number.
                                XmlElement jIndexElem = buttonsElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_INDEX);
                                if (jIndexElem != null)
                                {
                                    struct1.m_index = jIndexElem.BodyText();
                                }
                                XmlElement jTextElem = buttonsElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_TEXT);
                                if (jTextElem != null)
                                {
                                    struct1.m_text = jTextElem.BodyText();
                                }

                                XmlElement jClaimUrlElem = buttonsElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_CLAIM_URL);
                                if (jClaimUrlElem != null)
                                {
                                    struct1.m_claimUrl = jClaimUrlElem.BodyText();
                                }
                                XmlElement jImageUrlElem = buttonsElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_BTN_IMAGE_URL);
                                if (jImageUrlElem != null)
                                {
                                    struct1.m_imageUrl = jImageUrlElem.BodyText();
                                }
                                XmlElement jImageHashElem = buttonsElem.FirstNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_BTN_IMAGE_HASH);
                                if (jImageHashElem != null)
                                {
                                    struct1.m_imageHash = jImageHashElem.BodyText();
                                }

                                userInfoStruct.m_placeHolderVector.Add(struct1);
                                // Advances to the next sibling button; the loop ends when
                                // NextNamed finds no further button element.
                                buttonsElem = buttonsElem.NextNamed(QN_MELVIZO_MINI_CASINO_USER_GROUP_INFO_BUTTON);

                            }
                        }




                    }
                    catch (Exception ex)
                    {
                        UnityEngine.Debug.LogError("Inside MiniCasinoUserGroupInfoTask : Catched Exception is : " + ex);
                    }

                    // Fired whether or not parsing hit an exception, so listeners must allow for
                    // partial or empty lists.
                    FireUserGroupInfoReceived(userInfoStruct);

                }
            }

        }

        /// <summary>
        /// Virtual so a subclass can change how the result is delivered; the handler is copied to a
        /// local first so an unsubscribe between the null check and the call cannot cause a null
        /// invocation.
        /// </summary>
        protected virtual void FireUserGroupInfoReceived(MiniCasinoUserInfoVectorStruct userInfoStruct)
        {
            EventHandler<GenericEventArgs1<MiniCasinoUserInfoVectorStruct>> evt = OnGetUserGroupInfoInfoSuccess;
            if (evt != null)
                evt(this, new GenericEventArgs1<MiniCasinoUserInfoVectorStruct>(userInfoStruct));
        }

    }
}
