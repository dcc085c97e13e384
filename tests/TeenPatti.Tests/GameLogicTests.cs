using CardsFramework;
using TeenPatti.Helpers;
using Xunit;

namespace TeenPatti.Tests
{
    public class GameLogicTests
    {
        [Theory]
        [InlineData("13", CardSuit.Clubs, CardValue.King)]
        [InlineData("14", CardSuit.Diamonds, CardValue.Ace)]
        public void CardCodeGivesSuitAndValue(string code, CardSuit suit, CardValue value)
        {
            Card card = new Card(code);

            Assert.Equal(suit, card.getCardSuit());
            Assert.Equal(value, card.getCardValue());
            Assert.Equal(suit + "_" + value, card.GetCardName());
            Assert.False(card.isTurnedBack());
        }

        [Fact]
        public void CardTurnedBackOrNotACard()
        {
            Assert.True(Card.UNKNOWN.isTurnedBack());
            Assert.Equal(CardValue.Unknown, new Card(Card.UNKNOWN).getCardValue());
            Assert.Equal(CardValue.Error, new Card("x").getCardValue());
            Assert.Equal(CardValue.Error, new Card(53).getCardValue());
            Assert.Equal(CardSuit.None, new Card(0).getCardSuit());
        }

        [Fact]
        public void NumbersGroupedTheIndianWay()
        {
            Assert.Equal("\u20B91,23,45,678", NumberFormatter.FormatNumber(12345678L));
            Assert.Equal("\u20B9999", "999".FormatNumber());
            Assert.Equal("1,00,000", 100000L.FormatNumberWithoutCurrency());
            Assert.Equal("-", "-".FormatNumberWithoutCurrency());
        }
    }
}
