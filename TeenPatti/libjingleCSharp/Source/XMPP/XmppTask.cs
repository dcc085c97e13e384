/*
 * Base class for tasks that trade stanzas with an XmppClient. The constructor finds the client
 * among the task's parents, takes an id from it, registers as a stanza handler at a given level
 * and subscribes to its Disconnected event, which turns the task into an error. Subclasses queue
 * stanzas with QueueStanza, which wakes the task. They read them back with NextStanza and use the
 * Make and Match helpers to build requests and recognise replies. Stop and the finalizer undo the
 * registration through StopImpl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Interfaces.XMPP;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using System.Collections;

namespace libjingleCSharp.Source.XMPP
{
    public abstract class XmppTask : libjingleCSharp.Source.talk_base.Task, XmppStanzaHandler
    {
        private XmppClient client_;
        private string id_;

        /// <summary>
        /// Copies of incoming stanzas, read back in arrival order by NextStanza.
        /// </summary>
        private Queue<XmlElement> stanze_queue = new Queue<XmlElement>();

        /// <summary>
        /// A parent chain without an XmppClient makes the cast or the NextId call fail here, so
        /// every XmppTask must sit under a client task.
        /// </summary>
        public XmppTask(Task parent)
            : base(parent)
        {
            client_ = null;

            XmppClient xc = (XmppClient)(parent.GetParent(XmppClient.XMPP_CLIENT_TASK_CODE));
            client_ = xc;
            id_ = xc.NextId();
            xc.AddXmppTask(this, HandlerLevel.HL_NONE);
            xc.Disconnected += new EventHandler(client_Disconnected);
        }

        public XmppTask(Task parent, HandlerLevel level)
            : base(parent)
        {
            client_ = null;
            XmppClient xc = (XmppClient)(parent.GetParent(XmppClient.XMPP_CLIENT_TASK_CODE));
            client_ = xc;
            id_ = xc.NextId();
            xc.AddXmppTask(this, level);
            xc.Disconnected += new EventHandler(client_Disconnected);

        }

        ~XmppTask()
        {
            StopImpl();
        }

        /// <summary>
        /// Drains the queue, then unregisters from the client once; client_ is nulled so a second
        /// call, as from the finalizer after Stop, skips the client. Removing a new delegate works
        /// because delegates compare equal by target and method.
        /// </summary>
        void StopImpl()
        {
            while (null != NextStanza())
            {
            }

            if (null != client_)
            {
                client_.RemoveXmppTask(this);
                client_.Disconnected -= new EventHandler(client_Disconnected);

                client_ = null;
            }
        }

        /// <summary>
        /// When the stanza's first child is a query element, a PVG child holding
        /// "platform-version-game" from the client is added to it before sending; for example
        /// "android-1.2-teenpatti" with those client values.
        /// </summary>
        protected XmppReturnStatus SendStanza(XmlElement stanza)
        {
            if (null == client_)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            XmlElement element = stanza.FirstChild() as XmlElement;

            if (null != element && !string.IsNullOrEmpty(element.Name().LocalPart) && element.Name().LocalPart.Equals("query"))
            {
                XmlElement pvgElement = new XmlElement(XmppConstants.QN_PVG);
                pvgElement.SetBodyText(string.Format("{0}-{1}-{2}", client_.Platform, client_.Version, client_.Game));
                element.AddElement(pvgElement);
            }

            return client_.SendStanza(stanza);
        }

        protected XmppReturnStatus SendStanzaError(XmlElement element_original, XmppStanzaError code, String text)
        {
            if (null == client_)
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;

            return client_.SendStanzaError(element_original, code, text);
        }

        protected override void Stop()
        {
            StopImpl();
            base.Stop();
        }

        public virtual bool HandleStanza(XmlElement stanza)
        {
            return false;
        }

        protected override TaskState ProcessResponse()
        {
            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// A client disconnect ends the task through Error.
        /// </summary>
        void client_Disconnected(object sender, EventArgs e)
        {
            Error();
        }

        public virtual XmppClient GetClient()
        {
            return client_;
        }

        public string TaskID { get { return id_; } set { id_ = value; } }

        /// <summary>
        /// Stores a copy, so the caller may release its stanza, and wakes the task so it runs and
        /// reads the queue.
        /// </summary>
        protected virtual void QueueStanza(XmlElement stanza)
        {
            stanze_queue.Enqueue(new XmlElement(stanza));
            Wake();
        }

        /// <summary>
        /// Returns null when the queue is empty.
        /// </summary>
        protected XmlElement NextStanza()
        {
            XmlElement xml = null;
            if (null != stanze_queue && stanze_queue.Count > 0)
                xml = stanze_queue.Dequeue();
            return xml;
        }

        /// <summary>
        /// type and id are added only when not empty, and "to" only when it is not the empty JID.
        /// </summary>
        protected XmlElement MakeIq(string type, Jid to, string id)
        {
            XmlElement iq = new XmlElement(XmppConstants.QN_IQ);
            if (type != string.Empty)
                iq.AddAttr(XmppConstants.QN_TYPE, type);

            if (!to.Equals(XmppConstants.JID_EMPTY))
                iq.AddAttr(XmppConstants.QN_TO, to.Str());
            if (id != string.Empty)
                iq.AddAttr(XmppConstants.QN_ID, id);

            return iq;
        }

        /// <summary>
        /// The reply keeps the request's id and is sent back to its sender; with no from attribute,
        /// "to" is left off.
        /// </summary>
        protected XmlElement MakeIqResult(XmlElement query)
        {
            XmlElement iq = new XmlElement(XmppConstants.QN_IQ);
            iq.AddAttr(XmppConstants.QN_TYPE, XmppConstants.STR_RESULT);
            if (query.HasAttr(XmppConstants.QN_FROM))
                iq.AddAttr(XmppConstants.QN_TO, query.Attr(XmppConstants.QN_FROM));
            iq.AddAttr(XmppConstants.QN_ID, query.Attr(XmppConstants.QN_ID));

            return iq;
        }

        /// <summary>
        /// Accepts an iq with the given id from the expected JID. When no JID is given, a reply
        /// from any sender is accepted.
        /// </summary>
        protected bool MatchResponseIqFromArbitrary(XmlElement stanza, Jid to, string id)
        {
            if (stanza.Name() != XmppConstants.QN_IQ)
                return false;

            if (stanza.Attr(XmppConstants.QN_ID) != id)
                return false;

            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            if (from.Equals(to))
                return true;

            if (to != null && !to.Equals(XmppConstants.JID_EMPTY))
                return false;

            return true;  
        }

        protected bool MatchResponseIq(XmlElement stanza, Jid to, string id)
        {
            if (stanza.Name() != XmppConstants.QN_IQ)
                return false;

            if (stanza.Attr(XmppConstants.QN_ID) != id)
                return false;

            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            if (from.Equals(to))
                return true;

            if (to != XmppConstants.JID_EMPTY)
                return false;

            Jid jid = client_.jid();

            if (from.Equals(new Jid(jid.Domain)))
                return true;
            if (from.Equals(jid.BareJid))
                return true;

            return false;  
        }

        /// <summary>
        /// Matches an incoming iq by its type and by having a child with the given name anywhere
        /// inside.
        /// </summary>
        public bool MatchRequestIq(XmlElement stanza, string type, QName qn)
        {
            if (stanza.Name() != XmppConstants.QN_IQ)
                return false;

            if (stanza.Attr(XmppConstants.QN_TYPE) != type)
                return false;

            if (null == stanza.FirstNamed(qn))
                return false;

            return true;
        }

    }
}
