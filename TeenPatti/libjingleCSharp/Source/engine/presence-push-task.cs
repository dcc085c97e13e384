/*
 * Turns incoming presence stanzas from other users into Status values for subscribers.
 * HandleStanza filters the stream and queues only presences that have no type or the type
 * unavailable. ProcessStart then takes them one per run, builds a Status and raises StatusUpdate,
 * staying in the start state for the next one.
 */
using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;

namespace libjingleCSharp.Source.engine
{
    /// <summary>
    /// Listens for the presence of the other players: each incoming presence (type unavailable: not
    /// available) becomes a Status, raised with StatusUpdate.
    /// </summary>
    public class PresencePushTask : XmppTask
    {
        public PresencePushTask(Task parent)
            :
            base(parent, HandlerLevel.HL_TYPE)
        {
        }


        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
                return TaskState.STATE_BLOCKED;

            Status status = new Status();
            status.jid = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // Only the from jid and the type are read. Any stanza not of type unavailable counts
            // as available with SHOW_ONLINE, so the show, status text and priority the sender set
            // are not carried over.
            status.Available = stanza.Attr(XmppConstants.QN_TYPE) != "unavailable";
            status.show = status.Available ? Status.Show.SHOW_ONLINE : Status.Show.SHOW_OFFLINE;

            SignalStatusUpdate(new Source.talk_base.TalkEventArgs.TypedEventArgs<Status>(status));

            return TaskState.STATE_START;
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            string type = stanza.Attr(XmppConstants.QN_TYPE);
            // Presences of other types, such as subscription requests, and stanzas that are not
            // presences return false so other handlers can take them.
            if (stanza.Name() != XmppConstants.QN_PRESENCE || (type != string.Empty && type != "unavailable"))
                return false;

            QueueStanza(stanza);
            return true;
        }

        #region events
        public event EventHandler<libjingleCSharp.Source.talk_base.TalkEventArgs.TypedEventArgs<Status>> StatusUpdate;
        #endregion

        #region SignalFunctions

        protected virtual void SignalStatusUpdate(libjingleCSharp.Source.talk_base.TalkEventArgs.TypedEventArgs<Status> e)
        {
            if (StatusUpdate != null)
            {
                StatusUpdate(this, e);
            }
        }
        #endregion

    }
}
