/*
 * Turns seat-update IQ pushes for a table into one of two events. HandleStanza accepts iqs that
 * carry an updateseat query and queues them for ProcessStart to acknowledge with an IQ result. It
 * then branches on the content. A leave child raises OnTableLeaveReceived with the leaving
 * player's text. Otherwise the seat child and the query-level timedout and kill markers are
 * gathered into a SeatInfoStruct, which is raised through OnTableSeatUpdateReceived. Both events
 * fire synchronously inside HandleStanza, so subscribers run before the acknowledgement is sent.
 * The two Fire methods are virtual, so a subclass can intercept either event.
 */
using System;
using System.Linq;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;


namespace TeenPatti.Tasks
{
    public class TableUpdateListenerTask : XmppTask
    {
        public TableUpdateListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }
        protected static readonly string NS_MELVIZO_TABLEUPDATE = "teenpatti:iq:updateseat";
        
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_QUERY = new QName(true, NS_MELVIZO_TABLEUPDATE, "query");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_SEAT = new QName(true, NS_MELVIZO_TABLEUPDATE, "seat");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_LEAVE = new QName(true, NS_MELVIZO_TABLEUPDATE, "leave");

        /// <summary>
        /// Index and event are read as attributes of seat, and these two names use the empty
        /// namespace so they match unqualified attributes. Every child element name in this class
        /// is namespaced.
        /// </summary>
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_INDEX = new QName(true, String.Empty, "index");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_EVENT = new QName(true, String.Empty, "event");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_PLAYER = new QName(true, NS_MELVIZO_TABLEUPDATE, "player");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_PLAYER_NAME = new QName(true, NS_MELVIZO_TABLEUPDATE, "name");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_MONEY = new QName(true, NS_MELVIZO_TABLEUPDATE, "money");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_RANK = new QName(true, NS_MELVIZO_TABLEUPDATE, "rank");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_LEVEL = new QName(true, NS_MELVIZO_TABLEUPDATE, "level");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_STATE = new QName(true, NS_MELVIZO_TABLEUPDATE, "state");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_ROUNDSWON = new QName(true, NS_MELVIZO_TABLEUPDATE, "roundswon");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_TOTALCHIPS = new QName(true, NS_MELVIZO_TABLEUPDATE, "totalchips");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_KILL = new QName(true, NS_MELVIZO_TABLEUPDATE, "kill");
        protected static readonly QName QN_MELVIZO_TABLEUPDATE_TIMEDOUT = new QName(true, NS_MELVIZO_TABLEUPDATE, "timedout");

        /// <summary>
        /// The arguments are the table id and the text of the leave element.
        /// </summary>
        public event EventHandler<GenericEventArgs2<string, string>> OnTableLeaveReceived;
        /// <summary>
        /// The arguments are the table id, the parsed seat and whether a kill element was present.
        /// </summary>
        public event EventHandler<GenericEventArgs3<string, SeatInfoStruct, bool>> OnTableSeatUpdateReceived;

