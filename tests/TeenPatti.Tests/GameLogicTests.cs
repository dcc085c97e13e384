/*
 * Checks pieces that work without the server: Card parsing from a code string or number,
 * Indian-style number grouping, the chat store's persistence across new DataBaseManager instances,
 * and WebViewManager opening and closing its page. The chat test points
 * Application.persistentDataPath at a new folder, and the web-view test swaps Console.Out and puts
 * it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CardsFramework;
using TeenPatti.Data;
using TeenPatti.Game;
using TeenPatti.Helpers;
using UnityEngine;
using Xunit;

namespace TeenPatti.Tests
{
    // the Unity stand-in's objects and persistentDataPath are one for the process: these run with the MainApp tests, not beside them
    [Collection("MainApp")]
    public class GameLogicTests
    {
        /// <summary>
        /// Codes 13 and 14 fall on either side of a suit change: King of Clubs, then Ace of
        /// Diamonds.
        /// </summary>
        [Theory]
        [InlineData("13", CardSuit.Clubs, CardValue.King)]
        [InlineData("14", CardSuit.Diamonds, CardValue.Ace)]
        public void CardCodeGivesSuitAndValue(string code, CardSuit suit, CardValue value)
        {
            Card card = new Card(code);

            Assert.Equal(suit, card.getCardSuit());
            Assert.Equal(value, card.getCardValue());
            // The name joins suit and value with an underscore, for example Clubs_King.
            Assert.Equal(suit + "_" + value, card.GetCardName());
            Assert.False(card.isTurnedBack());
        }

        [Fact]
        public void CardTurnedBackOrNotACard()
        {
            Assert.True(Card.UNKNOWN.isTurnedBack());
            // Card.UNKNOWN works as a code in its own right and gives CardValue.Unknown, while a
            // non-number or 53 gives Error and 0 gives no suit.
            Assert.Equal(CardValue.Unknown, new Card(Card.UNKNOWN).getCardValue());
            Assert.Equal(CardValue.Error, new Card("x").getCardValue());
            Assert.Equal(CardValue.Error, new Card(53).getCardValue());
            Assert.Equal(CardSuit.None, new Card(0).getCardSuit());
        }

        [Fact]
        public void NumbersGroupedTheIndianWay()
        {
            // The last three digits form one group and the rest go in pairs, so 12345678 becomes
            // 1,23,45,678, with the rupee sign in front.
            Assert.Equal("\u20B91,23,45,678", NumberFormatter.FormatNumber(12345678L));
            // A numeric string formats the same way; below 1000 there is no comma.
            Assert.Equal("\u20B9999", "999".FormatNumber());
            Assert.Equal("1,00,000", 100000L.FormatNumberWithoutCurrency());
            // Text that is not a number comes back unchanged.
            Assert.Equal("-", "-".FormatNumberWithoutCurrency());
        }

        [Fact]
        public void ChatStoreKeepsMessagesAndReadStateOverAReload()
        {
            // A new folder for each run, so the first store starts with no saved chat.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "TeenPattiChat" + System.Guid.NewGuid().ToString("N"));
            const string me = "guest_1@localhost";
            const string friend = "fb_2@localhost";
            DataBaseManager store = new DataBaseManager();
            // The tab in the message checks that it survives being saved and read back.
            store.AddChatItem(new GameMessageStruct { m_sender = friend, m_receiver = me, m_message = "hi\tthere", m_type = GameMessageType.RECEIVED_MSG });
            // The sent message is already read, so only the received one counts as unread.
            string key = store.AddChatItem(new GameMessageStruct { m_sender = me, m_receiver = friend, m_message = "hello", m_type = GameMessageType.SENT_MSG, m_read = true });

            // A second instance can only see what the first wrote to disk.
            DataBaseManager reloaded = new DataBaseManager();
            List<GameMessageStruct> chat = reloaded.GetMessages(me, friend);
            Assert.Equal(new[] { "hi\tthere", "hello" }, chat.ConvertAll(m => m.m_message));
            Assert.Equal(key, chat[1].m_key);
            Assert.Single(reloaded.getUnreadMessage(me));

            reloaded.markMessagesAsRead(me, friend);
            // A third instance shows the read marks were saved, not just held in memory.
            Assert.Empty(new DataBaseManager().getUnreadMessage(me));
        }

        // an in-app page: a URL is shown (the browser stand-in logs it); a navigation that fails closes the view
        [Fact]
        public void WebViewShowsPageAndClosesOnFailedNavigation()
        {
            GameObject page = new GameObject("WebView");
            // The page starts inactive, so activeSelf being true proves openView showed it.
            page.SetActive(false);
            WebViewManager view = page.AddComponent<WebViewManager>();
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                view.Url = "https://help.example.com/faq";
                view.openView(true);
                Assert.True(page.activeSelf);
                Assert.Contains("https://help.example.com/faq", log.ToString());

                view.Url = string.Empty;
                view.openView(false);
                Assert.False(page.activeSelf);
                Assert.Contains("WebViewManager: cannot open", log.ToString());
            }
            finally
            {
                // Restored even if an assert fails, so later tests write to the real console
                // again.
                Console.SetOut(console);
                UnityEngine.Object.DestroyImmediate(page);
            }
        }
    }
}
