namespace TeenPatti.Tasks
{
    using System;

    using libjingleCSharp.Interfaces.XMLLite;
    using libjingleCSharp.Source.talk_base;
    using libjingleCSharp.Source.talk_base.TalkEventArgs;
    using libjingleCSharp.Source.XMLLite;
    using libjingleCSharp.Source.XMPP;
    using TeenPatti.Structs;
    using TeenPatti.Utils;

    /// <summary>
    /// Task to send the getThemeStoreItems request.  
    /// </summary>
    public class GetThemeStoreItemsTask : XmppTask
    {
        /// <summary>
        /// Name space.
        /// </summary>
        protected static readonly string NS_THEME_ITEMS = "game:iq:themeitems";

        /// <summary>
        /// QName of query
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_QUERY = new QName(true, NS_THEME_ITEMS, "query");

        /// <summary>
        /// QName of Theme items count
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_ITEMSCOUNT = new QName(true, NS_THEME_ITEMS, "count");

        /// <summary>
        /// QName of URL
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_IMAGEURL = new QName(true, NS_THEME_ITEMS, "url");

        /// <summary>
        /// QName of category.
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_CATEGORY = new QName(true, NS_THEME_ITEMS, "category");

        /// <summary>
        /// QName of category type attribute.
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_CATEGORY_TYPE = new QName(true, string.Empty, "ctype");

        /// <summary>
        /// QName of theme item
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_CATEGORY_ITEM = new QName(true, NS_THEME_ITEMS, "themeitem");

        /// <summary>
        /// QName of Hash.
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_ITEM_HASH = new QName(true, NS_THEME_ITEMS, "hash");

        /// <summary>
        /// QName of name.
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_ITEM_NAME = new QName(true, NS_THEME_ITEMS, "name");

        /// <summary>
        /// QName of cost
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_ITEM_COST = new QName(true, NS_THEME_ITEMS, "cost");

        /// <summary>
        /// QName of index.
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_ITEM_INDEX = new QName(true, NS_THEME_ITEMS, "index");

        /// <summary>
        /// QName of detail hash
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_ITEM_DETAILHASH = new QName(true, NS_THEME_ITEMS, "sshash");

        /// <summary>
        /// QName of ItemDetailUrl.
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_IMAGEDETAILURL = new QName(true, NS_THEME_ITEMS, "ssurl");

        /// <summary>
        /// QName of default theme flag.
        /// </summary>
        protected static readonly QName QN_THEME_ITEMS_ITEM_DEFAULT_THEME = new QName(true, NS_THEME_ITEMS, "default_theme");

        /// <summary>
        /// The id for each task.
        /// </summary>
        protected static int next_id = 0;

        /// <summary>
        /// The id_.
        /// </summary>
        private string id_;

        /// <summary>
        /// The stanza_.
        /// </summary>
        private XmlElement stanza_;

        /// <summary>
        /// Theme Hash.
        /// </summary>
        private string themeHash_;

        /// <summary>
        /// Returns a new GetThemeStoreItemsTask class.
        /// </summary>
        /// <param name="parent">
        /// Parent Task.
        /// </param>
        public GetThemeStoreItemsTask(Task parent) : base(parent, HandlerLevel.HL_SINGLE)
        {
            // If no matching reply arrives within 30 seconds, OnTimeout reports an error to the
            // listeners.
            set_timeout_seconds(30);
        }

        /// <summary>
        /// Report getThemeStoreItems successfull.
        /// </summary>
        public event EventHandler<GenericEventArgs2<string, VirtualThemeStore>> OnThemeStoreItemsSuccess;

        /// <summary>
        /// Report getThemeStoreItems Error.
        /// </summary>
        public event EventHandler<GenericEventArgs1<string>> OnThemeStoreItemsError;

        /// <summary>
        /// Descructor
        /// </summary>
        public override void Destructor()
        {
            // The base teardown runs first. Clearing both events afterwards drops the subscriber
            // references, so no listener is called back from a destroyed task.
            base.Destructor();
            OnThemeStoreItemsSuccess = null;
            OnThemeStoreItemsError = null;
        }

