using System.IO;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using UnityEngine;
using Xunit;

namespace TeenPatti.Tests
{
    // Crick poker through MainApp (created as MainApplication creates it, its frames run by the Unity stand-in's loop,
    // logged in as a guest) and the server stand-in; of the cricket scene, only ScreenManager runs its frames, the
    // MenuScreen and GameManager whose methods are called stand inactive.
    [Collection("MainApp")]
    public class CricketTests : MainAppSession
    {
        /// <summary>
        /// Root of everything a test adds; destroying it in Dispose removes all of it before the
        /// next test.
        /// </summary>
        private readonly GameObject scene_;
        /// <summary>
        /// Inactive parent, so components added under it are inactive in the hierarchy and get no
        /// frames; their methods are only called directly.
        /// </summary>
        private readonly GameObject idle_;
        /// <summary>
        /// Set by OnCrickInfoReceived; login waits on it, and the win test clears it to see game
        /// info asked for again.
        /// </summary>
        private bool crickInfoReceived_;

        public CricketTests()
        {
            // the pay table lists the better hand first; cards are the server's numbers (1 and 14 the aces of two suits)
            Reply("game_iq_cricpokergameinfo", "<query xmlns='game:iq:cricpokergameinfo'><free_game_available>false</free_game_available>"
                  + "<cric_bet_diamonds>3</cric_bet_diamonds><max_balls>12</max_balls><max_wickets>2</max_wickets>"
                  + "<hands><hand>Two Pair</hand><m_factor>x5</m_factor><hand_combination>1,14,2,15</hand_combination><id>8</id></hands>"
                  + "<hands><hand>Pair</hand><m_factor>x2</m_factor><hand_combination>1,14</hand_combination><id>9</id></hands>"
                  + "<overs><min_ball>0</min_ball><max_ball>6</max_ball><base_value>100</base_value><m_factor>2</m_factor></overs></query>");
            // Five dealt cards, and difficulty runs that the play test reads back as perfectShot
            // 0.08 for run 6 and oneRun 0.1 for run 1.
            Reply("game_iq_cricpokerplay", "<query xmlns='game:iq:cricpokerplay'><card_str>1,14,2,15,30</card_str><difficulty>"
                  + "<run><runnumber>6</runnumber><level>0.08</level></run><run><runnumber>1</runnumber><level>0.1</level></run></difficulty></query>");
            // Win answer for the Pair (id 9): base 1000 and win 2000, copied into
            // cricketWinStruct_ as they stand.
            Reply("game_iq_cricpokerwin", "<query xmlns='game:iq:cricpokerwin'><index>9</index><base_value>1000</base_value><win_amount>2000</win_amount><quit>false</quit></query>");
            // Subscribed before any login so the game-info answer that comes with login is not
            // missed.
            mainApp_.OnCrickInfoReceived += (s, e) => crickInfoReceived_ = true;
            scene_ = new GameObject("CricketScene");
            idle_ = new GameObject("idle");
            idle_.transform.parent = scene_.transform;
            idle_.SetActive(false);
        }

        public override void Dispose()
        {
            // Removes the scene and all its children at once, before the session's own teardown
            // runs.
            UnityEngine.Object.DestroyImmediate(scene_);
            base.Dispose();
        }

        private void LogInAsGuest()
        {
            mainApp_.doLoginAsGuest("Raj", Path.Combine(data_, "avatar.jpg"));
            // The game-info answer arrives as part of login, so its event is what marks login as
            // finished for these tests.
            Assert.True(RunFramesUntil(() => crickInfoReceived_), "OnCrickInfoReceived not raised");
        }

        private GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        private T Add<T>() where T : Component
        {
            // Each component gets its own child, named after its type, under the inactive holder.
            return Child(idle_, typeof(T).Name).AddComponent<T>();
        }

        // the play button of the cricket menu, once the server has answered the play
        private void Play()
        {
            Add<MenuScreen>().setToPlayCricket();
            // Five entries in cardIndexToOpen mark the play answer as parsed, matching the five
            // numbers in card_str.
            Assert.True(RunFramesUntil(() => mainApp_.cricketInfo.cardIndexToOpen.Length == 5), "no play answer");
        }

        // the result of a game in which the hits opened that many cards
        private string SendResult(int hits)
        {
            GameManager gameManager = Add<GameManager>();
            // Hits open cards from the front of the dealt list, so this count decides which
            // pay-table hands are complete.
            gameManager.noOfHits = hits;
            // The false argument is what shows up as <quit>False</quit> in the request the win
            // test checks.
            gameManager.sendResultPacketToServer(false);
            // Waits until the server has recorded the request, then returns its XML.
            Assert.True(RunFramesUntil(() => Request("game:iq:cricpokerwin") != null), "no result sent");
            return Request("game:iq:cricpokerwin");
        }