        /// <summary>
        /// Acknowledges one queued update per run, and blocks when the queue is empty.
        /// </summary>
        protected override Task.TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }
            SendResponseToServer(stanza);
            return Task.TaskState.STATE_START;
        }
        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement response = MakeIqResult(stanza);
            SendStanza(response);
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement tableUpdate = stanza.FirstNamed(QN_MELVIZO_TABLEUPDATE_QUERY);
                // Returning false hands the stanza on to other handlers. Only iqs with an
                // updateseat query are accepted.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || tableUpdate == null)
                {
                    return false;
                }
                // Queued before any parsing, so the acknowledgement is already scheduled even if a
                // later step throws.
                QueueStanza(stanza);
                Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                string tableId = from.BareJid.Str();

                bool killtable = false;
                if (tableUpdate != null)
                {
                    XmlElement leaveEle = tableUpdate.FirstNamed(QN_MELVIZO_TABLEUPDATE_LEAVE);
                    // Leave takes priority. When a leave element is present, the seat, timedout
                    // and kill elements are not read at all and no seat event is raised.
                    if (leaveEle != null)
                    {
                        string player = leaveEle.BodyText();
                        FireTableLeaveReceived(tableId, player);
                    }
                    else  //other user seat changes
                    {
                        XmlElement seatEle = tableUpdate.FirstNamed(QN_MELVIZO_TABLEUPDATE_SEAT);
                        // Fields whose elements are missing keep whatever the SeatInfoStruct
                        // constructor gives them. If seat itself is missing, the event is still
                        // raised with only the timeout and kill information filled in.
                        SeatInfoStruct item = new SeatInfoStruct();
                        if (seatEle != null)
                        {
                            if (seatEle.HasAttr(QN_MELVIZO_TABLEUPDATE_INDEX))
                            {
                                // Convert.ToInt32 throws FormatException on non-numeric text. If
                                // that happens, no event fires, although the stanza is already
                                // queued.
                                item.m_index = Convert.ToInt32(seatEle.Attr(QN_MELVIZO_TABLEUPDATE_INDEX));
                            }
                            if (seatEle.HasAttr(QN_MELVIZO_TABLEUPDATE_EVENT))
                            {
                                item.m_event = seatEle.Attr(QN_MELVIZO_TABLEUPDATE_EVENT);
                            }

                            XmlElement playerIdEle = seatEle.FirstNamed(QN_MELVIZO_TABLEUPDATE_PLAYER);
                            if (playerIdEle != null)
                            {
                                // Player, name, money, level, state, rounds won and rank are all
                                // kept as raw strings and are not parsed.
                                item.m_playerJid = playerIdEle.BodyText();
                            }

                            XmlElement playerName = seatEle.FirstNamed(QN_MELVIZO_TABLEUPDATE_PLAYER_NAME);
                            if (playerName != null)
                            {
                                item.m_playerName = playerName.BodyText();
                            }

                            XmlElement moneyEle = seatEle.FirstNamed(QN_MELVIZO_TABLEUPDATE_MONEY);
                            if (moneyEle != null)
                            {
                                item.m_money = moneyEle.BodyText();
                            }

                            XmlElement levelEle = seatEle.FirstNamed(QN_MELVIZO_TABLEUPDATE_LEVEL);
                            if (levelEle != null)
                            {
                                item.m_level = levelEle.BodyText();
                            }

                            XmlElement stateEle = seatEle.FirstNamed(QN_MELVIZO_TABLEUPDATE_STATE);
                            if (stateEle != null)
                            {
                                item.m_state = stateEle.BodyText();
                            }

                            XmlElement roundWonEle = seatEle.FirstNamed(QN_MELVIZO_TABLEUPDATE_ROUNDSWON);
                            if (roundWonEle != null)
                            {
                                item.m_roudsWon = roundWonEle.BodyText();
                            }

                            XmlElement rankEle = seatEle.FirstNamed(QN_MELVIZO_TABLEUPDATE_RANK);
                            if (rankEle != null)
                            {
                                item.m_rank = rankEle.BodyText();
                            }
                           
                        }

                        // Timedout and kill are looked up on the query, not inside seat, so they
                        // are read whatever seat contains. Timedout is a presence flag, and its
                        // text is ignored.
                        item.m_isTimedout = false;
                        XmlElement timedOutEle = tableUpdate.FirstNamed(QN_MELVIZO_TABLEUPDATE_TIMEDOUT);
                        if (timedOutEle != null)
                        {
                            item.m_isTimedout = true;
                        }

                        XmlElement killTableEle = tableUpdate.FirstNamed(QN_MELVIZO_TABLEUPDATE_KILL);
                        if (killTableEle != null)
                        {
                            // The kill element's text becomes the message and also sets the
                            // separate killtable flag. For example, a kill element with text
                            // "closed" gives m_killMessage "closed" and killtable true.
                            item.m_killMessage = killTableEle.BodyText();
                            killtable = true;
                        }

                        FireTableUpdateReceived(tableId, item, killtable);
                    }
                }
                
                // Returns true for every accepted iq, whichever branch ran.
                return true;
            }

            return false;
        }
        protected virtual void FireTableLeaveReceived(string tableId, string player)
        {
            // The local copy keeps a concurrent unsubscribe from turning the delegate null between
            // the test and the call.
            EventHandler < GenericEventArgs2<string, string>> handler = OnTableLeaveReceived;
            if (handler != null)
            {
                handler(this, new GenericEventArgs2<string, string>(tableId, player));
            }
        }

        /// <summary>
        /// Virtual so a subclass can replace or wrap how seat updates are published. The item
        /// reaches subscribers exactly as built in HandleStanza.
        /// </summary>
        protected virtual void FireTableUpdateReceived(string tableId, SeatInfoStruct item, bool killtable)
        {
            EventHandler<GenericEventArgs3<string,SeatInfoStruct,bool>> handler = OnTableSeatUpdateReceived;
            if (handler != null)
            {
                handler(this, new GenericEventArgs3<string, SeatInfoStruct, bool>(tableId, item, killtable));
            }
        }
    }
}
