using System;
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Base.Utils
{
    /// <summary>
    /// Number and time formatting for the labels, and a delayed call.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Thousands separated by commas: 1500000 gives "1,500,000".
        /// </summary>
        public static string formatNumber(this long number)
        {
            return number.ToString("#,0", CultureInfo.InvariantCulture);
        }

        public static string formatNumber(float number)
        {
            return formatNumber((long)Math.Round(number));
        }

        /// <summary>
        /// Reads back a number as formatNumber shows it, ignoring separators and unit letters: "2,500K"
        /// gives 2500. Text without digits gives 0.
        /// </summary>
        public static long StringToLong(this string s)
        {
            var digits = new StringBuilder();
            foreach (char c in s ?? string.Empty)
            {
                if (char.IsDigit(c) || (c == '-' && digits.Length == 0)) digits.Append(c);
            }
            long value;
            return long.TryParse(digits.ToString(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// Short form with a unit and at most the given decimals: 1000 gives "1K", 1500000 gives "1.5M".
        /// </summary>
        public static string abbreviateNumber(this long number, int digits)
        {
            string[] units = { "", "K", "M", "B" };
            double value = number;
            int unit = 0;
            while (Math.Abs(value) >= 1000 && unit < units.Length - 1)
            {
                value /= 1000;
                unit++;
            }
            return Math.Round(value, digits).ToString("0.##########", CultureInfo.InvariantCulture) + units[unit];
        }

        /// <summary>
        /// Seconds as "mm:ss".
        /// </summary>
        public static string GetFormattedTime(long seconds)
        {
            if (seconds < 0) seconds = 0;
            return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        }

        /// <summary>
        /// Calls back after the given seconds, on a coroutine of the given behaviour.
        /// </summary>
        public static void delayTime(MonoBehaviour mono, float seconds, Action callback)
        {
            mono.StartCoroutine(Delay(seconds, callback));
        }

        static IEnumerator Delay(float seconds, Action callback)
        {
            yield return new WaitForSeconds(seconds);
            callback();
        }
    }
}
