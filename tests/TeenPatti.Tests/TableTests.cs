/*
 * Checks what the table's screens send through AppDelegate and MainApp, and what TeenPattiGame
 * keeps from the table pushes and the server's replies, for a guest logged in by LogInAsGuest.
 * Push wraps a body in a set iq from a table's dealer resource with a fresh id, and JoinTable
 * pushes the tableinfo and waits until the game's table id matches, which also covers a switch to
 * another table while a game exists. Seat builds one seat's XML, and Values turns cards into base
 * values for comparison. A seat's chips and the pot are checked after each step, each amount
 * traced from the seat's starting money.
 */
using System.Collections.Generic;
using System.IO;
using CardsFramework;
using libjingleCSharp.Source.XMPP;
using TeenPatti.Game;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.UiScripts;
using UnityEngine;
using Xunit;

namespace TeenPatti.Tests
{
    // At the table: the screens' AppDelegate calls, the server stand-in's replies and the table's pushes,
    // and what TeenPattiGame keeps of them (MainApp logged in as a guest).
    [Collection("MainApp")]
    public class TableTests : MainAppSession
    {
        private const string Table = "table7@tables.localhost";
        /// <summary>
        /// The second table, reached by the switch in SeatStandUpSwitchAndLeave.
        /// </summary>
        private const string Other = "table9@tables.localhost";
        // the guest as the login names him
        private const string Me = "guest_42_android@guest.game.example";
        private const string Amit = "amit@localhost";
        /// <summary>
        /// Counts pushes so each push gets its own iq id.
        /// </summary>
        private int pushes_;

        private AppDelegate App
        {
            get { return mainApp_.getAppDelegate(); }
        }

        private TeenPattiGame Game
        {
            get { return TeenPattiGame.getInstance(); }
        }

        // a push from the table (its dealer) in the namespace
        private void Push(string ns, string body, string table = Table)
        {
            // Pre-increment, so the first id is push1.
            server_.Push("<iq type='set' id='push" + ++pushes_ + "' from='" + table + "/dealer'><query xmlns='" + ns + "'>" + body + "</query></iq>");
        }

        private static string Seat(int index, string player, string name, int money)
        {
            return "<seat index='" + index + "'><player>" + player + "</player><name>" + name + "</name><money>" + money + "</money></seat>";
        }

        // the table's info makes the game
        private void JoinTable(string body, string table = Table)
        {
            // A waiting table with five seats and a boot of 100; the body adds the seats and any
            // extras.
            Push("teenpatti:iq:tableinfo", "<maxplayers>5</maxplayers><bootvalue>100</bootvalue><tablestate>wait_for_players</tablestate>" + body, table);
            Assert.True(RunFramesUntil(() => Game != null && Game.getTableId() == table), "no game of " + table);
        }

        /// <summary>
        /// Base values give a plain list of ints to compare card lists with.
        /// </summary>
        private static List<int> Values(List<Card> cards)
        {
            return cards.ConvertAll(c => c.getBaseValue());
        }

        // joined while the bets go round: the turn is mine when the table's current seat is mine
        [Fact]
        public void JoinedDuringTheBetsAtMySeatsTurnTheTurnIsMine()
        {
            LogInAsGuest();

            // The table is mid-bet and its current seat, 2, is the guest's, so the game starts in
            // the turn state.
            Push("teenpatti:iq:tableinfo", "<maxplayers>5</maxplayers><bootvalue>100</bootvalue><tablestate>waiting_bet</tablestate>"
                 + Seat(1, Amit, "Amit", 900) + Seat(2, Me, "Raj", 5000) + "<current index='2'/>");

            Assert.True(RunFramesUntil(() => Game != null && Game.getTableId() == Table), "no game of " + Table);
            Assert.Equal(TeenPattiGameState.GAMESTATE_TURN, Game.getGameState());
        }