        [Fact]
        public void GameInfoAtLoginIsParsedIntoMainApp()
        {
            LogInAsGuest();

            // Traced from the reply: cric_bet_diamonds 3, max_balls 12 and max_wickets 2 fill the
            // first fields; the Pair's combination 1,14 becomes card indexes 13,26; the single
            // overs entry gives one deduction whose amount is its m_factor 2.
            CricketInfoStruct info = mainApp_.cricketInfo;
            Assert.False(info.isCurrentlyFree);
            Assert.Equal(3, info.diamondForNextGame);
            Assert.Equal(12, info.totalBalls);
            Assert.Equal(2, info.totalWickets);
            Assert.Equal(new[] { "Two Pair", "Pair" }, info.payTableStruct.ConvertAll(hand => hand.name));
            Assert.Equal(9, info.payTableStruct[1].payTableIndex);
            Assert.Equal("x2", info.payTableStruct[1].factor);
            Assert.Equal(new[] { 13, 26 }, info.payTableStruct[1].cardIndex);
            Assert.Equal(2, Assert.Single(info.deductionAmountStruct).amount);
        }

        [Fact]
        public void PlayAnswerDeductsTheGemsAndStartsTheGame()
        {
            LogInAsGuest();
            // Ten gems before play; the play answer takes the cric_bet_diamonds of 3, leaving 7.
            mainApp_.CurrentUser.Gems = 10;
            // ScreenManager sits on the active scene so it runs frames; the menu and game screens
            // hang under the inactive holder.
            ScreenManager screens = scene_.AddComponent<ScreenManager>();
            screens.menuScreen = Add<MenuScreen>();
            screens.gameScreen = Child(idle_, "game");
            screens.instructionScreen = Child(scene_, "instruction");
            screens.payTableScreen = Child(scene_, "payTable");
            screens.quitScreen = Child(scene_, "quit");
            screens.networkConnectionPanel = Child(scene_, "network");
            // The network panel starts hidden, so only the screen switch can change which panels
            // show.
            screens.networkConnectionPanel.SetActive(false);

            Play();

            Assert.Contains("type=\"get\"", Request("game:iq:cricpokerplay"));
            // Each server card number comes out 12 higher: 1,14,2,15,30 become 13,26,14,27,42.
            Assert.Equal(new[] { 13, 26, 14, 27, 42 }, mainApp_.cricketInfo.cardIndexToOpen);
            Assert.Equal(0.08f, mainApp_.cricketInfo.perfectShot);
            Assert.Equal(0.1f, mainApp_.cricketInfo.oneRun);
            Assert.Equal(7, mainApp_.CurrentUser.Gems);
            Assert.Equal(ScreenModeEnum.RESUMESCREEN, screens.currentCricketScreen);
            Assert.True(screens.gameScreen.activeSelf);
            Assert.False(screens.menuScreen.gameObject.activeSelf);
        }

        [Fact]
        public void WinIsSentWithTheWonHandAndParsedBack()
        {
            LogInAsGuest();
            Play();
            // Cleared here so the final wait proves a fresh game-info answer followed the win.
            crickInfoReceived_ = false;

            // Two hits open cards 1 and 14: Two Pair still lacks 2 and 15, so the Pair (index 9)
            // is sent.
            string request = SendResult(2);

            Assert.Contains("type=\"set\"", request);
            Assert.Contains("<index>9</index><quit>False</quit>", request);
            Assert.True(RunFramesUntil(() => mainApp_.cricketWinStruct_ != null), "no win answer");
            Assert.Equal(9, mainApp_.cricketWinStruct_.payTableIndexWon);
            Assert.Equal(1000, mainApp_.cricketWinStruct_.baseAmountWon);
            Assert.Equal(2000, mainApp_.cricketWinStruct_.amountWon);
            Assert.True(RunFramesUntil(() => crickInfoReceived_), "game info not asked again");
        }

        // the hand made is the first of the pay table whose cards are all open
        [Fact]
        public void HandMadeIsTheBestPayTableHandAllOfWhoseCardsAreOpen()
        {
            LogInAsGuest();
            Play();

            // Four hits open 1,14,2,15, which completes Two Pair (id 8), listed before Pair.
            Assert.Contains("<index>8</index>", SendResult(4));
        }
    }
}
