/*
 * Requests one player's statistics at a game table over XMPP and reports the answer through two
 * events. A caller constructs the task and calls GetPlayerInfo while the task is still in its
 * initial state, which builds an IQ set stanza; the task framework then calls ProcessStart to send
 * it. HandleStanza picks up the matching reply by id and queues it so ProcessResponse can finish
 * the task. It also parses the reply into a GetPlayerInfoTaskData that is raised through
 * OnPlayerInfoSuccess or OnPlayerInfoError. A timeout after 30 seconds raises the error event with
 * only the table and player filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class GetPlayerInfoTask : XmppTask
    {
        /// <summary>
        /// Namespace shared by the query element and every child element below; replies are matched
        /// only on names qualified with it.
        /// </summary>
        protected static readonly string NS_MELVIZO_PLAYERINFO = "teenpatti:iq:playerinfo";
        protected static readonly QName QN_MELVIZO_PLAYERINFO_QUERY =
                new QName(true, NS_MELVIZO_PLAYERINFO, "query");
        protected static readonly QName QN_MELVIZO_PLAYERINFO_PLAYER =
                new QName(true, NS_MELVIZO_PLAYERINFO, "player");
        protected static readonly QName QN_MELVIZO_PLAYERINFO_MONEY =
                new QName(true, NS_MELVIZO_PLAYERINFO, "money");
        protected static readonly QName QN_MELVIZO_PLAYERINFO_MONEYDIFF =
                new QName(true, NS_MELVIZO_PLAYERINFO, "moneydiff");
        protected static readonly QName QN_MELVIZO_PLAYERINFO_WINS =
                new QName(true, NS_MELVIZO_PLAYERINFO, "wins");
        protected static readonly QName QN_MELVIZO_PLAYERINFO_TOTALGAMES =
            new QName(true, NS_MELVIZO_PLAYERINFO, "totalgames");
        protected static readonly QName QN_MELVIZO_PLAYERINFO_BLOCKED =
                new QName(true, NS_MELVIZO_PLAYERINFO, "blocked");
        protected static readonly QName QN_MELVIZO_PLAYERINFO_UNBLOCKED =
                new QName(true, NS_MELVIZO_PLAYERINFO, "unblocked");
        protected static readonly QName QN_MELVIZO_PLAYERINFO_ACHIEVEMENT =
                new QName(true, NS_MELVIZO_PLAYERINFO, "achievement");
        protected static readonly QName QN_MELVIZO_PLAYERINFO_ACHIEVEMENT_NAME =
                new QName(true, NS_MELVIZO_PLAYERINFO, "name");
        protected static readonly QName QN_MELVIZO_PLAYERINFO_ACHIEVEMENT_IMAGE_URL =
                new QName(true, NS_MELVIZO_PLAYERINFO, "imageurl");
        protected static readonly QName QN_MELVIZO_PLAYERINFO_ACHIEVEMENT_DESCRIPTION =
                new QName(true, NS_MELVIZO_PLAYERINFO, "description");
        protected static readonly QName QN_MELVIZO_PLAYERINFO_ERROR =
            new QName(true, NS_MELVIZO_PLAYERINFO, "error");
		/// <summary>
		/// Text values stored in chatBlockStatus, which carries the block state as a string rather
		/// than a flag.
		/// </summary>
		protected static readonly String BLOCKED = "blocked";
		protected static readonly String UNBLOCKED = "unblocked";


        /// <summary>
        /// Shared by every instance of this class so generated ids differ between tasks; nothing in
        /// the class resets it.
        /// </summary>
        protected static int next_id = 0;

        /// <summary>
        /// Request inputs kept so the timeout and error paths can still report which table and
        /// player were asked about.
        /// </summary>
        private Jid table_id_;
        private string player_;
        private string id_;
        /// <summary>
        /// Built by GetPlayerInfo and held until ProcessStart sends it.
        /// </summary>
        private XmlElement stanza_;

        public event EventHandler<GenericEventArgs1<GetPlayerInfoTaskData>> OnPlayerInfoSuccess;
        public event EventHandler<GenericEventArgs1<GetPlayerInfoTaskData>> OnPlayerInfoError;

        public GetPlayerInfoTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            // If the task has not completed within 30 seconds, the framework calls OnTimeout.
            set_timeout_seconds(30);
        }

        /// <summary>
        /// Clears both events after base cleanup so the task no longer holds references to
        /// subscriber handlers.
        /// </summary>
        public override void Destructor()
        {
            base.Destructor();
            OnPlayerInfoSuccess = null;
            OnPlayerInfoError = null;
        }
         public XmppReturnStatus GetPlayerInfo(Jid tableId, string player)
         {
             // Only a fresh task can be configured; once it has started, a second call returns
             // XMPP_RETURN_BADSTATE and leaves the stored request unchanged.
             if (GetState() != Task.TaskState.STATE_INIT)
             {
                 return XmppReturnStatus.XMPP_RETURN_BADSTATE;
             }

             table_id_ = tableId;
             player_ = player;
             // HandleStanza later uses this id to recognise the reply.
             id_ = NextId();

             // The request is a set IQ addressed to the table itself, with a query holding a
             // single player child.
             XmlElement iq = MakeIq("set", tableId, id_);
             XmlElement playerInfo = new XmlElement(QN_MELVIZO_PLAYERINFO_QUERY, true);

             XmlElement elem = null;

             elem = new XmlElement(QN_MELVIZO_PLAYERINFO_PLAYER);
             elem.AddText(player);
             playerInfo.AddElement(elem);

             iq.AddElement(playerInfo);
             this.stanza_ = iq;
             return XmppReturnStatus.XMPP_RETURN_OK;
         }

        protected string NextId()
        {
            // The first call yields GetPlayerInfoTask0 and the next GetPlayerInfoTask1, because
            // the counter is read before it is incremented.
            StringBuilder sb = new StringBuilder("GetPlayerInfoTask");
            sb.Append(next_id++);
            return sb.ToString();
        }

        protected override Task.TaskState OnTimeout()
        {
            // Fills only the table and player; every statistic field stays unset because no reply
            // arrived.
            GetPlayerInfoTaskData playerInfo = new GetPlayerInfoTaskData();
            playerInfo.tableId = table_id_;
            playerInfo.player = player_;

            SignalGetPlayerInfoError(playerInfo);
            return base.OnTimeout();
        }

        protected override Task.TaskState ProcessStart()
        {
            // A failed send ends the task in the error state without raising either event.
            if (SendStanza(this.stanza_) != XmppReturnStatus.XMPP_RETURN_OK) {
                return Task.TaskState.STATE_ERROR;
            }
            return Task.TaskState.STATE_RESPONSE;
        }

        protected override Task.TaskState ProcessResponse()
        {
            // Returns blocked until HandleStanza has queued the reply; the first queued stanza
            // completes the task.
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return Task.TaskState.STATE_BLOCKED;

            return Task.TaskState.STATE_DONE;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            Jid j = XmppConstants.JID_EMPTY;
            // An empty Jid lets the reply come from any sender; only the id has to match the one
            // generated in GetPlayerInfo.
            if (!MatchResponseIqFromArbitrary(stanza, j, this.id_))
            {
                return false;
            }

            // Queueing gives ProcessResponse a stanza so the task can reach done, while parsing
            // here raises the events as soon as the reply is handled.
            this.QueueStanza(stanza);
            ParseResponse(stanza);

            return true;
        }

        public void ParseResponse(XmlElement stanza)
        {
            Jid j = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            //Create Error Response
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                // Any type other than result counts as failure, and only the stored request values
                // are reported.
                GetPlayerInfoTaskData playerInfo = new GetPlayerInfoTaskData();

                playerInfo.tableId = table_id_;
                playerInfo.player = player_;

                SignalGetPlayerInfoError(playerInfo);
            }
            else
            {
                GetPlayerInfoTaskData playerInfo = new GetPlayerInfoTaskData();
                //Create Success Response
                XmlElement myquery = stanza.FirstNamed(QN_MELVIZO_PLAYERINFO_QUERY);

                // A result reply without the query element raises neither event.
                if (myquery != null)
                {
                    // On success the table id comes from the reply's sender, reduced to its bare
                    // form, rather than from the stored request.
                    playerInfo.tableId = j.BareJid;
                    playerInfo.player = player_;

                    // Each statistic is copied as raw text; an absent element leaves its field
                    // unset.
                    XmlElement moneyElem = myquery.FirstNamed(QN_MELVIZO_PLAYERINFO_MONEY);
                    if (moneyElem != null)
                        playerInfo.money = moneyElem.BodyText();
                    XmlElement winElem = myquery.FirstNamed(QN_MELVIZO_PLAYERINFO_WINS);
                    if (winElem != null)
                        playerInfo.wins = winElem.BodyText();
                    XmlElement totalGameElem = myquery.FirstNamed(QN_MELVIZO_PLAYERINFO_TOTALGAMES);
                    if (totalGameElem != null)
                        playerInfo.totalGames = totalGameElem.BodyText();
                    XmlElement moneyDiffElem = myquery.FirstNamed(QN_MELVIZO_PLAYERINFO_MONEYDIFF);
                    if (moneyDiffElem != null)
                        playerInfo.moneydiff = moneyDiffElem.BodyText();

                    // Both markers are checked in turn, so a reply carrying both ends up as
                    // unblocked; with neither present, the status is an empty string.
                    playerInfo.chatBlockStatus = string.Empty;
                    if (myquery.FirstNamed(QN_MELVIZO_PLAYERINFO_BLOCKED) != null)
                    {
                        playerInfo.chatBlockStatus = BLOCKED;
                    }
                    if (myquery.FirstNamed(QN_MELVIZO_PLAYERINFO_UNBLOCKED) != null)
                    {
                        playerInfo.chatBlockStatus = UNBLOCKED;
                    }

                    // Achievements are sibling elements walked with NextNamed; the list is created
                    // on the first one, so it stays null when the reply has none.
                    XmlElement achievements = myquery.FirstNamed(QN_MELVIZO_PLAYERINFO_ACHIEVEMENT);
                    // For many
                    while (achievements != null)
                    {
                        if (playerInfo.achievements == null)
                            playerInfo.achievements = new List<Achievement>();

                        Achievement achieve = new Achievement();
                        
                        XmlElement aName = achievements.FirstNamed(QN_MELVIZO_PLAYERINFO_ACHIEVEMENT_NAME);
                        if (aName != null)
                            achieve.aName = aName.BodyText();
                        XmlElement aImageUrl = achievements.FirstNamed(QN_MELVIZO_PLAYERINFO_ACHIEVEMENT_IMAGE_URL);
                        if (aImageUrl != null)
                            achieve.aUrl = aImageUrl.BodyText();
                        XmlElement aDescription = achievements.FirstNamed(QN_MELVIZO_PLAYERINFO_ACHIEVEMENT_DESCRIPTION);
                        if (aDescription != null)
                            achieve.aDescription = aDescription.BodyText();

                        playerInfo.achievements.Add(achieve);
                        achievements = achievements.NextNamed(QN_MELVIZO_PLAYERINFO_ACHIEVEMENT);
                    }

                    SignalGetPlayerInfoSuccess(playerInfo);
                }
            }
        }

        /// <summary>
        /// Handlers run synchronously inside this call; with no subscribers, nothing happens.
        /// </summary>
        public void SignalGetPlayerInfoSuccess(GetPlayerInfoTaskData playerInfo)
        {
            if (OnPlayerInfoSuccess != null)
                OnPlayerInfoSuccess(this, new GenericEventArgs1<GetPlayerInfoTaskData>(playerInfo));
        }

        public void SignalGetPlayerInfoError(GetPlayerInfoTaskData playerInfo)
        {
            if (OnPlayerInfoError != null)
                OnPlayerInfoError(this, new GenericEventArgs1<GetPlayerInfoTaskData>(playerInfo));
        }
    }
}
