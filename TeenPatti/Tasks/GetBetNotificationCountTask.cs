/*
 * Fetches a bet notification count from the game server as an iq get and reports it through
 * events. requestBetNotificationCount prepares the request before the task starts, and
 * ProcessStart sends it. HandleStanza parses the matching reply at once in Signal, while
 * ProcessResponse only completes the task. The count is passed on as raw body text, not as a
 * number. A timeout or a failed send ends the task without any event.
 */
using System;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Interfaces.XMLLite;
using QName = libjingleCSharp.Source.XMLLite.QName;
using TalkEventArgsDef = libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace TeenPatti.Tasks
{
    public class GetBetNotificationCountTask : XmppTask
    {
        // getbetnotificationcount task success callback
        public event EventHandler<TalkEventArgsDef.GenericEventArgs1<string>> OnGetBetNotificationCountSuccess;

        // getbetnotificationcount task error callback
        public event EventHandler<TalkEventArgsDef.GenericEventArgs1<string>> OnGetBetNotificationCountError;


        /// <summary>
        /// The names used in the request and the reply are all qualified with this namespace.
        /// </summary>
        private static readonly string NS_GET_BET_NOTIFICATION_COUNT = "bet:iq:getbetnotificationcount";

        private static readonly QName QN_GET_BET_NOTIFICATION_COUNT_QUERY = new QName(true, NS_GET_BET_NOTIFICATION_COUNT, "query");
        private static readonly QName QN_GET_BET_NOTIFICATION_COUNT_ERROR = new QName(true, NS_GET_BET_NOTIFICATION_COUNT, "error");
        /// <summary>
        /// Read from under query in a result reply; when it is absent, the success event carries an
        /// empty string.
        /// </summary>
        private static readonly QName QN_GET_BET_NOTIFICATION_COUNT_NOTIF_COUNT = new QName(true, NS_GET_BET_NOTIFICATION_COUNT, "notification_count");
        

        private XmlElement stanza_;
        private String id_;
        /// <summary>
        /// Shared by all instances, so each request gets a new id suffix.
        /// </summary>
        private static int next_id = 0;


        public GetBetNotificationCountTask(Task parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            // OnTimeout runs if no reply completes the task within 30 seconds.
            set_timeout_seconds(30);
        }


        protected override libjingleCSharp.Source.talk_base.Task.TaskState OnTimeout()
        {
            // Ends quietly: neither the success nor the error event is raised on timeout.
            return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_DONE;
        }

        public XmppReturnStatus requestBetNotificationCount(Jid gameServer)
        {
            // Only a task that has not started can build its request.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            id_ = NextId();
            XmlElement outStanza = MakeIq("get", gameServer, id_);

            // The query carries no parameters.
            XmlElement queryElement = new XmlElement(QN_GET_BET_NOTIFICATION_COUNT_QUERY, true);
            outStanza.AddElement(queryElement);

            stanza_ = outStanza;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected String NextId()
        {
            // Ids look like GetBetNotificationCountTask0, GetBetNotificationCountTask1 and so on.
            StringBuilder sb = new StringBuilder("GetBetNotificationCountTask");
            sb.Append(next_id++);
            return sb.ToString();
        }

        protected override libjingleCSharp.Source.talk_base.Task.TaskState ProcessStart()
        {
            // A failed send ends the task in error.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_ERROR;
            }

            return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_RESPONSE;

        }

        protected override libjingleCSharp.Source.talk_base.Task.TaskState ProcessResponse()
        {
            // Waits for the queued reply, which Signal has already reported.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_BLOCKED;
            }
            return libjingleCSharp.Source.talk_base.Task.TaskState.STATE_DONE;

        }

        public override bool HandleStanza(XmlElement stanza)
        {
            Jid jid = XmppConstants.JID_EMPTY;
            // Replies to other ids are declined and left for other handlers.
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
            // A non-result reply becomes an error carrying the text of a top-level bet error
            // element, or empty text if there is none.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                String errorString = String.Empty;
                if (stanza.FirstNamed(QN_GET_BET_NOTIFICATION_COUNT_ERROR) != null)
                {
                    errorString = stanza.FirstNamed(QN_GET_BET_NOTIFICATION_COUNT_ERROR).BodyText();
                }
                fireGetBetNotificationCountError(errorString);
            }
            else if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                XmlElement queryElement = stanza.FirstNamed(QN_GET_BET_NOTIFICATION_COUNT_QUERY);
                // A result without query raises no event.
                if (queryElement != null)
                {
                    // Stays empty when the reply has no notification_count, so listeners then
                    // receive an empty string rather than a count.
                    String notificationCount = string.Empty;
                    XmlElement notifCountElement = queryElement.FirstNamed(QN_GET_BET_NOTIFICATION_COUNT_NOTIF_COUNT);
                    if (notifCountElement != null)
                    {
                        notificationCount = notifCountElement.BodyText();
                    }

                    fireGetBetNotificationCountSuccess(notificationCount);
                }
            }
        }

        private void fireGetBetNotificationCountSuccess(string notificationCount)
        {
            // A local copy of the delegate makes the null check and the call see the same
            // handlers.
            EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>> lOnGetBetNotificationCountSuccess = OnGetBetNotificationCountSuccess;

            if (lOnGetBetNotificationCountSuccess != null)
            {
                lOnGetBetNotificationCountSuccess(this, new libjingleCSharp.Source.talk_base.TalkEventArgs.GenericEventArgs1<string>(notificationCount));
            }
        }

        private void fireGetBetNotificationCountError(string error)
        {
            EventHandler<TalkEventArgsDef.GenericEventArgs1<string>> lOnGetBetNotificationCountError = OnGetBetNotificationCountError;

            if (lOnGetBetNotificationCountError != null)
            {
                lOnGetBetNotificationCountError(this, new TalkEventArgsDef.GenericEventArgs1<string>(error));
            }
        }
    }
}
