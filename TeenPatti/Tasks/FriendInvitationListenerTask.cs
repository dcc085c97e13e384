/*
 * Listens for friend invitations pushed by the server as IQs and reports each one to subscribers.
 * HandleStanza claims IQs carrying an invitation query, queues them and parses them right away.
 * parseResponse acts only on type "set": it reads the sender, tabletype, bootvalue and the
 * presence of a destroy element, takes the table id from the sender's bare JID, and fires
 * OnFriendInvitationReceived. ProcessStart acknowledges every queued stanza with a result and
 * returns STATE_START so the task keeps listening.
 */
using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Interfaces.XMLLite;

namespace TeenPatti.Tasks
{
    public class FriendInvitationListenerTask : XmppTask
    {
        public FriendInvitationListenerTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {}

        protected static readonly string        NS_MELVIZO_FRIENDINVITATION           = "teenpatti:iq:invitation";
        protected static readonly QName    QN_MELVIZO_FRIENDINVITATION_QUERY     =  
           new QName(true, NS_MELVIZO_FRIENDINVITATION, "query");
          protected static readonly QName   QN_MELVIZO_FRIENDINVITATION_SENDER    =  
            new QName(true, NS_MELVIZO_FRIENDINVITATION, "sender");
         protected static readonly QName   QN_MELVIZO_FRIENDINVITATION_TABLETYPE    =  
            new QName(true, NS_MELVIZO_FRIENDINVITATION, "tabletype");
        protected static readonly QName   QN_MELVIZO_FRIENDINVITATION_DESTROY    =  
            new QName(true, NS_MELVIZO_FRIENDINVITATION, "destroy");
         /// <summary>
         /// The value read from the bootvalue element is passed on as the pointValue argument of
         /// the event.
         /// </summary>
         protected static readonly QName   QN_MELVIZO_FRIENDINVITATION_POINTVALUE    =  
            new QName(true, NS_MELVIZO_FRIENDINVITATION, "bootvalue");

        /// <summary>
        /// Event arguments in order: table id, sender, table type, point value, and whether a
        /// destroy element was present.
        /// </summary>
        public event EventHandler<GenericEventArgs5<string,string,string,string,bool>> OnFriendInvitationReceived;

        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
			if(stanza == null)
				return TaskState.STATE_BLOCKED;
            // Unlike the dealer-message listener, every queued invitation is acknowledged whatever
            // its type.
            SendResponseToServer(stanza);
            return TaskState.STATE_START;
        }

        public void SendResponseToServer(XmlElement stanza)
        {
            XmlElement replyIq = MakeIqResult(stanza);
            // The request id is copied onto the result so the server can match the
            // acknowledgement.
            replyIq.SetAttr(XmppConstants.QN_ID, stanza.Attr(XmppConstants.QN_ID));

            SendStanza(replyIq);
        }

        //This function is called when a response is received from Server.
        //The response XML received in the stream is checked to make sure its not null 
        //Now the stanza handled as queued 
        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza != null)
            {
                XmlElement child = stanza.FirstNamed(QN_MELVIZO_FRIENDINVITATION_QUERY);
                // Returning false for non-IQ stanzas or ones lacking the invitation query leaves
                // them to other handlers.
                if (!(stanza.Name().Equals(XmppConstants.QN_IQ)) || (child == null))
                {
                    return false;
                }
                QueueStanza(stanza);
                // The event fires from inside HandleStanza, separately from the acknowledgement
                // that ProcessStart sends.
                parseResponse(stanza);
                return true;
            }
            return false;
        }

		//This function is called to parse the server response after the response is first handled by the HandleStanza Function
        public void parseResponse(XmlElement stanza)
        {
            Jid jid_from = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            // Invitations of any type other than "set" are queued and acknowledged but raise no
            // event.
            if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_SET))
            {
				XmlElement child = stanza.FirstNamed(QN_MELVIZO_FRIENDINVITATION_QUERY); 
                string tableId = jid_from.BareJid.Str();
                // Strings stay null when their element is missing, so subscribers can receive null
                // sender, type or value.
                string sender = null;
                string tableName = null;
                string pointValue = null;
                bool forDestroy = false;
                if(child != null)
                {
                    XmlElement senderXml = child.FirstNamed(QN_MELVIZO_FRIENDINVITATION_SENDER);
                    if (senderXml != null)
                    {
                        sender = senderXml.BodyText();
                    }

                   
                    XmlElement tableNameXml = child.FirstNamed(QN_MELVIZO_FRIENDINVITATION_TABLETYPE);
                    if (tableNameXml != null)
                    {   
                        tableName = tableNameXml.BodyText();
                    }

                    XmlElement pointValueXml = child.FirstNamed(QN_MELVIZO_FRIENDINVITATION_POINTVALUE);
                    if (pointValueXml != null)
                    {   
                        pointValue = pointValueXml.BodyText();
                    }
                     
                    // forDestroy is true whenever a destroy element is present, whatever it
                    // contains.
                    XmlElement destroyXml = child.FirstNamed(QN_MELVIZO_FRIENDINVITATION_DESTROY);
                    if (destroyXml != null)
                    {
                        forDestroy = true;
                    }

                FireFriendInvitationReceived(tableId,sender,tableName,pointValue,forDestroy);
            }
            }
        }

		// Fire the OnFriendInvitationReceived event to the calling UI class
        protected virtual void FireFriendInvitationReceived(string tableId,string sender,string name,string pointValue,bool forDestroy)
        {
            // The local copy avoids a null invocation if the last handler unsubscribes between the
            // check and the call.
            EventHandler<GenericEventArgs5<string,string,string,string,bool>> OnFriendInvitationListenerReceived = OnFriendInvitationReceived;
            if (OnFriendInvitationListenerReceived != null)
            {
                OnFriendInvitationListenerReceived(this, new GenericEventArgs5<string,string,string,string,bool>(tableId,sender,name,pointValue,forDestroy));
            }
        }
    }
}
