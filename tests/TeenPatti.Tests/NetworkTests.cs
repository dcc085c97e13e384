/*
 * Exercises TeenPattiJabber directly, without frames. Each test waits on a ManualResetEventSlim or
 * CountdownEvent that the jabber's event handlers set, since those events may be raised on another
 * thread. The constructor starts an XmppServer over a fresh temporary reply directory, logs in a
 * guest and blocks until LoggedIn; Dispose logs out, stops the server and deletes the directory.
 * Canned replies are files in that directory, named after the request namespace with colons
 * replaced by underscores. Pushes and error replies are injected with Push.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using GameServer;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using Xunit;

namespace TeenPatti.Tests
{
    // The game's requests and pushes through TeenPattiJabber, created and logged in as MainApp does, against the server stand-in.
    public class NetworkTests : IDisposable
    {
        private const string Table = "table7@tables.localhost";
        /// <summary>
        /// Upper bound for every wait; a handler that never fires fails its assertion after ten
        /// seconds instead of hanging.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own reply directory and no
        /// reply files leak between tests.
        /// </summary>
        private readonly string replies_ = Directory.CreateTempSubdirectory().FullName;
        private readonly XmppServer server_;
        private readonly TeenPattiJabber jabber_;

        public NetworkTests()
        {
            // Port 0 lets the server choose its port; the guest settings read server_.Port after
            // Start.
            server_ = new XmppServer(0, replies_);
            server_.Start();

            jabber_ = new TeenPattiJabber(XmppTests.GuestSettings("localhost", server_.Port));
            ManualResetEventSlim loggedIn = new ManualResetEventSlim();
            // Attached before DoLogin so that a fast login cannot be missed.
            jabber_.LoggedIn += (s, e) => loggedIn.Set();
            jabber_.DoLogin();
            Assert.True(loggedIn.Wait(Wait), "not logged in");
        }

        public void Dispose()
        {
            // Torn down in reverse order of setup: client, then server, then the directory the
            // server reads.
            jabber_.ClearJabber(false);
            server_.Stop();
            Directory.Delete(replies_, true);
        }

        [Fact]
        public void BetReplyArrivesParsedInSuccessEvent()
        {
            // The reply holds the bet and two cards; the true passed to getPlayerBetset should
            // come back as data2_.
            File.WriteAllText(Path.Combine(replies_, "teenpatti_iq_bet"),
                              "<query xmlns='teenpatti:iq:bet'><bet>200</bet><cards><card>14</card><card>27</card></cards></query>");
            BetInfo bet = null;
            bool raised = false;
            ManualResetEventSlim done = new ManualResetEventSlim();
            // Values are copied out before Set, so the test thread reads them only after the wait.
            jabber_.OnPlayerBetSetSuccess += (s, e) => { bet = e.data1_; raised = e.data2_; done.Set(); };

            jabber_.getPlayerBetset(Table, "200", true);

            Assert.True(done.Wait(Wait), "no reply");
            // The reply carries no table, so tableId must come from the request.
            Assert.Equal(Table, bet.tableId);
            Assert.Equal("200", bet.bet);
            Assert.Equal(new[] { "14", "27" }, bet.cardlist);
            Assert.True(raised);
        }

        [Fact]
        public void ErrorReplyArrivesInErrorEvent()
        {
            // the table answers the change of dealer with an error before the stand-in's result
            server_.StanzaReceived += s =>
            {
                // The error reuses the id of the outgoing request, which is how the client ties it
                // to changeDealer.
                if (s.Contains("game:iq:changedealer"))
                    server_.Push("<iq type='error' id='" + XElement.Parse(s).Attribute("id").Value + "' from='" + Table + "'>"
                                 + "<error xmlns='game:iq:changedealer'>Not enough chips</error></iq>");
            };
            string[] error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            jabber_.OnChangeDealerError += (s, e) => { error = new[] { e.data1_, e.data2_, e.data3_ }; done.Set(); };

            jabber_.changeDealer(Table, "5000", "3");

            Assert.True(done.Wait(Wait), "no error");
            // The event reports the table and amount from the request along with the text of the
            // error element.
            Assert.Equal(new[] { Table, "5000", "Not enough chips" }, error);
        }

        [Fact]
        public void TableInfoPushReachesItsListenerAndEvent()
        {
            TeenPattiTableInfoStruct info = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            jabber_.OnTableInformationReceived += (s, e) => { info = e.data_; done.Set(); };

            // nolimit and seen are empty elements, so their presence alone must map to true.
            server_.Push("<iq type='set' id='push1' from='" + Table + "/dealer'><query xmlns='teenpatti:iq:tableinfo'>"
                         + "<maxplayers>5</maxplayers><bootvalue>100</bootvalue><nolimit/>"
                         + "<seat index='2'><player>guest7@localhost</player><name>Raj</name><money>5000</money><seen/></seat>"
                         + "<dealer_info><name>Ria</name><buy_val>2000</buy_val><tips>1200</tips><mintip>50</mintip></dealer_info>"
                         + "</query></iq>");

            Assert.True(done.Wait(Wait), "no table info");
            Assert.Equal(Table, info.m_tableId);
            // Most fields stay as text, while the seat index and mintip are parsed: 5 stays the
            // string 5, and 50 becomes the number 50.
            Assert.Equal("5", info.m_maxPlayers);
            Assert.Equal("100", info.m_bootValue);
            Assert.True(info.m_nolimit);
            SeatInfoStruct seat = Assert.Single(info.m_seats);
            Assert.Equal(2, seat.m_index);
            Assert.Equal("guest7@localhost", seat.m_playerJid);
            Assert.Equal("Raj", seat.m_playerName);
            Assert.Equal("5000", seat.m_money);
            Assert.True(seat.m_cardsSeen);
            Assert.Equal("Ria", info.m_gameDealerInfo.m_dealerName);
            Assert.Equal("2000", info.m_gameDealerInfo.m_buyVal);
            Assert.Equal("1200", info.m_gameDealerInfo.m_tips);
            Assert.Equal(50, info.m_gameDealerInfo.m_minTip);
        }

        // the winners of a hand, with the table's rake
        [Fact]
        public void WinnersPushKeepsItsTableAndRake()
        {
            MoneyDistributionStruct winners = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            jabber_.OnMoneyDistributionReceived += (s, e) => { winners = e.data_; done.Set(); };

            // rake sits beside the seats rather than inside one, and the table comes from the
            // sender without /dealer.
            server_.Push("<iq type='set' id='push2' from='" + Table + "/dealer'><query xmlns='teenpatti:iq:winners'>"
                         + "<seat index='2'><amount>900</amount><card>14</card></seat><rake>100</rake></query></iq>");

            Assert.True(done.Wait(Wait), "no winners");
            Assert.Equal(Table, winners.m_tableId);
            Assert.Equal("100", winners.m_rake);
            Assert.Equal("900", Assert.Single(winners.m_seats).m_wonamount);
        }

        // ReplyInviteToPrivateTableTask, SeeMyCardsTask and SelectDesiredSeatTask, which TeenPattiJabber creates
        [Fact]
        public void InviteReplySeeCardsAndSeatRequestsGetTheirReplies()
        {
            // Only the seat request has a reply file here; its index 3 should come back in data2_.
            File.WriteAllText(Path.Combine(replies_, "teenpatti_iq_selectseat"), "<query xmlns='teenpatti:iq:selectseat'><index>3</index></query>");
            string requests = string.Empty;
            // Stanzas can arrive on the server's thread while the test reads them, so the appends
            // and the final checks share a lock on the test object.
            server_.StanzaReceived += s => { lock (this) { requests += s; } };
            // One signal per success event; all three requests are sent before waiting, so they
            // are in flight together.
            CountdownEvent done = new CountdownEvent(3);
            string invited = null, seen = null, seat = null;
            jabber_.OnReplyInviteToPrivateTableSuccess += (s, e) => { invited = e.data_; done.Signal(); };
            jabber_.OnSeeMyCardsSuccess += (s, e) => { seen = e.data_; done.Signal(); };
            jabber_.OnSelectDesiredSeatSuccess += (s, e) => { seat = e.data1_ + " " + e.data2_; done.Signal(); };

            jabber_.replyInviteToPrivateTable(Table, true);
            jabber_.SeeMyTeenPattiCards(Table);
            jabber_.SelectMySeat(Table, "3");

            Assert.True(done.Wait(Wait), "replies missing");
            Assert.Equal(Table, invited);
            Assert.Equal(Table, seen);
            Assert.Equal(Table + " 3", seat);
            lock (this)
            {
                // Accepting the invite is sent as a yes element, and the chosen seat index appears
                // in the request.
                Assert.Contains("<yes", requests);
                Assert.Contains("teenpatti:iq:see", requests);
                Assert.Contains(">3</index>", requests);
            }
        }
    }
}
