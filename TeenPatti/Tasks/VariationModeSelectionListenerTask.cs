/*
 * Listens for IQ broadcasts announcing which game variation a table has selected and raises
 * OnVariationModeSelectionReceived with a SelectedVariation. HandleStanza claims IQ stanzas
 * carrying the selectedvariation query, queues them, and parses them immediately: it reads the
 * table's bare JID, the variation name, and the joker card when the variation is joker.
 * ProcessStart then takes queued stanzas one at a time and sends an IQ result only for those of
 * type "set". It stays in the start state to keep listening.
 */
using System;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMPP;

namespace TeenPatti.Tasks
{
    public class VariationModeSelectionListenerTask:XmppTask
    {
        public VariationModeSelectionListenerTask(Task parent) 
            : base(parent, HandlerLevel.HL_TYPE) {
        }

        /// <summary>
        /// These names are static, so all instances share them.
        /// </summary>
        private static readonly string NS_MELVIZO_VARIATION_MODE_SELECTION = "teenpatti:iq:broadcast:selectedvariation";
        private static readonly QName QN_MELVIZO_VARIATION_MODE_SELECTION_QUERY = new QName(true, NS_MELVIZO_VARIATION_MODE_SELECTION, "query");
        private static readonly QName QN_MELVIZO_VARIATION_MODE_SELECTED_VARIATION_NAME = new QName(true, NS_MELVIZO_VARIATION_MODE_SELECTION, "selectedvariation");
        private static readonly QName QN_MELVIZO_VARIATION_MODE_SELECTION_W_CARD = new QName(true, NS_MELVIZO_VARIATION_MODE_SELECTION, "joker");
        
        public event EventHandler<GenericEventArgs1<SelectedVariation>> OnVariationModeSelectionReceived;
        

        /// <summary>
        /// Stanzas whose type is not "set" are taken off the queue without any reply.
        /// </summary>
        protected override TaskState ProcessStart()
        {
            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                return TaskState.STATE_BLOCKED;
            }
            if (stanza.Attr(XmppConstants.QN_TYPE).Equals(XmppConstants.STR_SET))
            {
                SendResponseToServer(stanza);
            }
            return TaskState.STATE_START;
        }
        /// <summary>
        /// After MakeIqResult builds the reply, the incoming id is written onto it so the sender
        /// can match the acknowledgement.
        /// </summary>
        protected void SendResponseToServer(XmlElement stanza)
        {
            XmlElement result = this.MakeIqResult(stanza);
            result.SetAttr(XmppConstants.QN_ID, stanza.Attr(XmppConstants.QN_ID));
            SendStanza(result);
        }
        /// <summary>
        /// Returning false for stanzas that are not IQ or lack the query lets other handlers
        /// process them.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza == null)
            {
                return false;
            }
            XmlElement joinRespElem = stanza.FirstNamed(QN_MELVIZO_VARIATION_MODE_SELECTION_QUERY);
            if ((!stanza.Name().Equals(XmppConstants.QN_IQ) || (joinRespElem == null)))
            {
                return false;
            }

            QueueStanza(stanza);
            // Using the bare JID drops any resource part, so every sender at the same table yields
            // the same table id.
            Jid jidFrom = new Jid(stanza.Attr(XmppConstants.QN_FROM));
            string tableId = jidFrom.BareJid.Str();
            if (joinRespElem != null)
            {
                joinRespElem = stanza.FirstNamed(QN_MELVIZO_VARIATION_MODE_SELECTION_QUERY);
                SelectedVariation strt = new SelectedVariation();
                strt.m_tableId = tableId;

                if (joinRespElem.FirstNamed(QN_MELVIZO_VARIATION_MODE_SELECTED_VARIATION_NAME) != null)
                {
                    strt.m_variationName = joinRespElem.FirstNamed(QN_MELVIZO_VARIATION_MODE_SELECTED_VARIATION_NAME).BodyText();
                }

                // ToLower makes the comparison case-insensitive, so "Joker" also matches. For any
                // other variation, or when the joker element is absent, m_wildCard is left unset.
                if (strt.m_variationName != null && strt.m_variationName.ToLower().Equals("joker") &&
                    joinRespElem.FirstNamed(QN_MELVIZO_VARIATION_MODE_SELECTION_W_CARD) != null)
                {
                    strt.m_wildCard = joinRespElem.FirstNamed(QN_MELVIZO_VARIATION_MODE_SELECTION_W_CARD).BodyText();
                }                
                
                FireVariationModeSelectionReceived(strt);
            }            
            return true;
        }

        protected virtual void FireVariationModeSelectionReceived(SelectedVariation sv)
        {
            EventHandler<GenericEventArgs1<SelectedVariation>> handler = OnVariationModeSelectionReceived;
            if (handler != null)
            {
                handler(this, new GenericEventArgs1<SelectedVariation>(sv));
            }
        }
    }
}
