/*
 * Listens for table money-update IQ pushes and republishes each one as an event. HandleStanza
 * accepts any iq that carries a query in the tablemoneyupdate namespace. It queues the iq, reads
 * the player, money and diamond texts, and raises OnTablePlayerMoneyUpdateReceived straight away.
 * ProcessStart later drains the queue and answers each queued iq with an IQ result. Subscribers
 * therefore see the update before the server gets its acknowledgement, and the stanza queue is the
 * only state the two paths share.
 */
using System;
using System.Linq;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using System.Diagnostics;

namespace TeenPatti.Tasks
{
    public class TablePlayerMoneyUpdateListenerTask : XmppTask
    {
        /// <summary>
        /// HL_TYPE is the handler level at which the base class offers this task incoming stanzas.
        /// </summary>
        public TablePlayerMoneyUpdateListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }
        
        /// <summary>
        /// The query and all three children are matched in this one namespace, so an element with
        /// the same local name in another namespace is ignored.
        /// </summary>
        protected static readonly string NS_MELVIZO_TABLE_PLAYER_MONEY = "game:iq:broadcast:tablemoneyupdate";
        
        protected static readonly QName NS_MELVIZO_TABLE_PLAYER_MONEY_QUERY = new QName(true, NS_MELVIZO_TABLE_PLAYER_MONEY, "query");
        protected static readonly QName QN_MELVIZO_TABLE_PLAYER_PLAYER = new QName(true, NS_MELVIZO_TABLE_PLAYER_MONEY, "player");
        protected static readonly QName QN_MELVIZO_TABLE_PLAYER_MONEY = new QName(true, NS_MELVIZO_TABLE_PLAYER_MONEY, "money");
        protected static readonly QName QN_MELVIZO_TABLE_PLAYER_DIAMOND = new QName(true, NS_MELVIZO_TABLE_PLAYER_MONEY, "diamond");

        /// <summary>
        /// The arguments are, in order, table id (the sender's bare JID), player id, money and
        /// diamond, all as raw strings. Any of the last three is null when its element is absent.
        /// </summary>
        public event EventHandler<GenericEventArgs4<string,string,string,string>> OnTablePlayerMoneyUpdateReceived;

        /// <summary>
        /// Handles one queued stanza per run. STATE_START makes the task run again for the next
        /// stanza, and STATE_BLOCKED parks it until QueueStanza adds more.
        /// </summary>
        protected override Task.TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return Task.TaskState.STATE_BLOCKED;
            }
            else
            {
                SendResponseToServer(stanza);
                return Task.TaskState.STATE_START;
            }
          
        }

        /// <summary>
        /// MakeIqResult builds the result reply to the incoming iq, which acknowledges the push to
        /// the server.
        /// </summary>
        public void SendResponseToServer(XmlElement stanza)
        {
            XmlElement response = MakeIqResult(stanza);
            SendStanza(response);
        }

        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement tablePlayerMoneysUpdate = stanza.FirstNamed(NS_MELVIZO_TABLE_PLAYER_MONEY_QUERY);
                // Returning false leaves the stanza for other handlers. The stanza must be an iq
                // and must have the namespaced query child.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || tablePlayerMoneysUpdate == null)
                {
                    return false;
                }

                // Queued before parsing, so the IQ result is still sent by ProcessStart even
                // though the event fires here first.
                QueueStanza(stanza);

                // The table is identified by the sender's bare JID, meaning the resource part is
                // dropped.
                Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                string tableId = from.BareJid.Str();

                if (tablePlayerMoneysUpdate != null)
                {  
                    string money = null;
                    string playerId = null;
                    string diamond = null;

                    XmlElement moneyElemnet = tablePlayerMoneysUpdate.FirstNamed(QN_MELVIZO_TABLE_PLAYER_MONEY);
                    if (moneyElemnet != null)
                    {
                        money = moneyElemnet.BodyText();
                    }

                    XmlElement diamondElemnet = tablePlayerMoneysUpdate.FirstNamed(QN_MELVIZO_TABLE_PLAYER_DIAMOND);
                    if (diamondElemnet != null)
                    {
                        diamond = diamondElemnet.BodyText();
                    }

                    XmlElement playerIdEle = tablePlayerMoneysUpdate.FirstNamed(QN_MELVIZO_TABLE_PLAYER_PLAYER);
                    if (playerIdEle != null)
                    {
                        playerId = playerIdEle.BodyText();
                    }

                    // A query with none of the three children still raises the event, with null
                    // player id, money and diamond.
                    FireTablePlayerMoneyUpdateReceived(tableId, playerId, money, diamond);
                }

                return true;
            }

            return false;
        }

        private void FireTablePlayerMoneyUpdateReceived(string tableId, string playerId, string money, string diamond)
        {
            UnityEngine.Debug.LogError("inside player update money received==================");   
            // Copying the delegate first means a handler removed between the null test and the
            // call cannot cause a NullReferenceException.
            EventHandler<GenericEventArgs4<string, string, string, string>> handler = OnTablePlayerMoneyUpdateReceived;
            if (handler != null)
            {
                handler(this, new GenericEventArgs4<string, string, string, string>(tableId, playerId, money, diamond));
            }
        }
    }
}