        [Fact]
        public void VipActiveInTheMoneyUpdateMakesThePublicJoinPremium()
        {
            LogInAsGuest();
            bool joined = false;
            mainApp_.OnJoinPublicPremiumTableSuccess += (s, e) => joined = true;

            // An updatemoney push carrying only vipactive switches the VIP feature on.
            Push("teenpatti:iq:updatemoney", "<vipactive/>");
            Assert.True(RunFramesUntil(() => mainApp_.vipFeatureState == VipFeatureState.ENABLED), "vip not enabled");
            // the lobby's play button (its MainActivity stands inactive)
            GameObject idle = new GameObject("idle");
            // MainActivity is put under an inactive parent, so Unity calls none of its Awake or
            // Start methods and only joinPublicTable runs.
            idle.SetActive(false);
            GameObject lobby = new GameObject("MainActivity");
            lobby.transform.parent = idle.transform;
            lobby.AddComponent<MainActivity>().joinPublicTable(string.Empty);
            // Destroyed at once, before any frame runs, so the lobby object takes no part in what
            // follows.
            UnityEngine.Object.DestroyImmediate(idle);

            Assert.True(RunFramesUntil(() => joined), "OnJoinPublicPremiumTableSuccess not raised");
            // With VIP enabled the public join goes out as a premium join, and no plain jointable
            // is sent.
            Assert.Contains("type=\"set\"", Request("teenpatti:iq:joinpremium"));
            Assert.False(Received("teenpatti:iq:jointable"), "a public join was sent");
        }

        [Fact]
        public void SeatStandUpSwitchAndLeave()
        {
            LogInAsGuest();
            JoinTable(Seat(2, Amit, "Amit", 3000));

            // TeenPatti3DTable seats me at the empty seat 3
            App.getGamePlayerAtIndex(3, true);
            // Picks the empty seat 3 at the table.
            App.selectDesiredSeat(Table, 3);
            // The seat fills once the select-seat answer has been handled.
            Assert.True(RunFramesUntil(() => Game.getPlayerAtIndex(3) != null), "seat not taken");
            Assert.Contains(">3</index>", Request("teenpatti:iq:selectseat"));
            Assert.Contains("to=\"" + Table + "\"", Request("teenpatti:iq:selectseat"));
            // The seated contact's node is the local part of the guest jid.
            Assert.Equal("guest_42_android", Game.getPlayerAtIndex(3).contact.FriendJid.Node);
            Assert.Equal(3, Game.getMyIndex());

            // BackMenuController: stand up now
            App.standUpFromTable(Table, true, 0);
            // Standing up empties seat 3.
            Assert.True(RunFramesUntil(() => Game.getPlayerAtIndex(3) == null), "still seated");
            // Standing up now sends no next element in the request.
            Assert.DoesNotContain("<next", Request("teenpatti:iq:standup"));
            // After standing up the guest's seat index is 0.
            Assert.Equal(0, Game.getMyIndex());
            // The guest stays among all the table's players while no longer seated.
            Assert.NotNull(Game.getPlayerForJabberIdFromAll(new Jid(Me)));

            // switch table: the new table's info becomes the game
            mainApp_.SwitchTable(Table);
            // The switch request is addressed to the table being left.
            Assert.True(RunFramesUntil(() => Received("teenpatti:iq:switchtable")), "no switch request");
            Assert.Contains("to=\"" + Table + "\"", Request("teenpatti:iq:switchtable"));
            // The tableinfo from the other table replaces the game, with one seat of 2000 chips.
            JoinTable(Seat(1, Amit, "Amit", 2000), Other);
            Assert.Equal(2000, Game.getPlayerAtIndex(1).totalChips);

            // back to the lobby
            App.leaveTable(Other);
            // Hiding the table clears the game at once, so Game is null without pumping frames.
            App.hideTeenPattiTable(string.Empty);
            Assert.Null(Game);
            Assert.True(RunFramesUntil(() => Received("teenpatti:iq:leavetable")), "no leave request");
            // The leave request goes to the table switched to, not the first one.
            Assert.Contains("to=\"" + Other + "\"", Request("teenpatti:iq:leavetable"));
        }

