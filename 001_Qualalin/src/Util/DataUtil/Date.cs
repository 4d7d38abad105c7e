/*
 * Converts between Unix seconds and DateTime and turns server time values into display strings.
 * Conversions go through UTC, and times converted from Unix seconds come back in the machine's
 * local time zone.
 */
using System;
using UnityEngine;

namespace Qualalin.Util.DataUtil
{

    public class Date
    {
        /// <summary>
        /// UnixTime
        /// </summary>
        static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// UnixTimeからDateTime型に変換する
        /// </summary>
        /// <param name="unixTime">unix time</param>
        /// <returns>DateTime</returns>
        public static DateTime UnixTimeToDateTime( long unixTime )
        {
            // Adding seconds to the UTC epoch gives a UTC time; e.g. 86400 gives 1970-01-02 00:00
            // UTC before ToLocalTime shifts it.
            DateTime dateTime = UNIX_EPOCH;
            dateTime = dateTime.AddSeconds( unixTime );

            // ローカライズ（ローカルのタイムゾーンにする）
            return dateTime.ToLocalTime();
        }

        /// <summary>
        /// DateTimeからUnixTimeに変換する
        /// </summary>
        /// <param name="dateTime">DateTime</param>
        /// <returns>UnixTime</returns>
        public static long DateTimeToUnixTime( DateTime dateTime )
        {
            // Converting to UTC first makes local and UTC inputs give the same count, and the long
            // cast drops any fractional second.
            dateTime = dateTime.ToUniversalTime();

            return (long)( dateTime - UNIX_EPOCH ).TotalSeconds;
        }

        public static string Format(long lUnixTime, string szFormat = "{0:yyyy/MM/dd HH:mm:ss}")
        {
            // Zero or negative times count as unset and format as an empty string.
            if (lUnixTime <= 0)
                return "";

            return string.Format(szFormat, UnixTimeToDateTime(lUnixTime));
        }
        public static string Format(int iUnixTime, string szFormat = "{0:yyyy/MM/dd HH:mm:ss}")
        {
            if (iUnixTime <= 0)
                return "";

            return string.Format(szFormat, UnixTimeToDateTime(iUnixTime));
        }
        public static string Format(string szServerStr, string szFormat = "{0:yyyy/MM/dd HH:mm:ss}")
        {
            if (string.IsNullOrEmpty(szServerStr))
                return "";

            // A string is not IFormattable, so the date pattern in szFormat is ignored and the
            // text appears unchanged.
            return string.Format(szFormat, szServerStr);
        }
        public static long ToLong(string szServerStr)
        {
            // Null, empty or non-numeric input yields 0, which Format(long) then treats as unset.
            long l = 0;
            if (string.IsNullOrEmpty(szServerStr))
                l = 0;
            else if (long.TryParse(szServerStr, out l) == false)
                l = 0;

            return l;

        }
    }
}
