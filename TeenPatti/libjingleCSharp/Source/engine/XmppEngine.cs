/*
 * Holds the data types that carry contact, friend, message, form, setting and gateway records
 * between parts of the client, along with generic holders that package one to six values as a
 * MessageData. It also defines two XMPP tasks that send an iq "get" carrying a relay query and
 * wait for the matching result. PeriodicPingOutTask loops between its start and response states,
 * sending a ping on every pass. On alternate passes it ignores the reply and just waits out a
 * 30-second timeout, and if an awaited reply does not arrive in time it raises Error and ends.
 * PingOutTask sends one prepared ping, ends when the reply arrives, and raises Error if 15 seconds
 * pass first.
 */
using System;
using System.Text;
using System.Collections.Generic;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;

namespace libjingleCSharp.Source.engine
{
    public struct GenericStrt
    {
        /// <summary>
        /// Sets every string but the first two to null, the flag to false and the numbers to zero,
        /// and gives each of the three lists its own empty instance. A struct built with new
        /// GenericStrt() or default skips this constructor, so its lists stay null.
        /// </summary>
        public GenericStrt(Jid jid, string str1, string str2)
        {
            m_jid = jid;
            m_str1 = str1;
            m_str2 = str2;
            m_str3 = null;
            m_str4 = null;
            m_str5 = null;
            m_str6 = null;
            m_str7 = null;
            m_bool = false;
            timestamp = 0;
            m_int = 0;
            m_vec1 = new List<BasicContactInfo>();
            m_vec2 = new List<BasicContactInfo>();
            m_vecMsgIds = new List<String>();

        }
        public Jid m_jid;
        public String m_str1;
        public String m_str2;
        public String m_str3;
        public String m_str4;
        public String m_str5;
        public String m_str6;
        public String m_str7;
        public Boolean m_bool;
        public double timestamp;
        public int m_int;
        public List<BasicContactInfo> m_vec1;
        public List<BasicContactInfo> m_vec2;
        public List<String> m_vecMsgIds;
    }

    public struct BasicContactInfo
    {
        /// <summary>
        /// The name becomes an empty string rather than null, so callers can use it without a null
        /// check.
        /// </summary>
        public BasicContactInfo(String it)
        {
            item = it;
            name = string.Empty;
        }
        public BasicContactInfo(String it, String name)
        {
            item = it;
            this.name = name;
        }
        public String item;
        public String name;
    }

    public class FriendInfo
    {
        public FriendInfo(String name, String fbId, String jabberId, String hash, String status, Gender gender)
        {
            name_ = name;
            fbId_ = fbId;
            Status = status;
            jabberId_ = jabberId;
            vcardhash_ = hash;
            Gender = gender;
        }

        //overload constructor with gender as string type
        public FriendInfo(String name, String fbId, String jabberId, String hash, String status, String gender)
        {
            name_ = name;
            fbId_ = fbId;
            Status = status;
            jabberId_ = jabberId;
            vcardhash_ = hash;
            //convert Gender from string format to Enum format
            Gender = GenderParser.GetGenderFromString(gender);
        }

        public Gender Gender { get; set; }

        /// <summary>
        /// TryParse sets ret to zero when parsing fails, so null, empty or malformed input stores 0
        /// (for example "1500" gives 1500 and "12a" gives 0). The value passes through the virtual
        /// long overload, so an override of that overload also sees parsed strings.
        /// </summary>
        public virtual void SetMoney(String moneyStr)
        {
            long ret = 0;
            long.TryParse(moneyStr, out ret);
            SetMoney(ret);
        }
        public virtual void SetMoney(long money)
        {
            Money = money;
        }

        public long Money { get; set; }
        public String Status { get; set; }
        public String name_;
        public String fbId_;
        public String jabberId_;
        public String vcardhash_;

    }

    static public class GenderParser
    {
        static Dictionary<String, int> kt;
        /// <summary>
        /// Matching ignores case because the value is lowercased first, so "M", "Male" and "MALE"
        /// all map to Male. Null, empty and any unlisted text map to Unknown.
        /// </summary>
        public static Gender GetGenderFromString(String value)
        {
            Gender Gender;
            Gender = Gender.Unknown;
            if (String.IsNullOrEmpty(value))
                return Gender.Unknown;
            value = value.ToLower();
            switch (value)
            {
                case "m":
                case "male":
                    Gender = Gender.Male;
                    break;
                case "f":
                case "female":
                    Gender = Gender.Female;
                    break;
            }
            return Gender;
        }

    }

