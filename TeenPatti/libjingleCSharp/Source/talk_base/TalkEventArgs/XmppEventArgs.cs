/*
 * Event argument classes for the XMPP client's events, each filling its public fields from its
 * constructor arguments in the same order. Four of them have no fields, so their handlers learn
 * only that the event happened.
 */
using System;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.engine;

namespace libjingleCSharp.Source.talk_base.TalkEventArgs
{
    public class ReadPacketEventArgs : EventArgs
    {
    }

    public class CaptchaRegisterListEventArgs : EventArgs
    {
    }

    public class LogEventArgs : EventArgs
    {
        /// <summary>
        /// size is kept apart from bytes and is not checked against bytes.Length.
        /// </summary>
        public byte[] bytes;
        public int size;

        public LogEventArgs(byte[] bytes, int size)
        {
            this.bytes = bytes;
            this.size = size;
        }
    }

    public class LoggedOutEventArgs : EventArgs
    {
        public XmppError error;
        public int subcode;
        public bool checkMaintainance;

        public LoggedOutEventArgs(XmppError error, int subcode, bool checkMaintainance)
        {
            this.error = error;
            this.subcode = subcode;
            this.checkMaintainance = checkMaintainance;
        }
    }

    public class RosterUpdateEventArgs : EventArgs
    {
        public Jid jid;
        public string subscription;
        public string nick;
        public string group;
        public RosterOutType type;

        public RosterUpdateEventArgs(Jid jid, string subscription, string nick, string group, RosterOutType type)
        {
            this.jid = jid;
            this.subscription = subscription;
            this.nick = nick;
            this.group = group;
            this.type = type;
        }
    }

    public class SubscriptionEventArgs : EventArgs
    {
        public Jid jid;
        public bool iAdd;
        public RosterOutType type;

        public SubscriptionEventArgs(Jid jid, bool add, RosterOutType type)
        {
            this.jid = jid;
            this.iAdd = add;
            this.type = type;
        }
    }

    public class MessageEventArgs : EventArgs
    {
        public Jid jid;
        public string text;
        public MessageReceivedType type;
        public bool delayed;
        /// <summary>
        /// Holds the constructor's stamp argument; the field and parameter names differ.
        /// </summary>
        public string delay;

        /// <summary>
        /// Without a stamp, delay becomes string.Empty rather than null, so handlers can read delay
        /// without a null check even when delayed is false.
        /// </summary>
        public MessageEventArgs(Jid from, string text, MessageReceivedType type, bool delayed)
            : this(from, text, type, delayed, string.Empty)
        {
        }

        public MessageEventArgs(Jid from, string text, MessageReceivedType type, bool delayed, string stamp)
        {
            // The sender passed as from is stored in jid, so handlers read it as args.jid.
            this.jid = from;
            this.text = text;
            this.type = type;
            this.delayed = delayed;
            this.delay = stamp;
        }
    }

    public class NormalMessageEventArgs : EventArgs
    {
        public Jid jid;
        public string body;
        public string subject;

        /// <summary>
        /// As in MessageEventArgs, the from argument lands in jid.
        /// </summary>
        public NormalMessageEventArgs(Jid from, string body, string subject)
        {
            this.jid = from;
            this.body = body;
            this.subject = subject;
        }
    }

    public class VCardErrorEventArgs : EventArgs
    {
        public Jid jid;
        public bool set;

        public VCardErrorEventArgs(Jid jid, bool set)
        {
            this.jid = jid;
            this.set = set;
        }
    }

    /// <summary>
    /// This and the three classes after it carry no data, so the event itself is the whole message.
    /// </summary>
    public class BuddyVCardUpdatedEventArgs : EventArgs
    {
    }

    public class OnInfoGetUpdateEventArgs : EventArgs
    {
    }

    public class OnInfoExpiredEventArgs : EventArgs
    {
    }

    public class OnInfoSetUpdateEventArgs : EventArgs
    {
    }
}
