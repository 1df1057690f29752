/*
 * Extension helpers for term-date generators, business-day rolling and day-boundary times. A
 * generator can be wrapped in a cache, and any function can be memoized with its own private
 * dictionary. Switching generators walks the old generator's terms until one is also a term of the
 * new one. FromTo enumerates a generator's terms between two bounds. The day-boundary methods all
 * rest on OnDayConvention, which treats 00:00:00 as beginning of day and 23:59:59 as end of day;
 * the two conversions throw for any other time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Elvezo.Core.Time.Dates.Calender;
using Elvezo.Core.Time.Dates.DateGenerator;

namespace Elvezo.Core.Time.Dates
{
    public static class DateUtilties
    {
        public static IDateGenerator AddCache(this IDateGenerator inputDateGenerator)
        {
            return new DateGeneratorCache(inputDateGenerator);
        }

        /// <summary>
        /// Each call builds a separate dictionary captured by the returned delegate, so two
        /// memoized copies share nothing. Concurrent callers missing the same key may both run the
        /// function, and the last result stored wins.
        /// </summary>
        public static Func<T, TK> Memomize<T, TK>(this Func<T, TK> function)
        {
            var dict = new ConcurrentDictionary<T, TK>();
            return date =>
            {
                if (dict.TryGetValue(date, out var res))
                    return res;
                var val = function(date);
                dict.AddOrUpdate(date, val, (key, oldValue) => val);
                return val;
            };
        }

        public static DateTime SmoothChangeInDateGenerators(DateTime fromDate, IDateGenerator previousDg,
            IDateGenerator nextDg)
        {
            // Return when dates are the same.
            if (nextDg.IsTermDate(fromDate))
                return fromDate;

            var datePosition = fromDate;
            // This is the threshold for the fallback: the first previousDg term later than it is
            // kept in case no common term is found.
            var nextTermInNextDg = nextDg.NextTerm(fromDate);
            var isFirst = true;
            var firstDatePositionMatch = DateTime.MinValue;
            var tries = 0;
            // Find date match
            while (nextDg.IsTermDate(datePosition) == false)
            {
                // The loop advances along the old schedule, so the result is always one of
                // previousDg's terms or the fallback.
                datePosition = previousDg.NextTerm(datePosition);
                if (datePosition > nextTermInNextDg && isFirst)
                {
                    firstDatePositionMatch = datePosition;
                    isFirst = false;
                }

                // The check comes before the increment, so the fallback is returned on the
                // fourteenth step of previousDg without a common term.
                if (tries > 12)
                    return firstDatePositionMatch;
                tries++;
            }

            return datePosition;
        }


        /// <summary>
        /// For example, with terms on the 1st of each month, from Jan 15 and to Mar 10 yields Jan
        /// 15, Feb 1, Mar 1 and then Mar 10, standing in for Apr 1.
        /// </summary>
        public static IEnumerable<DateTime> FromTo(this IDateGenerator generator, DateTime from, DateTime to,
            bool skipBoundaries = false)
        {
            if (skipBoundaries == false)
                yield return from;
            var toDateUsed = to;
            // Rounding the end up to a term lets the loop reach the first term at or after to,
            // which is where the to boundary is emitted.
            if (!generator.IsTermDate(to))
                toDateUsed = generator.NextTerm(to);

            var currentDate = from;
            // When the first-term rule skips the next term, the start is moved one term ahead. The
            // loop's own step then begins from that term, so that term is never yielded.
            if (generator.FirstTerm(from) != generator.NextTerm(from))
            {
                currentDate = generator.NextTerm(currentDate);
            }

            while (currentDate < toDateUsed)
            {
                currentDate = generator.NextTerm(currentDate);
                if (currentDate < to)
                {
                    yield return currentDate;
                }
                else
                {
                    // Only one term can fall in the range from to up to toDateUsed, so to is
                    // emitted at most once.
                    if (skipBoundaries == false)
                        yield return to;
                }
            }
        }

        public static DateTime ThisOrLast(this DateTime date, ICalender calender)
        {
            var tryDate = date;

            // Returns only once a business day is found. DateTime.AddDays throws
            // ArgumentOutOfRangeException if stepping passes DateTime.MinValue.
            while (true)
            {
                if (calender.IsBusinessDay(tryDate))
                    return tryDate; // Nice. We have business day
                tryDate = tryDate.AddDays(-1); // One day back.
            }
        }

        public static DateTime ThisOrLast(this DateTime date)
        {
            return ThisOrLast(date, Calender.Calender.Dk);
        }

        public static DateTime ThisOrNext(this DateTime date, ICalender calender)
        {
            var tryDate = date;

            while (true)
            {
                if (calender.IsBusinessDay(tryDate))
                    return tryDate; // Nice. We have business day
                tryDate = tryDate.AddDays(1); // One day forward.
            }
        }

        public static DateTime ThisOrNext(this DateTime date)
        {
            return ThisOrNext(date, Calender.Calender.Dk);
        }

        /// <summary>
        /// This will return the end of day at the day numbered of the input and day plus. Notice time is also set.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="daysPlus"></param>
        /// <returns></returns>
        public static DateTime EndOfDay(this DateTime date, int daysPlus = 0)
        {
            var type = OnDayConvention(date);
            if (type == DateOnDayConvention.EndOfDay)
                return date.AddDays(daysPlus);
            if (type == DateOnDayConvention.BeginningOfDay)
                return date.Date.AddDays(daysPlus).AddHours(23).AddMinutes(59).AddSeconds(59);
            throw new ArgumentException("DateTime must be either BeginningOfDay or EndOfDay");
        }


        /// <summary>
        /// /// This will return the beginning of day at the day numbered of the input and day plus. Notice time is also set.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="daysPlus"></param>
        /// <returns></returns>
        public static DateTime BeginningOfDay(this DateTime date, int daysPlus = 0)
        {
            var type = OnDayConvention(date);
            if (type == DateOnDayConvention.BeginningOfDay)
                return date.AddDays(daysPlus);
            if (type == DateOnDayConvention.EndOfDay)
                return date.Date.AddDays(daysPlus);
            throw new ArgumentException("DateTime must be either BeginningOfDay or EndOfDay");
        }


        public static bool IsEndOfDay(this DateTime date)
        {
            return OnDayConvention(date) == DateOnDayConvention.EndOfDay;
        }

        public static bool IsBeginningOfDay(this DateTime date)
        {
            return OnDayConvention(date) == DateOnDayConvention.BeginningOfDay;
        }

        /// <summary>
        /// Flips the day, from end of day to begging and from beginning of day to end of day.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static DateTime Flip(this DateTime date)
        {
            // A beginning-of-day time becomes the previous day's 23:59:59, and an end-of-day time
            // becomes the next day's 00:00:00. Any other time is returned as is.
            if (IsBeginningOfDay(date))
                return date.AddSeconds(-1);
            if (IsEndOfDay(date))
                return date.AddSeconds(1);
            return date;
        }

        public static DateOnDayConvention OnDayConvention(this DateTime date)
        {
            // Milliseconds and sub-second ticks are not checked, so 00:00:00.500 still counts as
            // beginning of day.
            if (date.Second == 0 && date.Hour == 0 && date.Minute == 0)
                return DateOnDayConvention.BeginningOfDay;
            if (date.Second == 59 && date.Hour == 23 && date.Minute == 59)
                return DateOnDayConvention.EndOfDay;
            return DateOnDayConvention.Unknown;
        }

        /// <summary>
        /// This will calculate 1 day appropriately no matter the amount of hours.
        /// 2020-01-03T12:00:00 -> to 2020-01-04T12:00:00 will be 1.0 days
        /// 2020-01-03T12:00:00 -> to 2020-01-04T09:00:00 will be 1.0 days
        /// So there is a need to much if hours are > 0
        /// </summary>
        /// <param name="tS"></param>
        /// <returns></returns>
        public static int CalculateDays(TimeSpan tS)
        {
            // Only the Hours component is checked. One day and 3 hours gives 2, but one day and 30
            // minutes gives 1, and negative spans are never rounded.
            if (tS.Hours > 0)
            {
                return tS.Days + 1;
            }
            return tS.Days;
        }
    }
}