    public class MessagingContactInfo :IEquatable<MessagingContactInfo>
    {

        public MessagingContactInfo(String no, String origNo)
        {
            MNumber  = no;
            OrigNumber = origNo;
        }

        public String MNumber {get;set;}
        public String OrigNumber { get; set; }

        /// <summary>
        /// Two contacts are equal only when both the number and the original number match with
        /// ordinal string equality, and a null argument is never equal.
        /// </summary>
        public bool Equals(MessagingContactInfo other)
        {
            if (other == null) return false;
            return (this.MNumber == other.MNumber) && (this.OrigNumber == other.OrigNumber);
        }

        public override bool Equals(Object obj)
        {
            
            // Check for null and compare run-time types.
            if ((obj == null) || !(obj is MessagingContactInfo)) return false;
            return this.Equals(obj as MessagingContactInfo);
        }

    }

    public struct GroupItemStruct
    {
        public GroupItemStruct(String group, String item, String itemLabel)
        {
            m_group = group;
            m_item = item;
            m_itemLabel = itemLabel;
        }
        public String m_group;
        public String m_item;
        public String m_itemLabel;
    }

    public struct MessagingMessageStruct
    {
        public String iId;
        public String iMessageContent;
        public MESSAGE_DIRECTION iMessageType;
        public MESSAGE_DELIVERY_STATUS iMessageStatus;
        public String iClientMessageId;
        public String iServerMessageId;
        public double iMessagePendingTime;
        public double iMessageSendingTime;
        public double iMessageDeliveryTime;

        public List<BasicContactInfo> iStrtList; 
       
        /// <summary>
        /// Used for a message to one recipient. The recipient list starts empty rather than null,
        /// so code that walks iStrtList does not need a null check.
        /// </summary>
        public MessagingMessageStruct(String toId, String clientMessageId, String serverMessageId, MESSAGE_DELIVERY_STATUS messageStatus,
            String messageContent, MESSAGE_DIRECTION messageType, double messagePendingTime, double messageSendingTime, double messageDeliveryTime)
        {
            iId = toId;
            iClientMessageId = clientMessageId;
            iServerMessageId = serverMessageId;
            iMessageStatus = messageStatus;
            iMessageContent = messageContent;
            iMessageType = messageType;

            iMessageSendingTime = messageSendingTime;
            iMessagePendingTime = messagePendingTime;
            iMessageDeliveryTime = messageDeliveryTime;

            iStrtList = new List<BasicContactInfo>();
        }

        /// <summary>
        /// Used for a message to several recipients. iId is set to an empty string, and the
        /// caller's list is stored by reference, so later changes to that list show up in this
        /// message.
        /// </summary>
        public MessagingMessageStruct(List<BasicContactInfo> iStrtList, String clientMessageId, String serverMessageId, MESSAGE_DELIVERY_STATUS messageStatus,
           String messageContent, MESSAGE_DIRECTION messageType, double messagePendingTime, double messageSendingTime, double messageDeliveryTime)
        {
            iId = String.Empty;
            iClientMessageId = clientMessageId;
            iServerMessageId = serverMessageId;
            iMessageStatus = messageStatus;
            iMessageContent = messageContent;
            iMessageType = messageType;

            iMessageSendingTime = messageSendingTime;
            iMessagePendingTime = messagePendingTime;
            iMessageDeliveryTime = messageDeliveryTime;

            this.iStrtList = iStrtList;
        }

        /// <summary>
        /// "to" maps to a received message and "from" to a sent one. Any other text, including
        /// null, is also treated as sent.
        /// </summary>
        public static MESSAGE_DIRECTION GetMessageType(string type)
        {
            if (type == "to")
                return MESSAGE_DIRECTION.RECEIVED_MESSAGE;
            else if (type == "from")
                return MESSAGE_DIRECTION.SENT_MESSAGE;
            else
                return MESSAGE_DIRECTION.SENT_MESSAGE;
        }
    }

    public class SipLogStruct
    {
        private string m_stTimeStr;
        private string m_numberStr;
        private string m_durationStr;
        private bool m_in;

        /// <summary>
        /// The arguments arrive as start time, duration, number and direction, which is not the
        /// order of the fields, so each one is assigned by name.
        /// </summary>
        public SipLogStruct(string stTime, string dur, string num, bool in_)
        {
            m_stTimeStr = stTime;
            m_numberStr = num;
            m_durationStr = dur;
            m_in = in_;
        }
    }

