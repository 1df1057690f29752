using System;

namespace Elvezo.Core.Time.Dates.Calender
{
    /// <summary>
    /// The Danish business days: neither Saturday, Sunday nor a Danish public holiday.
    /// </summary>
    public class Calender : ICalender
    {
        public static readonly ICalender Dk = new Calender();

        public bool IsBusinessDay(DateTime date)
        {
            return date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday && !IsHoliday(date.Date);
        }

        /// <summary>
        /// New Year's Day, Maundy Thursday, Good Friday, Easter Monday, Great Prayer Day (up to 2023),
        /// Ascension Day, Whit Monday, Christmas Day and Boxing Day.
        /// </summary>
        private static bool IsHoliday(DateTime date)
        {
            if (date.Month == 1 && date.Day == 1) return true;
            if (date.Month == 12 && (date.Day == 25 || date.Day == 26)) return true;

            var daysFromEaster = (date - Easter(date.Year)).Days;
            return daysFromEaster == -3 || daysFromEaster == -2 || daysFromEaster == 1 ||
                   daysFromEaster == 26 && date.Year <= 2023 || daysFromEaster == 39 || daysFromEaster == 50;
        }

        /// <summary>
        /// Easter Sunday of the Gregorian calendar (the anonymous algorithm); 4 April in 2021.
        /// </summary>
        private static DateTime Easter(int year)
        {
            var a = year % 19;
            var b = year / 100;
            var c = year % 100;
            var d = b / 4;
            var e = b % 4;
            var f = (b + 8) / 25;
            var g = (b - f + 1) / 3;
            var h = (19 * a + b - d - g + 15) % 30;
            var i = c / 4;
            var k = c % 4;
            var l = (32 + 2 * e + 2 * i - h - k) % 7;
            var m = (a + 11 * h + 22 * l) / 451;
            var month = (h + l - 7 * m + 114) / 31;
            var day = (h + l - 7 * m + 114) % 31 + 1;
            return new DateTime(year, month, day);
        }
    }
}
