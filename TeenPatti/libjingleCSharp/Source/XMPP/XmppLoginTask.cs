/*
 * Drives the client side of the XMPP login as a state machine that moves only when IncomingStanza
 * feeds it a stanza. Advance opens a stream to the user's domain and sends a PLAIN SASL request.
 * It then checks the server's stream header, then the SASL result. On success it reports the bound
 * JID through the engine and sends every stanza that OutgoingStanza queued in the meantime. Any
 * failed check ends the task through Failure, which reports an XmppError to the engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;
using System.Diagnostics.Contracts;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using System.Net.Sockets;
using libjingleCSharp.Source.engine;

namespace libjingleCSharp.Source.XMPP
{
    public class XmppLoginTask
    {
        public event EventHandler RegistrationSuccessful;
        protected virtual void SignalRegistrationSuccessful(EventArgs args)
        {
            if (RegistrationSuccessful != null)
                RegistrationSuccessful(this, args);
        }
        public event EventHandler<TypedEventArgs<string>> RegistrationUnsuccessful;
        protected virtual void SignalRegistrationUnsuccessful(TypedEventArgs<string> args)
        {
            if (RegistrationUnsuccessful != null)
                RegistrationUnsuccessful(this, args);
        }
        //通知返回登录信息
        public event EventHandler<CaptchaRegisterListEventArgs> CaptchaRegisterListResult;

        protected virtual void SignalCaptchaRegisterListResult(CaptchaRegisterListEventArgs args)
        {
            if (CaptchaRegisterListResult != null)
            {
                CaptchaRegisterListResult(this, args);
            }
        }

        /// <summary>
        /// The constructor starts at LOGINSTATE_INIT, and Advance walks INIT, AUTH_INIT, AUTH_SENT,
        /// AUTH_SUCCESS, DONE; Failure jumps straight to DONE from any state.
        /// </summary>
        private enum LoginTaskState { LOGINSTATE_TLS_INIT = 0,LOGINSTATE_INIT = 1, LOGINSTATE_AUTH_INIT = 2, LOGINSTATE_DONE = 3,LOGINSTATE_AUTH_SENT=4,LOGINSTATE_AUTH_SUCCESS=5}

        private XmppEngineImpl pctx_;
        private string id_;
        private bool authNeeded_;
        private LoginTaskState state_;
        private XmlElement pelStanza_;
        private bool isStart_;
        private String iqId_;
        private XmlElement pelFeatures_;
        private Jid fullJid_;
        private String streamId_;
        /// <summary>
        /// Copies of stanzas the application wants to send before login has finished; they are held
        /// here and sent in order once SASL succeeds.
        /// </summary>
        private List<XmlElement> pvecQueuedStanzas_;
        private SaslMechanism sasl_mech_;
        private bool register_;
        // 抓抓
        private List<FormEleInfo> m_CaptchaDataVect;
        private string m_username;
        private string m_password;
        private string m_captcha;

        public XmppLoginTask xmpplTask;

        /// <summary>
        /// doRegister is only stored in register_; the task always begins at LOGINSTATE_INIT with
        /// an empty full JID and no queued stanzas.
        /// </summary>
        public XmppLoginTask(XmppEngineImpl pctx,bool doRegister)
        {
            pctx_ = pctx;
            authNeeded_ = true;
            state_= LoginTaskState.LOGINSTATE_INIT;
            pelStanza_ = null;
            isStart_= false;
            iqId_= XmlConstants.STR_EMPTY;
            pelFeatures_ = null;
            fullJid_ = new Jid(XmlConstants.STR_EMPTY);
            streamId_= XmlConstants.STR_EMPTY;
            pvecQueuedStanzas_ = new List<XmlElement>();
            sasl_mech_ = null;
            register_ = doRegister;


            m_CaptchaDataVect = new List<FormEleInfo>();
            xmpplTask = null;
        }

        /// <summary>
        /// Releases the queued stanza copies but leaves them in the list, so the task should not be
        /// flushed after this call.
        /// </summary>
        public void XmppLoginTaskDestructor()
        {
            for (int i = 0; i < pvecQueuedStanzas_.Count; ++i) {
                pvecQueuedStanzas_[i].Destructor();
            }

            xmpplTask = null;
        }

        public bool IsDone() {
            return state_ == LoginTaskState.LOGINSTATE_DONE;
        }

        /// <summary>
        /// The element is visible to Advance only for the length of this call; clearing it
        /// afterwards keeps a later call from reading a stale stanza.
        /// </summary>
        public void IncomingStanza(XmlElement element, bool isStart)
        {
            pelStanza_ = element;
            isStart_ = isStart;
            Advance();
            pelStanza_ = null;
            isStart_ = false;
        }

        /// <summary>
        /// Queues a copy, so the caller may change or release its own element after this returns.
        /// </summary>
        public void OutgoingStanza(XmlElement element)
        {
          XmlElement pelCopy = new XmlElement(element);
          pvecQueuedStanzas_.Add(pelCopy);
        }

        /// <summary>
        /// Hands out the current stanza once, so a state that needs input sees it and any further
        /// waiting state finds null and returns.
        /// </summary>
        private XmlElement NextStanza() {
          XmlElement ret = pelStanza_;
          pelStanza_ = null;
          return ret;
        }

        private string NextId() {
            int iid = 0;
            StringBuilder oss = new StringBuilder();
            oss.Append(iid++);
            return oss.ToString();
        }

        /// <summary>
        /// Returns true while it is waiting for another stanza and false once the task is DONE,
        /// whether by success or failure. The INIT and AUTH_INIT states consume no input, so a
        /// single call can run from INIT to AUTH_SENT and then test the element that was passed in.
        /// </summary>
        private bool Advance() {
            while (true) {
                XmlElement next = null;
        
                // force TLS
                if (state_ == LoginTaskState.LOGINSTATE_TLS_INIT) {
                    XmlElement feature = GetFeature(XmppConstants.QN_TLS_STARTTLS);
                    if (feature == null)
                        return Failure(XmppError.ERROR_TLS);
        
                    // No need to reset, since start tls will force stream restart
                    XmlElement starttls = new XmlElement(XmppConstants.QN_TLS_STARTTLS, true);
                    pctx_.InternalSendStanza(starttls);
                    state_ = LoginTaskState.LOGINSTATE_INIT;
        
                }
                else if (state_ == LoginTaskState.LOGINSTATE_INIT) {
                    // A new stream carries its own feature list, so features kept from an earlier
                    // stream are dropped before the header is sent.
                    pctx_.RaiseReset();
                    pelFeatures_ = null;
                    pctx_.InternalSendStart(pctx_.GetUser().Domain);
                    state_ = LoginTaskState.LOGINSTATE_AUTH_INIT;
        
                }
                else if (state_ == LoginTaskState.LOGINSTATE_AUTH_INIT) {
                    // The mechanism is fixed to PLAIN, and the engine must be able to supply it,
                    // or login fails with ERROR_AUTH.
                    string sasl_mech = "PLAIN";
                    if (string.IsNullOrEmpty(sasl_mech))
                        return Failure(XmppError.ERROR_AUTH);
        
                    sasl_mech_ = pctx_.GetSaslMechanism(sasl_mech);
                    if (sasl_mech_ == null)
                        return Failure(XmppError.ERROR_AUTH);
        
                    XmlElement auth = sasl_mech_.StartSaslAuth();
                    if (auth == null)
                        return Failure(XmppError.ERROR_AUTH);
        
                    pctx_.InternalSendStanza(auth);
                    // The engine has already sent the stanza, so the auth element is released
                    // here.
                    auth.Destructor();
                    auth = null;
                    state_ = LoginTaskState.LOGINSTATE_AUTH_SENT;
        
                }
                //解析验证是否成功
                else if (state_ == LoginTaskState.LOGINSTATE_AUTH_SENT) {
                    // With no stanza to read, the task returns true and stays in this state until
                    // the next IncomingStanza.
                    if ((next = NextStanza()) == null)
                        return true;
        
                    // The reply must be a stream start, not a child stanza, and HandleStartStream
                    // must accept its version and id.
                    if (!isStart_ || !HandleStartStream(next))
                        return Failure(XmppError.ERROR_VERSION);
        
                    state_ = LoginTaskState.LOGINSTATE_AUTH_SUCCESS;
                    return true;
        
                }
                //解析验证失败原因
                else if (state_ == LoginTaskState.LOGINSTATE_AUTH_SUCCESS) {
                    if ((next = NextStanza()) == null)
                        return true;
                    // Any stanza other than SASL success fails the login; a missing-username child
                    // gives the more specific error, and every other case reports
                    // ERROR_UNAUTHORIZED.
                    if (!next.Name().Equals(XmppConstants.QN_SASL_SUCCESS)) {
                        if (next.FirstNamed(XmppConstants.QN_MISSING_USERNAME) != null) {
                            return Failure(XmppError.ERROR_MISSING_USERNAME); 
                        }
                        return Failure(XmppError.ERROR_UNAUTHORIZED);
                    }
        
                    // authorized;
                    XmlElement id_el = next.FirstNamed(XmppConstants.QN_SASL_JID);
                    if (id_el != null) {
                        fullJid_ = new Jid(id_el.BodyText());
                    }
        
                    // Listeners learn the bound JID before the queued stanzas go out.
                    pctx_.SignalBound(fullJid_);
                    // Start sending the stanzas?
                    FlushQueuedStanzas();

                    state_ = LoginTaskState.LOGINSTATE_DONE;
                    return true;
        
                }
                else if (state_ == LoginTaskState.LOGINSTATE_DONE){ 
                    return false;
                }                             
            }
        }

        /// <summary>
        /// For example, a stream header with version "1.0" and id "abc" passes and stores "abc" in
        /// streamId_, while a header without an id or with version "0.9" is rejected.
        /// </summary>
        private bool HandleStartStream(XmlElement element) {
            if (!element.Name().Equals(XmppConstants.QN_STREAM_STREAM))
                return false;

            if (!element.Attr(XmppConstants.QN_VERSION).Equals("1.0"))
                return false;

            if (!element.HasAttr(XmppConstants.QN_ID))
                return false;

            streamId_ = element.Attr(XmppConstants.QN_ID);
            return true;
        }
    
        private bool HandleFeatures(XmlElement element) {
            if (!element.Name().Equals(XmppConstants.QN_STREAM_FEATURES))
                return false;

            pelFeatures_ = new XmlElement(element);
            return true;
        }

        private XmlElement GetFeature(QName name) {
            return pelFeatures_.FirstNamed(name);
        }

        /// <summary>
        /// Returns false so a state can write "return Failure(...)" and leave Advance at once;
        /// SocketError.Success is passed because this is a protocol error, not a socket error.
        /// </summary>
        private  bool Failure(XmppError reason) {
            state_ = LoginTaskState.LOGINSTATE_DONE;
            pctx_.SignalError(reason, SocketError.Success);
            return false;
        }

        /// <summary>
        /// Sends in the order the stanzas were queued, then empties the list, so a stanza is never
        /// sent twice.
        /// </summary>
        private void FlushQueuedStanzas() {
          for (int i = 0; i < pvecQueuedStanzas_.Count; ++i) {
            pctx_.InternalSendStanza(pvecQueuedStanzas_[i]);
          }

          pvecQueuedStanzas_.Clear();
        }
    }
}
