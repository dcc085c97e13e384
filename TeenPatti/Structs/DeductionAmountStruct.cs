namespace TeenPatti.Structs
{
    /// <summary>
    /// A cricket poker deduction ("overs" of GetCrickPokerGameInfo): the factor applied when the balls remaining are in [minBallsRemaining, maxBallsRemaining]
    /// </summary>
    public class DeductionAmountStruct
    {
        /// <summary>
        /// These are ball counts. Per the summary, both ends of the range apply.
        /// </summary>
        public int minBallsRemaining;
        public int maxBallsRemaining;
        public long baseValue;
        public string deduciton_name;
        public long amount;
    }
}
