/*
 * Connects an XMPP engine to an asynchronous socket and runs the two as one task. Connect wires
 * the socket's connect, read and close events to the engine, and configures the engine while it is
 * still in its start state. ProcessStart then picks the SASL handler and opens the socket; the
 * engine's own Connect runs once the socket reports it is connected. From then on, bytes read go
 * into the engine, the engine writes back through WriteOutput, and its state changes return
 * through OnStateChange. OnStateChange wakes the task so ProcessResponse can end it once the
 * engine is closed.
 */
using System;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Interfaces.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace libjingleCSharp.Source.XMPP
{
    /// <summary>
    /// The task that keeps an XMPP connection: Connect sets it up, Start connects the socket and lets the
    /// engine log in over it, and it lives until the engine closes. XmppTasks are its children and find it
    /// through GetParent(XMPP_CLIENT_TASK_CODE); they send through it and it hands them the stanzas.
    /// </summary>
    public class XmppClient : Task, XmppSessionHandler, XmppOutputHandler
    {
        public const int XMPP_CLIENT_TASK_CODE = 0x366c1e47;

        public event EventHandler<TypedEventArgs<XmppState>> StateChange;
        public event EventHandler<LogEventArgs> LogInput;
        public event EventHandler<LogEventArgs> LogOutput;
        public event EventHandler Disconnected;
        public event EventHandler RegistrationSuccessful;
        public event EventHandler<TypedEventArgs<string>> RegistrationUnsuccessful;
        public event EventHandler<CaptchaRegisterListEventArgs> CaptchaRegisterListResult;

        private XmppEngineImpl engine_;
        private XmppAsyncSocket socket_;
        private PreXmppAuth pre_auth_;
        private TalkSocketAddress server_;
        private string pass_;
        private string resource_;
        private bool signal_closed_ = false;
        private bool delivering_signal_ = false;

        public XmppClient(Task parent)
            : base(parent)
        {
        }

        public string Platform { get; private set; }
        public string Version { get; private set; }
        public string Game { get; private set; }

        public override Task GetParent(int code)
        {
            if (code == XMPP_CLIENT_TASK_CODE)
                return this;
            // Any other code is passed on to the base task's lookup.
            return base.GetParent(code);
        }

        /// <summary>
        /// Succeeds only once per client: a null socket gives BADARGUMENT and a socket already set
        /// gives BADSTATE. The engine created here is still in its start state, which all of its
        /// setters require.
        /// </summary>
        public XmppReturnStatus Connect(XmppClientSettings settings, string lang, XmppAsyncSocket socket, PreXmppAuth auth, bool registerNew)
        {
            if (socket == null)
                return XmppReturnStatus.XMPP_RETURN_BADARGUMENT;
            if (socket_ != null)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            socket_ = socket;
            socket_.Connected += OnSocketConnected;
            socket_.EventRead += OnSocketRead;
            socket_.Closed += OnSocketClosed;

            engine_ = new XmppEngineImpl(registerNew);
            engine_.SetSessionHandler(this);
            engine_.SetOutputHandler(this);
            if (!string.IsNullOrEmpty(settings.Resource))
                engine_.SetRequestedResource(settings.Resource);
            engine_.SetUseTls(settings.UseTLS);
            engine_.SetLanguage(lang);
            // settings.Host becomes the JID domain, while settings.Server is the address the
            // socket connects to in ProcessStart.
            engine_.SetUser(new Jid(settings.User, settings.Host, XmlConstants.STR_EMPTY));

            pass_ = settings.Pass;
            resource_ = settings.Resource;
            server_ = settings.Server;
            pre_auth_ = auth;
            Platform = settings.Platform;
            Version = settings.Version;
            Game = settings.Game;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// The SASL handler must be set here, before the socket connects, because the engine
        /// accepts it only before its Connect, which OnSocketConnected calls. With no pre-auth, a
        /// PlainSasHandler built from the password, resource, platform and version is used.
        /// </summary>
        protected override TaskState ProcessStart()
        {
            if (pre_auth_ != null)
            {
                pre_auth_.StartPreXmppAuth(engine_.GetUser(), server_, pass_, XmlConstants.STR_EMPTY);
                engine_.SetSaslHandler(pre_auth_);
            }
            else
            {
                engine_.SetSaslHandler(new PlainSasHandler(engine_.GetUser(), pass_, true, resource_, Platform, Version));
            }

            SignalStateChange(XmppState.STATE_START);
            if (!socket_.Connect(server_))
            {
                // If the socket cannot start connecting, the client closes at once: CLOSED and
                // Disconnected are raised and the task ends in error.
                EnsureClosed();
                return TaskState.STATE_ERROR;
            }
            return TaskState.STATE_RESPONSE;
        }

        /// <summary>
        /// A blocked task runs again after Wake, which OnStateChange calls. While EnsureClosed is
        /// still raising the closed state, the task stays blocked rather than finishing from inside
        /// those handlers.
        /// </summary>
        protected override TaskState ProcessResponse()
        {
            // hang around while connected
            if (!delivering_signal_ && (engine_ == null || engine_.GetState() == XmppState.STATE_CLOSED))
                return TaskState.STATE_DONE;
            return TaskState.STATE_BLOCKED;
        }

        /// <summary>
        /// socket_ is cleared only after engine_.Disconnect, because the engine's closing flush
        /// uses socket_ through WriteOutput and CloseConnection to write the stream end and close
        /// the connection. A second call returns BADSTATE.
        /// </summary>
        public XmppReturnStatus Disconnect()
        {
            if (socket_ == null)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            Abort(false);
            engine_.Disconnect();
            socket_ = null;
            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        public XmppReturnStatus SendStanza(XmlElement stanza)
        {
            if (engine_ == null)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            return engine_.SendStanza(stanza);
        }

        public XmppReturnStatus SendStanzaError(XmlElement original, XmppStanzaError code, string text)
        {
            if (engine_ == null)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            return engine_.SendStanzaError(original, code, text);
        }

        public XmppReturnStatus AddXmppTask(XmppTask task, HandlerLevel level)
        {
            if (engine_ == null)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            return engine_.AddStanzaHandler(task, level);
        }

        public XmppReturnStatus RemoveXmppTask(XmppTask task)
        {
            if (engine_ == null)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            return engine_.RemoveStanzaHandler(task);
        }

        /// <summary>
        /// NextId and jid read engine_ without a null check, so they need a successful Connect
        /// first. jid returns the bound JID, which stays empty until the engine binds one.
        /// </summary>
        public string NextId()
        {
            return engine_.NextId();
        }

        public Jid jid()
        {
            return engine_.FullJid();
        }

        public XmlElement GetStreamError()
        {
            return (engine_ == null) ? null : engine_.GetStreamError();
        }

        public XmppError GetError(ref System.Net.Sockets.SocketError subcode)
        {
            // The subcode is reset to Success first, so before Connect both it and the ERROR_NONE
            // result report no error.
            subcode = System.Net.Sockets.SocketError.Success;
            if (engine_ == null)
                return XmppError.ERROR_NONE;
            return engine_.GetError(ref subcode);
        }

        public void GetRegisterErrorStrings(ref string code, ref string type, ref string name, ref string text)
        {
            engine_.GetRegisterErrorStrings(ref code, ref type, ref name, ref text);
        }

        // Reads what has come in on the socket, as its read event does.
        public void poll()
        {
            OnSocketRead(this, EventArgs.Empty);
        }

        /// <summary>
        /// signal_closed_ makes this run once, whether it is reached from a failed socket connect
        /// or from the engine closing. delivering_signal_ is true only while the StateChange
        /// handlers run.
        /// </summary>
        private void EnsureClosed()
        {
            if (!signal_closed_)
            {
                signal_closed_ = true;
                delivering_signal_ = true;
                SignalStateChange(XmppState.STATE_CLOSED);
                delivering_signal_ = false;
                if (Disconnected != null)
                    Disconnected(this, EventArgs.Empty);
            }
        }

        private void SignalStateChange(XmppState state)
        {
            if (StateChange != null)
                StateChange(this, new TypedEventArgs<XmppState>(state));
        }

        #region the socket's events

        private void OnSocketConnected(object sender, EventArgs e)
        {
            engine_.Connect();
        }

        private void OnSocketRead(object sender, EventArgs e)
        {
            if (socket_ == null)
                return;
            byte[] bytes = new byte[4096];
            int bytes_read = 0;
            // The 4096-byte buffer is reused. Reading goes on until the socket reports failure or
            // zero bytes, and each chunk is logged before the engine parses it.
            while (socket_.Read(bytes, (uint)bytes.Length, ref bytes_read) && bytes_read > 0)
            {
                if (LogInput != null)
                    LogInput(this, new LogEventArgs(bytes, bytes_read));
                engine_.HandleInput(bytes, bytes_read);
            }
        }

        private void OnSocketClosed(object sender, EventArgs e)
        {
            // Passes on the socket's error. Unless the engine is already closed, it records
            // Success as ERROR_CONNECTION_CLOSED and any other value as ERROR_SOCKET.
            engine_.ConnectionClosed(((XmppAsyncSocket)sender).GetError());
        }

        #endregion

        #region XmppSessionHandler, XmppOutputHandler: the engine's calls

        public void OnStateChange(XmppState state)
        {
            // A change to CLOSED goes through EnsureClosed, so listeners hear it only once and
            // Disconnected follows it.
            if (state == XmppState.STATE_CLOSED)
                EnsureClosed();
            else
                SignalStateChange(state);
            Wake();
        }

        /// <summary>
        /// The engine calls this when its outermost call returns, passing the UTF-8 bytes of
        /// everything sent during that call.
        /// </summary>
        public void WriteOutput(byte[] bytes, int len)
        {
            if (LogOutput != null)
                LogOutput(this, new LogEventArgs(bytes, len));
            socket_.Write(bytes, (uint)len);
        }

        public void StartTls(string domainname)
        {
            socket_.StartTls(domainname);
        }

        public void CloseConnection()
        {
            socket_.Close();
        }

        #endregion
    }
}
