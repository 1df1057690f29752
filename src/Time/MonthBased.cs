/*
 * Helpers for month-granular time values that carry a Primo or Ultimo convention: conversion to
 * DateTime, flipping the convention, ordering, text formatting and parsing, and month arithmetic.
 * Ordering goes by TotalMonths and then by convention, and Equals reuses that ordering. Parsing
 * reads a month, a convention letter and a year from fixed-width text and builds a MonthTime.
 */
using System;
using Elvezo.Core.Time.Months;
using static System.DateTime;

namespace Elvezo.Core.Time
{
    public static class MonthBased
    {
        
        /// <summary>
        /// Ultimo maps to midnight at the start of the month's last day, not to its last second;
        /// for example, month 2 of a leap year gives day 29.
        /// </summary>
        public static DateTime ToDateTime(this IMonthBasedTime time) => time.As == PeriodAt.Primo 
            ? new DateTime(time.YearValue, time.MonthOfYear, 1) 
            : new DateTime(time.YearValue, time.MonthOfYear, DaysInMonth(time.YearValue, time.MonthOfYear));

        public static IMonthBasedTime FromMonths(
            int totalMonths, 
            PeriodAt period = PeriodAt.Primo, 
            bool respectTotalMonths = false) 
            => new MonthTime(totalMonths, period, respectTotalMonths);
        
        public static IMonthBasedTime AsUltimo(this IMonthBasedTime date) 
            => date.As == PeriodAt.Primo ? date.Flip() : date;

        public static IMonthBasedTime AsPrimo(this IMonthBasedTime date) 
            => date.As == PeriodAt.Ultimo ? date.Flip() : date;

        /// <summary>
        /// Within the same TotalMonths, an Ultimo value sorts before a Primo one; values with the
        /// same month and the same convention compare as 0.
        /// </summary>
        public static int Compare(IMonthBasedTime left, IMonthBasedTime right)
        {
            if (left.TotalMonths > right.TotalMonths) return 1;
            if (left.TotalMonths < right.TotalMonths) return -1;
            if (right.As == PeriodAt.Primo && (left.As == PeriodAt.Ultimo)) return -1;
            if (right.As == PeriodAt.Ultimo && left.As == PeriodAt.Primo) return 1;
            return 0;
        }
        
        /// <summary>
        /// On a tie this returns right, and so does Min below.
        /// </summary>
        public static T Max<T>(T left, T right) where T : IComparable<T>
        {
            switch (Math.Sign(left.CompareTo(right)))
            {
                case -1: return right;
                case 1: return left;
                default: return right;
            }
        }
        
        public static T Min<T>(T left, T right) where T : IComparable<T> 
        {
            switch (Math.Sign(left.CompareTo(right)))
            {
                case -1: return left;
                case 1: return right;
                default: return right;
            }
        }

        public static bool Equals(IMonthBasedTime left, IMonthBasedTime right)
            => Compare(left, right) == 0;

        /// <summary>
        /// The month is padded to two digits, followed by U or P, a space and the year padded to
        /// four digits; for example, month 7 Ultimo of year 980 gives "07U 0980".
        /// </summary>
        internal static string ToString(int yearValue, int monthOfYear, PeriodAt convention) 
            => $"{monthOfYear:D2}{(convention == PeriodAt.Ultimo ? "U" : "P")} {yearValue:D4}";

        public static IMonthBasedTime TryParse(string input)
        {
            var success =false;
            var x = TryParse(input, out success);
            if (!success) throw new FormatException("input: "+input + " could not be parsed to a IMonthBasedTime : supported formats are: [DDCYYYY,DCYYYY,CYYYY,YYYY] C: P/U");
            return x;
        }

        /// <summary>
        /// After trimming, the accepted shapes by length are: 7 is MMCYYYY, 6 is MCYYYY, 5 is CYYYY
        /// with month 12 for U and 1 otherwise, and 4 is YYYY as month 1 Primo; C must be P or U in
        /// either letter case. For "07u1900" it reads month 7, convention U and year 1900. A null
        /// input throws from Trim.
        /// </summary>
        public static IMonthBasedTime TryParse(string input, out bool success)
        {
            
            var monthOfYear = -1;
            var convention = "";
            var year = -1;
            var nakedInput = input.Trim();
            var len = nakedInput.Length;
            success = true;

            if (len == 7)
            {
                success = int.TryParse(nakedInput.Substring(0,2), out monthOfYear);
                // Only an unreadable month returns null here; later failures fall through with
                // success set to false.
                if (!success) return null;
                success = int.TryParse(nakedInput.Substring(3,4), out year);
                convention = nakedInput.Substring(2, 1);
            }
            else if (len == 6)
            {
                success = int.TryParse(nakedInput.Substring(0,1), out monthOfYear);
                if (!success) return null;
                success = int.TryParse(nakedInput.Substring(2,4), out year);
                convention = nakedInput.Substring(1, 1);
            }
            else if (len == 5)
            {
                success = int.TryParse(nakedInput.Substring(1,4), out year);
                convention = nakedInput.Substring(0, 1).ToUpper();
                monthOfYear = convention == "U" ? 12 : 1;
            }
            else if (len == 4)
            {
                convention = "P";
                monthOfYear = 1;
                success = int.TryParse(nakedInput, out year);
            }
            else
            {
                success = false;
            }

            var conventionUpper = convention.ToUpper();
            var conventionType = PeriodAt.Primo;

            if (conventionUpper == "U")
            {
                conventionType = PeriodAt.Ultimo;
            }
            else if (conventionUpper == "P")
            {
                conventionType = PeriodAt.Primo;
            }
            else
            {
                success = false;
            }

            return new MonthTime(year,monthOfYear ,conventionType);
        }

        public static IMonthBasedTime Month(this int year, int months = 1) 
            => new MonthTime(year, months, PeriodAt.Primo);

        public static IMonthBasedTime Next(
            this IMonthBasedTime time, 
            IMonthBaseTimeGenerator generalMonthBasedTimeGenerator) 
            => generalMonthBasedTimeGenerator.Next(time);
        
        
        /// <summary>
        /// Maps TotalMonths onto 1 to 12, with 12 at multiples of 12: 13 gives Mod(12,12)+1 = 1,
        /// and 0 gives Mod(-1,12)+1 = 12.
        /// </summary>
        public static int MonthOfYear(int totalMonths) => Mod(totalMonths - 1, 12) + 1;
        
        /// <summary>
        /// The C# % operator keeps the dividend's sign, so the added m and the second % pull
        /// negatives into 0..m-1: Mod(-1,12) is (-1+12)%12 = 11.
        /// </summary>
        public static int Mod(int x, int m) => (x % m + m) % m;
        
        
    }
    
    
    
}
