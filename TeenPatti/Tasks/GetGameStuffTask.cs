/*
 * Fetches a bundle of game settings from an XMPP server with one IQ get and reports the outcome
 * through two events. A caller subscribes, then calls GetGameStuff while the task is still in its
 * initial state to build the request. The task framework then runs ProcessStart to send it and
 * ProcessResponse to wait for the reply. HandleStanza claims the matching reply, queues it so
 * ProcessResponse can finish, and parses it straight away. ParseResponse fills the shared
 * inviteData object with ad items, invite and sharing texts and diamond-to-chip rates and raises
 * OnGameStuffSuccess, or raises OnGameStuffError for a non-result reply; a timeout also raises
 * OnGameStuffError.
 */
namespace TeenPatti.Tasks {
    using System;
    using System.Collections.Generic;
    using System.Text;

    using libjingleCSharp.Source.XMLLite;
    using libjingleCSharp.Source.XMPP;
    using libjingleCSharp.Source.talk_base;
    using libjingleCSharp.Source.talk_base.TalkEventArgs;
    using libjingleCSharp.Interfaces.XMLLite;
    using TeenPatti.Structs;

    public class GetGameStuffTask : XmppTask {
        /// <summary>
        /// Raised from ParseResponse with the filled inviteData object, but only when the reply is
        /// a result that contains a query element; a result without one raises neither event.
        /// </summary>
        public event EventHandler<GenericEventArgs1<GameStuffData>> OnGameStuffSuccess = null;
        /// <summary>
        /// Carries the error element's text, a fixed fallback message when the reply has no error
        /// element, or an empty string when the task times out.
        /// </summary>
        public event EventHandler<GenericEventArgs1<string>> OnGameStuffError = null;
        /// <summary>
        /// Every element this task builds or reads, from the query down to the sharing children, is
        /// named in this one namespace.
        /// </summary>
        protected static readonly string NS_MELVIZO_GAMESTUFF = @"teenpatti:iq:gamestuff";
        protected static readonly QName QN_MELVIZO_GAMESTUFF_QUERY = new QName(true, NS_MELVIZO_GAMESTUFF, "query");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_AD_INFO = new QName(true, NS_MELVIZO_GAMESTUFF, "ad_info");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_AD_ITEM = new QName(true, NS_MELVIZO_GAMESTUFF, "ad_item");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_AD_IMAGE_URL = new QName(true, NS_MELVIZO_GAMESTUFF, "ad_image_url");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_ACTION_KEY = new QName(true, NS_MELVIZO_GAMESTUFF, "action_key");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_ACTION_DATA = new QName(true, NS_MELVIZO_GAMESTUFF, "action_data");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_DEEP_LINK = new QName(true, NS_MELVIZO_GAMESTUFF, "deep_link");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_DIAMOND_TO_CHIPS = new QName(true, NS_MELVIZO_GAMESTUFF, "diamond_to_chips");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_DIAMOND_CONVERSION = new QName(true, NS_MELVIZO_GAMESTUFF, "diamond_conversion");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_DIAMOND = new QName(true, NS_MELVIZO_GAMESTUFF, "diamonds");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_CHIPS = new QName(true, NS_MELVIZO_GAMESTUFF, "chips");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_INVITE_FEATURE_INFO = new QName(true, NS_MELVIZO_GAMESTUFF, "invite_feature_info");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_CONSUMED_MSG = new QName(true, NS_MELVIZO_GAMESTUFF, "consumed_msg");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_INVITE_INCENTIVE = new QName(true, NS_MELVIZO_GAMESTUFF, "invite_incentive");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_INVITE_CODE = new QName(true, NS_MELVIZO_GAMESTUFF, "invite_code");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_FB_SHARING = new QName(true, NS_MELVIZO_GAMESTUFF, "fb_sharing");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_WATSAPP_SHARING = new QName(true, NS_MELVIZO_GAMESTUFF, "watsapp_sharing");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_SHARING_MSG = new QName(true, NS_MELVIZO_GAMESTUFF, "msg");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_SHARING_URL = new QName(true, NS_MELVIZO_GAMESTUFF, "tpl_deep_link");
        protected static readonly QName QN_MELVIZO_GAMESTUFF_ERROR = new QName(true, NS_MELVIZO_GAMESTUFF, "error");
        /// <summary>
        /// Shared by every instance of this class, so ids run GetGameStuffTask0, GetGameStuffTask1
        /// and so on across tasks rather than restarting per task.
        /// </summary>
        protected static int next_id = 0;
        /// <summary>
        /// One object per task; ParseResponse writes into it and hands this same instance to the
        /// success handler, so a field whose element the reply omits keeps the value it already
        /// had.
        /// </summary>
        private GameStuffData inviteData = new GameStuffData();
        /// <summary>
        /// Id of the outgoing IQ, set in GetGameStuff and used by HandleStanza to pick out the
        /// reply.
        /// </summary>
        private String id_;
        /// <summary>
        /// The request built by GetGameStuff and sent later by ProcessStart.
        /// </summary>
        private XmlElement stanza_;
        /// <summary>
        /// Uses the HL_SINGLE handler level and a 30-second timeout; if no reply arrives in that
        /// window OnTimeout reports an error.
        /// </summary>
        public GetGameStuffTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE) {
            set_timeout_seconds(30);
        }
        /// <summary>
        /// Clears both events after the base cleanup so no subscriber is invoked by this task
        /// afterwards.
        /// </summary>
        public override void Destructor() {
            base.Destructor();
            OnGameStuffSuccess = null;
            OnGameStuffError = null;
        }

