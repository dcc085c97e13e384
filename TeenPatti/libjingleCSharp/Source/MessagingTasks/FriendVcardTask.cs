/*
 * Runs one request and reply over a custom vcard IQ namespace, either fetching a friend's photo or
 * uploading the user's own vcard. The caller builds the stanza with SendGet or SetVcard while the
 * task is still in STATE_INIT, and it is kept in stanza_. ProcessStart sends it, HandleStanza
 * queues only the reply whose id matches id_, and ProcessResponse turns that reply into
 * VCardUpdated, VCardSet or VCardError. The set_ flag, chosen by whichever builder ran last, tells
 * ProcessResponse which kind of reply to expect, and a timeout also ends in VCardError.
 */
using System;
using System.Text;

using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;

using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.engine;

namespace libjingleCSharp.Source.MessagingTasks
{
    #region Event Args

    /// <summary>
    /// Carries the result of a photo lookup or a failure: the requested id, the caller's hash and
    /// file name passed back unchanged, and the decoded image bytes.
    /// </summary>
    public class FriendVCardEventArgs : EventArgs
    {
        public FriendVCardEventArgs()
        {

        }

        public string FBId
        {
            get;
            set;
        }

        public string Hash
        {
            get;
            set;
        }

        public string FileName
        {
            get;
            set;
        }

        /// <summary>
        /// Decoded photo bytes; null when the reply body was empty or not valid base64, and never
        /// set on error events.
        /// </summary>
        public byte[] image
        {
            get;
            set;
        }
    }


	#endregion
    public class FriendsVcardTask : XmppTask
    {
        /// <summary>
        /// These instance initializers can read the static NS_MELVIZO_VCARD because static fields
        /// are initialized before any instance is constructed.
        /// </summary>
        protected QName QN_MELVIZO_VCARD_QUERY = new QName(true, NS_MELVIZO_VCARD, "query");
        protected QName QN_MELVIZO_VCARD_FBID = new QName(true, NS_MELVIZO_VCARD, "fb_id");
        protected QName QN_MELVIZO_VCARD_VCARD = new QName(true, NS_MELVIZO_VCARD, "vcard");
        protected QName QN_MELVIZO_VCARD_DOMAIN = new QName(true, NS_MELVIZO_VCARD, "domain");
        /// <summary>
        /// Same local name as QN_MELVIZO_VCARD_FBID, so a set request carries the user id in the
        /// same fb_id element that a get request uses.
        /// </summary>
        protected QName QN_MELVIZO_VCARD_USERID = new QName(true, NS_MELVIZO_VCARD, "fb_id");
        protected QName QN_MELVIZO_VCARD_BINVAL = new QName(true, NS_MELVIZO_VCARD, "BINVAL");
        protected QName QN_MELVIZO_VCARD_TYPE = new QName(true, NS_MELVIZO_VCARD, "TYPE");
        protected QName QN_MELVIZO_VCARD_NICK_NAME = new QName(true, NS_MELVIZO_VCARD, "NICKNAME");
        protected QName QN_MELVIZO_VCARD_PHOTO = new QName(true, NS_MELVIZO_VCARD, "PHOTO");

        # region events

        /// <summary>
        /// Raised with the vcard given to SetVcard once the server answers the set with a result.
        /// </summary>
        public event EventHandler<TalkEventArgs.GenericEventArgs1<engine.VCardInfoStrt>> VCardSet;
        /// <summary>
        /// Raised for a successful get whose reply holds a vcard element, even when that element's
        /// body is empty.
        /// </summary>
        public event EventHandler<FriendVCardEventArgs> VCardUpdated;
        /// <summary>
        /// Raised when the reply's type is not result, or when the task times out.
        /// </summary>
        public event EventHandler<FriendVCardEventArgs> VCardError;

        # endregion
        public FriendsVcardTask(Task parent)            
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            // Expiry goes through OnTimeout, which raises VCardError.
            this.set_timeout_seconds(30); // 30 seconds of timeout
        }

