/*
 * Receives boot IQ pushes that announce a table's dealer, boot value and participating players.
 * HandleStanza accepts iqs with a boot query and queues them so ProcessStart can send an IQ
 * result. It collects every playerid child in document order and raises OnBootReceived right away,
 * using the sender's bare JID as the table id. Dealer and boot value are passed on as raw strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;

namespace TeenPatti.Tasks
{
    public class TeenPattiBootListenerTask : XmppTask
    {
        public TeenPattiBootListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }
        protected static readonly string NS_MELVIZO_BOOT = "teenpatti:iq:broadcast:boot";
        
        protected static readonly QName QN_MELVIZO_BOOT_QUERY = new QName(true, NS_MELVIZO_BOOT, "query");
        protected static readonly QName QN_MELVIZO_BOOT_DEALER = new QName(true, NS_MELVIZO_BOOT, "dealer");
        protected static readonly QName QN_MELVIZO_BOOT_BOOTVALUE = new QName(true, NS_MELVIZO_BOOT, "bootvalue");
        protected static readonly QName QN_MELVIZO_BOOT_PLAYER_ID = new QName(true, NS_MELVIZO_BOOT, "playerid");

        /// <summary>
        /// The arguments are table id, dealer text, boot value text and the list of player ids. The
        /// dealer and boot value are null when their elements are missing.
        /// </summary>
        public event EventHandler<GenericEventArgs4<string, string, string, List<string>>> OnBootReceived;

        /// <summary>
        /// Acknowledges one queued boot per run, and returns STATE_BLOCKED once the queue is empty.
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
                XmlElement bootUpdate = stanza.FirstNamed(QN_MELVIZO_BOOT_QUERY);
                // Non-iq stanzas and iqs without a boot query are declined so other handlers can
                // take them.
                if (!stanza.Name().Equals(XmppConstants.QN_IQ) || bootUpdate == null)
                {
                    return false;
                }
                // Queued before parsing, so the IQ result is sent independently of what the event
                // handlers do.
                QueueStanza(stanza);
                Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
                string tableId = from.BareJid.Str();

                string dealerIndex = null;
                string bootValue = null;
                if (bootUpdate != null)
                {
                    XmlElement dealerElement = bootUpdate.FirstNamed(QN_MELVIZO_BOOT_DEALER);
                    XmlElement bootValueElement = bootUpdate.FirstNamed(QN_MELVIZO_BOOT_BOOTVALUE);
                    // Only the first playerid is found here. The loop below walks the sibling
                    // playerid elements with NextNamed, so three playerid children give a
                    // three-item list in their order. No playerid children give an empty list,
                    // never null.
                    XmlElement playerIdElement = bootUpdate.FirstNamed(QN_MELVIZO_BOOT_PLAYER_ID);
                    List<string> playerIdsList = new List<string>();
                    while(playerIdElement != null)
                    {
                        playerIdsList.Add(playerIdElement.BodyText());
                        playerIdElement = playerIdElement.NextNamed(QN_MELVIZO_BOOT_PLAYER_ID);
                    }
                    if(dealerElement != null)
                    {
                        dealerIndex = dealerElement.BodyText();
                    }
                    if (bootValueElement != null)
                    {
                        bootValue = bootValueElement.BodyText();
                    }
                    // The same list instance is given to every subscriber, so a handler that
                    // changes it changes what later handlers see.
                    FireBootReceived(tableId,dealerIndex,bootValue,playerIdsList);
                }
                
                return true;
            }

            return false;
        }
        /// <summary>
        /// Virtual so a subclass can change how boot announcements are published.
        /// </summary>
        protected virtual void FireBootReceived(string tableId, string dealerIndex, string bootValue, List<string> playerIdsList)
        {
            EventHandler<GenericEventArgs4<string, string,string,List<string>>> handler = OnBootReceived;
            if (handler != null)
            {
                handler(this, new GenericEventArgs4<string, string, string, List<string>>(tableId,dealerIndex,bootValue,playerIdsList));
            }
        }
    }
}