    public class FormEleInfo
    {
        public String iType;
        public String iVar;
        public String iLabel;
        public String iValue;
    }

    public struct MelvizoPairStrt
    {
        public MelvizoPairStrt(string key, string val)
        {
            m_Key = key;
            m_Val = val;
        }
        public string m_Key;
        public string m_Val;
    }


    /// <summary>
    /// An ordered list of key/value pairs that is created on the first push_back. Struct copies
    /// made before that point do not share later additions, while copies made after it share the
    /// same list.
    /// </summary>
    public struct MelvizoMap
    {
        private List<MelvizoPairStrt> m_settings;

        /// <summary>
        /// Reports 0 while the list has not been created yet.
        /// </summary>
        public int size()
        {
            return this.m_settings == null ? 0 : this.m_settings.Count;
        }

        /// <summary>
        /// Indexes the list directly, so i must be between 0 and size() - 1, and no push_back yet
        /// means the list is still null.
        /// </summary>
        public string GetKey(int i)
        {

            return this.m_settings[i].m_Key;
        }
        
        public string GetVal(int i)
        {

            return this.m_settings[i].m_Val;
        }

        public void GetAt(int i, string key, string val)
        {
            key = this.m_settings[i].m_Key;
            val = this.m_settings[i].m_Val;
        }

        /// <summary>
        /// Always appends, so pairs keep their insertion order. A key that already exists gets a
        /// second entry and is not replaced.
        /// </summary>
        public void push_back(string key, string val)
        {
            int exist = this.find(key);
            if (this.m_settings == null)
                this.m_settings = new List<MelvizoPairStrt>();
            this.m_settings.Add(new MelvizoPairStrt(key, val));
        }
        /// <summary>
        /// A linear scan that returns the index of the first pair whose key is equal to the
        /// argument, or -1 when there is none or the list has not been created.
        /// </summary>
        public int find(string key)
        {
            int m_iCount =  this.m_settings == null ? 0 : this.m_settings.Count;
            for (int i = 0; i < m_iCount; i++)
            {
                if (this.m_settings[i].m_Key == key)
                    return i;
            }
            return -1;
        }

    }

    public struct SipGatewayItemStruct
    {
        public SipGatewayItemStruct(String name, String jid)
        {
            m_jid = jid;
            m_name = name;
        }
        /// <summary>
        /// Copies both strings from another gateway item. The argument order of the other
        /// constructor is name first, then jid.
        /// </summary>
        public SipGatewayItemStruct(SipGatewayItemStruct strt)
        {
            m_jid = strt.m_jid;
            m_name = strt.m_name;
        }
        public String m_jid;
        public String m_name;
    }

    public struct SmsMessageStruct
    {

        public SmsMessageStruct(Jid inJid, String inTo, String inMessage)
        {
            iJid = inJid;
            iTo = inTo;
            iMessage = inMessage;
        }

        public Jid iJid;
        public String iTo;
        public String iMessage;
    }

    public class UdpSocketReadEvent
    {
        public UdpSocketReadEvent()
        {

        }

        private UdpSocketReadEvent(Byte[] data, int ip, UInt16 port, String host)
        {
            data_ = data;
            port_ = port;
            ip_ = ip;
            host_ = host;
        }

        internal Byte[] Data
        {
            get { return data_; }
            set { data_ = value; }
        }

        internal int IP
        {
            get { return ip_; }
            set { ip_ = value; }
        }

        internal UInt16 Port
        {
            get { return port_; }
            set { port_ = value; }
        }

        internal String Host
        {
            get { return host_; }
            set { host_ = value; }
        }

        Byte[] data_;
        UInt16 port_;
        int ip_;
        String host_;
    }

    /// <summary>
    /// Each level of this generic chain adds one value to its base, so GenericMessage6 exposes Data
    /// through Data6 in constructor order. The protected setters mean only derived classes can
    /// replace a value after construction.
    /// </summary>
    public class GenericMessage1<T> : MessageData
    {
        public GenericMessage1(T data)
            : base()
        {
            Data = data;
        }

        public T Data
        {
            get;
            protected set;
        }
    }

    public class GenericMessage2<T1, T2> : GenericMessage1<T1>
    {
        public GenericMessage2(T1 data1, T2 data2)
            : base(data1)
        {
            Data2 = data2;
        }

        public T2 Data2
        {
            get;
            protected set;
        }
    }