        [Fact]
        public void AHandFromBootToTheWinner()
        {
            LogInAsGuest();
            JoinTable(Seat(1, Me, "Raj", 5000) + Seat(2, Amit, "Amit", 3000));
            TeenPattiPlayer me = Game.getPlayerAtIndex(1);
            TeenPattiPlayer amit = Game.getPlayerAtIndex(2);

            // Both players pay the boot of 100: the pot is 200, my chips 5000 to 4900, the other
            // seat's 3000 to 2900.
            Push("teenpatti:iq:broadcast:boot", "<dealer>2</dealer><bootvalue>100</bootvalue><playerid>" + Me + "</playerid><playerid>" + Amit + "</playerid>");
            Assert.True(RunFramesUntil(() => Game.getMoneyInPot() == 200), "no boot");
            Assert.Equal(4900, me.totalChips);
            Assert.Equal(2900, amit.totalChips);

            // TurnMenuController: blind, then Amit's chaal
            Reply("teenpatti_iq_bet", "<query xmlns='teenpatti:iq:bet'><bet>100</bet></query>");
            // My blind of 100, confirmed by the bet reply, makes the pot 300 and my chips 4800.
            App.setBet(Table, 100, false, null);
            Assert.True(RunFramesUntil(() => Game.getMoneyInPot() == 300), "no blind");
            Assert.Contains("<bet>100</bet>", Request("teenpatti:iq:bet"));
            Assert.Equal(4800, me.totalChips);
            // The other player's chaal of 200 makes the pot 500 and their chips 2700.
            Push("teenpatti:iq:broadcast:bet", "<player>" + Amit + "</player><bet>200</bet><lastaction>chaal</lastaction>");
            Assert.True(RunFramesUntil(() => Game.getMoneyInPot() == 500), "no chaal");
            Assert.Equal(2700, amit.totalChips);

            // see my cards
            App.seeCards(string.Empty);
            // The closing quote ends the namespace match, so only the see request itself counts,
            // not a longer namespace beginning the same way.
            Assert.True(RunFramesUntil(() => Received("teenpatti:iq:see\"")), "no see request");
            // The see broadcast for my jid carries my three cards as numbers.
            Push("teenpatti:iq:broadcast:see", "<player>" + Me + "</player><card>5</card><card>18</card><card>31</card>");
            Assert.True(RunFramesUntil(() => me.handCards.Count == 3), "no cards");
            Assert.Equal(new[] { 5, 18, 31 }, Values(me.handCards));

            // I ask for a side show; Amit asks me for one and I accept
            Reply("teenpatti_iq_sideshow", "<query xmlns='teenpatti:iq:sideshow'><fromplayer>" + Me + "</fromplayer><toplayer>" + Amit + "</toplayer></query>");
            // My side show of 400: pot 500 + 400 = 900, my chips 4800 - 400 = 4400.
            App.sideShow(Table, 400);
            Assert.True(RunFramesUntil(() => Game.getMoneyInPot() == 900), "no side show");
            Assert.Equal(4400, me.totalChips);
            // The other player asks me for a side show with 400: pot 1300, their chips 2700 - 400
            // = 2300.
            Push("teenpatti:iq:broadcast:sideshow", "<toplayer>" + Me + "</toplayer><fromplayer>" + Amit + "</fromplayer><bet>400</bet>");
            Assert.True(RunFramesUntil(() => Game.getMoneyInPot() == 1300), "no side show asked");
            Assert.Equal(2300, amit.totalChips);
            // The game keeps the side-show request addressed to me.
            ShowSideShowInfo asked = Game.getShowSideShowInfo();
            // The answer passes the request's to and from in that order, so it is sent from me to
            // the asker with a yes.
            App.sideShowReply(Table, asked.toPlayer, asked.fromPlayer, true);
            Assert.True(RunFramesUntil(() => Received("teenpatti:iq:sideshowreply")), "no answer");
            Assert.Contains("<fromplayer>" + Me + "</fromplayer><toplayer>" + Amit + "</toplayer><yes", Request("teenpatti:iq:sideshowreply"));

            // A show of 800: pot 2100, my chips 4400 - 800 = 3600.
            App.show(Table, 800);
            Assert.True(RunFramesUntil(() => Game.getMoneyInPot() == 2100), "no show");
            Assert.Equal(3600, me.totalChips);

            Push("teenpatti:iq:broadcast:winner", "<seat><player>" + Me + "</player><index>1</index><winamount>2100</winamount><winner/></seat>");
            Assert.True(RunFramesUntil(() => Game.getMoneyInPot() == 0), "no winner");
            Assert.Equal(5700, me.totalChips);

            // the money updates: of my seat at the table, and of my account
            Push("game:iq:broadcast:tablemoneyupdate", "<player>" + Me + "</player><money>500</money><diamond>2</diamond>");
            // The table money update adds its 500 to my seat's chips, 5700 + 500 = 6200, and sets
            // my diamonds to 2.
            Assert.True(RunFramesUntil(() => me.totalChips == 6200), "table money not updated");
            Assert.Equal(2, me.totalDiamonds);
            // The account update sets money, diamonds and level outright on CurrentUser.
            Push("teenpatti:iq:updatemoney", "<money>6200</money><diamonds>2</diamonds><level>3</level>");
            Assert.True(RunFramesUntil(() => mainApp_.CurrentUser.Money == 6200), "money not updated");
            Assert.Equal(2, mainApp_.CurrentUser.Diamond);
            Assert.Equal(3, mainApp_.CurrentUser.Level);
        }

