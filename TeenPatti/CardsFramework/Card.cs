namespace CardsFramework
{
    //suit of a card; 0 when the card has none (turned back or not a card)
    public enum CardSuit
    {
        None,
        Clubs,
        Diamonds,
        Hearts,
        Spades
    }

    //value of a card; Unknown for a card turned back, Error for a code that is not a card
    public enum CardValue
    {
        None,
        Ace,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Jack,
        Queen,
        King,
        Unknown,
        Error
    }

    //a card as the server sends it: its base value 1..52 (13 values a suit, suit after suit), -1 for a card turned back
    public class Card
    {
        private const int UNKNOWN_CARD = -1;
        private const int CARDS_PER_SUIT = 13;
        private const int CARDS_PER_DECK = 52;

        public static readonly Card UNKNOWN = new Card(UNKNOWN_CARD);

        private int baseValue;

        public Card(int baseValue)
        {
            this.baseValue = baseValue;
        }

        public Card(string code)
        {
            if (!int.TryParse(code, out baseValue))
            {
                // A code that is not a number becomes 0, which is neither turned back nor in
                // 1..52, so it reads as Error with suit None.
                baseValue = 0;
            }
        }

        /// <summary>
        /// Copies only the base value; the new card shares nothing with the old one.
        /// </summary>
        public Card(Card card)
        {
            baseValue = card.baseValue;
        }

        public int getBaseValue()
        {
            return baseValue;
        }

        public bool isTurnedBack()
        {
            return baseValue == UNKNOWN_CARD;
        }

        private bool isValid()
        {
            return baseValue >= 1 && baseValue <= CARDS_PER_DECK;
        }

        public CardValue getCardValue()
        {
            if (isTurnedBack())
            {
                return CardValue.Unknown;
            }
            if (!isValid())
            {
                return CardValue.Error;
            }
            // Example: base value 14 gives (13 % 13) + 1 = 1, Ace; 52 gives 13, King.
            return (CardValue)((baseValue - 1) % CARDS_PER_SUIT + 1);
        }

        public CardSuit getCardSuit()
        {
            // A turned-back card (-1) also fails this check, so its suit is None.
            if (!isValid())
            {
                return CardSuit.None;
            }
            // Example: base value 14 gives 13 / 13 + 1 = 2, Diamonds; 1..13 give Clubs.
            return (CardSuit)((baseValue - 1) / CARDS_PER_SUIT + 1);
        }

        //the name the card textures carry: "{suit}_{value}"
        public string GetCardName()
        {
            // A turned-back card yields "None_Unknown", and a bad code "None_Error".
            return getCardSuit().ToString() + "_" + getCardValue().ToString();
        }
    }
}
