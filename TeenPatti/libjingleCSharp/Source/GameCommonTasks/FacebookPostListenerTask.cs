using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace libjingleCSharp.Source.GameCommonTasks
{
    /// <summary>
    /// Task to subscribe for Facebook post events.
    /// </summary>
    public class FacebookPostListenerTask : XmppTask
    {
        /// <summary>
        /// Namespace for FacebookPostListener.
        /// </summary>
        private static readonly String NS_MELVIZO_GAME_FB_POST;

        /// <summary>
        /// QName of the query element.
        /// </summary>
        private static readonly QName QN_MELVIZO_GAME_FB_POST_QUERY;

        /// <summary>
        /// QName of the post element.
        /// </summary>
        private static readonly QName QN_MELVIZO_GAME_FB_POST_POST;

        /// <summary>
        /// Raised with the body text of a post element received in an fbpost set iq.
        /// </summary>
        public event EventHandler<GenericEventArgs1<String>> OnFbPostRequest;

        /// <summary>
        /// Constructor for FacebookPostListenerTask.
        /// </summary>
        /// <param name="parent">Parent task.</param>
        public FacebookPostListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }

        static FacebookPostListenerTask()
        {
            NS_MELVIZO_GAME_FB_POST = "game:iq:fbpost";
            QN_MELVIZO_GAME_FB_POST_QUERY =
                    new QName(true, NS_MELVIZO_GAME_FB_POST, "query");
            QN_MELVIZO_GAME_FB_POST_POST =
                    new QName(true, NS_MELVIZO_GAME_FB_POST, "post");
        }

        /// <summary>
        /// Handle incoming stanza.
        /// </summary>
        /// <param name="stanza">Incoming stanza.</param>
        /// <returns>Whether stanza was handled.</returns>
        public override bool HandleStanza(XmlElement stanza)
        {
            // We're looking specifically for fbpost set iq stanzas.
            if (!MatchRequestIq(stanza, "set", QN_MELVIZO_GAME_FB_POST_QUERY))
            {
                return false;
            }

            // Only set iq requests carrying the fbpost query are queued; returning false leaves
            // every other stanza unclaimed by this task.
            QueueStanza(stanza);
            return true;
        }

        /// <summary>
        /// Process the start transition.  If the queue is empty we block until
        /// more stanzas become available.  Otherwise we process each stanza in
        /// turn and fire the post request event.
        /// </summary>
        /// <returns>Health check of the task.</returns>
        protected override TaskState ProcessStart()
        {
            // Get the next stanza off the queue.
            XmlElement stanza = NextStanza();
            // While the queue is empty the task waits in the blocked state.
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }

            XmlElement query = stanza.FirstNamed(QN_MELVIZO_GAME_FB_POST_QUERY);
            if (query != null)
            {
                // Only the first post element of each query is passed on. Stanzas without a query
                // or post element are consumed without raising the event.
                XmlElement postEl = query.FirstNamed(QN_MELVIZO_GAME_FB_POST_POST);
                if (postEl != null)
                {
                    FireFbPostRequestEvent(postEl.BodyText());
                }
            }

            // Staying in STATE_START makes this a long-lived listener that handles one stanza per
            // pass and never finishes on its own.
            return TaskState.STATE_START;
        }

        protected virtual void FireFbPostRequestEvent(String e)
        {
            EventHandler<GenericEventArgs1<String>> h = OnFbPostRequest;
            if (h != null)
            {
                h(this, new GenericEventArgs1<String>(e));
            }
        }
    }
}