        [Fact]
        public void SixCardsDiscardedByBetAndByForce()
        {
            LogInAsGuest();
            // A six-card tournament table, with my seat's state set to playing by adding a state
            // element inside the seat.
            JoinTable("<type>sixcardstournament</type>" + Seat(1, Me, "Raj", 5000).Replace("</seat>", "<state>playing</state></seat>"));
            TeenPattiPlayer me = Game.myPlayer();

            // My six cards arrive in a player_cards push, kept in the order sent.
            Push("teenpatti:iq:player_cards", "<cards><card>1</card><card>14</card><card>27</card><card>40</card><card>2</card><card>15</card></cards>");
            Assert.True(RunFramesUntil(() => me.sixCards.Count == 6), "no six cards");
            Assert.Equal(new[] { 1, 14, 27, 40, 2, 15 }, Values(me.sixCards));

            // TurnMenuController: the card chosen goes with a bet of 0
            Reply("teenpatti_iq_bet", "<query xmlns='teenpatti:iq:bet'><bet>0</bet><cards><card>14</card></cards></query>");
            // The chosen card goes with a bet of 0; the reply names the card taken away.
            App.setBet(Table, 0, false, new List<string> { "14" });
            // The discarded card moves to my table cards, and the other five keep their order.
            Assert.True(RunFramesUntil(() => me.tableCards.Count == 1), "no discard");
            Assert.Contains("<cards><card>14</card></cards>", Request("teenpatti:iq:bet"));
            Assert.Equal(new[] { 14 }, Values(me.tableCards));
            Assert.Equal(new[] { 1, 27, 40, 2, 15 }, Values(me.sixCards));

            // A forced bet names the card to discard.
            Push("teenpatti:iq:forcebet", "<card>40</card>");
            Assert.True(RunFramesUntil(() => me.sixCards.Count == 4), "no forced discard");
            // The forced discard replaces the table cards, so the list holds only 40, not 14 and
            // 40.
            Assert.Equal(new[] { 40 }, Values(me.tableCards));
            Assert.Equal(new[] { 1, 27, 2, 15 }, Values(me.sixCards));
        }
    }
}
