/*
 * Asks the game server for the matches open to betting, along with a default match id, a
 * next-match label and a betting history URL, and reports the result through events.
 * requestBetMatches builds an iq get with an empty query while the task is in its initial state,
 * and starting the task sends it through ProcessStart. HandleStanza accepts only the reply
 * carrying this task's id, queues it and parses it at once in Signal, after which ProcessResponse
 * just ends the task. A timeout ends the task without raising either event.
 */
using System;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using QName = libjingleCSharp.Source.XMLLite.QName;
using TalkEventArgsDef = libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.talk_base;
using TeenPatti.Structs;


namespace TeenPatti.Tasks
{
    class GetBetMatchesTask : XmppTask
    {
        /// <summary>
        /// All element names are qualified with this namespace, so children in any other namespace
        /// are not found by FirstNamed.
        /// </summary>
        private static readonly string NS_GET_BET_MATCHES = "bet:iq:getmatchids";

        private static readonly QName QN_GET_BET_MATCHES_QUERY = new QName(true, NS_GET_BET_MATCHES, "query");
        private static readonly QName QN_GET_BET_MATCHES_ERROR = new QName(true, NS_GET_BET_MATCHES, "error");
        /// <summary>
        /// In the reply, match_ids sits under query and holds default, next_match_label,
        /// betting_history_url and the matches list, whose match children each carry match_id and
        /// match_name.
        /// </summary>
        private static readonly QName QN_GET_BET_MATCHES_MATCH_IDS = new QName(true, NS_GET_BET_MATCHES, "match_ids");
        private static readonly QName QN_GET_BET_MATCHES_MATCHES = new QName(true, NS_GET_BET_MATCHES, "matches");
        private static readonly QName QN_GET_BET_MATCHES_MATCH = new QName(true, NS_GET_BET_MATCHES, "match");
        private static readonly QName QN_GET_BET_MATCHES_MATCH_ID = new QName(true, NS_GET_BET_MATCHES, "match_id");
        private static readonly QName QN_GET_BET_MATCHES_MATCH_NAME = new QName(true, NS_GET_BET_MATCHES, "match_name");
        private static readonly QName QN_GET_BET_MATCHES_DEFAULT_ID = new QName(true, NS_GET_BET_MATCHES, "default");
        private static readonly QName QN_GET_BET_MATCHES_NEXT_LABEL = new QName(true, NS_GET_BET_MATCHES, "next_match_label");
        private static readonly QName QN_GET_BET_MATCHES_HISTORY_URL = new QName(true, NS_GET_BET_MATCHES, "betting_history_url");
        
        /// <summary>
        /// Static, so the id suffix keeps rising across every instance of this class.
        /// </summary>
        private static int next_id = 0;

        /// <summary>
        /// Built by requestBetMatches and sent by ProcessStart; id_ is the value that replies are
        /// matched against.
        /// </summary>
        private XmlElement stanza_;
        private String id_;

        // get match ids and categories success callback
        public event EventHandler<TalkEventArgsDef.GenericEventArgs1<BetMatchIdsStruct>> OnGetBetMatchesSuccess;
        

        // get match ids and categories error
        public event EventHandler<TalkEventArgsDef.GenericEventArgs1<string>> OnGetBetMatchesError;

        public GetBetMatchesTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            // Gives the reply 30 seconds before OnTimeout is called.
            set_timeout_seconds(30);
        }

        protected override libjingleCSharp.Source.talk_base.Task.TaskState OnTimeout()
        {
            // Ends as done, not in error, so a timed-out request raises neither event.
            return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_DONE;
        }

        public XmppReturnStatus requestBetMatches(Jid gameServer)
        {
            // Requests can only be prepared before the task starts; later calls change nothing.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            id_ = NextId();
            XmlElement outStanza = MakeIq("get", gameServer, id_);

            // The request has no parameters, so the query element is sent empty.
            XmlElement queryElement = new XmlElement(QN_GET_BET_MATCHES_QUERY, true);
            outStanza.AddElement(queryElement);

            stanza_ = outStanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Produces GetBetMatchesTask0, GetBetMatchesTask1 and so on, one per request.
        /// </summary>
        protected String NextId()
        {
            StringBuilder sb = new StringBuilder("GetBetMatchesTask");
            sb.Append(next_id++);
            return sb.ToString();
        }

        protected override Task.TaskState ProcessStart()
        {
            // A failed send ends the task in error, again without raising an event.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return Task.TaskState.STATE_ERROR;
            }

            return Task.TaskState.STATE_RESPONSE;

        }

