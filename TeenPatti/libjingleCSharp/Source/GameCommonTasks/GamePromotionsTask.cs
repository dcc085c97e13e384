using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.engine;

namespace libjingleCSharp.Source.GameCommonTasks
{
    /// <summary>
    /// Task to retrieve the list of promotion games from the lobby.
    /// </summary>
    public class GamePromotionsTask : XmppTask
    {
        /// <summary>
        /// Namespace for Promotional Games.
        /// </summary>
        protected static readonly String NS_MELVIZO_GAME_PROMOTIONS;

        // These are the QNames for the different fields returned in the promotional games get task response.
        protected static readonly QName QN_MELVIZO_GAME_PROMOTIONS_QUERY;
        protected static readonly QName QN_MELVIZO_GAME_PROMOTIONS_PLATFORM;
        protected static readonly QName QN_MELVIZO_GAME_PROMOTIONS_APP;
        protected static readonly QName QN_MELVIZO_GAME_PROMOTIONS_NAME;
        protected static readonly QName QN_MELVIZO_GAME_PROMOTIONS_IMAGEURL;
        protected static readonly QName QN_MELVIZO_GAME_PROMOTIONS_APPLINK;

        /// <summary>
        /// Event to send Promotional Games Get Response.
        /// </summary>
        public event EventHandler<GenericEventArgs1<List<PromotionalGame>>> OnPromotionalGamesSuccess;

        /// <summary>
        /// Event to send Promotional Games Get Error Response.
        /// </summary>
        public event EventHandler<GenericEventArgs1<String>> OnPromotionalGamesError;

        /// <summary>
        /// Unique Id to be used to identify package sent during game play.
        /// </summary>
        private static int nextId_;

        /// <summary>
        /// The identifier.
        /// </summary>
        protected String id_;

        /// <summary>
        /// The stanza.
        /// </summary>
        protected XmlElement stanza_;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:libjingleCSharp.Source.GameCommonTasks.GamePromotionsTask"/> class.
        /// </summary>
        /// <param name="parent">Parent.</param>
        public GamePromotionsTask(Task parent)
           : base(parent, HandlerLevel.HL_SINGLE)
        {
            // If no matching reply arrives within 30 seconds, OnTimeout raises
            // OnPromotionalGamesError with a fixed message.
            set_timeout_seconds(30);
        }

        /// <summary>
        /// Initializes the <see cref="T:libjingleCSharp.Source.GameCommonTasks.GamePromotionsTask"/> class.
        /// </summary>
        static GamePromotionsTask()
        {
            // Every element name shares this namespace, so response elements are matched on
            // namespace and local name together.
            NS_MELVIZO_GAME_PROMOTIONS = "game:iq:promotions";
            QN_MELVIZO_GAME_PROMOTIONS_QUERY = new QName(true, NS_MELVIZO_GAME_PROMOTIONS, "query");
            QN_MELVIZO_GAME_PROMOTIONS_PLATFORM = new QName(true, NS_MELVIZO_GAME_PROMOTIONS, "platform");
            QN_MELVIZO_GAME_PROMOTIONS_APP = new QName(true, NS_MELVIZO_GAME_PROMOTIONS, "app");
            QN_MELVIZO_GAME_PROMOTIONS_NAME = new QName(true, NS_MELVIZO_GAME_PROMOTIONS, "name");
            QN_MELVIZO_GAME_PROMOTIONS_IMAGEURL = new QName(true, NS_MELVIZO_GAME_PROMOTIONS, "imageurl");
            QN_MELVIZO_GAME_PROMOTIONS_APPLINK = new QName(true, NS_MELVIZO_GAME_PROMOTIONS, "applink");
            nextId_ = 0;
        }