        /// <summary>
        /// Only prepares the request; nothing is sent until the task runs ProcessStart. Returns
        /// XMPP_RETURN_BADSTATE once the task has left STATE_INIT, so each instance serves a single
        /// request.
        /// </summary>
        public XmppReturnStatus GetGameStuff(Jid server) {
            if (GetState() != TaskState.STATE_INIT)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            id_ = NextId();
            XmlElement iq = MakeIq(XmppConstants.STR_GET, server, id_);
            // The request body is an empty query element in the gamestuff namespace; it carries no
            // parameters.
            XmlElement ele = new XmlElement(QN_MELVIZO_GAMESTUFF_QUERY, true);
            iq.AddElement(ele);
            stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }
        /// <summary>
        /// Virtual so a subclass can use another id scheme; the post-increment means the first id
        /// ends in 0.
        /// </summary>
        protected virtual String NextId() {
            StringBuilder sb = new StringBuilder("GetGameStuffTask");
            sb.Append(next_id++);
            return sb.ToString();
        }
        /// <summary>
        /// Reports the timeout through the error event with an empty message before the base class
        /// handles the state change.
        /// </summary>
        protected override TaskState OnTimeout() {
            FireGetGameStuffError(String.Empty);
            return base.OnTimeout();
        }
        /// <summary>
        /// Sends the stanza built by GetGameStuff; a send failure ends the task in STATE_ERROR,
        /// otherwise the task moves on to wait for the reply.
        /// </summary>
        protected override TaskState ProcessStart() {
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
                return TaskState.STATE_ERROR;
            return TaskState.STATE_RESPONSE;
        }
        /// <summary>
        /// The reply has already been parsed in HandleStanza; this step stays BLOCKED until that
        /// stanza is queued and then finishes the task.
        /// </summary>
        protected override TaskState ProcessResponse() {
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;
            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// Claims a stanza only when it is a response IQ matching id_, with JID_EMPTY given as the
        /// sender; otherwise it returns false and declines it. Queuing before parsing lets
        /// ProcessResponse reach STATE_DONE, while the events themselves fire here, during stanza
        /// dispatch.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza) {
            Jid f = XmppConstants.JID_EMPTY;
            if (!MatchResponseIqFromArbitrary(stanza, f, id_))
                return false;
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        protected void ParseResponse(XmlElement stanza) {
            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // Any type other than result counts as failure; the error text is taken from an error
            // element in the gamestuff namespace when the reply has one.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT)) {
                string error;
                XmlElement err = stanza.FirstNamed(QN_MELVIZO_GAMESTUFF_ERROR);
                if (err != null) {
                    error = err.BodyText();
                } else {
                    error = "Can't retrive game levels from server.";
                }
                FireGetGameStuffError(error);
            } else {
                // A result without a query element raises no event at all.
                XmlElement query = stanza.FirstNamed(QN_MELVIZO_GAMESTUFF_QUERY);
                if (query != null) {
                    // Ads are keyed by their action_key text, so two ad_item elements with the
                    // same action_key make Dictionary.Add throw ArgumentException.
                    Dictionary<string, AdInfoData> adItemMap = new Dictionary<string, AdInfoData>();
                    XmlElement ad_info = query.FirstNamed(QN_MELVIZO_GAMESTUFF_AD_INFO);
                    if (ad_info != null) {
                        XmlElement ad_item = ad_info.FirstNamed(QN_MELVIZO_GAMESTUFF_AD_ITEM);
                        while (ad_item != null) {
                            AdInfoData adInfoData = new AdInfoData();
                            XmlElement ad_image_url = ad_item.FirstNamed(QN_MELVIZO_GAMESTUFF_AD_IMAGE_URL);
                            if (ad_image_url != null) {
                                adInfoData.adimageurl = ad_image_url.BodyText();
                            }
                            XmlElement action_key = ad_item.FirstNamed(QN_MELVIZO_GAMESTUFF_ACTION_KEY);
                            if (action_key != null) {
                                adInfoData.actionkey = (action_key.BodyText());
                            }
                            XmlElement action_data = ad_item.FirstNamed(QN_MELVIZO_GAMESTUFF_ACTION_DATA);
                            if (action_data != null) {
                                adInfoData.actiondata = (action_data.BodyText());
                            }
                            XmlElement deep_link = ad_item.FirstNamed(QN_MELVIZO_GAMESTUFF_DEEP_LINK);
                            if (deep_link != null) {
                                adInfoData.deeplinkURL = deep_link.BodyText();
                            }
                            // Moves to the next sibling ad_item; the loop ends when NextNamed
                            // finds none.
                            ad_item = ad_item.NextNamed(QN_MELVIZO_GAMESTUFF_AD_ITEM);
                            adItemMap.Add(adInfoData.actionkey, adInfoData);
                        }
                        // Assigned only when ad_info is present; otherwise the ad map keeps
                        // whatever value inviteData already held.
                        inviteData.aditemMap = adItemMap;
                    }
                    // Each invite field is set only when its own element is present.
                    XmlElement invite_feature_info = query.FirstNamed(QN_MELVIZO_GAMESTUFF_INVITE_FEATURE_INFO);
                    if (invite_feature_info != null) {
                        XmlElement consumedMsg = invite_feature_info.FirstNamed(QN_MELVIZO_GAMESTUFF_CONSUMED_MSG);
                        if(consumedMsg != null) {
                            inviteData.consumed_msg = consumedMsg.BodyText();
                        }
                        XmlElement inviteIncentive = invite_feature_info.FirstNamed(QN_MELVIZO_GAMESTUFF_INVITE_INCENTIVE);
                        if (inviteIncentive != null) {
                            inviteData.invite_incentive = inviteIncentive.BodyText();
                        }
                        XmlElement inviteCode = invite_feature_info.FirstNamed(QN_MELVIZO_GAMESTUFF_INVITE_CODE);
                        if(inviteCode != null) {
                            inviteData.invite_code = inviteCode.BodyText();
                        }
                        // The WhatsApp and Facebook blocks share one shape, a msg child and a
                        // tpl_deep_link child, and are read into separate fields.
                        XmlElement watsapp_sharing = invite_feature_info.FirstNamed(QN_MELVIZO_GAMESTUFF_WATSAPP_SHARING);
                        if (watsapp_sharing != null) {
                            XmlElement msg = watsapp_sharing.FirstNamed(QN_MELVIZO_GAMESTUFF_SHARING_MSG);
                            if (msg != null) {
                                inviteData.watsapp_sharing_msg = msg.BodyText();
                            }
                            XmlElement url = watsapp_sharing.FirstNamed(QN_MELVIZO_GAMESTUFF_SHARING_URL);
                            if (url != null) {
                                inviteData.watsapp_sharing_url = url.BodyText();
                            }
                        }
                        XmlElement fb_sharing = invite_feature_info.FirstNamed(QN_MELVIZO_GAMESTUFF_FB_SHARING);
                        if (fb_sharing != null) {
                            XmlElement msg = fb_sharing.FirstNamed(QN_MELVIZO_GAMESTUFF_SHARING_MSG);
                            if (msg != null) {
                                inviteData.fb_sharing_msg = msg.BodyText();
                            }
                            XmlElement url = fb_sharing.FirstNamed(QN_MELVIZO_GAMESTUFF_SHARING_URL);
                            if (url != null) {
                                inviteData.fb_sharing_url = url.BodyText();
                            }
                        }
                    }
                    XmlElement diamond_to_chip = query.FirstNamed(QN_MELVIZO_GAMESTUFF_DIAMOND_TO_CHIPS);
                    if(diamond_to_chip != null) {
                        // Convert.ToInt32 throws FormatException or OverflowException when the
                        // text is not a 32-bit integer.
                        inviteData.diamond_to_chips = Convert.ToInt32(diamond_to_chip.BodyText());
                    }
                    // Each sibling diamond_conversion element adds one entry from its diamonds
                    // text to its chips text; for example diamonds 10 and chips 5000 store "10" to
                    // "5000". A missing child leaves an empty string, and a repeated diamonds
                    // value makes Add throw.
                    Dictionary<string, string> diamond_chips = new Dictionary<string, string>();
                    XmlElement diamond_conver = query.FirstNamed(QN_MELVIZO_GAMESTUFF_DIAMOND_CONVERSION);
                    while (diamond_conver != null) {
                        string dia = string.Empty;
                        string cips = string.Empty;
                        XmlElement diamonds = diamond_conver.FirstNamed(QN_MELVIZO_GAMESTUFF_DIAMOND);
                        if (diamonds != null) {
                            dia = diamonds.BodyText();
                        }
                        XmlElement chips = diamond_conver.FirstNamed(QN_MELVIZO_GAMESTUFF_CHIPS);
                        if(chips != null) {
                            cips = chips.BodyText();
                        }
                        diamond_conver = diamond_conver.NextNamed(QN_MELVIZO_GAMESTUFF_DIAMOND_CONVERSION);
                        diamond_chips.Add(dia, cips);
                    }
                    // Unlike the ad map, this is always replaced, with an empty dictionary when
                    // the query has no diamond_conversion element.
                    inviteData.diamond_chips = diamond_chips;
                    FireGetGameStuffSuccess(inviteData);
                }
            }
        }
        /// <summary>
        /// Reads the event into a local first so the null check and the call use the same delegate
        /// even if subscribers change in between.
        /// </summary>
        protected virtual void FireGetGameStuffSuccess(GameStuffData inviteData) {
            EventHandler<GenericEventArgs1<GameStuffData>> handler = OnGameStuffSuccess;
            if (handler != null) {
                handler(this, new GenericEventArgs1<GameStuffData>(inviteData));
            }
        }
        /// <summary>
        /// Same local-copy pattern as the success path; the message is empty when raised from
        /// OnTimeout.
        /// </summary>
        protected virtual void FireGetGameStuffError(String str) {
            EventHandler<GenericEventArgs1<string>> handler = OnGameStuffError;
            if (handler != null) {
                handler(this, new GenericEventArgs1<string>(str));
            }
        }
    }
}
