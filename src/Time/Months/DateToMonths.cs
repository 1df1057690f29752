using System;
using Elvezo.Core.Time.Dates;

namespace Elvezo.Core.Time.Months
{
    public static class DateToMonths
    {
        /// <summary>
        /// Convert a Day to its Month (as DateTime with day being 1).
        /// </summary>
        public static DateToMonth Down = (x) => new DateTime(x.Year, x.Month, 1);
        /// <summary>
        /// Convert a Day to the following Month (as DateTime with day being 1).
        /// </summary>
        public static DateToMonth Up = (x) => new DateTime(x.Year, x.Month, 1).AddMonths(1);
        /// <summary>
        /// Convert a Day to is Month (as DateTime with day being 1)
        /// to after 15 and up, before 15 and down.
        /// </summary>
        public static DateToMonth FirstFifteenDown = x => DateToMonths.OverDayThenUp(15)(x);

        public static DateToMonth FirstTenDown = x => DateToMonths.OverDayThenUp(10)(x);

        public static DateToMonth ToYearStart = x => new DateTime(x.Year, 1, 1);
        public static DateToMonth ToNextYearStart = x => new DateTime(x.Year + 1, 1, 1);

        public static DateToMonth OverDayThenUp(int dayInMonth)
        {
            if (dayInMonth < 1) throw new ArgumentException("day in month must be positive.");
            return (x) =>
            {
                var maxDays = DateTime.DaysInMonth(x.Year, x.Month);
                var limit = Math.Min(maxDays, dayInMonth);
                return x.Day > limit ?
                    Up(x) :
                    Down(x);
            };
        }
    }
}
