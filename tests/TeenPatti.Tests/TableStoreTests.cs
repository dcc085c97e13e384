/*
 * Drives the table features through AppDelegate and MainApp against the scripted server of
 * MainAppSession. Each test registers canned replies with Reply, seats the guest with SitAtTable,
 * calls what a table screen would call, then pumps frames with RunFramesUntil until the effect
 * appears in TeenPattiGame, MainApp's stores or an AppDelegate event. Request(ns) reads back what
 * the client sent in a namespace, so both directions are checked. Replies are registered before
 * SitAtTable because some of them, such as the dealer and gift stores, are fetched by the session
 * with no call from the test. Every chip assertion is worked out from the starting 5000 and 3000
 * chips.
 */
using System.Collections.Generic;
using System.IO;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Game;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using Xunit;

namespace TeenPatti.Tests
{
    // At the table: the calls the table's screens make on AppDelegate and MainApp, the server stand-in's replies
    // and pushes, and what reaches TeenPattiGame and AppDelegate's events. I sit at seat 1 with 5000 chips,
    // Raj at seat 2 with 3000.
    [Collection("MainApp")]
    public class TableStoreTests : MainAppSession
    {
        /// <summary>
        /// The table's jid is both the sender of the pushes and the table argument of the calls, so
        /// the game built from the tableinfo push is the one the calls address.
        /// </summary>
        private const string Table = "table7@tables.localhost";
        private const string Raj = "guest7@localhost";
        /// <summary>
        /// Filled in by SitAtTable from the logged-in user's bare jid, so seat 1's player is the
        /// session's own user and myPlayer resolves to that seat.
        /// </summary>
        private string me_;

        private AppDelegate App
        {
            get { return mainApp_.getAppDelegate(); }
        }

        /// <summary>
        /// Goes through the TeenPattiGame singleton, which is null until a tableinfo push builds
        /// the game, so reading it before then would throw.
        /// </summary>
        private static TeenPattiPlayer Me
        {
            get { return TeenPattiGame.getInstance().myPlayer(); }
        }

        private void SitAtTable()
        {
            LogInAsGuest();
            me_ = mainApp_.CurrentUser.FriendJid.BareJid.Str();
            // The push comes from the table's dealer resource; the dealer's starting tips of 700
            // are what the tip test adds to (700 + 50 = 750).
            server_.Push("<iq type='set' id='push1' from='" + Table + "/dealer'><query xmlns='teenpatti:iq:tableinfo'>"
                         + "<maxplayers>5</maxplayers><bootvalue>100</bootvalue><tablestate>wait_for_players</tablestate><dealer_info><tips>700</tips></dealer_info>"
                         + "<seat index='1'><player>" + me_ + "</player><name>Me</name><money>5000</money></seat>"
                         + "<seat index='2'><player>" + Raj + "</player><name>Raj</name><money>3000</money></seat>"
                         + "</query></iq>");
            // The null check comes first so Me is read only once the game exists.
            Assert.True(RunFramesUntil(() => TeenPattiGame.getInstance() != null && Me != null), "not seated");
        }

        // the animations AppDelegate hands the table's UI
        private List<TeenPattiAnimations> Animations()
        {
            // The handler is attached before the action under test so no animation raised during
            // it is missed; it stays attached and keeps collecting for the rest of the test.
            List<TeenPattiAnimations> animations = new List<TeenPattiAnimations>();
            App.OnUpdateUIOnNetworkEvent += (s, e) => animations.Add(e.data_);
            return animations;
        }

        [Fact]
        public void PlayerInfoReplyReachesTheProfile()
        {
            // Money, wins and total games come back as strings in GetPlayerInfoTaskData, which is
            // why the assertion compares string arrays.
            Reply("teenpatti_iq_playerinfo", "<query xmlns='teenpatti:iq:playerinfo'><money>12000</money><wins>7</wins><totalgames>20</totalgames></query>");
            SitAtTable();
            GetPlayerInfoTaskData info = null;
            // Subscribed before the signal because the reply arrives on a later frame.
            App.OnPlayerInfoSuccess += (s, e) => info = e.data_;

            App.signalGetPlayerInfo(Table, Raj); // UserProfile opened on Raj

            Assert.True(RunFramesUntil(() => info != null), "OnPlayerInfoSuccess not raised");
            // The request must name the player being asked about, not the asker.
            Assert.Contains("<player>" + Raj + "</player>", Request("teenpatti:iq:playerinfo"));
            Assert.Equal(new[] { Raj, "12000", "7", "20" }, new[] { info.player, info.money, info.wins, info.totalGames });
        }

