/*
 * Extension helpers for DateTime: min and max, tests for the first and last day of a month,
 * first-day and last-second dates built from a year or month, conversions from month-based values,
 * and fluent constructors such as 5.March(year) that build a date from a day, month and year.
 * Every method is a stateless expression with no shared state, so calls can come in any order.
 */
using System;
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.Time
{
    public static class DateBased
    {
        
        public static DateTime Max(DateTime l, DateTime r) 
            => r > l ? r : l;

        public static DateTime Min(DateTime l, DateTime r) 
            => r < l ? r : l;
        
        /// <summary>
        /// Compares only the day number with the month's length, so any time of day on the last day
        /// counts, such as 28 February in a non-leap year.
        /// </summary>
        public static bool IsUltimo(this DateTime date) 
            => IsPrimo(date) ? false : date.Day == DateTime.DaysInMonth(date.Year, date.Month);
        
        
        public static bool IsPrimo(this DateTime date) 
            => date.Day == 1;

        /// <summary>
        /// Adding one second rolls a last-second value such as 31 March 23:59:59, as built by
        /// Ultimo, over to 1 April 00:00:00; any other time on a last day just moves one second.
        /// </summary>
        public static DateTime AsPrimo(this DateTime date) 
            => date.IsUltimo() ? date.AddSeconds(1) : date;
        

        /// <summary>
        /// The period date is born moved forward by age.TotalMonths calendar months; AddMonths
        /// clamps to the month's length, so born on the 31st plus one month lands on the 30th of a
        /// 30-day month.
        /// </summary>
        public static TimePeriod TimePeriod(this Age age, DateTime born) => 
            new TimePeriod(age, born.AddMonths(age.TotalMonths));
        
        public static DateTime Ultimo(this int year) 
            => new DateTime(year, 12, 31, 23, 59, 59);
        
        public static DateTime Ultimo(this int month, int year) 
            => new DateTime(year, month, DateTime.DaysInMonth(year, month), 23, 59, 59);
        
        public static DateTime Primo(this int year)
            => new DateTime(year, 1, 1);
        
        public static DateTime Primo(this int month, int year)
            => new DateTime(year, month, 1);

        /// <summary>
        /// The suffix after the culture's short date shows second 0 as P, second 59 as U and
        /// anything else as -, matching the Primo and Ultimo builders above.
        /// </summary>
        public static string DateToString(this DateTime date)
        {
            var middle = date.Second == 0 ? "P" : "-";
            middle = date.Second == 59 ? "U" : middle;
            return date.ToString("d") + "|" + middle;
        }
        
        public static Age MonthsToAge(this int months)
            => Age.FromMonths(months);

        /// <summary>
        /// For the last day it goes to the first of the next month and back one day, which handles
        /// 28-, 29-, 30- and 31-day months alike.
        /// </summary>
        public static DateTime ToDateTime(MonthTime yM, bool primo = true) 
            => primo 
                ? new DateTime(yM.YearValue, yM.MonthOfYear, 1) 
            : new DateTime(yM.YearValue, yM.MonthOfYear, 1).AddMonths(1).AddDays(-1);
        
        public static DateTime ToDateTime(Year year)
            => new DateTime(year.YearValue, year.MonthOfYear, year.As == PeriodAt.Primo ? 1 : 31);

        public static Age YearsOld(this int years, int months = 0)
            => new Age(years, months);


        public static DateTime January(this int day, int year) 
            => new DateTime(year, 1, day);
        
        public static DateTime February(this int day, int year) 
            => new DateTime(year, 2, day);
        
        public static DateTime March(this int day, int year) 
            => new DateTime(year, 3, day);
        
        public static DateTime April(this int day, int year) 
            => new DateTime(year, 4, day);
        
        public static DateTime May(this int day, int year) 
            => new DateTime(year, 5, day);
        
        public static DateTime June(this int day, int year) 
            => new DateTime(year, 6, day);
        
        public static DateTime July(this int day, int year) 
            => new DateTime(year, 7, day);
        
        public static DateTime August(this int day, int year) 
            => new DateTime(year, 8, day);
        
        public static DateTime September(this int day, int year) 
            => new DateTime(year, 9, day);
        
        public static DateTime October(this int day, int year) 
            => new DateTime(year, 10, day);
        
        public static DateTime November(this int day, int year) 
            => new DateTime(year, 11, day);
        
        public static DateTime December(this int day, int year) 
            => new DateTime(year, 12, day);

    }
}
