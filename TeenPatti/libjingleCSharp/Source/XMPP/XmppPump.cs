/*
 * Connects a task runner to an XmppClient and to the thread's message loop. DoLogin subscribes to
 * the client's events, connects it and starts it. The client's state changes reach XmppPumpNotify,
 * and its registration and captcha events are raised again from the pump. WakeTasks posts a
 * message to the current TalkThread, and OnMessage answers it by running the tasks, so the task
 * work happens later on that thread instead of inside the wake call.
 */
using System;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Interfaces.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace libjingleCSharp.Source.XMPP
{
    public class XmppPump : TaskRunner, MessageHandler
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

        private XmppClient client_;
        private XmppState state_;
        private XmppPumpNotify notify_;

        /// <summary>
        /// The client is created with this pump as its parent, and it stays the pump's child task
        /// for the pump's life.
        /// </summary>
        public XmppPump(XmppPumpNotify notify) {
            state_ = XmppState.STATE_NONE;
            notify_ = notify;
            client_ = new XmppClient(this);
        }

        public XmppClient client() {
            return client_;
        }

        /// <summary>
        /// The START state is reported before anything else. The handlers are wired and the client
        /// connected only while some child task is still unfinished. Each call adds the four
        /// handlers again.
        /// </summary>
        public void DoLogin(XmppClientSettings xcs, XmppAsyncSocket socket, PreXmppAuth auth,bool regNew) {
          client__StateChange(this, new TypedEventArgs<XmppState>(XmppState.STATE_START));

          if(!AllChildrenDone()) {
              client_.StateChange += new EventHandler<TypedEventArgs<XmppState>>(client__StateChange);
              client_.CaptchaRegisterListResult += new EventHandler<CaptchaRegisterListEventArgs>(client__CaptchaRegisterListResult);
              client_.RegistrationSuccessful += new EventHandler(client__RegistrationSuccessful);
              client_.RegistrationUnsuccessful += new EventHandler<TypedEventArgs<string>>(client__RegistrationUnsuccessful);
              // The resource argument is passed as an empty string.
              client_.Connect(xcs, string.Empty, socket, auth,regNew);
              client_.Start();
          }
        }

        void client__RegistrationUnsuccessful(object sender, TypedEventArgs<string> e)
        {
            SignalRegistrationUnsuccessful(e);
        }

        void client__RegistrationSuccessful(object sender, EventArgs e)
        {
            SignalRegistrationSuccessful(e);
        }

        void client__CaptchaRegisterListResult(object sender, CaptchaRegisterListEventArgs e)
        {
            SignalCaptchaRegisterListResult(e);
        }

        /// <summary>
        /// CLOSED is reported even when no child task is still running, so the notify object always
        /// hears about the disconnect.
        /// </summary>
        public void DoDisconnect() {
            if(!AllChildrenDone()) {
                //关闭与xmpp的socket，跟服务器连接关闭
                client_.Disconnect();
            }
            client__StateChange(this, new TypedEventArgs<XmppState>(XmppState.STATE_CLOSED));
        }

        /// <summary>
        /// Once every child task has finished, nothing is sent and BADSTATE is returned.
        /// </summary>
        public XmppReturnStatus SendStanza(XmlElement stanza) {
            if(!AllChildrenDone()) {
                return client_.SendStanza(stanza);
            }
            return XmppReturnStatus.XMPP_RETURN_BADSTATE;
        }

        /// <summary>
        /// Repeated reports of the same state are dropped, so the notify object hears only real
        /// changes; for example START followed by START notifies once.
        /// </summary>
        public void client__StateChange(object sender, TypedEventArgs<XmppState> e) {
            if (state_ == e.data)
                return;

            state_ = e.data;
            if (notify_ != null)
                notify_.OnStateChange(state_);
        }

        public override long CurrentTime()
        {
            return Time.CurrentTime();
        }

        /// <summary>
        /// Message id -1 with no data only asks the thread to call OnMessage, which runs the tasks.
        /// </summary>
        public override void WakeTasks()
        {
            TalkThread.Current().Post(this, -1, null);
        }

        public void OnMessage(Message pmsg)
        {
            RunTasks();
        }
    }
}