        /// <summary>
        /// Send the request to get theme store details.
        /// </summary>
        /// <param name="server">
        /// The server.
        /// </param>
        /// <param name="themeHash">
        /// The theme Hash.
        /// </param>
        /// <returns>
        /// The <see cref="XmppReturnStatus"/>.
        /// </returns>
        public XmppReturnStatus getThemeStoreItems(Jid server, string themeHash)
        {
            // The request can only be built before the task starts. A call after that returns
            // BADSTATE and leaves themeHash_, id_ and stanza_ unchanged.
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            // This is kept only to be handed back with the success event. The request itself does
            // not carry the hash.
            themeHash_ = themeHash;
            id_ = NextId();
            XmlElement stanza = MakeIq(XmppConstants.STR_GET, server, id_);
            XmlElement getTypeQuery = new XmlElement(QN_THEME_ITEMS_QUERY, true);
            stanza.AddElement(getTypeQuery);
            // ProcessStart sends this stanza, so getThemeStoreItems must succeed before the task
            // is started.
            stanza_ = stanza;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// The function to generate the next task id.
        /// </summary>
        /// <returns>
        /// The TaskId.
        /// </returns>
        private string NextId()
        {
            // next_id is static and shared by all instances. Successive requests get
            // "GetThemeStoreItemsTask0", then "GetThemeStoreItemsTask1", and so on.
            return "GetThemeStoreItemsTask" + next_id++;
        }

        /// <summary>
        /// Overriden event Task timeout event.
        /// </summary>
        /// <returns>
        /// The <see cref="TaskState"/>.
        /// </returns>
        protected override TaskState OnTimeout()
        {
            // After reporting the timeout, the resulting state is left to the base class rather
            // than forced to done.
            FireGetThemeStoreItemsError("Task timeout! Try again later.");

            return base.OnTimeout();
        }

        /// <summary>
        /// Overriden event Task Started event.
        /// </summary>
        /// <returns>
        /// The <see cref="TaskState"/>.
        /// </returns>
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
        /// Overridden  Response Event.
        /// </summary>
        /// <returns>
        /// The <see cref="TaskState"/>.
        /// </returns>
        protected override TaskState ProcessResponse()
        {
            // HandleStanza has already parsed and reported the reply; this only consumes the
            // queued stanza. With nothing queued yet, the task blocks until a reply arrives.
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }

            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// Overridden Xmpptask handle stanza.
        /// </summary>
        /// <param name="stanza">
        /// Xml Stanza.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public override bool HandleStanza(XmlElement stanza)
        {
            Jid expectedFrom = XmppConstants.JID_EMPTY;
            // Only an iq reply carrying this task's id is taken. Returning false leaves every
            // other stanza to other handlers.
            if (!MatchResponseIqFromArbitrary(stanza, expectedFrom, id_))
            {
                return false;
            }

            // Queueing wakes ProcessResponse. The listeners are notified here, before the task
            // reaches its done state.
            QueueStanza(stanza);
            ParseResponse(stanza);
            return true;
        }

        /// <summary>
        /// Function to Parse the getThemeStoreItems Receive  Response.
        /// </summary>
        /// <param name="stanza">
        /// Response Stanza.
        /// </param>
        protected void ParseResponse(XmlElement stanza)
        {
            // Any type other than result is reported with a fixed message. No detail from the
            // reply is passed on.
            if (!stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_RESULT))
            {
                // Notify the listener of this error.
                FireGetThemeStoreItemsError("Retrieving store items error.");
            }
            else
            {
                // Each successful reply builds a new store object, which listeners receive
                // together with themeHash_.
                VirtualThemeStore vtStore = new VirtualThemeStore();
                XmlElement response = stanza.FirstNamed(QN_THEME_ITEMS_QUERY);
                // The count text must be a whole number, or Convert.ToInt32 throws. When the
                // element is absent, m_imagesPerRow keeps its default.
                XmlElement countElement = response.FirstNamed(QN_THEME_ITEMS_ITEMSCOUNT);
                if (countElement != null)
                {
                    vtStore.m_imagesPerRow = Convert.ToInt32(countElement.BodyText());
                }

                XmlElement imageUrlElement = response.FirstNamed(QN_THEME_ITEMS_IMAGEURL);
                if (imageUrlElement != null)
                {
                    vtStore.m_themeImageUrl = imageUrlElement.BodyText();
                }

                // Categories are read in document order, one VirtualThemeCategory per category
                // element. A category with no theme items is still added, with an empty list.
                XmlElement categoryTypeElement = response.FirstNamed(QN_THEME_ITEMS_CATEGORY);
                while (categoryTypeElement != null)
                {
                    VirtualThemeCategory vthemeCat = new VirtualThemeCategory();

                    // ctype is an attribute, so its QName uses an empty namespace: unprefixed XML
                    // attributes belong to no namespace. When ctype is absent, CategoryName keeps
                    // its default.
                    if (categoryTypeElement.HasAttr(QN_THEME_ITEMS_CATEGORY_TYPE))
                    {
                        vthemeCat.CategoryName = categoryTypeElement.Attr(QN_THEME_ITEMS_CATEGORY_TYPE);
                    }

                    // Theme items inside the category are walked the same way and appended in the
                    // order received.
                    XmlElement virtualThemesElement = categoryTypeElement.FirstNamed(QN_THEME_ITEMS_CATEGORY_ITEM);

                    while (virtualThemesElement != null)
                    {
                        VirtualTheme vTheme = new VirtualTheme();
                        // Every child of a theme item is optional. A missing one leaves that
                        // property at its VirtualTheme default.
                        XmlElement hashElement = virtualThemesElement.FirstNamed(QN_THEME_ITEMS_ITEM_HASH);

                        if (hashElement != null)
                        {
                            vTheme.ThemeHash = hashElement.BodyText();
                        }

                        XmlElement nameElement = virtualThemesElement.FirstNamed(QN_THEME_ITEMS_ITEM_NAME);
                        if (nameElement != null)
                        {
                            vTheme.ThemeName = Util.GetThemecontinuousName(nameElement.BodyText());
                        }

                        XmlElement costElement = virtualThemesElement.FirstNamed(QN_THEME_ITEMS_ITEM_COST);
                        if (costElement != null)
                        {
                            vTheme.ThemeCost = costElement.BodyText();
                        }

                        XmlElement indexElement = virtualThemesElement.FirstNamed(QN_THEME_ITEMS_ITEM_INDEX);
                        if (indexElement != null)
                        {
                            // As with count, the index text must be a whole number for
                            // Convert.ToInt32.
                            vTheme.ThemeIndex = Convert.ToInt32(indexElement.BodyText());
                        }

                        // The same url name that gives the store-level m_themeImageUrl is read
                        // here for each theme item.
                        XmlElement urlElement = virtualThemesElement.FirstNamed(QN_THEME_ITEMS_IMAGEURL);
                        if (urlElement != null)
                        {
                            vTheme.ThemeUrl = urlElement.BodyText();
                        }

                        XmlElement detailhashElement = virtualThemesElement.FirstNamed(QN_THEME_ITEMS_ITEM_DETAILHASH);
                        if (detailhashElement != null)
                        {
                            vTheme.ThemeDetailHash = detailhashElement.BodyText();
                        }

                        XmlElement detailUrlElement = virtualThemesElement.FirstNamed(QN_THEME_ITEMS_IMAGEDETAILURL);
                        if (detailUrlElement != null)
                        {
                            vTheme.ThemeDetailUrl = detailUrlElement.BodyText();
                        }

                        // Only the presence of default_theme matters; its text is ignored. Without
                        // it, ThemeDefault stays as constructed.
                        XmlElement defaultElement = virtualThemesElement.FirstNamed(QN_THEME_ITEMS_ITEM_DEFAULT_THEME);
                        if (defaultElement != null)
                        {
                            vTheme.ThemeDefault = true;
                        }

                        vthemeCat.m_virtualThemes.Add(vTheme);
                        virtualThemesElement = virtualThemesElement.NextNamed(QN_THEME_ITEMS_CATEGORY_ITEM);
                    }

                    vtStore.m_themeCategories.Add(vthemeCat);

                    categoryTypeElement = categoryTypeElement.NextNamed(QN_THEME_ITEMS_CATEGORY);
                }

                // Notify the listener of this success message.
                FireGetThemeStoreItemsSuccess(themeHash_, vtStore);
            }
        }

        /// <summary>
        /// This function used to notify getThemeStoreItems Successfull.
        /// </summary>
        /// <param name="themeHash">
        /// The theme Hash.
        /// </param>
        /// <param name="vtStore">
        /// virtual theme store Item.
        /// </param>
        protected virtual void FireGetThemeStoreItemsSuccess(string themeHash, VirtualThemeStore vtStore)
        {
            // When there are no subscribers, the event is skipped.
            if (OnThemeStoreItemsSuccess != null)
            {
                this.OnThemeStoreItemsSuccess(this, new GenericEventArgs2<string, VirtualThemeStore>(themeHash, vtStore));
            }
        }

        /// <summary>
        /// This function used to notify getThemeStoreItems Error.
        /// </summary>
        /// <param name="error">
        /// string containing the reason for the error.
        /// </param>
        protected virtual void FireGetThemeStoreItemsError(string error)
        {
            if (OnThemeStoreItemsError != null)
            {
                this.OnThemeStoreItemsError(this, new GenericEventArgs1<string>(error));
            }
        }
    }
}
