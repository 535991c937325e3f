using System;
using UnityEngine;

namespace BrareVo
{
    /// <summary>
    /// Base.Utils.Utils as the BrareVo scripts reach it: inside namespace BrareVo the simple name Utils
    /// and the extension calls find this class first.
    /// </summary>
    public static class Utils
    {
        public static string formatNumber(this long number)
        {
            return Base.Utils.Utils.formatNumber(number);
        }

        public static string formatNumber(float number)
        {
            return Base.Utils.Utils.formatNumber(number);
        }

        public static long StringToLong(this string s)
        {
            return Base.Utils.Utils.StringToLong(s);
        }

        public static string abbreviateNumber(this long number, int digits)
        {
            return Base.Utils.Utils.abbreviateNumber(number, digits);
        }

        public static string GetFormattedTime(long seconds)
        {
            return Base.Utils.Utils.GetFormattedTime(seconds);
        }

        public static void delayTime(MonoBehaviour mono, float seconds, Action callback)
        {
            Base.Utils.Utils.delayTime(mono, seconds, callback);
        }
    }
}
