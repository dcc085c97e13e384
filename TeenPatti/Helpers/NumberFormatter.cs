/*
 * Each string overload parses to long first, then formats with or without the rupee sign. Text
 * that doesn't parse is returned exactly as given.
 */
using System.Globalization;

namespace TeenPatti.Helpers
{
    //chips are shown in rupees with the Indian grouping (1,00,000), diamonds without the rupee sign
    public static class NumberFormatter
    {
        private const string CURRENCY = "\u20B9";

        /// <summary>
        /// Group sizes {3, 2} put three digits in the last group and two in each group before it,
        /// so 10000000 becomes "1,00,00,000".
        /// </summary>
        private static readonly NumberFormatInfo INDIAN_GROUPING = new NumberFormatInfo { NumberGroupSeparator = ",", NumberGroupSizes = new int[] { 3, 2 } };

        public static string FormatNumber(this long number)
        {
            return CURRENCY + FormatNumberWithoutCurrency(number);
        }

        public static string FormatNumber(this string number)
        {
            long value;
            // Unparsable input such as "12.5" or "" comes back unchanged, without the currency
            // sign.
            return long.TryParse(number, out value) ? FormatNumber(value) : number;
        }

        public static string FormatNumberWithoutCurrency(this long number)
        {
            // "#,0" adds the group separators and keeps at least one digit, so 0 gives "0" and
            // -150000 gives "-1,50,000".
            return number.ToString("#,0", INDIAN_GROUPING);
        }

        public static string FormatNumberWithoutCurrency(this string number)
        {
            long value;
            return long.TryParse(number, out value) ? FormatNumberWithoutCurrency(value) : number;
        }
    }
}
