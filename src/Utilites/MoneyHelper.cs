using System.Globalization;

namespace Utilites
{
    /// <summary>
    /// Money as the account labels and inputs show it: the whole number, thousands separated by dots.
    /// </summary>
    public static class MoneyHelper
    {
        static readonly NumberFormatInfo dots = new NumberFormatInfo { NumberGroupSeparator = ".", NumberDecimalSeparator = "," };

        /// <summary>
        /// 1500000 gives "1.500.000".
        /// </summary>
        public static string FormatAbsoluteWithoutUnit(long money)
        {
            return money.ToString("#,0", dots);
        }

        public static string FormatNumberAbsolute(long money)
        {
            return FormatAbsoluteWithoutUnit(money);
        }

        /// <summary>
        /// Reads back a shown amount ("1.500.000", "1,500,000"); text that is not a number throws.
        /// </summary>
        public static long FormatRelatively(string text)
        {
            return long.Parse(text.Replace(".", string.Empty).Replace(",", string.Empty).Trim(), CultureInfo.InvariantCulture);
        }
    }
}