        [Fact]
        public void ChatActionAndReceivedMessageReachAppDelegate()
        {
            // The reply echoes the player and the action element; the success animation carries
            // the action back to the UI.
            Reply("game_iq_chatactions", "<query xmlns='game:iq:chatactions'><playerid>" + Raj + "</playerid><block/></query>");
            SitAtTable();
            List<TeenPattiAnimations> animations = Animations();

            mainApp_.setGameChatAction(Table, Raj, "block"); // UserProfile's block button

            Assert.True(RunFramesUntil(() => animations.Exists(a => a.m_event == TeenPattiAnimationEvent.ANIMATE_GAME_CHAT_ACTION_SET_SUCCESS)), "no chat action success");
            // The client serialises the empty action element as "<block />" with a space, unlike
            // the "<block/>" in the reply, so the match follows the client's output.
            Assert.Contains("<playerid>" + Raj + "</playerid><block />", Request("game:iq:chatactions"));
            // The animation's item is an object and is cast to the struct the chat-action success
            // puts there.
            GameChatActionStruct action = (GameChatActionStruct)animations.Find(a => a.m_event == TeenPattiAnimationEvent.ANIMATE_GAME_CHAT_ACTION_SET_SUCCESS).item;
            Assert.Equal(new[] { Table, Raj, "block" }, new[] { action.m_tableId, action.m_playerId, action.m_action });

            Jid from = null;
            string text = null;
            // data1_ is the sender's full jid and data2_ the message body.
            App.OnChatMessageReceived += (s, e) => { from = e.data1_; text = e.data2_; };
            server_.Push("<message from='" + Raj + "/phone' type='chat'><body>Nice hand</body></message>");

            Assert.True(RunFramesUntil(() => text != null), "OnChatMessageReceived not raised");
            // The sender keeps its "/phone" resource; it is not reduced to the bare jid.
            Assert.Equal(Raj + "/phone", from.Str());
            Assert.Equal("Nice hand", text);
        }

        [Fact]
        public void ChatMessageSentReachesTheServer()
        {
            SitAtTable();

            mainApp_.SendMessage(new Jid(Raj), "Good luck"); // ChatDialog.sendMessageWithString

            // Received matches any stanza the client sent that contains the text; Request returns
            // that stanza for the checks below.
            Assert.True(RunFramesUntil(() => Received("Good luck")), "message not sent");
            // Stanzas the client sends use double-quoted attributes, unlike the single-quoted XML
            // of the pushes.
            Assert.StartsWith("<message to=\"" + Raj + "\" type=\"chat\"", Request("Good luck"));
            Assert.Contains("<body>Good luck</body>", Request("Good luck"));
        }

        [Fact]
        public void TipAndChangeOfDealerTakeTheirCostFromMyChips()
        {
            // Dealer replies: the store hash, two dealers costing 1000 and 2500 at indexes 1 and
            // 2, and a change-dealer answer costing 2500.
            Reply("game_iq_dealershash", "<query xmlns='game:iq:dealershash'><dealershash>d1</dealershash></query>");
            Reply("game_iq_dealersitems", "<query xmlns='game:iq:dealersitems'>"
                  + "<dealeritem><image_url_unity5>ria</image_url_unity5><name>Ria</name><cost>1000</cost><index>1</index></dealeritem>"
                  + "<dealeritem><image_url_unity5>mia</image_url_unity5><name>Mia</name><cost>2500</cost><index>2</index></dealeritem></query>");
            Reply("game_iq_changedealer", "<query xmlns='game:iq:changedealer'><cost>2500</cost></query>");
            SitAtTable();

            // A tip of 50 takes 5000 down to 4950 and raises the dealer's tips from 700 to 750.
            App.tipDealer(50); // TipDealer's tip button, through TeenPattiViewController.tipDealer

            Assert.True(RunFramesUntil(() => Me.totalChips == 4950), "tip not taken");
            Assert.Contains(">50</tip>", Request("game:iq:tipdealer"));
            // The dealer's tips are kept as the string "750".
            Assert.Equal("750", TeenPattiGame.getInstance().getGameDealerInfo().m_tips);

            // the dealer store, asked for with the session's requests
            Assert.True(RunFramesUntil(() => mainApp_.m_dealersStore != null), "no dealer store");

            // TeenPattiViewController.buyDealer(2)
            mainApp_.changeDealer(Table, mainApp_.m_dealersStore.dealersList[2 - 1].m_buyVal, 2);

            // dealersList is zero-based while dealer indexes start at 1, so dealer 2 is entry 1;
            // its 2500 takes 4950 to 2450.
            Assert.True(RunFramesUntil(() => Me.totalChips == 4950 - 2500), "dealer cost not taken");
            // The request carries the one-based dealer index.
            Assert.Contains(">2</index>", Request("game:iq:changedealer"));
        }