        /// <summary>
        /// Builds a get request for one friend's photo. The id, file name and hash are stored
        /// before the state check, and only the id is sent; the file name and hash are just passed
        /// back in the events.
        /// </summary>
        public XmppReturnStatus SendGet(Jid server, string fbId, string file_name, string hash, string domain)
        {
            // Clearing set_ makes ProcessResponse treat the reply as a photo lookup.
            this.set_ = false;
            this.m_fbid = fbId;
            this.file_name_ = file_name;
            this.hash_ = hash;

            if (GetState() != TaskState.STATE_INIT)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            // Generate next ID for identification in the response
            this.id_ = this.NextId();

            XmlElement iq = MakeIq(XmppConstants.STR_GET, server, this.id_);
            XmlElement queryElem = new XmlElement(this.QN_MELVIZO_VCARD_QUERY, true);
            XmlElement fbIdElem = new XmlElement(this.QN_MELVIZO_VCARD_FBID);
            fbIdElem.AddText(fbId);

            // domain is optional. When present it is added before fb_id, giving query containing
            // domain then fb_id.
            if (!string.IsNullOrEmpty(domain))
            {
                XmlElement domainElem = new XmlElement(this.QN_MELVIZO_VCARD_DOMAIN);
                domainElem.AddText(domain);
                queryElem.AddElement(domainElem);
            }

            queryElem.AddElement(fbIdElem);

            iq.AddElement(queryElem);
            // The stanza is only stored here; ProcessStart sends it when the task runs.
            this.stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Builds a set request carrying vcard.image as base64 along with its type and an optional
        /// nickname. The PHOTO element is always included and has an empty BINVAL when image is
        /// null.
        /// </summary>
        public XmppReturnStatus SetVcard(Jid gameServer, engine.VCardInfoStrt vcard)
        {
            if (GetState() != Task.TaskState.STATE_INIT)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            // The type is the text after the last dot of the image path, e.g. "avatar/me.png"
            // gives "png". A path with no dot gives the whole path, because LastIndexOf returns -1
            // and Substring(0) keeps everything.
            string type = vcard.m_imagePath.Substring(vcard.m_imagePath.LastIndexOf('.') + 1);
            byte[] image = vcard.image;

            string img = string.Empty;
            if (image != null)
                img = Convert.ToBase64String(image);
            
            this.id_ = this.NextId();
            this.vcard_ = vcard;
            // set_ tells ProcessResponse to raise VCardSet instead of parsing a photo.
            this.set_ = true;

            XmlElement iq = MakeIq(XmppConstants.STR_SET, gameServer, this.id_);
            XmlElement queryElem = new XmlElement(this.QN_MELVIZO_VCARD_QUERY, true);
            XmlElement fbIdElem = new XmlElement(this.QN_MELVIZO_VCARD_USERID);
            fbIdElem.AddText(vcard.m_id);
            queryElem.AddElement(fbIdElem);
            XmlElement vcardElem = new XmlElement(this.QN_MELVIZO_VCARD_VCARD, true);
            XmlElement photo = new XmlElement(this.QN_MELVIZO_VCARD_PHOTO, true);
            XmlElement typeElem = null;
            XmlElement binValElem = null;
            XmlElement nickNameElem = null;


                typeElem = new XmlElement(this.QN_MELVIZO_VCARD_TYPE, false);
                binValElem = new XmlElement(this.QN_MELVIZO_VCARD_BINVAL, false);
                typeElem.AddText(type);
                binValElem.AddText(img);

            photo.AddElement(typeElem);
            photo.AddElement(binValElem);

            vcardElem.AddElement(photo);

            // NICKNAME is added only for a non-empty nick, and it follows PHOTO inside the vcard
            // element.
            if (!string.IsNullOrEmpty(vcard.m_nick))
            {
                nickNameElem = new XmlElement(this.QN_MELVIZO_VCARD_NICK_NAME, false);
                nickNameElem.AddText(vcard.m_nick);
                vcardElem.AddElement(nickNameElem);                
            }


            queryElem.AddElement(vcardElem);

            iq.AddElement(queryElem);
            this.stanza_ = iq;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// The request built by SendGet or SetVcard and sent by ProcessStart.
        /// </summary>
        private XmlElement stanza_;
        private string m_fbid;

        /// <summary>
        /// A failed send ends the task in STATE_ERROR without raising VCardError. Otherwise the
        /// task waits in STATE_RESPONSE for HandleStanza to queue the reply.
        /// </summary>
        protected override Task.TaskState ProcessStart()
        {
            if (SendStanza(this.stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return Task.TaskState.STATE_ERROR;
            }

            return Task.TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// Blocks until HandleStanza has queued the reply, then handles it and always finishes with
        /// STATE_DONE, whatever the reply held.
        /// </summary>
        protected override Task.TaskState ProcessResponse()
        {
            XmlElement stanza = this.NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }

            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));

            // Parsing the response
            if (stanza.Attr(XmppConstants.QN_TYPE) != XmppConstants.STR_RESULT)
            {
                // An error reply, or any type other than result, reports the stored request
                // details with no image.
                FriendVCardEventArgs err = new FriendVCardEventArgs();
                err.FBId = m_fbid;
                err.Hash = hash_;
                err.FileName = this.file_name_;

                SignalError(err);                                
            }
            else
            {
                if (!this.set_)
                {
                    // A get reply with no query or vcard element ends the task without raising any
                    // event.
                    XmlElement queryElem = stanza.FirstNamed(this.QN_MELVIZO_VCARD_QUERY);
                    if (queryElem != null)
                    {
                        string userId = string.Empty;
                        XmlElement fbIdElem = queryElem.FirstNamed(QN_MELVIZO_VCARD_FBID);
                        if (fbIdElem != null)
                            userId = fbIdElem.BodyText();

                        XmlElement vcardElem = queryElem.FirstNamed(QN_MELVIZO_VCARD_VCARD);
                        string fileName = string.Empty;
                        Byte[] bytes = null;
                        if (vcardElem != null)
                        {
                            string vcardStr = vcardElem.BodyText();
                            // Only a non-empty body takes the caller's file name. An empty vcard
                            // element gives FileName "" and image null, and so does a body that
                            // fails base64 decoding.
                            if (vcardStr.Length > 0)
                            {
                                fileName = file_name_;
                                try
                                {
                                    bytes = Convert.FromBase64String(vcardStr);
                                }
                                catch (FormatException)
                                {
                                    fileName = string.Empty;
                                    bytes = null;
                                }
                            }

                            // userId comes from the reply's fb_id element, not from the requested
                            // id, and stays empty when that element is absent.
                            this.SignalVCardUpdated(new FriendVCardEventArgs { FBId = userId, FileName = fileName, Hash = hash_, image = bytes });
                        }
                    }
                }
                else
                {
                    SignalVCardSetSuccess(vcard_);
                }
            }

            return Task.TaskState.STATE_DONE;
        }

        /// <summary>
        /// Claims only the IQ response whose id equals id_, matched against an empty expected
        /// sender. The stanza is queued for ProcessResponse instead of being handled here.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            Jid expectedFrom = new Jid(XmlConstants.STR_EMPTY);

            if (!MatchResponseIqFromArbitrary(stanza, /*from*/
                                         expectedFrom, /*to*/
                                         this.id_))
            {
                return false;
            }

            this.QueueStanza(stanza);
            return true;
        }

