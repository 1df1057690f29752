/*
 * Extension methods on int that read the receiver as a day of a named month, so 15.March(2020)
 * gives 15 March 2020. Each one passes the arguments straight to the DateTime constructor, so an
 * impossible day such as 0, 32 or 31.April(2021), or a year outside 1 to 9999, throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace Elvezo.Core.Time.Dates
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The receiver is the day and the argument is the year, not the other way round.
        /// </summary>
        public static DateTime January(this int day, int year)
        {
            return new DateTime(year,1,day);
        }

        /// <summary>
        /// Leap years are left to DateTime: 29.February(2020) is valid, while 29.February(2021)
        /// throws.
        /// </summary>
        public static DateTime February(this int day, int year)
        {
            return new DateTime(year, 2, day);
        }
        
        public static DateTime March(this int day, int year)
        {
            return new DateTime(year, 3, day);
        }

        public static DateTime April(this int day, int year)
        {
            return new DateTime(year, 4, day);
        }

        public static DateTime May(this int day, int year)
        {
            return new DateTime(year, 5, day);
        }

        public static DateTime June(this int day, int year)
        {
            return new DateTime(year, 6, day);
        }

        public static DateTime July(this int day, int year)
        {
            return new DateTime(year, 7, day);
        }

        public static DateTime August(this int day, int year)
        {
            return new DateTime(year, 8, day);
        }

        public static DateTime September(this int day, int year)
        {
            return new DateTime(year, 9, day);
        }

        public static DateTime October(this int day, int year)
        {
            return new DateTime(year, 10, day);
        }

        public static DateTime November(this int day, int year)
        {
            return new DateTime(year, 11, day);
        }

        public static DateTime December(this int day, int year)
        {
            return new DateTime(year, 12, day);
        }
    }
}
