/*
 * Tracks one XMPP stream's state from START through OPENING and OPEN to CLOSED. It turns the
 * parser's callbacks into login steps, IQ replies and stanza dispatch. Every configuration setter
 * works only while the state is still START, so all of them must come before Connect. Sending only
 * appends text to a buffer, which the EnterExit guard around each entry point later flushes. The
 * first error recorded moves the state to CLOSED, and the parser callbacks that follow then do
 * nothing, so later input cannot overwrite that error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Interfaces.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace libjingleCSharp.Source.XMPP
{
    /// <summary>
    /// The XMPP engine: the login task runs the start of the stream; after it, each incoming stanza goes
    /// to the IQ handler waiting for its id, else to the stanza handlers level by level (HL_PEEK all see
    /// it, then HL_SINGLE .. HL_ALL until one takes it). What is sent is written out to the output handler
    /// when the outermost call into the engine returns; state changes go to the session handler then.
    /// </summary>
    public class XmppEngineImpl : XmppEngine, XmppStanzaParseHandler
    {
        public event EventHandler RegistrationSuccessful;
        public event EventHandler<TypedEventArgs<string>> RegistrationUnsuccessful;
        public event EventHandler<CaptchaRegisterListEventArgs> CaptchaRegisterListResult;

        // the stream's own declarations, which the stanzas sent inside it need not repeat
        private static readonly string[] XMLNS_STREAM = { "stream", XmppConstants.NS_STREAM, XmlConstants.STR_EMPTY, XmppConstants.NS_CLIENT };

        private XmppStanzaParser stanzaParser_;
        /// <summary>
        /// The depth of nested EnterExit scopes. Only when it falls back to zero is the output
        /// flushed and the session handler told of a state change.
        /// </summary>
        private int engine_entered_ = 0;
        private string requested_resource_ = XmlConstants.STR_EMPTY;
        private bool tls_ = false;
        private string tls_server_hostname_ = XmlConstants.STR_EMPTY;
        private string lang_ = XmlConstants.STR_EMPTY;
        private XmppLoginTask login_task_;
        private Jid user_jid_ = XmppConstants.JID_EMPTY;
        private Jid bound_jid_ = XmppConstants.JID_EMPTY;
        private int next_id_ = 0;
        /// <summary>
        /// Starts at START, which the setters and Connect require.
        /// </summary>
        private XmppState state_ = XmppState.STATE_START;
        /// <summary>
        /// Stays ERROR_NONE after a clean Disconnect; SignalError sets it together with the CLOSED
        /// state.
        /// </summary>
        private XmppError error_code_ = XmppError.ERROR_NONE;
        private System.Net.Sockets.SocketError subcode_ = System.Net.Sockets.SocketError.Success;
        private XmlElement stream_error_ = null;
        /// <summary>
        /// Set through RaiseReset. While it is set, parser callbacks are ignored until the
        /// outermost exit resets the parser.
        /// </summary>
        private bool raised_reset_ = false;
        private XmppOutputHandler output_handler_ = null;
        private XmppSessionHandler session_handler_ = null;
        private SaslHandler sasl_handler_ = null;
        /// <summary>
        /// One list per HandlerLevel value below HL_COUNT. Dispatch reads only HL_PEEK through
        /// HL_ALL, so a handler added at HL_NONE is stored but never called.
        /// </summary>
        private List<XmppStanzaHandler>[] stanza_handlers_ = new List<XmppStanzaHandler>[(int)HandlerLevel.HL_COUNT];
        /// <summary>
        /// IQ gets and sets sent through SendIq that still wait for their result or error.
        /// </summary>
        private List<IqEntry> iq_entries_ = new List<IqEntry>();
        /// <summary>
        /// Text queued for the socket, written out and emptied by EnterExit.
        /// </summary>
        private StringBuilder output_ = new StringBuilder();

        private class IqEntry
        {
            public string id;
            public string to;
            public object cookie;
            public XmppIqHandler handler;
        }

        public XmppEngineImpl(bool doRegister)
        {
            stanzaParser_ = new XmppStanzaParser(this);
            login_task_ = new XmppLoginTask(this, doRegister);
            for (int i = 0; i < stanza_handlers_.Length; i++)
            {
                stanza_handlers_[i] = new List<XmppStanzaHandler>();
            }
        }

        // Counts the calls into the engine; the outermost one, on its way out, writes what was sent,
        // resets the parser if asked to, and tells the session handler about a new state.
        private class EnterExit : IDisposable
        {
            private XmppEngineImpl engine_;
            private XmppState state_;

            public EnterExit(XmppEngineImpl engine)
            {
                engine_ = engine;
                // The state at entry, which the exit compares against to tell whether this call
                // changed it.
                state_ = engine.state_;
                engine.engine_entered_ += 1;
            }

            public void Dispose()
            {
                XmppEngineImpl engine = engine_;
                engine.engine_entered_ -= 1;

                // closing is true only for the call during which the state became CLOSED, and it
                // forces a flush even in a nested call, so the closing tag reaches the socket
                // before CloseConnection. Example: Disconnect from OPEN appends </stream:stream>
                // and sets CLOSED. On exit the tag is written, the connection is closed and the
                // output handler is dropped, so nothing more is written.
                bool closing = (engine.state_ != state_ && engine.state_ == XmppState.STATE_CLOSED);
                bool flushing = closing || (engine.engine_entered_ == 0);
                if (engine.output_handler_ != null && flushing)
                {
                    if (engine.output_.Length > 0)
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(engine.output_.ToString());
                        engine.output_handler_.WriteOutput(bytes, bytes.Length);
                    }
                    engine.output_.Length = 0;
                    if (closing)
                    {
                        engine.output_handler_.CloseConnection();
                        engine.output_handler_ = null;
                    }
                }
                if (closing)
                {
                    engine.stanzaParser_.Reset();   // stops the parser thread
                }

                // Nested exits stop here, so the parser reset and the state report happen once, at
                // the outermost call.
                if (engine.engine_entered_ != 0)
                    return;

                if (engine.raised_reset_)
                {
                    engine.stanzaParser_.Reset();
                    engine.raised_reset_ = false;
                }
                // The outermost call compares against the state at its own entry. A change such as
                // OPENING to OPEN made inside nested callbacks is therefore reported once, with
                // the final state.
                if (engine.session_handler_ != null && engine.state_ != state_)
                {
                    engine.session_handler_.OnStateChange(engine.state_);
                }
            }
        }

        public XmppReturnStatus SetOutputHandler(XmppOutputHandler pxoh)
        {
            if (state_ != XmppState.STATE_START)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            output_handler_ = pxoh;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public XmppReturnStatus HandleInput(byte[] bytes, int len)
        {
            // Relies on the enum order START < OPENING < OPEN < CLOSED, so input is taken only
            // after Connect and before the stream closes.
            if (state_ < XmppState.STATE_OPENING || state_ > XmppState.STATE_OPEN)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            using (new EnterExit(this))
            {
                stanzaParser_.Parse(bytes, len, false);
            }
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public XmppReturnStatus ConnectionClosed(System.Net.Sockets.SocketError subcode)
        {
            // If already closed, for example by Disconnect, the call does nothing and keeps any
            // error recorded earlier.
            if (state_ != XmppState.STATE_CLOSED)
            {
                using (new EnterExit(this))
                {
                    // told that the connection closed while not closed: it dropped
                    if (subcode != System.Net.Sockets.SocketError.Success)
                        SignalError(XmppError.ERROR_SOCKET, subcode);
                    else
                        SignalError(XmppError.ERROR_CONNECTION_CLOSED, subcode);
                }
            }
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public XmppReturnStatus SetUser(Jid jid)
        {
            if (state_ != XmppState.STATE_START)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            user_jid_ = jid;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public Jid GetUser()
        {
            return user_jid_;
        }

        public XmppReturnStatus SetSaslHandler(SaslHandler h)
        {
            if (state_ != XmppState.STATE_START)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            sasl_handler_ = h;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public XmppReturnStatus SetUseTls(bool useTls)
        {
            if (state_ != XmppState.STATE_START)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            tls_ = useTls;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// The host name given here replaces the domain in the to attribute of the stream header
        /// that InternalSendStart writes.
        /// </summary>
        public XmppReturnStatus SetTlsServer(string proxy_hostname, string proxy_domain)
        {
            if (state_ != XmppState.STATE_START)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            tls_server_hostname_ = proxy_hostname;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public bool GetUseTls()
        {
            return tls_;
        }

        public XmppReturnStatus SetRequestedResource(string resource)
        {
            if (state_ != XmppState.STATE_START)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            requested_resource_ = resource;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public string GetRequestedResource()
        {
            return requested_resource_;
        }

        public void SetLanguage(string lang)
        {
            lang_ = lang;
        }

        public XmppReturnStatus SetSessionHandler(XmppSessionHandler handler)
        {
            if (state_ != XmppState.STATE_START)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            session_handler_ = handler;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// The login task is started with no stanza. If it is already done afterwards it is
        /// dropped, and from then on sends go straight to the output.
        /// </summary>
        public XmppReturnStatus Connect()
        {
            if (state_ != XmppState.STATE_START)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            using (new EnterExit(this))
            {
                // get the login task started
                state_ = XmppState.STATE_OPENING;
                if (login_task_ != null)
                {
                    login_task_.IncomingStanza(null, false);
                    if (login_task_.IsDone())
                        login_task_ = null;
                }
            }
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public XmppState GetState()
        {
            return state_;
        }

        public bool IsEncrypted()
        {
            return false;
        }

        public XmppError GetError(ref System.Net.Sockets.SocketError subcode)
        {
            subcode = subcode_;
            return error_code_;
        }

        public XmlElement GetStreamError()
        {
            return stream_error_;
        }

        public XmppReturnStatus Disconnect()
        {
            if (state_ != XmppState.STATE_CLOSED)
            {
                using (new EnterExit(this))
                {
                    // The closing tag is sent only on an open stream. From OPENING the state just
                    // becomes CLOSED, with the error code left at ERROR_NONE.
                    if (state_ == XmppState.STATE_OPEN)
                        output_.Append("</stream:stream>");
                    state_ = XmppState.STATE_CLOSED;
                }
            }
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Allowed in any state except CLOSED, including before Connect. A handler added twice is
        /// called twice by Dispatch.
        /// </summary>
        public XmppReturnStatus AddStanzaHandler(XmppStanzaHandler handler, HandlerLevel level)
        {
            if (state_ == XmppState.STATE_CLOSED)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            stanza_handlers_[(int)level].Add(handler);
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Takes the handler out of every level, though List.Remove drops only its first occurrence
        /// in each list. BADARGUMENT means it was found at no level.
        /// </summary>
        public XmppReturnStatus RemoveStanzaHandler(XmppStanzaHandler handler)
        {
            bool found = false;
            foreach (List<XmppStanzaHandler> handlers in stanza_handlers_)
            {
                found |= handlers.Remove(handler);
            }
            return found ? XmppReturnStatus.XMPP_RETURN_OK : XmppReturnStatus.XMPP_RETURN_BADARGUMENT;
        }

        public XmppReturnStatus SendStanza(XmlElement pelStanza)
        {
            if (state_ == XmppState.STATE_CLOSED)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            using (new EnterExit(this))
            {
                if (login_task_ != null)
                {
                    // still logging in: queued until the login is done
                    login_task_.OutgoingStanza(pelStanza);
                }
                else
                {
                    InternalSendStanza(pelStanza);
                }
            }
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public XmppReturnStatus SendRaw(string text)
        {
            // Raw text is refused while the login task still exists, unlike SendStanza, which
            // hands stanzas to that task.
            if (state_ == XmppState.STATE_CLOSED || login_task_ != null)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            using (new EnterExit(this))
            {
                output_.Append(text);
            }
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        // Sends an IQ get or set; its result or error goes to iq_handler with the cookie.
        public XmppReturnStatus SendIq(XmlElement pelStanza, XmppIqHandler iq_handler, object cookie)
        {
            if (state_ == XmppState.STATE_CLOSED)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            string type = pelStanza.Attr(XmppConstants.QN_TYPE);
            if (pelStanza.Name() != XmppConstants.QN_IQ || (type != XmppConstants.STR_GET && type != XmppConstants.STR_SET))
                return XmppReturnStatus.XMPP_RETURN_BADARGUMENT;

            // HandleIqResponse matches on these id and to values, so the stanza needs its id set
            // before this call, for example from NextId.
            IqEntry entry = new IqEntry();
            entry.id = pelStanza.Attr(XmppConstants.QN_ID);
            entry.to = pelStanza.Attr(XmppConstants.QN_TO);
            entry.cookie = cookie;
            entry.handler = iq_handler;
            iq_entries_.Add(entry);
            return SendStanza(pelStanza);
        }

        public XmppReturnStatus RemoveIqHandler(object cookie, ref XmppIqHandler iq_handler)
        {
            // The cookie is compared by reference, since == on object does so, and only the first
            // matching entry is removed.
            IqEntry entry = iq_entries_.Find(e => e.cookie == cookie);
            if (entry == null)
                return XmppReturnStatus.XMPP_RETURN_BADARGUMENT;
            iq_handler = entry.handler;
            iq_entries_.Remove(entry);
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Claims a result or error iq whose id matches a pending entry and whose from equals that
        /// entry's to, or any from when the entry's to is empty. Example: an entry with id "7" and
        /// an empty to takes a result with id "7" from any sender.
        /// </summary>
        private bool HandleIqResponse(XmlElement stanza)
        {
            if (iq_entries_.Count == 0 || stanza.Name() != XmppConstants.QN_IQ)
                return false;
            string type = stanza.Attr(XmppConstants.QN_TYPE);
            if (type != XmppConstants.STR_RESULT && type != "error")
                return false;

            string id = stanza.Attr(XmppConstants.QN_ID);
            string from = stanza.Attr(XmppConstants.QN_FROM);
            IqEntry entry = iq_entries_.Find(e => e.id == id && (e.to.Length == 0 || e.to == from));
            if (entry == null)
                return false;
            // The entry is removed before its handler runs, so each pending IQ gets one response.
            // Returning false sends the stanza on to Dispatch.
            iq_entries_.Remove(entry);
            entry.handler.IqResponse(entry.cookie, stanza);
            return true;
        }

        // Answers a stanza with the same stanza turned back to its sender, and an <error> with the condition.
        public XmppReturnStatus SendStanzaError(XmlElement pelOriginal, XmppStanzaError code, string text)
        {
            if (state_ == XmppState.STATE_CLOSED)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            // Example: <iq type="get" from="a" to="b" id="1"> becomes <iq type="error" to="a"
            // id="1">, followed by the original's children and then the error element.
            XmlElement error_element = new XmlElement(pelOriginal.Name());
            error_element.AddAttr(XmppConstants.QN_TYPE, "error");
            for (XmlAttr attr = pelOriginal.FirstAttr(); attr != null; attr = attr.NextAttr)
            {
                QName name = attr.Name;
                if (name == XmppConstants.QN_TO || name == XmppConstants.QN_TYPE)
                    continue;   // the server stamps the from
                if (name == XmppConstants.QN_FROM)
                    name = XmppConstants.QN_TO;
                error_element.AddAttr(name, attr.Value);
            }
            for (XmlChild child = pelOriginal.FirstChild(); child != null; child = child.NextChild)
            {
                if (child.IsText())
                    error_element.AddText(child.AsText().Text);
                else
                    error_element.AddElement(new XmlElement(child.AsElement()));
            }

            // XSE_FEATURE_NOT_IMPLEMENTED -> <feature-not-implemented/>
            string condition = code.ToString().Substring(4).ToLowerInvariant().Replace('_', '-');
            // Substring(4) strips the XSE_ prefix. The error type is cancel, and the text element
            // is added only when text is non-empty.
            XmlElement error = new XmlElement(XmppConstants.QN_ERROR);
            error.AddAttr(XmppConstants.QN_TYPE, "cancel");
            error.AddElement(new XmlElement(new QName(XmppConstants.NS_STANZA, condition), true));
            if (!string.IsNullOrEmpty(text))
            {
                XmlElement textElement = new XmlElement(XmppConstants.QN_STANZA_TEXT, true);
                textElement.AddText(text);
                error.AddElement(textElement);
            }
            error_element.AddElement(error);

            // Goes through SendStanza, so while logging in the login task queues this error like
            // any other stanza.
            return SendStanza(error_element);
        }

        public Jid FullJid()
        {
            return bound_jid_;
        }

        /// <summary>
        /// Ids are decimal counts starting at "0", unique within one engine.
        /// </summary>
        public string NextId()
        {
            return (next_id_++).ToString();
        }

        // Nothing to poll: the input comes in through HandleInput.
        public void poll()
        {
        }

        public void Destructor()
        {
            stanzaParser_.Reset();
        }

        // There is no in-band registration here, so there are no registration errors to give.
        public void GetRegisterErrorStrings(ref string code, ref string type, ref string name, ref string text)
        {
        }

        #region what the login task uses

        public XmppReturnStatus InternalSendStanza(XmlElement element)
        {
            // XMLNS_STREAM holds two prefix/namespace pairs (4 entries / 2): the stream prefix and
            // the default client namespace. Printed stanzas therefore leave those declarations
            // out.
            element.Print(output_, XMLNS_STREAM, XMLNS_STREAM.Length / 2);
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public void InternalSendStart(string domain)
        {
            // Example: domain "d", no TLS server host and no language give <stream:stream to="d"
            // xml:lang="*" version="1.0" ...>, written unclosed as the start of the stream.
            string hostname = string.IsNullOrEmpty(tls_server_hostname_) ? domain : tls_server_hostname_;
            // no language given: the spec says use *
            string lang = string.IsNullOrEmpty(lang_) ? "*" : lang_;
            output_.Append("<stream:stream to=\"").Append(hostname).Append("\" xml:lang=\"").Append(lang)
                   .Append("\" version=\"1.0\" xmlns:stream=\"").Append(XmppConstants.NS_STREAM)
                   .Append("\" xmlns=\"").Append(XmppConstants.NS_CLIENT).Append("\">\r\n");
        }

        /// <summary>
        /// Only marks the reset; EnterExit performs it at the outermost exit, and parser callbacks
        /// arriving before then are ignored.
        /// </summary>
        public void RaiseReset()
        {
            raised_reset_ = true;
        }

        public SaslMechanism GetSaslMechanism(string name)
        {
            // Returns null when no SASL handler was set.
            return (sasl_handler_ == null) ? null : sasl_handler_.CreateSaslMechanism(name);
        }

        public void SignalBound(Jid fullJid)
        {
            // Binding counts only while OPENING. This is the only move to OPEN, and FullJid
            // returns this JID afterwards.
            if (state_ == XmppState.STATE_OPENING)
            {
                bound_jid_ = fullJid;
                state_ = XmppState.STATE_OPEN;
            }
        }

        public void SignalError(XmppError error, System.Net.Sockets.SocketError subcode)
        {
            // The first error wins: once the state is CLOSED, later errors leave the code and
            // subcode as they were.
            if (state_ != XmppState.STATE_CLOSED)
            {
                error_code_ = error;
                subcode_ = subcode;
                state_ = XmppState.STATE_CLOSED;
            }
        }

        #endregion

        #region XmppStanzaParseHandler (the parser's events come in on their own)

        public void StartStream(XmlElement pelStream)
        {
            using (new EnterExit(this))
            {
                // After an error or while a reset is pending, parser events are dropped.
                if (HasError() || raised_reset_)
                    return;
                if (login_task_ != null)
                {
                    // the start of the stream goes to the login task
                    login_task_.IncomingStanza(pelStream, true);
                    if (login_task_.IsDone())
                        login_task_ = null;
                }
                else
                {
                    // a start when not logging in is an error
                    SignalError(XmppError.ERROR_XML, System.Net.Sockets.SocketError.Success);
                }
            }
        }

        public void Stanza(XmlElement pelStanza)
        {
            using (new EnterExit(this))
            {
                if (HasError() || raised_reset_)
                    return;
                // A stream error is checked before anything else, even during login. Its element
                // is copied, and the stream then closes with ERROR_STREAM.
                if (pelStanza.Name() == XmppConstants.QN_STREAM_ERROR)
                {
                    if (state_ != XmppState.STATE_CLOSED)
                    {
                        stream_error_ = new XmlElement(pelStanza);
                        SignalError(XmppError.ERROR_STREAM, System.Net.Sockets.SocketError.Success);
                    }
                }
                else if (login_task_ != null)
                {
                    login_task_.IncomingStanza(pelStanza, false);
                    if (login_task_.IsDone())
                        login_task_ = null;
                }
                else if (!HandleIqResponse(pelStanza))
                {
                    // After login, stanzas go first to pending IQ handlers; only stanzas those
                    // handlers do not claim are dispatched.
                    Dispatch(pelStanza);
                }
            }
        }

        public void EndStream()
        {
            using (new EnterExit(this))
            {
                // A stream the server ends is recorded as ERROR_DOCUMENT_CLOSED, unless an error
                // came first.
                if (!HasError() && !raised_reset_)
                    SignalError(XmppError.ERROR_DOCUMENT_CLOSED, System.Net.Sockets.SocketError.Success);
            }
        }

        public void XmlError()
        {
            using (new EnterExit(this))
            {
                if (!HasError() && !raised_reset_)
                    SignalError(XmppError.ERROR_XML, System.Net.Sockets.SocketError.Success);
            }
        }

        #endregion

        /// <summary>
        /// The handler lists are copied with ToArray, so a handler may add or remove handlers while
        /// it is being called. Peek handlers' return values are ignored; from HL_SINGLE to HL_ALL,
        /// the first handler that returns true ends the dispatch.
        /// </summary>
        private void Dispatch(XmlElement stanza)
        {
            // every peek handler sees every stanza
            foreach (XmppStanzaHandler handler in stanza_handlers_[(int)HandlerLevel.HL_PEEK].ToArray())
            {
                handler.HandleStanza(stanza);
            }
            // the others in order of precedence, until one takes it
            for (int level = (int)HandlerLevel.HL_SINGLE; level <= (int)HandlerLevel.HL_ALL; level++)
            {
                foreach (XmppStanzaHandler handler in stanza_handlers_[level].ToArray())
                {
                    if (handler.HandleStanza(stanza))
                        return;
                }
            }
            // an IQ get or set nobody takes gets an error back; other stanzas are dropped
            string type = stanza.Attr(XmppConstants.QN_TYPE);
            // Example: an unclaimed <iq type="set"> gets feature-not-implemented back, while an
            // unclaimed message, presence or iq result is dropped.
            if (stanza.Name() == XmppConstants.QN_IQ && type != "error" && type != XmppConstants.STR_RESULT)
            {
                SendStanzaError(stanza, XmppStanzaError.XSE_FEATURE_NOT_IMPLEMENTED, XmlConstants.STR_EMPTY);
            }
        }

        private bool HasError()
        {
            // A clean Disconnect leaves this false, because it sets no error code.
            return error_code_ != XmppError.ERROR_NONE;
        }
    }
}