        /// <summary>
        /// A timeout reports the same details as an error reply, then lets the base class decide
        /// the next state.
        /// </summary>
        protected override Task.TaskState OnTimeout()
        {
            FriendVCardEventArgs err = new FriendVCardEventArgs();
            err.FBId = m_fbid;
            err.Hash = hash_;
            err.FileName = this.file_name_;

            SignalError(err);
            return base.OnTimeout();
        }

        private string id_;
        private string file_name_;
        private string hash_;

        /// <summary>
        /// Shared by every instance, so successive NextId calls on any task give "vcard0", "vcard1"
        /// and so on.
        /// </summary>
        private static int m_nextId = 0;
        private bool set_;
        private engine.VCardInfoStrt vcard_;

        public string NextId()
        {
            StringBuilder sb = new StringBuilder("vcard");
            sb.Append(((m_nextId++).ToString()));
            return sb.ToString();
        }

        /// <summary>
        /// Must stay static, because the instance QName initializers above read it.
        /// </summary>
        protected static string NS_MELVIZO_VCARD = "melvizo:game:vcards";

        #region signal

        private void SignalVCardSetSuccess(VCardInfoStrt strt)
        {
            // The handler list is copied to a local before the null check and the call.
            EventHandler<TalkEventArgs.GenericEventArgs1<engine.VCardInfoStrt>> e = VCardSet;
            if (e != null)
                e(this, new TalkEventArgs.GenericEventArgs1<VCardInfoStrt>(strt));
        }

        protected virtual void SignalVCardUpdated(FriendVCardEventArgs e)
        {
            if (VCardUpdated != null)
                VCardUpdated(this, e);
        }

        protected virtual void SignalError(FriendVCardEventArgs e)
        {
            if (VCardError != null)
                VCardError(this, e);
        }
	
	    #endregion
    }
}
