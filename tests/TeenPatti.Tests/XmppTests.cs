/*
 * Runs the XMPP client stack alone, without MainApp, against an XmppServer on a free loopback port
 * that answers requests from reply files in a fresh temporary directory. Each test logs in a guest
 * through TestJabber and blocks on a ManualResetEventSlim for up to ten seconds, since the library
 * raises its events on its own thread. Two tests use bare TcpListeners instead: a closed port for
 * a refused connection, and a scripted server that answers the login with a SASL failure.
 * TestJabber lets a test build and start a task on the XMPP thread, as the timeout test does.
 * Dispose clears the Jabber before it stops the server and deletes the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using GameServer;
using libjingleCSharp.Source.engine;
using libjingleCSharp.Source.GameCommonTasks;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Structs;
using Xunit;

namespace TeenPatti.Tests
{
    // The XMPP library as the game drives it (Jabber -> XmppPump -> XmppClient, the tasks) against the server stand-in on loopback.
    public class XmppTests : IDisposable
    {
        // The game runs its own tasks on the XMPP thread from its Jabber subclass's OnMessage (TeenPattiJabber);
        // this one runs a test's code there.
        private class TestJabber : Jabber
        {
            /// <summary>
            /// The message id that OnMessage intercepts; every other id goes to the base class.
            /// </summary>
            private const int MSG_RUN = 1000;

            public TestJabber(XmppClientSettings settings) : base(settings)
            {
            }

            public void RunOnXmppThread(Action<XmppClient> action)
            {
                // The action is queued on the main thread of the Jabber and later runs there with
                // its XmppClient, rather than on the test's thread.
                iMainThread_.Post(this, MSG_RUN, new TypedMessageData<Action<XmppClient>>(action));
            }

            public override void OnMessage(Message pmsg)
            {
                // Intercepted messages are not passed on to the base class.
                if (pmsg.messageID == MSG_RUN)
                    ((TypedMessageData<Action<XmppClient>>)pmsg.pdata).data()(iXmppClient_);
                else
                    base.OnMessage(pmsg);
            }
        }

        /// <summary>
        /// Upper limit for every wait, so a failed test ends rather than hanging.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        /// <summary>
        /// The reply directory starts empty, so a request gets an answer only once a test writes
        /// its file.
        /// </summary>
        private readonly string replies_ = Directory.CreateTempSubdirectory().FullName;
        private readonly XmppServer server_;
        private TestJabber jabber_;

        public XmppTests()
        {
            // Port 0 lets the system pick a free port, which LogIn reads back from server_.Port.
            server_ = new XmppServer(0, replies_);
            server_.Start();
        }

        public void Dispose()
        {
            // jabber_ stays null if the test never created a Jabber.
            if (jabber_ != null)
                jabber_.ClearJabber(false);
            server_.Stop();
            Directory.Delete(replies_, true);
        }

        // a guest as MainApp sets one up, pointed at the server's address and port
        internal static XmppClientSettings GuestSettings(string server, int port)
        {
            // The port is cast to ushort; the account values are the guest the server accepts, and
            // its jid is checked as guest42@localhost/TeenPatti.
            XmppClientSettings settings = new XmppClientSettings();
            settings.Server = TalkSocketAddress.CreateTalkSocketAddress(server, (ushort)port);
            settings.Host = "localhost";
            settings.User = "guest42";
            settings.Pass = "guest42";
            settings.Resource = "TeenPatti";
            settings.Platform = "teenpattiliveandroid";
            settings.Version = "1.0";
            settings.Game = "TeenPattiLive";
            settings.UseTLS = true;
            return settings;
        }

        // pointed at 127.0.0.1
        private TestJabber NewJabber(int port)
        {
            // Kept in jabber_ so Dispose can clear it even when an assertion fails.
            jabber_ = new TestJabber(GuestSettings("127.0.0.1", port));
            return jabber_;
        }

        private TestJabber LogIn()
        {
            TestJabber jabber = NewJabber(server_.Port);
            ManualResetEventSlim loggedIn = new ManualResetEventSlim();
            // Subscribed before DoLogin so a fast login cannot raise the event before anyone
            // listens.
            jabber.LoggedIn += (s, e) => loggedIn.Set();
            jabber.DoLogin();
            Assert.True(loggedIn.Wait(Wait), "not logged in");
            return jabber;
        }

        [Fact]
        public void GuestLogsIn()
        {
            TestJabber jabber = LogIn();

            Assert.Equal(XmppState.STATE_OPEN, jabber.GetJabberState());
            // The jid is user@host/resource from the settings.
            Assert.Equal("guest42@localhost/TeenPatti", jabber.GetMyJid().Str());
        }

        [Fact]
        public void PdmsReplyIsParsed()
        {
            // The reply file is named by the namespace with colons turned to underscores; the
            // escaped "&amp;" reaches the handler as "&".
            File.WriteAllText(Path.Combine(replies_, "game_iq_pdm"), "<query xmlns='game:iq:pdm'><pdm>Welcome</pdm><pdm>Chips &amp; more</pdm></query>");
            TestJabber jabber = LogIn();
            List<string> pdms = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            jabber.OnGetPdmsListSuccess += (s, e) => { pdms = e.data_; done.Set(); };

            jabber.GetPdmsList();

            Assert.True(done.Wait(Wait), "no reply");
            Assert.Equal(new[] { "Welcome", "Chips & more" }, pdms);
        }

        [Fact]
        public void ServerPushReachesTheNotificationListener()
        {
            TestJabber jabber = LogIn();
            AdminMessageStruct message = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            jabber.IncomingServerNotification += (s, e) => { message = e.data_; done.Set(); };

            // The admin-message push has no from; it carries a message, today's day and a bonus
            // amount for each day.
            server_.Push("<iq type='set' id='push1'><query xmlns='melvizo:game:adminmessage'><message>Daily bonus</message><today>2</today>"
                         + "<loyalty_bonus><day>1</day><amount>500</amount></loyalty_bonus><loyalty_bonus><day>2</day><amount>1000</amount></loyalty_bonus></query></iq>");

            Assert.True(done.Wait(Wait), "no notification");
            Assert.Equal("Daily bonus", message.Message);
            Assert.Equal(2, message.Today);
            // The bonus list is keyed by day, so day 2 gives 1000.
            Assert.Equal(1000, message.LoyaltyBonusList[2]);
        }

        [Fact]
        public void LoginWhereNothingListensLogsOut()
        {
            // Binding port 0 then stopping gives a port nothing listens on, so the connection is
            // refused.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            TestJabber jabber = NewJabber(port);
            LoggedOutEventArgs loggedOut = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            jabber.LoggedOut += (s, e) => { loggedOut = e; done.Set(); };

            jabber.DoLogin();

            Assert.True(done.Wait(Wait), "no logout");
            Assert.Equal(XmppError.ERROR_SOCKET, loggedOut.error);
            // The logout's subcode holds the socket error as an int.
            Assert.Equal((int)SocketError.ConnectionRefused, loggedOut.subcode);
        }

        // a server that answers the login with a SASL failure
        [Fact]
        public void RefusedLoginLogsOutUnauthorized()
        {
            TcpListener refusing = new TcpListener(IPAddress.Loopback, 0);
            refusing.Start();
            // A background thread, so it cannot keep the test process alive.
            new Thread(() =>
            {
                try
                {
                    using (TcpClient tcp = refusing.AcceptTcpClient())
                    {
                        StreamWriter writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
                        // Reads the client's XML as it streams in.
                        XmlReader reader = XmlReader.Create(tcp.GetStream());
                        while (reader.Read())
                        {
                            // The depth-0 element is the client's stream opening, answered with a
                            // stream header; any depth-1 element, such as the auth request, gets a
                            // SASL not-authorized failure.
                            if (reader.NodeType == XmlNodeType.Element && reader.Depth == 0)
                                writer.Write("<stream:stream xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' id='1' from='localhost' version='1.0'>");
                            else if (reader.NodeType == XmlNodeType.Element && reader.Depth == 1)
                                writer.Write("<failure xmlns='urn:ietf:params:xml:ns:xmpp-sasl'><not-authorized/></failure>");
                        }
                    }
                }
                catch (Exception e) when (e is IOException || e is XmlException || e is SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            TestJabber jabber = NewJabber(((IPEndPoint)refusing.LocalEndpoint).Port);
            bool loggedIn = false;
            LoggedOutEventArgs loggedOut = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            jabber.LoggedIn += (s, e) => loggedIn = true;
            jabber.LoggedOut += (s, e) => { loggedOut = e; done.Set(); };

            jabber.DoLogin();

            Assert.True(done.Wait(Wait), "no logout");
            // Stopped only after the logout, so the client's connection is not cut before the
            // failure arrives.
            refusing.Stop();
            Assert.False(loggedIn, "a refused login was taken for success");
            Assert.Equal(XmppError.ERROR_UNAUTHORIZED, loggedOut.error);
        }

        [Fact]
        public void RequestWithoutReplyTimesOut()
        {
            TestJabber jabber = LogIn();
            ManualResetEventSlim release = new ManualResetEventSlim();
            // The server's handler blocks on the pdm request until released or Wait runs out, so
            // no reply can beat the one-second timeout.
            server_.StanzaReceived += s => { if (s.Contains("game:iq:pdm")) release.Wait(Wait); };     // holds the reply back
            string error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();

            // The task is built and started on the XMPP thread, where the client's tasks run.
            jabber.RunOnXmppThread(client =>
            {
                GetPdmsTask task = new GetPdmsTask(client);
                task.set_timeout_seconds(1);
                task.OnGetPdmsError += (s, e) => { error = e.data_; done.Set(); };
                task.GetPdms(XmppConstants.JID_EMPTY);
                task.Start();
            });
            DateTime end = DateTime.Now + Wait;
            // PollTasks is posted every 200 ms so the runner checks the task's timeout; the loop
            // ends on the error or after Wait.
            while (!done.Wait(200) && DateTime.Now < end)
                jabber.RunOnXmppThread(client => client.GetRunner().PollTasks());
            // Releases the server handler still blocked on the pdm request, so the server can stop
            // in Dispose.
            release.Set();

            // The timeout error names the task type.
            Assert.Equal("GetPdmsTask Task timeout.", error);
        }
    }
}
