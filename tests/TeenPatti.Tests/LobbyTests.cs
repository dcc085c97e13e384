/*
 * Drives the lobby and account requests of MainApp. Each test prepares replies with Reply or
 * pushes iq stanzas with server_.Push, logs in, runs frames until an event or a stored value shows
 * the result, and then reads the request back. Screens attaches MainApplication to the game
 * controller with the named panels, and Child adds components on new child objects. Element and To
 * parse a sent request as XML to pull out one element's text or the to attribute. Replies that the
 * login itself leads to are prepared before LogInAsGuest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Game;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.UiScripts;
using TeenPatti.Utils;
using UnityEngine;
using Xunit;

namespace TeenPatti.Tests
{
    // The lobby's and the account's jobs through MainApp and the server stand-in: logins, logout and rejoin,
    // the lobby's data, private tables, variations, tournaments and redeeming.
    [Collection("MainApp")]
    public class LobbyTests : MainAppSession
    {
        /// <summary>
        /// The table the active-table reply names; it is also the target of the variation request.
        /// </summary>
        private const string Table = "table7@tables.localhost";

        // MainApplication on the GameController with the panels named, as GameInitializer hands them over
        private MainApplication Screens(params string[] panels)
        {
            // Each named panel is set through reflection, so every name must be a public field of
            // MainApplication, since GetField returns null otherwise and SetValue then throws.
            // Each panel starts inactive under the controller.
            controller_.tag = Const.TAG_GAME_CONTROLLER;
            MainApplication app = controller_.AddComponent<MainApplication>();
            foreach (string name in panels)
            {
                GameObject panel = new GameObject(name);
                panel.SetActive(false);
                panel.transform.parent = controller_.transform;
                typeof(MainApplication).GetField(name).SetValue(app, panel);
            }
            return app;
        }

        private T Child<T>(GameObject parent, string name) where T : Component
        {
            // The name given is how a test can find the object again, for example with
            // transform.Find.
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go.AddComponent<T>();
        }

        // the request's element text, or null
        private string Element(string ns, string name)
        {
            // Descendants skips the root, so only elements inside the request are searched, and
            // the first match in document order wins.
            XElement e = XElement.Parse(Request(ns)).Descendants().FirstOrDefault(d => d.Name.LocalName == name);
            return e == null ? null : e.Value;
        }

        private string To(string ns)
        {
            // Casting a missing attribute to string yields null instead of throwing.
            return (string)XElement.Parse(Request(ns)).Attribute("to");
        }

        [Fact]
        public void FacebookLoginSendsTheFacebookUserAndToken()
        {
            // Every public GameObject field of MainApplication gets an inactive panel.
            string[] panels = typeof(MainApplication).GetFields().Where(f => f.FieldType == typeof(GameObject)).Select(f => f.Name).ToArray();
            MainApplication app = Screens(panels);
            app.leaderboardPanel.AddComponent<InviteFriendDialog>();
            // The loading panel gets its info label and background object as children.
            LoadingPanel loading = app.loadingPanel.AddComponent<LoadingPanel>();
            loading.goTextInfo = Child<UILabel>(app.loadingPanel, "info").gameObject;
            loading.goTextBg = new GameObject("bg");
            loading.goTextBg.transform.parent = app.loadingPanel.transform;
            bool opened = false;
            // The |= keeps opened true once the open state has been seen, whatever states follow.
            mainApp_.OnJabberStateChange += (s, e) => opened |= e.data_ == XmppState.STATE_OPEN;
            // The two variables are saved here and restored in finally, so the test leaves them as
            // it found them.
            string user = Environment.GetEnvironmentVariable("FB_USER_ID"), token = Environment.GetEnvironmentVariable("FB_ACCESS_TOKEN");
            try
            {
                // cancelled by Facebook: no login
                Environment.SetEnvironmentVariable("FB_USER_ID", null);
                Environment.SetEnvironmentVariable("FB_ACCESS_TOKEN", null);
                FacebookHelper.Instance.checkForFacebookLogin("old");
                // About a second of frames at 0.033 each, long enough for a login to start if one
                // were going to.
                for (int i = 0; i < 30; i++)
                    PlayerLoop.RunFrame(0.033f);
                // With both variables cleared, no PLAIN auth is sent and the login panel is shown.
                Assert.False(Received("PLAIN"), "a login was sent");
                Assert.True(app.loginPanel.activeSelf);

                // Once both variables are set, the same call logs in and the connection opens.
                Environment.SetEnvironmentVariable("FB_USER_ID", "1234");
                Environment.SetEnvironmentVariable("FB_ACCESS_TOKEN", "tok-99");
                FacebookHelper.Instance.checkForFacebookLogin("old");
                Assert.True(RunFramesUntil(() => opened), "not opened");
            }
            finally
            {
                Environment.SetEnvironmentVariable("FB_USER_ID", user);
                Environment.SetEnvironmentVariable("FB_ACCESS_TOKEN", token);
                // Logs out of Facebook so the session does not carry over into later tests.
                Facebook.Unity.FB.LogOut();
            }
            // In SASL PLAIN, the auth element holds base64 of the authzid, user and password
            // joined by NUL. Skip(1) drops the part before the first NUL, leaving fb_1234 and
            // tok-99: the user id gains the fb_ prefix and the token serves as the password.
            string auth = XElement.Parse(Request("PLAIN")).DescendantsAndSelf().First(e => e.Name.LocalName == "auth").Value;
            Assert.Equal(new[] { "fb_1234", "tok-99" }, Encoding.UTF8.GetString(Convert.FromBase64String(auth)).Split('\0').Skip(1));
        }

        [Fact]
        public void LogoutShowsTheLoginAndTheActiveTableIsRejoined()
        {
            Screens();
            // Prepared before login, because the active table is reported during the login itself
            // without any further call.
            Reply("game_iq_activetable", "<query xmlns='game:iq:activetable'><table>" + Table + "</table></query>");
            Jid active = null;
            mainApp_.OnActiveTableRetrieveSuccess += (s, e) => active = e.data_;
            LogInAsGuest();
            Assert.True(RunFramesUntil(() => active != null), "OnActiveTableRetrieveSuccess not raised");
            Assert.Equal(Table, active.Str());

            // Passing true becomes choice yes in the rejoin request, which is addressed to the
            // table itself.
            mainApp_.RejoinTable(active, true);
            Assert.True(RunFramesUntil(() => Received("game:iq:joinactivetable")), "no rejoin request");
            Assert.Equal(Table, To("game:iq:joinactivetable"));
            Assert.Equal("yes", Element("game:iq:joinactivetable", "choice"));
            Assert.Equal("teenpattiliveandroid", Element("game:iq:joinactivetable", "platform"));

            bool login = false;
            mainApp_.OnShowLoginActivity += (s, e) => login = true;
            // After logout the login screen is asked for, and IsLoggedIn reports false.
            mainApp_.DoLogout(true);
            Assert.True(RunFramesUntil(() => login), "OnShowLoginActivity not raised");
            Assert.False(mainApp_.IsLoggedIn());
        }

        [Fact]
        public void LobbyDataIsKept()
        {
            // All four replies are prepared before login, because the test makes no other call
            // that asks for them.
            Reply("teenpatti_iq_gamestuff", "<query xmlns='teenpatti:iq:gamestuff'><invite_feature_info><invite_code>RAJ100</invite_code></invite_feature_info>"
                  + "<diamond_conversion><diamonds>10</diamonds><chips>1000</chips></diamond_conversion>"
                  + "<diamond_conversion><diamonds>50</diamonds><chips>6000</chips></diamond_conversion></query>");
            Reply("teenpatti_iq_levels", "<query xmlns='teenpatti:iq:levels'>"
                  + "<levels><level>100</level><maxblinds>4</maxblinds><maxbet>12800</maxbet><potlimit>102400</potlimit><usercanjoin>true</usercanjoin></levels>"
                  + "<levels><level>1000</level><maxblinds>4</maxblinds><maxbet>128000</maxbet><potlimit>1024000</potlimit><usercanjoin>false</usercanjoin></levels></query>");
            // Each product id maps its text to its value attribute, ignoring the name attribute:
            // chips_100k maps to 100000.
            Reply("teenpatti_iq_productlist", "<query xmlns='teenpatti:iq:productlist'><productid name='100K' value='100000'>chips_100k</productid>"
                  + "<dproductid name='50D' value='50'>diamonds_50</dproductid></query>");
            Reply("teenpatti_iq_invitations", "<query xmlns='teenpatti:iq:invitations'>"
                  + "<invitation><tableid>table1@tables.localhost</tableid><sender>guest1@localhost</sender><name>Asha</name><bootvalue>100</bootvalue><time>1700000000</time></invitation>"
                  + "<invitation><tableid>table2@tables.localhost</tableid><sender>guest2@localhost</sender><name>Vik</name><bootvalue>500</bootvalue><time>1700000100</time></invitation></query>");
            MainApplication app = Screens("mainPanel", "storePanel");
            app.storePanel.AddComponent<OpenIABTest>();
            bool invited = false;
            mainApp_.OnInvitationListRetrieveSuccess += (s, e) => invited = true;
            LogInAsGuest();

            // Waits until all four pieces are in: the conversion, the levels, both SKUs and the
            // invitation list.
            Assert.True(RunFramesUntil(() => mainApp_.diamondConversion != null && mainApp_.getAppDelegate().getLevels() != null
                                             && mainApp_.SKU_id_value_map.Count == 2 && invited), "lobby data missing");
            Assert.Equal("RAJ100", mainApp_.msg_url.invite_code);
            // Each diamond_conversion becomes an entry mapping diamonds to chips.
            Assert.Equal(new Dictionary<string, string> { { "10", "1000" }, { "50", "6000" } }, mainApp_.diamondConversion);
            // The level element becomes m_bootVal, and the levels keep reply order.
            Assert.Equal(new[] { "100", "1000" }, mainApp_.getAppDelegate().getLevels().Select(l => l.m_bootVal));
            Assert.Equal("128000", mainApp_.getAppDelegate().getLevels()[1].m_maxBet);
            Assert.Equal(new Dictionary<string, string> { { "chips_100k", "100000" }, { "diamonds_50", "50" } }, mainApp_.SKU_id_value_map);
            List<GameInvitationData> invitations = mainApp_.getGamesList();
            Assert.Equal(new[] { "table1@tables.localhost", "table2@tables.localhost" }, invitations.Select(i => i.TableId.Str()));
            Assert.Equal(new[] { "Asha", "Vik" }, invitations.Select(i => i.SenderName));
            Assert.Equal(500, invitations[1].BootValue);

            // A pushed stanza, not a reply: type tournament maps to ButtonType.TOURNY and public
            // to PUBLIC, and index is parsed to int.
            server_.Push("<iq type='set' id='push1'><query xmlns='teenpatti:iq:buttonorder'><button><type>public</type><index>1</index></button>"
                         + "<button><type>tournament</type><index>2</index></button></query></iq>");
            Assert.True(RunFramesUntil(() => mainApp_.ButtonOrder != null), "button order not kept");
            Assert.Equal(new[] { TeenPattiButtonsOrderStruct.ButtonType.PUBLIC, TeenPattiButtonsOrderStruct.ButtonType.TOURNY },
                         mainApp_.ButtonOrder.Select(b => b.buttonType));
            Assert.Equal(new[] { 1, 2 }, mainApp_.ButtonOrder.Select(b => b.buttonIndex));

            AdminMessageStruct message = null;
            mainApp_.OnAdminMsgReceived += (s, e) => message = e.data_;
            // today and each loyalty_bonus pair are parsed to numbers, with the day as int and the
            // amount as long.
            server_.Push("<iq type='set' id='push2'><query xmlns='melvizo:game:adminmessage'><message>Welcome back</message><today>2</today>"
                         + "<loyalty_bonus><day>1</day><amount>1000</amount></loyalty_bonus><loyalty_bonus><day>2</day><amount>2000</amount></loyalty_bonus></query></iq>");
            Assert.True(RunFramesUntil(() => message != null), "OnAdminMsgReceived not raised");
            Assert.Equal(2, message.Today);
            Assert.Equal(new Dictionary<int, long> { { 1, 1000 }, { 2, 2000 } }, message.LoyaltyBonusList);
        }

        [Fact]
        public void PrivateTableInvitationIsListedAndCreatedTableIsJoined()
        {
            LogInAsGuest();
            // The push comes from the table's dealer resource, but the listed TableId keeps only
            // the bare table9 address.
            server_.Push("<iq type='set' id='push1' from='table9@tables.localhost/dealer'><query xmlns='teenpatti:iq:invitation'>"
                         + "<sender>guest3@localhost</sender><tabletype>private</tabletype><bootvalue>250</bootvalue></query></iq>");
            Assert.True(RunFramesUntil(() => mainApp_.getGamesList().Count == 1), "invitation not listed");
            GameInvitationData invitation = mainApp_.getGamesList()[0];
            Assert.Equal("table9@tables.localhost", invitation.TableId.Str());
            Assert.Equal("guest3@localhost", invitation.Sender.Str());
            Assert.Equal(250, invitation.BootValue);

            Reply("teenpatti_iq_createtable", "<query xmlns='teenpatti:iq:createtable'><index>2</index><bootvalue>500</bootvalue><maxplayers>4</maxplayers><money>10000</money>"
                  + "<dealer_info><name>Priya</name></dealer_info></query>");
            TableData created = null;
            mainApp_.OnCreateTableSuccess += (s, e) => created = e.data_;
            // The request's bootvalue and maxplayers come from the TableData passed in. The
            // created TableData comes back with index 2 and the dealer's name from the reply.
            mainApp_.CreateTeenPattiTable(new TableData { bootValue_ = "500", maxPlayers_ = "4", playerMoney_ = "10000" });
            Assert.True(RunFramesUntil(() => created != null), "OnCreateTableSuccess not raised");
            Assert.Equal("500", Element("teenpatti:iq:createtable", "bootvalue"));
            Assert.Equal("4", Element("teenpatti:iq:createtable", "maxplayers"));
            Assert.Equal("500", created.bootValue_);
            Assert.Equal("4", created.maxPlayers_);
            Assert.Equal(2, created.index_);
            Assert.Equal("Priya", created.m_gameDealerInfo.m_dealerName);
        }

        // a table the server creates without a dealer of its own is created all the same
        [Fact]
        public void CreatedTableWithoutADealerIsCreatedWithItsReconnectTimeout()
        {
            LogInAsGuest();
            // The reply has no dealer_info and no maxplayers; reconnecttimeout 45 is read as an
            // int.
            Reply("teenpatti_iq_createtable", "<query xmlns='teenpatti:iq:createtable'><index>1</index><bootvalue>500</bootvalue><reconnecttimeout>45</reconnecttimeout></query>");
            TableData created = null;
            mainApp_.OnCreateTableSuccess += (s, e) => created = e.data_;

            mainApp_.CreateTeenPattiTable(new TableData { bootValue_ = "500", maxPlayers_ = "4", playerMoney_ = "10000" });

            Assert.True(RunFramesUntil(() => created != null), "OnCreateTableSuccess not raised");
            Assert.Equal(45, created.reconnectTimeout);
        }

        [Fact]
        public void VariationTableIsJoinedAndVariationSentToTheTable()
        {
            LogInAsGuest();
            bool joined = false;
            mainApp_.OnJoinVariationTableInfoSuccess += (s, e) => joined = true;
            mainApp_.JoinVariationTable();
            Assert.True(RunFramesUntil(() => joined), "OnJoinVariationTableInfoSuccess not raised");
            Assert.Equal("teenpattiliveandroid", Element("teenpatti:iq:joinvariation", "platform"));

            // The variation request goes to the table given and carries the variation name.
            mainApp_.SelectVariation(Table, "muflis");
            Assert.True(RunFramesUntil(() => Received("teenpatti:iq:selectedvariation")), "no variation request");
            Assert.Equal(Table, To("teenpatti:iq:selectedvariation"));
            Assert.Equal("muflis", Element("teenpatti:iq:selectedvariation", "selectedvariation"));
        }

        [Fact]
        public void TournamentsAreJoinedAtTheirLevel()
        {
            // Both tournament replies are prepared before login with different levels, so a mix-up
            // between them would show.
            Reply("teenpatti_iq_jointournament", "<query xmlns='teenpatti:iq:jointournament'><level>3</level></query>");
            Reply("teenpatti_iq_jointournamentsixcards", "<query xmlns='teenpatti:iq:jointournamentsixcards'><level>2</level></query>");
            LogInAsGuest();
            string level = null, sixLevel = null;
            mainApp_.OnJoinTournamentTableSuccess += (s, e) => level = e.data2_;
            mainApp_.OnJoin6PattiTournamentTableSuccess += (s, e) => sixLevel = e.data2_;

            // both asked for together: each task takes its own reply
            mainApp_.JoinTournamentTable(3);
            mainApp_.Join6PattiTournamentTable(2);
            // The failure message lists both levels, so a swap is visible.
            Assert.True(RunFramesUntil(() => level != null && sixLevel != null), "level " + level + ", six-card level " + sixLevel);
            // The trailing quote keeps this key from matching the sixcards namespace, which starts
            // with the same text.
            Assert.Equal("3", Element("teenpatti:iq:jointournament\"", "level"));
            Assert.Equal("2", Element("teenpatti:iq:jointournamentsixcards", "level"));
            // The events hand the level over as a string in data2_.
            Assert.Equal("3", level);
            Assert.Equal("2", sixLevel);
        }

        [Fact]
        public void InviteCodeIsRedeemedAndDiamondsConverted()
        {
            MainApplication app = Screens("mainPanel", "storePanel");
            Child<StoreUI>(app.storePanel, "store");
            // storeHolder is found by the name store given to the StoreUI child just above.
            app.storePanel.AddComponent<OpenIABTest>().storeHolder = app.storePanel.transform.Find("store").gameObject;
            MainActivity lobby = app.mainPanel.AddComponent<MainActivity>();
            // The lobby's chips label, which the diamond redeem is expected to refresh.
            lobby.userChips = Child<UILabel>(app.mainPanel, "chips").gameObject;
            LogInAsGuest();
            // FacebookInviteStatus starts false, so its change to true below comes from the invite
            // coupon.
            Assert.False(AppSettings.Instance.FacebookInviteStatus);

            // No reply is prepared for this request; the saved invite status is the signal that
            // the redeem was handled.
            mainApp_.applyInviteCode(new RedeemCouponStruct { couponCode = "RAJ100", couponType = "invite" });
            Assert.True(RunFramesUntil(() => AppSettings.Instance.FacebookInviteStatus), "invite status not saved");
            Assert.Equal("RAJ100", Element("teenpatti:iq:redeemcoupon", "coupon_code"));
            Assert.Equal("invite", Element("teenpatti:iq:redeemcoupon", "coupon_type"));

            Reply("teenpatti_iq_redeemdiamonds", "<query xmlns='teenpatti:iq:redeemdiamonds'><diamonds>50</diamonds></query>");
            // Money is set just before redeeming, and the wait passes when the chips label shows
            // this amount as NumberFormatter formats it.
            mainApp_.CurrentUser.Money = 250000;
            mainApp_.getDiamonds(50);
            Assert.True(RunFramesUntil(() => lobby.userChips.GetComponent<UILabel>().text == NumberFormatter.FormatNumber(250000L)), "chips not shown");
            Assert.Equal("50", Element("teenpatti:iq:redeemdiamonds", "diamonds"));
        }
    }
}
