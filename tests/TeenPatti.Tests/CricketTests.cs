using System;
using System.IO;
using System.Threading;
using GameServer;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMPP;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using Xunit;

namespace TeenPatti.Tests
{
    // The crick poker requests through TeenPattiJabber, logged in as MainApp does, against the server stand-in.
    public class CricketTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly string replies_ = Directory.CreateTempSubdirectory().FullName;
        private readonly XmppServer server_;
        private readonly TeenPattiJabber jabber_;

        public CricketTests()
        {
            server_ = new XmppServer(0, replies_);
            server_.Start();

            XmppClientSettings settings = new XmppClientSettings();
            settings.Server = TalkSocketAddress.CreateTalkSocketAddress("localhost", (ushort)server_.Port);
            settings.Host = "localhost";
            settings.User = "guest42";
            settings.Pass = "guest42";
            settings.Resource = "TeenPatti";
            settings.Platform = "teenpattiliveandroid";
            settings.Version = "1.0";
            settings.Game = "TeenPattiLive";
            settings.UseTLS = true;
            jabber_ = new TeenPattiJabber(settings);
            ManualResetEventSlim loggedIn = new ManualResetEventSlim();
            jabber_.LoggedIn += (s, e) => loggedIn.Set();
            jabber_.DoLogin();
            Assert.True(loggedIn.Wait(Wait), "not logged in");
        }

        public void Dispose()
        {
            jabber_.ClearJabber(false);
            server_.Stop();
            Directory.Delete(replies_, true);
        }

        [Fact]
        public void GameInfoIsParsed()
        {
            File.WriteAllText(Path.Combine(replies_, "game_iq_cricpokergameinfo"),
                              "<query xmlns='game:iq:cricpokergameinfo'><free_game_available>false</free_game_available><cric_bet_diamonds>3</cric_bet_diamonds>"
                              + "<max_balls>12</max_balls><max_wickets>2</max_wickets><max_pot_value>50000</max_pot_value>"
                              + "<hands><hand>Straight</hand><m_factor>x20</m_factor><hand_combination>1,2,3,4,5</hand_combination><id>4</id></hands>"
                              + "<hands><hand>Pair</hand><m_factor>x2</m_factor><hand_combination>1,14</hand_combination><id>9</id></hands>"
                              + "<overs><min_ball>0</min_ball><max_ball>6</max_ball><description>last over</description><base_value>100</base_value><m_factor>2</m_factor></overs></query>");
            CricketInfoStruct info = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            jabber_.OnGetCrickPokerGameInfoSuccess += (s, e) => { info = e.data_; done.Set(); };

            jabber_.getCrickPokerGameInfo();

            Assert.True(done.Wait(Wait), "no game info");
            Assert.False(info.isCurrentlyFree);
            Assert.Equal(3, info.diamondForNextGame);
            Assert.Equal(12, info.totalBalls);
            Assert.Equal(2, info.totalWickets);
            Assert.Equal(50000, info.maxWinAmount);
            Assert.Equal(new[] { "Straight", "Pair" }, info.payTableStruct.ConvertAll(hand => hand.name));
            Assert.Equal(9, info.payTableStruct[1].payTableIndex);
            Assert.Equal("x2", info.payTableStruct[1].factor);
            Assert.Equal(new[] { 13, 26 }, info.payTableStruct[1].cardIndex);
            DeductionAmountStruct deduction = Assert.Single(info.deductionAmountStruct);
            Assert.Equal(6, deduction.maxBallsRemaining);
            Assert.Equal(2, deduction.amount);
        }

        [Fact]
        public void PlayIsAnsweredWithCardsAndShotWindows()
        {
            File.WriteAllText(Path.Combine(replies_, "game_iq_cricpokerplay"),
                              "<query xmlns='game:iq:cricpokerplay'><card_str>1,14,27,40,2</card_str><difficulty>"
                              + "<run><runnumber>6</runnumber><level>0.08</level></run><run><runnumber>1</runnumber><level>0.1</level></run></difficulty></query>");
            string request = null;
            server_.StanzaReceived += s => { if (s.Contains("game:iq:cricpokerplay")) request = s; };
            CricketInfoStruct play = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            jabber_.OnCrickPokerPlaySuccess += (s, e) => { play = e.data_; done.Set(); };

            jabber_.playCrickPoker();

            Assert.True(done.Wait(Wait), "no play answer");
            Assert.Contains("type=\"get\"", request);
            Assert.Equal(new[] { 13, 26, 39, 52, 14 }, play.cardIndexToOpen);
            Assert.Equal(0.08f, play.perfectShot);
            Assert.Equal(0.1f, play.oneRun);
        }

        [Fact]
        public void WinIsSentWithTheWonHandAndParsedBack()
        {
            File.WriteAllText(Path.Combine(replies_, "game_iq_cricpokerwin"),
                              "<query xmlns='game:iq:cricpokerwin'><index>9</index><base_value>1000</base_value><win_amount>2000</win_amount><quit>false</quit></query>");
            string request = null;
            server_.StanzaReceived += s => { if (s.Contains("game:iq:cricpokerwin")) request = s; };
            CricketWinStruct won = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            jabber_.OnCrickPokerWinSuccess += (s, e) => { won = e.data_; done.Set(); };
            CricketWinStruct result = new CricketWinStruct();
            result.payTableIndexWon = 9;

            jabber_.sendCrickPokerResult(result);

            Assert.True(done.Wait(Wait), "no win answer");
            Assert.Contains("type=\"set\"", request);
            Assert.Contains("<index>9</index><quit>False</quit>", request);
            Assert.Equal(9, won.payTableIndexWon);
            Assert.Equal(1000, won.baseAmountWon);
            Assert.Equal(2000, won.amountWon);
            Assert.False(won.isQuit);
        }
    }
}
