/*
 * Drives a guest session of mainApp_ and checks what the client sends and how server replies and
 * pushes change its state. Canned replies are registered with Reply before LogInAsGuest, because
 * the session's requests go out during login. Replies are handled on later frames rather than
 * inside the call, so each check pumps frames with RunFramesUntil until its condition holds.
 * Received and Request inspect what the server got, by query namespace, and server_.Push injects
 * stanzas nobody asked for. Objects made for the dialogs and panels are destroyed before their
 * tests end, so later tests in the same collection start without them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Data;
using TeenPatti.Game;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.Utils;
using UnityEngine;
using Xunit;

namespace TeenPatti.Tests
{
    // MainApp logged in as a guest against the server stand-in.
    [Collection("MainApp")]
    public class MainAppTests : MainAppSession
    {
        /// <summary>
        /// Bare jid of the table; the pushes add the /dealer resource, and the game is expected to
        /// report this bare jid back.
        /// </summary>
        private const string Table = "table7@tables.localhost";

        [Fact]
        public void GuestLoginRaisesStateChangesAndShowsMainActivity()
        {
            // Subscribed before login so that the move to STATE_OPEN during LogInAsGuest is
            // caught; subscribing afterwards would miss it.
            List<XmppState> states = new List<XmppState>();
            mainApp_.OnJabberStateChange += (s, e) => states.Add(e.data_);

            LogInAsGuest();

            Assert.Contains(XmppState.STATE_OPEN, states);
            Assert.True(mainApp_.IsLoggedIn());
            // Only the node is compared, so the domain and resource of the jid do not matter here.
            Assert.Equal("guest_42_android", mainApp_.CurrentUser.FriendJid.Node);
        }

        [Fact]
        public void LoginSendsTheSessionRequests()
        {
            LogInAsGuest();

            // Each namespace is a request the client must send after login; order does not matter,
            // since all of them are checked on every frame.
            string[] requests = { "teenpatti:iq:gamestuff", "teenpatti:iq:levels", "teenpatti:iq:productlist", "game:iq:pdm",
                                  "teenpatti:iq:invitations", "game:iq:giftshash", "game:iq:activetable" };
            // The failure message names only the namespaces still missing when the wait ends.
            Assert.True(RunFramesUntil(() => Array.TrueForAll(requests, Received)),
                        "missing: " + string.Join(", ", Array.FindAll(requests, r => !Received(r))));
        }

        // a camera photo as the guest's avatar makes a vCard larger than the socket's buffer
        [Fact]
        public void GuestWithALargeAvatarSendsItsVcard()
        {
            // The avatar is written into the data directory before login, so the vCard built
            // during login includes it.
            File.WriteAllBytes(Path.Combine(data_, "avatar.jpg"), new byte[60000]);

            LogInAsGuest();

            // Waiting for a session request as well checks that the large vCard did not hold back
            // the rest of the session.
            Assert.True(RunFramesUntil(() => Received("melvizo:game:vcards") && Received("teenpatti:iq:gamestuff")), "vCard or session requests not sent");
            // The whole avatar must appear base64 encoded inside one request, so a vCard cut at
            // the buffer size fails here.
            Assert.Contains(Convert.ToBase64String(new byte[60000]), Request("melvizo:game:vcards"));
        }

        // a connection lost is not a logout: the client logs in again by itself
        [Fact]
        public void LostConnectionLogsInAgain()
        {
            LogInAsGuest();
            // Subscribed after the first login, so only a STATE_OPEN from the reconnect is
            // counted.
            int opened = 0;
            mainApp_.OnJabberStateChange += (s, e) => { if (e.data_ == XmppState.STATE_OPEN) opened++; };

            // The server stays down until the client notices the loss; starting it earlier could
            // let the test pass without a real disconnect.
            server_.Stop();
            Assert.True(RunFramesUntil(() => !mainApp_.IsLoggedIn()), "still logged in");
            server_.Start();

            Assert.True(RunFramesUntil(() => opened > 0), "not logged in again");
        }

        [Fact]
        public void TableInfoPushBecomesTheGame()
        {
            LogInAsGuest();

            // No request precedes this push, so the client must build the game from the push
            // alone.
            server_.Push("<iq type='set' id='push1' from='" + Table + "/dealer'><query xmlns='teenpatti:iq:tableinfo'>"
                         + "<maxplayers>5</maxplayers><bootvalue>100</bootvalue><tablestate>wait_for_players</tablestate>"
                         + "<seat index='2'><player>guest7@localhost</player><name>Raj</name><money>5000</money></seat>"
                         + "</query></iq>");

            // getInstance stays null until the push has been handled.
            Assert.True(RunFramesUntil(() => TeenPattiGame.getInstance() != null), "no game");
            Assert.Equal(Table, TeenPattiGame.getInstance().getTableId());
            // bootValue is numeric, so the text 100 from the push must have been parsed.
            Assert.Equal(100, TeenPattiGame.getInstance().bootValue);
        }

        // the session asks for the promotions and the dealer store; their replies fill both stores
        [Fact]
        public void SessionFillsPromotionsAndDealerStore()
        {
            // Registered before login because these requests are part of the session; each name is
            // the namespace with its colons replaced by underscores.
            Reply("game_iq_promotions", "<query xmlns='game:iq:promotions'><app><name>Rummy</name><imageurl>http://127.0.0.1:1/r.jpg</imageurl></app>"
                  + "<app><name>Poker</name><imageurl>http://127.0.0.1:1/p.jpg</imageurl></app></query>");
            Reply("game_iq_dealershash", "<query xmlns='game:iq:dealershash'><hash>d5</hash></query>");
            Reply("game_iq_dealersitems", "<query xmlns='game:iq:dealersitems'><url2>http://127.0.0.1:1/dealers.png</url2>"
                  + "<dealeritem><image_url_unity5>priya.png</image_url_unity5><name>Priya</name><cost>500</cost><index>1</index></dealeritem>"
                  + "<dealeritem><image_url_unity5>meera.png</image_url_unity5><name>Meera</name><cost>900</cost><index>2</index></dealeritem></query>");

            LogInAsGuest();

            // Both stores start null and are set only once their replies have been parsed.
            Assert.True(RunFramesUntil(() => mainApp_.getAppDelegate().getGames() != null && mainApp_.m_dealersStore != null), "stores not filled");
            Assert.Equal(new[] { "Rummy", "Poker" }, mainApp_.getAppDelegate().getGames().Select(g => g.Name));
            Assert.Equal(new[] { "Priya", "Meera" }, mainApp_.m_dealersStore.dealersList.Select(d => d.m_dealerName));
            // The hash comes from the dealershash reply and the items from the dealersitems reply,
            // so two replies feed one store.
            Assert.Equal("d5", mainApp_.m_dealersStore.m_hash);
        }

        // a friend's presence marks the friend online, so that the leaderboard row asks for the friend's table
        [Fact]
        public void PresenceMarksLeaderboardFriendOnline()
        {
            Reply("teenpatti_iq_leaderboard", "<query xmlns='teenpatti:iq:leaderboard'>"
                  + "<leader rank='1'><user>asha9@localhost</user><name>Asha</name></leader>"
                  + "<leader rank='2'><user>vikram4@localhost</user><name>Vikram</name></leader></query>");
            // The reply names the table the friend sits at, which the event should expose as
            // m_tableId.
            Reply("game_iq_playertableinfo", "<query xmlns='game:iq:playertableinfo'><join/><tableid>table21@tables.localhost</tableid></query>");
            LogInAsGuest();
            List<Friend> leaders = null;
            PlayerTableInfo table = null;
            // Handlers are attached before getLeaderBoard, so its reply cannot arrive unobserved.
            mainApp_.OnLeaderBoardSuccess += (s, e) => leaders = e.data_;
            mainApp_.OnLeaderBoardPlayerInfoRetrieved += (s, e) => table = e.data_;
            mainApp_.getLeaderBoard();
            Assert.True(RunFramesUntil(() => leaders != null), "no leaderboard");
            // The friend is looked up in FriendStore after the leaderboard arrives, and this same
            // object is then watched for IsOnline.
            Friend asha = mainApp_.FriendStore.GetFriendByJabberId("asha9@localhost");

            // A presence with no type marks the friend online; the unavailable presence at the end
            // must clear it.
            server_.Push("<presence from='asha9@localhost/TeenPatti'/>");
            Assert.True(RunFramesUntil(() => asha.IsOnline), "not online");
            mainApp_.getLeaderboardFriendTableInfo("asha9@localhost");
            Assert.True(RunFramesUntil(() => table != null), "no table info");
            // The request carries only the node of the friend's jid, without the domain.
            Assert.Contains("<player>asha9</player>", Request("game:iq:playertableinfo"));
            Assert.Equal("table21@tables.localhost", table.m_tableId);

            server_.Push("<presence type='unavailable' from='asha9@localhost/TeenPatti'/>");
            Assert.True(RunFramesUntil(() => !asha.IsOnline), "still online");
        }

        // the settings screens' toggles: activity notifications and the game-request sound keep their own values over a restart
        [Fact]
        public void ActivityNotificationAndGameRequestSoundKeepTheirOwnValues()
        {
            AppSettings settings = AppSettings.Instance;
            settings.IsPlayerNotificationActivityEnabled = !settings.IsPlayerNotificationActivityEnabled;
            settings.IsGameRequestSoundEnabled = !settings.IsGameRequestSoundEnabled;

            Application.persistentDataPath = data_;     // started again: the PlayerPrefs file read anew
            // Expecting false holds only if both settings start true in a new data directory.
            Assert.False(settings.IsPlayerNotificationActivityEnabled);
            Assert.False(settings.IsGameRequestSoundEnabled);
        }

        // a casino admin's block and unblock sent together both reach the casino's users
        [Fact]
        public void BlockAndUnblockSentTogetherBothArrive()
        {
            const string Casino = "club1@groups.localhost";
            // u1 starts active and u2 removed; after the block and unblock, their statuses must be
            // swapped.
            Reply("teenpatti_iq_admingroupinfo", "<query xmlns='teenpatti:iq:admingroupinfo'><users>"
                  + "<user><user_id>u1</user_id><status>active</status></user><user><user_id>u2</user_id><status>removed</status></user></users></query>");
            Reply("teenpatti_iq_groupadminblockuser", "<query xmlns='teenpatti:iq:groupadminblockuser'><user_id>u1</user_id></query>");
            Reply("teenpatti_iq_groupadminunblockuser", "<query xmlns='teenpatti:iq:groupadminunblockuser'><user_id>u2</user_id></query>");
            LogInAsGuest();
            mainApp_.getAdminGroupInfo("1.0", "teenpattiliveandroid", "all", Casino);
            Assert.True(RunFramesUntil(() => mainApp_.casinoInfo.m_minicasinoAdminAllUsersInfoStruct != null), "no users");
            // Counted only from here on, so the group info reply adds nothing and only the two
            // block events count.
            int events = 0;
            mainApp_.OnBlockUserInfoRetrieved += (s, e) => events++;

            // Both requests go out before any frame runs, so both replies are in flight at once.
            mainApp_.blockUser("1.0", "teenpattiliveandroid", Casino, "u1");
            mainApp_.unblockUser("1.0", "teenpattiliveandroid", Casino, "u2");

            Assert.True(RunFramesUntil(() => events == 2), "events: " + events);
            // Order follows the group info reply, with u1 now removed and u2 active.
            Assert.Equal(new[] { "removed", "active" }, mainApp_.casinoInfo.m_minicasinoAdminAllUsersInfoStruct.Select(u => u.m_status));
        }

        // a deep link opens only the game's own pages in the app's web view
        [Fact]
        public void DeepLinkOpensOnlyTheGamesPagesInside()
        {
            LogInAsGuest();
            // MainApplication gets a main panel and an inactive web view with a WebViewManager and
            // title label; the deep link shows the page by activating that object.
            MainApplication app = controller_.AddComponent<MainApplication>();
            app.mainPanel = new GameObject("MainPanel");
            app.goWebview = new GameObject("WebView");
            app.goWebview.SetActive(false);
            WebViewManager view = app.goWebview.AddComponent<WebViewManager>();
            view.title = app.goWebview.AddComponent<UILabel>();
            // mApp is set once the component has started, which happens on a later frame.
            Assert.True(RunFramesUntil(() => MainApplication.mApp == app), "MainApplication not started");

            // An http link to another host must leave the web view hidden.
            mainApp_.DeepLinkAction("open_webview_inside=" + Uri.EscapeDataString("http://pages.example/login"));
            Assert.False(app.goWebview.activeSelf);

            // An https link to the game's host activates the view and passes the URL through
            // unchanged.
            mainApp_.DeepLinkAction("open_webview_inside=" + Uri.EscapeDataString("https://www.game.example/promo"));
            Assert.True(app.goWebview.activeSelf);
            Assert.Equal("https://www.game.example/promo", view.Url);
            UnityEngine.Object.DestroyImmediate(app.mainPanel);
            UnityEngine.Object.DestroyImmediate(app.goWebview);
        }

        // the casino dialog's Play tab: the casinos the player belongs to reach MainApp
        [Fact]
        public void PlayTabListsThePlayersCasinos()
        {
            Reply("teenpatti_iq_usergroupinfo", "<query xmlns='teenpatti:iq:usergroupinfo'><users>"
                  + "<user><group_id>club1@groups.localhost</group_id><group_name>RoyalClub</group_name><status>active</status></user>"
                  + "<user><group_id>club2@groups.localhost</group_id><group_name>NightOwls</group_name><status>removed</status></user></users></query>");
            LogInAsGuest();
            GameObject panel = new GameObject(Const.CASINO_DIALOG);
            // Called directly, without a UI click, to send the user group request.
            panel.AddComponent<CasinoDialog>().onPlayTabClick();

            Assert.True(RunFramesUntil(() => mainApp_.userGroupInfo != null), "no casinos");
            Assert.Equal(new[] { "RoyalClub", "NightOwls" }, mainApp_.userGroupInfo.m_miniCasinoUserGroupInfoVector.Select(c => c.m_groupName));
            // m_isActive is true only for the status active; removed gives false.
            Assert.Equal(new[] { true, false }, mainApp_.userGroupInfo.m_miniCasinoUserGroupInfoVector.Select(c => c.m_isActive));
            UnityEngine.Object.DestroyImmediate(panel);
        }
    }
}
