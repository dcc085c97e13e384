using System;
using System.Collections.Generic;
using System.IO;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Game;
using TeenPatti.NetworkInterface;
using UnityEngine;
using Xunit;

namespace TeenPatti.Tests
{
    // MainApp logged in as a guest against the server stand-in.
    [Collection("MainApp")]
    public class MainAppTests : MainAppSession
    {
        private const string Table = "table7@tables.localhost";

        public override void Dispose()
        {
            if (TeenPattiGame.getInstance() != null)
                TeenPattiGame.getInstance().destroy();
            base.Dispose();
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
