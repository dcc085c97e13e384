/*
 * Receives incoming message stanzas and turns each one into an event. HandleStanza claims and
 * queues every stanza named QN_MESSAGE. ProcessStart takes one queued stanza per run and
 * classifies it by its type attribute and by its body, subject, bot and delay children. It then
 * raises Message or NormalMessage, and returns STATE_START to run again, or STATE_BLOCKED once the
 * queue is empty. For error stanzas, the error code and text are folded into the event text.
 */
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using System;
using System.Text;


namespace libjingleCSharp.Source.engine
{
    /// <summary>
    /// Pulls XMPP messages from the server and sorts them for Error/Subject/Regular messages
    /// Supports Group Chats and Bot AIs
    /// </summary>
    public class MessagePushTask : XmppTask
    {
        public MessagePushTask(Task parent)
            : base(parent, HandlerLevel.HL_TYPE)
        {
        }

        /// <summary>
        /// Carries chat, groupchat, bot and error results, each tagged with a MessageReceivedType.
        /// NormalMessage is raised only for type "normal".
        /// </summary>
        public event EventHandler<MessageEventArgs> Message;
        public event EventHandler<NormalMessageEventArgs> NormalMessage;

        protected override TaskState ProcessStart()
        {
            XmlElement optionalElem = null;
            // Stays empty when the stanza has no type attribute. Such a stanza then falls through
            // to the last else branch below.
            StringBuilder type = new StringBuilder();

            XmlElement stanza = NextStanza();
            if (stanza == null)
            {
                // No stanza is queued, so the task waits until HandleStanza queues another.
                return TaskState.STATE_BLOCKED;
            }

            Jid from = new Jid(stanza.Attr(XmppConstants.QN_FROM));

            if (stanza.HasAttr(XmppConstants.QN_TYPE))
            {
                type.Append(stanza.Attr(XmppConstants.QN_TYPE));
                // For an error stanza with an error child carrying a code attribute, type is
                // rebuilt as code plus text. Code 404 with a text element "Not found" gives
                // "404:Not found:". Without a text element it gives "404:" followed by the error
                // element's own body text. Without a code attribute, type stays "error".
                if (type.ToString().CompareTo("error") == 0)
                {
                    // optionalElem is non-null only for an "error" stanza that has an error child.
                    // Later, a non-null value alone selects the error branches.
                    optionalElem = stanza.FirstNamed(XmppConstants.QN_ERROR);
                    if (optionalElem != null)
                    {
                        if (optionalElem.HasAttr(XmppConstants.QN_CODE))
                        {
                            type = new StringBuilder(optionalElem.Attr(XmppConstants.QN_CODE));
                            type.Append(":");
                            XmlElement textElem = optionalElem.FirstNamed(XmppConstants.QN_STANZA_TEXT);
                            if (textElem != null)
                            {
                                type.Append(textElem.BodyText());
                                type.Append(":");
                            }
                            else
                            {
                                type.Append(optionalElem.BodyText());
                            }
                        }
                    }
                }
            }

            XmlElement body = stanza.FirstNamed(XmppConstants.QN_BODY);
            XmlElement botRes = stanza.FirstNamed(XmppConstants.QN_BOT);
            XmlElement subject = stanza.FirstNamed(XmppConstants.QN_SUBJECT);

            // In most branches only the presence of this delay element is passed on as the delayed
            // flag. The "chat" branch also reads its stamp.
            XmlElement optionalDelay = stanza.FirstNamed(XmppConstants.kQnDelayX);
            bool isBot = false;
            bool isSubject = false;

            if (subject != null)
            {
                isSubject = true;
            }

            // isBot is set by the QN_BOT child that MessageOutTask.SendBot adds. Here it separates
            // BOT_ERROR from CHAT_ERROR, and BOT_MESSAGE from CHAT_MESSAGE.
            if (botRes != null)
            {
                isBot = true;
            }

            // A stanza with neither body nor subject raises an event only when it is an error.
            // Otherwise it is dropped.
            if (body != null || subject != null)
            {
                if (optionalElem != null)
                {
                    // For example, "error:" plus type "404:Not found:" plus body "hi" gives
                    // "error:404:Not found:hi".
                    StringBuilder errorText = new StringBuilder("error:");
                    errorText.Append(type);

                    if (body != null)
                        errorText.Append(body.BodyText());
                    if (isBot)
                    {
                        SignalMessage(new MessageEventArgs(from, errorText.ToString(), MessageReceivedType.BOT_ERROR, (optionalDelay != null)));
                    }
                    else
                    {
                        SignalMessage(new MessageEventArgs(from, errorText.ToString(), MessageReceivedType.CHAT_ERROR, (optionalDelay != null)));
                    }

                }

                else
                {
                    string message = string.Empty;
                    string subjectMessage = string.Empty;

                    // Type matching is exact. A "normal" message passes empty strings for a
                    // missing body or subject.
                    if (type.ToString().CompareTo("normal") == 0)
                    {
                        if (body != null)
                            message = body.BodyText();

                        if (subject != null)
                            subjectMessage = subject.BodyText();

                        SignalNormalMessage(new NormalMessageEventArgs(from, message, subjectMessage));
                    }
                    else if (type.ToString().CompareTo("groupchat") == 0)
                    {
                        // When both are present, only the body text is sent, tagged
                        // SUBJECT_BODY_MESSAGE. The subject text itself is not passed on.
                        if (body != null && subject != null)
                        {
                            SignalMessage(new MessageEventArgs(from, body.BodyText(), MessageReceivedType.SUBJECT_BODY_MESSAGE, (optionalDelay != null)));
                        }
                        else if (body != null)
                        {
                            SignalMessage(new MessageEventArgs(from, body.BodyText(), MessageReceivedType.GROUPCHAT_MESSAGE, (optionalDelay != null)));
                        }

                        else if (subject != null)
                        {
                            SignalMessage(new MessageEventArgs(from, subject.BodyText(), MessageReceivedType.SUBJECT_MESSAGE, (optionalDelay != null)));
                        }

                    }
                    else if (type.ToString().CompareTo("chat") == 0)
                    {
                        if (body != null)
                        {
                            if (isBot)
                            {
                                SignalMessage(new MessageEventArgs(from, body.BodyText(), MessageReceivedType.BOT_MESSAGE, (optionalDelay != null)));

                            }

                            else if (optionalDelay != null && optionalDelay.HasAttr(XmppConstants.kQnStamp))
                            {
                                SignalMessage(new MessageEventArgs(from,
                                                                body.BodyText(),
                                                                MessageReceivedType.CHAT_MESSAGE,
                                                                true,
                                                                optionalDelay.Attr(XmppConstants.kQnStamp)));
                            }
                            else
                            {
                                // This path also covers a delay element that lacks a stamp, which
                                // is reported as not delayed.
                                SignalMessage(new MessageEventArgs(from, body.BodyText(), MessageReceivedType.CHAT_MESSAGE, false));
                            }

                        }
                    }
                    else
                    {
                        // This branch covers any other type, a missing type, and an "error" stanza
                        // that has no error child. Subject-only stanzas here raise nothing.
                        if (body != null)
                        {
                            SignalMessage(new MessageEventArgs(from, body.BodyText(), MessageReceivedType.CHAT_MESSAGE, (optionalDelay != null)));
                        }
                    }
                }
            }
            else if (optionalElem != null)
            {
                StringBuilder errorText = new StringBuilder("error:");
                errorText.Append(type);
                if (isBot)
                {
                    SignalMessage(new MessageEventArgs(from, errorText.ToString(), MessageReceivedType.BOT_ERROR, (optionalDelay != null)));
                }
                else
                {
                    SignalMessage(new MessageEventArgs(from, errorText.ToString(), MessageReceivedType.CHAT_ERROR, (optionalDelay != null)));
                }

            }

            // Returning STATE_START makes the task run again and pick up the next queued stanza.
            return TaskState.STATE_START;

        }

        public override bool HandleStanza(XmlElement stanza)
        {
            // Non-message stanzas return false, so other handlers can claim them.
            if (stanza.Name() != XmppConstants.QN_MESSAGE)
                return false;

            QueueStanza(stanza);
            return true;
        }

        /// <summary>
        /// Does nothing when there are no subscribers. It is virtual so a subclass can intercept
        /// events before they are raised.
        /// </summary>
        protected virtual void SignalMessage(MessageEventArgs e)
        {
            if (Message != null)
            {
                Message(this, e);
            }
        }

        protected virtual void SignalNormalMessage(NormalMessageEventArgs e)
        {
            if (NormalMessage != null)
            {
                NormalMessage(this, e);
            }
        }
    }
}