        /// <summary>
        /// Gets the promotional games.
        /// </summary>
        /// <returns>The promotional games.</returns>
        /// <param name="server">Server.</param>
        /// <param name="platform">Platform.</param>
        public XmppReturnStatus GetPromotionalGames(Jid server, String platform)
        {
            // Can only be built from STATE_INIT with a non-null server. Otherwise it returns
            // BADSTATE and leaves any previously built stanza untouched.
            if (GetState() != TaskState.STATE_INIT || server == null)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            id_ = nextId();
            XmlElement stanza = MakeIq(XmppConstants.STR_GET, server, id_);
            XmlElement query = new XmlElement(QN_MELVIZO_GAME_PROMOTIONS_QUERY, true);
            stanza.AddElement(query);

            // The platform is sent as the text of a single platform element inside the query.
            XmlElement pl = new XmlElement(QN_MELVIZO_GAME_PROMOTIONS_PLATFORM);
            pl.AddText(platform);
            query.AddElement(pl);

            // Only stored here; ProcessStart sends it when the task runs.
            stanza_ = stanza;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Handles the stanza.
        /// </summary>
        /// <returns><c>true</c>, if stanza was handled, <c>false</c> otherwise.</returns>
        /// <param name="stanza">Stanza.</param>
        public override bool HandleStanza(XmlElement stanza)
        {
            // Any sender is accepted; the reply is matched only by iq id.
            Jid jid = XmppConstants.JID_EMPTY;

            if (!MatchResponseIqFromArbitrary(stanza, jid, id_))
            {
                return false;
            }

            // Events fire from HandleStanza. The queued stanza only lets ProcessResponse complete
            // the task.
            QueueStanza(stanza);
            // To parse resposne.
            parseResponse(stanza);
            return true;
        }

        /// <summary>
        /// Ons the timeout.
        /// </summary>
        /// <returns>The timeout.</returns>
        protected override TaskState OnTimeout()
        {
            // A timeout, an error type and a missing query all raise OnPromotionalGamesError. Only
            // the timeout carries text; the other two pass null.
            firePromotionalGamesGetErrorEvent("GamePromotionsTask task timeout.");
            return base.OnTimeout();
        }

        /// <summary>
        /// Processes the start.
        /// </summary>
        /// <returns>The start.</returns>
        protected override TaskState ProcessStart()
        {
            // A send failure ends the task in error without raising either event.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }

            return TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// Processes the response.
        /// </summary>
        /// <returns>The response.</returns>
        protected override TaskState ProcessResponse()
        {
            // One matching reply finishes the task.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }

            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// Gets the next identifier.
        /// </summary>
        /// <returns>The identifier.</returns>
        protected String nextId()
        {
            // Produces "GamePromotionsTask0", then "GamePromotionsTask1", and so on. The counter
            // is static, so ids stay unique across instances.
            StringBuilder sb = new StringBuilder("GamePromotionsTask");
            sb.Append(nextId_++);

            return sb.ToString();
        }

        /// <summary>
        /// Parses the response.
        /// </summary>
        /// <param name="stanza">Stanza.</param>
        protected void parseResponse(XmlElement stanza)
        {
            if (stanza == null)
            {
                return;
            }

            String type = stanza.Attr(XmppConstants.QN_TYPE);
            // A missing, empty or non-result type counts as an error, and no error text is read
            // from the reply.
            if (String.IsNullOrEmpty(type) || !type.Equals(XmppConstants.STR_RESULT))
            {
                firePromotionalGamesGetErrorEvent(null);
                return;
            }

            XmlElement query = stanza.FirstNamed(QN_MELVIZO_GAME_PROMOTIONS_QUERY);
            if (query == null)
            {
                firePromotionalGamesGetErrorEvent(null);
                return;
            }

            // A query with no app elements still succeeds, with an empty list.
            List<PromotionalGame> games = new List<PromotionalGame>();

            XmlElement appEl = query.FirstNamed(QN_MELVIZO_GAME_PROMOTIONS_APP);

            // Walks the sibling app elements in document order. A missing name, image or link
            // becomes null in that PromotionalGame; the entry is still kept.
            while (appEl != null)
            {
                XmlElement nameEl = appEl.FirstNamed(QN_MELVIZO_GAME_PROMOTIONS_NAME);
                String name = (nameEl == null ? null : nameEl.BodyText());
                XmlElement imgEl = appEl.FirstNamed(QN_MELVIZO_GAME_PROMOTIONS_IMAGEURL);
                String imgUrl = (imgEl == null ? null : imgEl.BodyText());
                XmlElement appLinkEl = appEl.FirstNamed(QN_MELVIZO_GAME_PROMOTIONS_APPLINK);
                String appLink = (appLinkEl == null ? null : appLinkEl.BodyText());

                PromotionalGame game = new PromotionalGame(name, imgUrl, appLink);
                games.Add(game);

                appEl = appEl.NextNamed(QN_MELVIZO_GAME_PROMOTIONS_APP);
            }

            firePromotionalGamesGetSuccessEvent(games);
        }

        /// <summary>
        /// Fires the promotional games get error event.
        /// </summary>
        /// <param name="error">Error.</param>
        protected void firePromotionalGamesGetErrorEvent(String error)
        {
            // Copying the delegate to a local means a listener removed between the check and the
            // call cannot cause a null dereference.
            EventHandler<GenericEventArgs1<String>> h = OnPromotionalGamesError;
            if (h != null)
            {
                h(this, new GenericEventArgs1<String>(error));
            }
        }

        /// <summary>
        /// Fires the promotional games get success event.
        /// </summary>
        /// <param name="games">Games.</param>
        protected void firePromotionalGamesGetSuccessEvent(List<PromotionalGame> games)
        {
            EventHandler<GenericEventArgs1<List<PromotionalGame>>> h = OnPromotionalGamesSuccess;
            if (h != null)
            {
                h(this, new GenericEventArgs1<List<PromotionalGame>>(games));
            }
        }
    }
}