        [Fact]
        public void GiftsAreStoredBoughtAndReceived()
        {
            // Gift replies: the store hash, then one category with two items, Tea at index 0
            // costing 100 and Cake at index 1 costing 300.
            Reply("game_iq_giftshash", "<query xmlns='game:iq:giftshash'><giftshash>g1</giftshash></query>");
            Reply("game_iq_giftitems", "<query xmlns='game:iq:giftitems'><count>8</count><category ctype='drinks'>"
                  + "<giftitem><name>Tea</name><cost>100</cost><index>0</index></giftitem>"
                  + "<giftitem><name>Cake</name><cost>300</cost><index>1</index></giftitem></category></query>");
            SitAtTable();

            Assert.True(RunFramesUntil(() => mainApp_.GiftStore != null), "no gift store");
            // Items of the first category, in reply order.
            List<VirtualGift> gifts = mainApp_.GiftStore.getVirtualItemsStore()[0].getVirtualItems();
            Assert.Equal(new[] { "Tea", "Cake" }, gifts.ConvertAll(g => g.GiftName));
            // Cost is looked up by gift index and returned as the string "300".
            Assert.Equal("300", mainApp_.GiftStore.GetGiftCost(1));

            // VirtualGiftDialog's send to Raj, through TeenPattiViewController.buyGiftItem
            SendGiftInfo gift = new SendGiftInfo(Table, "1", "300");
            // The added recipient shows up as the request's friend_id.
            gift.addToId(Raj);
            mainApp_.buyGiftItem(gift);
            Assert.True(RunFramesUntil(() => Received("game:iq:giftbuy")), "no gift bought");
            // The request lists table, recipient, gift index and cost in that order.
            Assert.Contains("<table_id>" + Table + "</table_id><friend_id>" + Raj + "</friend_id><index>1</index><cost>300</cost>", Request("game:iq:giftbuy"));
            // The buygiftRes push comes from the game server rather than the table; after it the
            // 300 cost is checked off my chips, 5000 - 300 = 4700.
            server_.Push("<iq type='set' id='push2' from='gameserver.localhost'><query xmlns='game:iq:buygiftRes'><cost>300</cost></query></iq>");

            Assert.True(RunFramesUntil(() => Me.totalChips == 4700), "gift cost not taken");

            // The other player sends me gift 0 with a total cost of 100; my gift index becomes 0
            // and the sender drops from 3000 to 2900.
            server_.Push("<iq type='set' id='push3' from='gameserver.localhost'><query xmlns='game:iq:recvgift'><from_id>" + Raj + "</from_id><to_id>" + me_
                         + "</to_id><index>0</index><total_cost>100</total_cost></query></iq>");

            Assert.True(RunFramesUntil(() => Me.getGiftIndex() == 0), "gift not received");
            Assert.Equal(2900, TeenPattiGame.getInstance().getPlayerAtIndex(2).totalChips);
        }

        [Fact]
        public void ThemeStorePurchaseAndRefusal()
        {
            // Theme replies: the store hash, then two themes in one category, a free one at index
            // 1 and one costing 500 at index 2; the purchase answer carries the new url, cost and
            // hash.
            Reply("game_iq_themehash", "<query xmlns='game:iq:themehash'><themehash>t1</themehash></query>");
            Reply("game_iq_themeitems", "<query xmlns='game:iq:themeitems'><category ctype='classic'>"
                  + "<themeitem><name>Royal Red</name><cost>0</cost><index>1</index></themeitem>"
                  + "<themeitem><name>Beach</name><cost>500</cost><index>2</index></themeitem></category></query>");
            Reply("game_iq_purchasetheme", "<query xmlns='game:iq:purchasetheme'><index>2</index><url>beach_v2</url><cost>500</cost><hash>h2</hash></query>");
            SitAtTable();
            VirtualThemeStore store = null;
            // The store arrives through this event after the hash request leads to the items
            // request.
            mainApp_.ThemeStoreItemsSuccess += (s, e) => store = e.data_;

            mainApp_.GetThemeStoreHash(); // ThemeManager opened

            Assert.True(RunFramesUntil(() => store != null), "no theme store");
            List<VirtualTheme> themes = store.m_themeCategories[0].m_virtualThemes;
            // The name "Royal Red" from the reply comes back as "RoyalRed", without its space.
            Assert.Equal(new[] { "RoyalRed", "Beach" }, themes.ConvertAll(t => t.ThemeName));

            VirtualTheme bought = null;
            string error = null;
            mainApp_.PurchaseThemeSuccess += (s, e) => bought = e.data_;
            mainApp_.PurchaseThemeError += (s, e) => error = e.data_;
            // ThemeIndex of the second theme is 2, which the request carries.
            mainApp_.PurchaseTheme(Table, themes[1].ThemeIndex); // ThemeManager's buy button on Beach

            Assert.True(RunFramesUntil(() => bought != null), "PurchaseThemeSuccess not raised");
            Assert.Contains("<index>2</index>", Request("game:iq:purchasetheme"));
            // The success event hands back the store's own theme object, updated in place rather
            // than copied.
            Assert.Same(themes[1], bought);
            // The url gets ".zip" appended; the hash is taken from the purchase answer.
            Assert.Equal(new[] { "beach_v2.zip", "h2" }, new[] { bought.ThemeUrl, bought.ThemeHash });
            // The 500 cost comes off my chips: 5000 - 500 = 4500.
            Assert.Equal(4500, Me.totalChips);

            // Registering the same key again replaces the reply; an error element whose text is
            // the message now answers the purchase.
            Reply("game_iq_purchasetheme", "<error xmlns='game:iq:purchasetheme'>Not enough chips</error>");
            mainApp_.PurchaseTheme(Table, 2);

            Assert.True(RunFramesUntil(() => error != null), "PurchaseThemeError not raised");
            // The error event carries the error element's text as it is.
            Assert.Equal("Not enough chips", error);
        }
    }
}
