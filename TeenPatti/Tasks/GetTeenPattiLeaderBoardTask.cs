/*
 * Fetches the game leaderboard from a server over XMPP and hands the parsed entries to
 * subscribers. GetLeaderBoard, called while the task is still in its initial state, builds an IQ
 * get with an empty query. ProcessStart sends it, and HandleStanza catches the reply by id, queues
 * it so ProcessResponse can finish, and parses it. A result reply becomes a list of
 * LeaderboardItemInfo raised through OnGetLeaderBoardSuccess. An error reply or the 30 second
 * timeout raises OnGetLeaderBoardError with a message string instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Structs;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.talk_base;

namespace TeenPatti.Tasks
{
    public class GetTeenPattiLeaderBoardTask : XmppTask
    {
        protected static readonly string NS_MELVIZO_GET_TEENPATTI_LEADERBOARD = "teenpatti:iq:leaderboard";
        protected static readonly QName QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_QUERY = new QName(true, NS_MELVIZO_GET_TEENPATTI_LEADERBOARD, "query");
        protected static readonly QName QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_LEADER = new QName(true, NS_MELVIZO_GET_TEENPATTI_LEADERBOARD, "leader");
        /// <summary>
        /// Rank is read as an attribute of each leader element, so its name has an empty namespace,
        /// unlike the child element names around it.
        /// </summary>
        protected static readonly QName QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_RANK = new QName(true, string.Empty, "rank");
        protected static readonly QName QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_USER = new QName(true, NS_MELVIZO_GET_TEENPATTI_LEADERBOARD, "user");
        protected static readonly QName QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_NAME = new QName(true, NS_MELVIZO_GET_TEENPATTI_LEADERBOARD, "name");
        protected static readonly QName QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_GENDER = new QName(true, NS_MELVIZO_GET_TEENPATTI_LEADERBOARD, "gender");
        protected static readonly QName QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_HASH = new QName(true, NS_MELVIZO_GET_TEENPATTI_LEADERBOARD, "hash");
        protected static readonly QName QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_MONEY = new QName(true, NS_MELVIZO_GET_TEENPATTI_LEADERBOARD, "money");
        protected static readonly QName QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_ERROR = new QName(true, NS_MELVIZO_GET_TEENPATTI_LEADERBOARD, "error");
        protected static readonly QName QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_LEVEL = new QName(true, NS_MELVIZO_GET_TEENPATTI_LEADERBOARD, "level");

        /// <summary>
        /// Counter shared by all instances of this class, giving each request a distinct id such as
        /// GetLeaderBoard0, then GetLeaderBoard1.
        /// </summary>
        protected static int next_id = 0;

        string id_;
        XmlElement stanza_;

        /// <summary>
        /// Success carries the whole list at once, while error carries only a text message and no
        /// partial data.
        /// </summary>
        public event EventHandler<GenericEventArgs1<List<LeaderboardItemInfo>>> OnGetLeaderBoardSuccess;
        public event EventHandler<GenericEventArgs1<string>> OnGetLeaderBoardError;

        public GetTeenPattiLeaderBoardTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            // If the task has not completed within 30 seconds, the framework calls OnTimeout.
            set_timeout_seconds(30);
        }

        public override void Destructor()
        {
            base.Destructor();
            OnGetLeaderBoardSuccess = null;
            OnGetLeaderBoardError = null;
        }

        protected override Task.TaskState OnTimeout()
        {
            // A timeout reports a fixed message because there is no reply to take one from.
            this.FireGetLeaderBoardError("Task timeout, try after some time.");
            return base.OnTimeout();
        }

        public XmppReturnStatus GetLeaderBoard(Jid server)
        {
            // Only a fresh task accepts a request; once it has started, this returns
            // XMPP_RETURN_BADSTATE and the stored stanza is unchanged.
            if (GetState() != Task.TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            id_ = NextId();

            // The request carries no parameters, only an empty query in the leaderboard namespace.
            XmlElement iq = MakeIq("get", server, id_);

            XmlElement query = new XmlElement(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_QUERY, true);
            iq.AddElement(query);

            this.stanza_ = iq;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public string NextId()
        {
            StringBuilder sb = new StringBuilder("GetLeaderBoard");
            sb.Append(next_id++);
            return sb.ToString();
        }

        protected override Task.TaskState ProcessStart()
        {
            // A failed send ends the task in the error state without raising either event.
            if (SendStanza(this.stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
                return Task.TaskState.STATE_ERROR;
            return Task.TaskState.STATE_RESPONSE;
        }

        protected override Task.TaskState ProcessResponse()
        {
            // Stays blocked until HandleStanza has queued the matching reply.
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return Task.TaskState.STATE_BLOCKED;

            return Task.TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            Jid j = XmppConstants.JID_EMPTY;
            // Replies are accepted from any sender as long as the id matches the one generated in
            // GetLeaderBoard.
            if (!MatchResponseIqFromArbitrary(stanza, j, this.id_))
                return false;

            this.QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        protected void ParseResponse(XmlElement stanza)
        {
            Jid j = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            //Create Error Response
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                string error;
                // The error text comes from a namespaced error element in the reply when present,
                // otherwise from a fixed fallback message.
                XmlElement errEle = stanza.FirstNamed(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_ERROR);
                if (errEle != null)
                    error = errEle.BodyText();
                else
                    error = "Error occured while creating private table";
                this.FireGetLeaderBoardError(error);
            }
            else
            {
                //Create Success Response
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_QUERY);
                // The list exists before the query check, so a result with no query or no leader
                // elements still raises success with an empty list; the assignment shows
                // LeaderboardItemInfoList derives from List of LeaderboardItemInfo.
                List<LeaderboardItemInfo> leaderbordList = new LeaderboardItemInfoList();

                if (query != null)
                {
                    XmlElement leaderboardElem = query.FirstNamed(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_LEADER);

                    // Each leader sibling becomes one entry in reply order; a missing rank or
                    // child leaves that field unset instead of dropping the entry.
                    while (leaderboardElem != null)
                    {
                        LeaderboardItemInfo itemInfo = new LeaderboardItemInfo();

                        // HasAttr is checked first so an absent rank leaves Rank at its default.
                        if (leaderboardElem.HasAttr(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_RANK))
                            itemInfo.Rank = leaderboardElem.Attr(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_RANK);

                        XmlElement jidStrElem = leaderboardElem.FirstNamed(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_USER);
                        if (jidStrElem != null)
                            itemInfo.JidStr = jidStrElem.BodyText();

                        XmlElement nameElem = leaderboardElem.FirstNamed(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_NAME);
                        if (nameElem != null)
                            itemInfo.Name= nameElem.BodyText();

                        XmlElement genderElem = leaderboardElem.FirstNamed(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_GENDER);
                        if (genderElem != null)
                            itemInfo.Gender = genderElem.BodyText();

                        XmlElement hashElem = leaderboardElem.FirstNamed(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_HASH);
                        if (hashElem != null)
                            itemInfo.Hash = hashElem.BodyText();

                        XmlElement moneyElem = leaderboardElem.FirstNamed(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_MONEY);
                        if (moneyElem != null)
                            itemInfo.Money = moneyElem.BodyText();

                        XmlElement levelElem = leaderboardElem.FirstNamed(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_LEVEL);
                        if (levelElem != null)
                            itemInfo.Level = levelElem.BodyText();

                        leaderbordList.Add(itemInfo);

                        leaderboardElem = leaderboardElem.NextNamed(QN_MELVIZO_GET_TEENPATTI_LEADERBOARD_LEADER);
                    }
                }

                this.FireGetLeaderBoardSuccess(leaderbordList);
            }
        }

        /// <summary>
        /// Protected and virtual, so a derived task can change how results are delivered.
        /// </summary>
        protected virtual void FireGetLeaderBoardSuccess(List<LeaderboardItemInfo> leaderBoardList)
        {
            if (OnGetLeaderBoardSuccess != null)
                OnGetLeaderBoardSuccess(this, new GenericEventArgs1<List<LeaderboardItemInfo>>(leaderBoardList));
        }

        /// <summary>
        /// Raises the error event synchronously; with no subscribers, the message is dropped.
        /// </summary>
        protected virtual void FireGetLeaderBoardError(string error)
        {
            if (OnGetLeaderBoardError != null)
                OnGetLeaderBoardError(this, new GenericEventArgs1<string>(error));
        }
    }
}
