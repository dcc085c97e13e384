using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using GameServer;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Game;
using TeenPatti.NetworkInterface;
using UnityEngine;
using Xunit;

namespace TeenPatti.Tests
{
    // the Unity stand-in's loop, objects and PlayerPrefs are one for the process: these run alone
    [CollectionDefinition("MainApp", DisableParallelization = true)]
    public class MainAppCollection
    {
    }

    // MainApp created on a GameObject as MainApplication creates it, its frames run by the Unity stand-in's
    // loop, logged in as a guest against the server stand-in that the saved server and port point at.
    [Collection("MainApp")]
    public class MainAppTests : IDisposable
    {
        private const string Table = "table7@tables.localhost";
        private readonly string data_ = Directory.CreateTempSubdirectory().FullName;
        private readonly XmppServer server_;
        private readonly GameObject controller_;
        private readonly MainApp mainApp_;
        private readonly List<string> stanzas_ = new List<string>();

        public MainAppTests()
        {
            server_ = new XmppServer(0, data_);
            server_.StanzaReceived += s => { lock (stanzas_) { stanzas_.Add(s); } };
            server_.Start();

            Application.persistentDataPath = data_;
            PlayerPrefs.SetString("server", "localhost");
            PlayerPrefs.SetInt("port", server_.Port);
            PlayerPrefs.SetString("guest_id", "guest_42_android");

            controller_ = new GameObject("GameController");
            mainApp_ = controller_.AddComponent<MainApp>();
            mainApp_.Start();
        }

        public void Dispose()
        {
            if (TeenPattiGame.getInstance() != null)
                TeenPattiGame.getInstance().destroy();
            UnityEngine.Object.DestroyImmediate(controller_);
            server_.Stop();
            Directory.Delete(data_, true);
        }

        // Runs frames until the condition holds, at most 10 s.
        private static bool RunFramesUntil(Func<bool> condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(10))
                    return false;
                PlayerLoop.RunFrame(0.033f);
                System.Threading.Thread.Sleep(5);
            }
            return true;
        }

        private bool Received(string ns)
        {
            lock (stanzas_)
            {
                return stanzas_.Exists(s => s.Contains(ns));
            }
        }

        private void LogInAsGuest()
        {
            bool shown = false;
            mainApp_.OnShowMainActivity += (s, e) => shown = true;
            mainApp_.doLoginAsGuest("Raj", Path.Combine(data_, "avatar.jpg"));
            Assert.True(RunFramesUntil(() => shown), "OnShowMainActivity not raised");
        }

        [Fact]
        public void GuestLoginRaisesStateChangesAndShowsMainActivity()
        {
            List<XmppState> states = new List<XmppState>();
            mainApp_.OnJabberStateChange += (s, e) => states.Add(e.data_);

            LogInAsGuest();

            Assert.Contains(XmppState.STATE_OPEN, states);
            Assert.True(mainApp_.IsLoggedIn());
            Assert.Equal("guest_42_android", mainApp_.CurrentUser.FriendJid.Node);
        }

        [Fact]
        public void LoginSendsTheSessionRequests()
        {
            LogInAsGuest();

            string[] requests = { "teenpatti:iq:gamestuff", "teenpatti:iq:levels", "teenpatti:iq:productlist", "game:iq:pdm",
                                  "teenpatti:iq:invitations", "game:iq:giftshash", "game:iq:activetable" };
            Assert.True(RunFramesUntil(() => Array.TrueForAll(requests, Received)),
                        "missing: " + string.Join(", ", Array.FindAll(requests, r => !Received(r))));
        }

        // a connection lost is not a logout: the client logs in again by itself
        [Fact]
        public void LostConnectionLogsInAgain()
        {
            LogInAsGuest();
            int opened = 0;
            mainApp_.OnJabberStateChange += (s, e) => { if (e.data_ == XmppState.STATE_OPEN) opened++; };

            server_.Stop();
            Assert.True(RunFramesUntil(() => !mainApp_.IsLoggedIn()), "still logged in");
            server_.Start();

            Assert.True(RunFramesUntil(() => opened > 0), "not logged in again");
        }

        [Fact]
        public void TableInfoPushBecomesTheGame()
        {
            LogInAsGuest();

            server_.Push("<iq type='set' id='push1' from='" + Table + "/dealer'><query xmlns='teenpatti:iq:tableinfo'>"
                         + "<maxplayers>5</maxplayers><bootvalue>100</bootvalue>"
                         + "<seat index='2'><player>guest7@localhost</player><name>Raj</name><money>5000</money></seat>"
                         + "</query></iq>");

            Assert.True(RunFramesUntil(() => TeenPattiGame.getInstance() != null), "no game");
            Assert.Equal(Table, TeenPattiGame.getInstance().getTableId());
            Assert.Equal(100, TeenPattiGame.getInstance().bootValue);
        }
    }
}
