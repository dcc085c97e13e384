/*
 * Listens for friend-list IQs in a custom contacts namespace and turns each one into a FriendsList
 * event. HandleStanza claims any iq that has a contacts query child, queues it and parses it right
 * away. In parsing, each friend element becomes a FriendInfo with missing fields left empty, an
 * end element marks the last batch, and an IQ result echoing the request id is sent back.
 * ProcessStart only drains the queue, so the task keeps running to receive later batches.
 */
using System;
using System.Collections.Generic;

using libjingleCSharp.Source.XMPP;
using libjingleCSharp.Source.XMLLite;
using libjingleCSharp.Interfaces.XMLLite;
using libjingleCSharp.Source.talk_base;

namespace libjingleCSharp.Source.MessagingTasks
{
    public class FriendsInfoTask : XmppTask
    {
        public FriendsInfoTask(Task parent)
            : base(parent, XMPP.HandlerLevel.HL_TYPE)
        {
        }

        /// <summary>
        /// Raised once per received stanza, with the parsed friends and whether that stanza carried
        /// an end element.
        /// </summary>
        public event EventHandler<TalkEventArgs.GenericEventArgs2<List<engine.FriendInfo>, bool>> FriendsList;

        /// <summary>
        /// Takes one queued stanza per run and returns STATE_START to keep running. Parsing already
        /// happened in HandleStanza, so the taken stanza is dropped.
        /// </summary>
        protected override Task.TaskState ProcessStart()
        {
            XmlElement stanza = this.NextStanza();
            if (stanza == null)
                return Task.TaskState.STATE_BLOCKED;

            return Task.TaskState.STATE_START;
        }

        /// <summary>
        /// Walks friend elements in order through NextNamed. A stanza without a contacts query is
        /// ignored and gets no reply.
        /// </summary>
        protected virtual void ParseFriendList(XmlElement stanza)
        {
            if (stanza == null)
                return;

            XmlElement queryElem = stanza.FirstNamed(QN_MELVIZO_FRIENDS_QUERY);
            if (queryElem != null)
            {
                XmlElement friendElem = queryElem.FirstNamed(QN_MELVIZO_FRIENDS_FRIEND);
                // The list is built fresh for each stanza, so each event carries only that batch;
                // a query with no friends still raises an event with an empty list.
                List<engine.FriendInfo> friendList = new List<engine.FriendInfo>();
                bool endFlag = false;

                while (friendElem != null)
                {
                    string name = string.Empty;
                    string fb_id = string.Empty;
                    string jabber_id = string.Empty;
                    string vcard = string.Empty;
                    string status = string.Empty;
                    XmlElement nameElem = friendElem.FirstNamed(QN_MELVIZO_FRIENDS_NAME);
                    XmlElement fbIdElem = friendElem.FirstNamed(QN_MELVIZO_FRIENDS_FBID);
                    XmlElement jabberIdElem = friendElem.FirstNamed(QN_MELVIZO_FRIENDS_JABBERID);
                    XmlElement vcardElem = friendElem.FirstNamed(QN_MELVIZO_FRIENDS_VCARD);
                    XmlElement genderElem = friendElem.FirstNamed(QN_MELVIZO_FRIENDS_GENDER);
                    XmlElement moneyElem = friendElem.FirstNamed(QN_MELVIZO_FRIENDS_MONEY);
                    XmlElement statusElem = friendElem.FirstNamed(QN_MELVIZO_FRIENDS_STATUS);

                    if (nameElem != null)
                        name = nameElem.BodyText();

                    if (fbIdElem != null)
                        fb_id = fbIdElem.BodyText();

                    if (jabberIdElem != null)
                        jabber_id = jabberIdElem.BodyText();

                    if (vcardElem != null)
                        vcard = vcardElem.BodyText();

                    if (statusElem != null)
                        status = statusElem.BodyText();

                    string gender = string.Empty;
                    if (genderElem != null)
                        gender = genderElem.BodyText();

                    // A missing money element reaches SetMoney as an empty string.
                    string money = (moneyElem != null) ? moneyElem.BodyText() : string.Empty;

                    engine.FriendInfo friend = new engine.FriendInfo(name, fb_id, jabber_id, vcard, status, gender);
                    friend.SetMoney(money);

                    friendList.Add(friend);
                    friendElem = friendElem.NextNamed(QN_MELVIZO_FRIENDS_FRIEND);
                }

                // The flag depends only on whether an end element exists, not on its position. For
                // example, two friends plus an end element give a two-item list and true.
                XmlElement endElem = queryElem.FirstNamed(QN_MELVIZO_FRIENDS_END);
                if (endElem != null)
                    endFlag = true;

                SignalFriendsList(new TalkEventArgs.GenericEventArgs2<List<engine.FriendInfo>, bool>(friendList, endFlag));

                // The acknowledgement is sent after the event handlers return, and the request's
                // id is set explicitly on the result.
                XmlElement resp = MakeIqResult(stanza);
                resp.SetAttr(XmppConstants.QN_ID, stanza.Attr(XmppConstants.QN_ID));
                SendStanza(resp);                
            }
        }

        /// <summary>
        /// Accepts any iq carrying a contacts query, whatever its type attribute, and returns true
        /// to claim it.
        /// </summary>
        public override bool HandleStanza(XmlElement stanza)
        {
            if (stanza == null)
                return false;

            XmlElement queryElement = stanza.FirstNamed(FriendsInfoTask.QN_MELVIZO_FRIENDS_QUERY);
            if (stanza.Name() != XmppConstants.QN_IQ || queryElement == null)
                return false;

            // Queued for ProcessStart to drain, then parsed at once, so FriendsList fires while
            // the stanza is being dispatched.
            QueueStanza(stanza);
            ParseFriendList(stanza);            
            return true;
        }

        protected virtual void SignalFriendsList(TalkEventArgs.GenericEventArgs2<List<engine.FriendInfo>, bool> args)
        {
            if (FriendsList != null)
                FriendsList(this, args);
        }

        /// <summary>
        /// Declared before the QNames that read it, because static field initializers run in
        /// textual order and a later declaration would still be null here.
        /// </summary>
        private static readonly string NS_MELVIZO_FRIENDS = "melvizo:game:contacts";
        private static readonly QName QN_MELVIZO_FRIENDS_QUERY = new QName(true, NS_MELVIZO_FRIENDS, "query");
        private static readonly QName QN_MELVIZO_FRIENDS_FRIEND = new QName(true, NS_MELVIZO_FRIENDS, "friend");
        private static readonly QName QN_MELVIZO_FRIENDS_NAME = new QName(true, NS_MELVIZO_FRIENDS, "name");
        private static readonly QName QN_MELVIZO_FRIENDS_FBID = new QName(true, NS_MELVIZO_FRIENDS, "fb_id");
        private static readonly QName QN_MELVIZO_FRIENDS_JABBERID = new QName(true, NS_MELVIZO_FRIENDS, "jabber_id");
        private static readonly QName QN_MELVIZO_FRIENDS_VCARD = new QName(true, NS_MELVIZO_FRIENDS, "vcard");
        private static readonly QName QN_MELVIZO_FRIENDS_GENDER = new QName(true, NS_MELVIZO_FRIENDS, "gender");
        private static readonly QName QN_MELVIZO_FRIENDS_MONEY = new QName(true, NS_MELVIZO_FRIENDS, "money");
        private static readonly QName QN_MELVIZO_FRIENDS_STATUS = new QName(true, NS_MELVIZO_FRIENDS, "status");
        private static readonly QName QN_MELVIZO_FRIENDS_END = new QName(true, NS_MELVIZO_FRIENDS, "end");
    }    
}