    public class GenericMessage3<T1, T2, T3> : GenericMessage2<T1, T2>
    {
        public GenericMessage3(T1 data1, T2 data2, T3 data3)
            : base(data1, data2)
        {
            Data3 = data3;
        }

        public T3 Data3
        {
            get;
            protected set;
        }
    }

    public class GenericMessage4<T1, T2, T3, T4> : GenericMessage3<T1, T2, T3>
    {
        public GenericMessage4(T1 data1, T2 data2, T3 data3, T4 data4)
            : base(data1, data2, data3)
        {
            Data4 = data4;
        }

        public T4 Data4
        {
            get;
            protected set;
        }
    }

    public class GenericMessage5<T1, T2, T3, T4, T5> : GenericMessage4<T1, T2, T3, T4>
    {
        public GenericMessage5(T1 data1, T2 data2, T3 data3, T4 data4, T5 data5)
            : base(data1, data2, data3, data4)
        {
            Data5 = data5;
        }

        public T5 Data5
        {
            get;
            protected set;
        }
    }

    public class GenericMessage6<T1, T2, T3, T4, T5, T6> : GenericMessage5<T1, T2, T3, T4, T5>
    {
        public GenericMessage6(T1 data1, T2 data2, T3 data3, T4 data4, T5 data5, T6 data6)
            : base(data1, data2, data3, data4, data5)
        {
            Data6 = data6;
        }

        public T6 Data6
        {
            get;
            protected set;
        }
    }

    /// <summary>
    /// Periodic ping task used in the login session. Usually every 30 seconds, returns an non-error
    /// validating that the client login session is still active.
    /// </summary>
    public class PeriodicPingOutTask : XmppTask
    {
        /// <summary>
        /// The task starts in the non-actual phase, so the first ProcessStart flips it to actual
        /// and the first ping is really awaited.
        /// </summary>
        public PeriodicPingOutTask(XmppClient parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            suspend = false;
            client_ = parent;
            set_timeout_seconds(30);
            actual = false;
            delay_ = false;
        }

        public event EventHandler Error;
        private Boolean suspend;

        /// <summary>
        /// Removes all Error subscribers before base cleanup, so a destroyed task no longer holds
        /// references to its listeners and cannot call them.
        /// </summary>
        public override void Destructor()
        {
            Error = null;
            base.Destructor();
        }

        /// <summary>
        /// The counter is static, so ids are unique across all instances in the process: the first
        /// call anywhere gives "ping0", the next "ping1", and so on.
        /// </summary>
        public String NextId()
        {
            StringBuilder buf = new StringBuilder("ping");
            buf.Append(m_nextId++);
            return buf.ToString();
        }

        /// <summary>
        /// Only builds and stores a ping stanza without sending it, and refuses with BADSTATE
        /// unless the task is in STATE_START.
        /// </summary>
        public XmppReturnStatus Send()
        {
            if (GetState() != TaskState.STATE_START)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            Jid jid = new Jid(XMLLite.XmlConstants.STR_EMPTY);
            last_id = NextId();
            XmlElement stanza = MakeIq("get", jid, last_id);
            stanza.AddElement(new XmlElement(XmppConstants.QN_RELAY_QUERY, true));
            stanza_ = stanza;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        /// <summary>
        /// Each pass sends a new ping with a fresh id and then waits in STATE_RESPONSE. How long it
        /// waits depends on the phase chosen by toggling actual.
        /// </summary>
        protected override TaskState ProcessStart()
        {
            if (suspend)
            {
                return TaskState.STATE_DONE;
            }

            // Phases alternate. In the actual phase the reply is awaited for 30 seconds, or 180
            // when changeTimeout(true) was set. In the other phase HandleStanza ignores the reply
            // and the 30-second timeout just spaces out the pings.
            actual = !actual;

            if (actual == false)
            {
                set_timeout_seconds(30);
            }
            else if (delay_)
            {
                set_timeout_seconds(180);
            }
            else
            {
                set_timeout_seconds(30);
            }


            Jid jid = new Jid(XMLLite.XmlConstants.STR_EMPTY);
            last_id = NextId();
            XmlElement stanza = MakeIq("get", jid, last_id);
            stanza.AddElement(new XmlElement(XmppConstants.QN_RELAY_QUERY, true));
            stanza_ = stanza;

            // A failed send moves the task to the error state, which stops the ping loop.
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }

            return TaskState.STATE_RESPONSE;
        }

        protected override TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();

            // Blocking keeps the task waiting until HandleStanza queues a reply or the timeout
            // fires.
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }

            if (suspend)
            {
                return TaskState.STATE_DONE;
            }

            // Returning to START runs ProcessStart again, which flips to the non-actual phase. A
            // reply after 10 seconds is therefore followed at once by a ping whose reply is
            // ignored, then a 30-second wait, then the next awaited ping.
            return TaskState.STATE_START;
        }


        /// <summary>
        /// Claims a stanza only in the actual phase and only when it is the iq response whose id
        /// equals the most recent ping id, so replies to older pings are not matched.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            if (!actual)
                return false;

            Jid to = XmppConstants.JID_EMPTY;
            if (!MatchResponseIq(stanza, to, last_id))
                return false;

            QueueStanza(stanza);
            return true;
        }

        /// <summary>
        /// The flag is checked at every state change, so the task ends at its next start, response
        /// or timeout.
        /// </summary>
        public void Suspend()
        {
            suspend = true;
        }

        /// <summary>
        /// Takes effect at the next actual-phase ProcessStart and does not change a wait that is
        /// already running.
        /// </summary>
        public void changeTimeout(Boolean delay)
        {
            delay_ = delay;
        }

        /// <summary>
        /// A timeout in the non-actual phase is the planned spacing and restarts the loop. Only a
        /// missed reply in the actual phase raises Error and ends the task.
        /// </summary>
        protected override TaskState OnTimeout()
        {
            if (suspend)
            {
                return TaskState.STATE_DONE;
            }

            if (actual == false)
                return TaskState.STATE_START;

            SignalError(EventArgs.Empty);
            return TaskState.STATE_DONE;
        }

        protected virtual void SignalError(EventArgs e)
        {
            if (Error != null)
            {
                Error(this, e);
            }
        }

        private XmppClient client_;
        private XmlElement stanza_;
        /// <summary>
        /// True while the current ping's reply is being awaited, and false while the task only
        /// waits out the spacing interval.
        /// </summary>
        private Boolean actual;

        private string last_id;
        private static int m_nextId = 0;
        private Boolean delay_;
    }

    /// <summary>
    /// Ping out task. Used to get the ping time from our chat server
    /// </summary>
    public class PingOutTask : XmppTask
    {

        /// <summary>
        /// The 15-second limit is set here and set again in ProcessStart, so each run waits 15
        /// seconds for the reply.
        /// </summary>
        public PingOutTask(XmppClient parent)
            : base(parent, HandlerLevel.HL_SINGLE)
        {
            client_ = parent;
            set_timeout_seconds(15);
        }

        public event EventHandler Error;

        /// <summary>
        /// Must be called while the task is still in STATE_INIT, because ProcessStart sends the
        /// stanza stored here rather than building one.
        /// </summary>
        public XmppReturnStatus Send()
        {
            if (GetState() != TaskState.STATE_INIT)
            {
                return XmppReturnStatus.XMPP_RETURN_BADSTATE;
            }

            Jid jid = new Jid(XMLLite.XmlConstants.STR_EMPTY);
            String str = "pingx";
            XmlElement stanza = MakeIq("get", jid, str);
            stanza.AddElement(new XmlElement(XmppConstants.QN_RELAY_QUERY, true));
            stanza_ = stanza;

            return XmppReturnStatus.XMPP_RETURN_OK;
        }

        protected override TaskState ProcessStart()
        {
            set_timeout_seconds(15);
            if (SendStanza(stanza_) != XmppReturnStatus.XMPP_RETURN_OK)
            {
                return TaskState.STATE_ERROR;
            }

            return TaskState.STATE_RESPONSE;
        }

        protected override TaskState ProcessResponse()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }
            return TaskState.STATE_DONE;
        }

        /// <summary>
        /// Any iq result carrying the fixed id "pingx" is claimed as this task's reply.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            Jid to = new Jid(XMLLite.XmlConstants.STR_EMPTY);
            if (!MatchResponseIq(stanza, to, "pingx"))
                return false;

            QueueStanza(stanza);
            return true;
        }

        /// <summary>
        /// No reply within 15 seconds raises Error once and ends the task, and it does not retry.
        /// </summary>
        protected override TaskState OnTimeout()
        {
            SignalError(EventArgs.Empty);
            return TaskState.STATE_DONE;
        }

        protected virtual void SignalError(EventArgs e)
        {
            if (Error != null)
            {
                Error(this, e);
            }
        }

        private XmppClient client_;
        private XmlElement stanza_;
    }
}