        protected override Task.TaskState ProcessResponse()
        {
            // Blocks until HandleStanza queues the reply; the event has already fired by then.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }
            return Task.TaskState.STATE_DONE;

        }

        public override bool HandleStanza(XmlElement stanza)
        {
            Jid jid = XmppConstants.JID_EMPTY;
            // Anything that is not the response to id_ is declined so that other handlers can take
            // it.
            if (!MatchResponseIqFromArbitrary(stanza, jid, id_))
            {
                return false;
            }
            QueueStanza(stanza);
            Signal(stanza);
            return true;
        }

        private void Signal(XmlElement stanza)
        {
            // A non-result reply raises the error event with the text of a top-level bet error
            // element, or with empty text if there is none.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                String errorString = String.Empty;
                if (stanza.FirstNamed(QN_GET_BET_MATCHES_ERROR) != null)
                {
                    errorString = stanza.FirstNamed(QN_GET_BET_MATCHES_ERROR).BodyText();
                }
                fireGetBetMatchesError(errorString);
            }
            else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                XmlElement queryElement = stanza.FirstNamed(QN_GET_BET_MATCHES_QUERY);
                // With no query, or no match_ids under it, no event is raised.
                if (queryElement != null)
                {
                    BetMatchIdsStruct bmis = new BetMatchIdsStruct();

                    XmlElement matchIdsElement = queryElement.FirstNamed(QN_GET_BET_MATCHES_MATCH_IDS);
                    if (matchIdsElement != null)
                    {
                        // Each of these three values is optional; an absent element leaves the
                        // struct field at its default.
                        XmlElement historyUrl = matchIdsElement.FirstNamed(QN_GET_BET_MATCHES_HISTORY_URL);
                        if (historyUrl != null)
                        {
                            bmis.m_betHistoryUrl = historyUrl.BodyText();
                        }
                        XmlElement defaultId = matchIdsElement.FirstNamed(QN_GET_BET_MATCHES_DEFAULT_ID);
                        if (defaultId != null)
                        {
                            bmis.m_defaultMatchId = defaultId.BodyText();
                        }
                        XmlElement nextLabel = matchIdsElement.FirstNamed(QN_GET_BET_MATCHES_NEXT_LABEL);
                        if (nextLabel != null)
                        {
                            bmis.m_nextLabel = nextLabel.BodyText();
                        }
                        // Without a matches element the success event still fires, with only the
                        // header fields filled and no match entries added.
                        XmlElement matchesElement = matchIdsElement.FirstNamed(QN_GET_BET_MATCHES_MATCHES);
                        if (matchesElement != null)
                        {
                            XmlElement matchElement = matchesElement.FirstNamed(QN_GET_BET_MATCHES_MATCH);
                            // Visits each match sibling in order; for example, two match elements
                            // yield two MatchStruct entries added to m_matchIds, each missing
                            // child leaving its field at the default.
                            while (matchElement != null)
                            {
                                MatchStruct ms = new MatchStruct();

                                XmlElement matchIdElement = matchElement.FirstNamed(QN_GET_BET_MATCHES_MATCH_ID);
                                if (matchIdElement != null)
                                {
                                    ms.matchId = matchIdElement.BodyText();
                                }

                                XmlElement matchNameElement = matchElement.FirstNamed(QN_GET_BET_MATCHES_MATCH_NAME);
                                if (matchNameElement != null)
                                {
                                    ms.matchName = matchNameElement.BodyText();
                                }

                                bmis.m_matchIds.Add(ms);

                                matchElement = matchElement.NextNamed(QN_GET_BET_MATCHES_MATCH);
                            }
                        }

                        // Raised inside the match_ids branch, so success needs both query and
                        // match_ids to be present.
                        fireGetBetMatchesSuccess(bmis);
                    }
                }
            }
        }

        private void fireGetBetMatchesSuccess(BetMatchIdsStruct bmis)
        {
            // Taking a local copy of the delegate keeps the null check and the call on the same
            // handler list.
            EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<BetMatchIdsStruct>> lOnGetBetMatchesSuccess = OnGetBetMatchesSuccess;

            if (lOnGetBetMatchesSuccess != null)
            {
                lOnGetBetMatchesSuccess(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<BetMatchIdsStruct>(bmis));
            }
        }

        private void fireGetBetMatchesError(string error)
        {
            // Uses the same copy-then-invoke pattern for failures.
            EventHandler<TalkEventArgsDef.GenericEventArgs1<string>> lOnGetBetMatchesError = OnGetBetMatchesError;

            if (lOnGetBetMatchesError != null)
            {
                lOnGetBetMatchesError(this, new TalkEventArgsDef.GenericEventArgs1<string>(error));
            }
        }
    }
}
