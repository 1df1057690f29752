/*
 * Generates recurring month-based times from a set of (month of year, Primo or Ultimo) pairs at
 * which a term occurs. GeneralMonthBasedTimeGenerator fixes that set at construction and
 * precomputes, for each possible pair, the step to the next pair in the set. Next applies that
 * step to an IMonthBasedTime, and Terms calls Next repeatedly.
 * GeneralMonthBasedTimeGeneratorWithCache wraps any generator so each operation goes through
 * DateUtilties.Memomize, and Frequency exposes yearly, quarterly and monthly presets already
 * wrapped that way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvezo.Core.Time.Dates;

namespace Elvezo.Core.Time.Months
{
    public static class Frequency
    {
        // factories
        public static readonly IMonthBaseTimeGenerator Yearly =
                new GeneralMonthBasedTimeGenerator(1, new[]{ PeriodAt.Primo, PeriodAt.Ultimo }).AddCache();
        public static readonly IMonthBaseTimeGenerator YearlyPrimo =
            new GeneralMonthBasedTimeGenerator(1, new[] { PeriodAt.Primo }).AddCache();
        public static readonly IMonthBaseTimeGenerator YearlyUltimo =
        new GeneralMonthBasedTimeGenerator(1, new[] { PeriodAt.Ultimo }).AddCache();
        public static readonly IMonthBaseTimeGenerator Monthly =
            new GeneralMonthBasedTimeGenerator( Enumerable.Range(1, 12), new[] { PeriodAt.Primo, PeriodAt.Ultimo }).AddCache();
        public static readonly IMonthBaseTimeGenerator MonthlyPrimo =
        new GeneralMonthBasedTimeGenerator(Enumerable.Range(1, 12), new[] { PeriodAt.Primo }).AddCache();
        public static readonly IMonthBaseTimeGenerator MonthlyUltimo =
        new GeneralMonthBasedTimeGenerator(Enumerable.Range(1, 12), new[] { PeriodAt.Ultimo }).AddCache();
        public static readonly IMonthBaseTimeGenerator Quarterly =
           new GeneralMonthBasedTimeGenerator(new[] { 1, 4,7,10 }, new[] { PeriodAt.Primo, PeriodAt.Ultimo }).AddCache();
        public static readonly IMonthBaseTimeGenerator QuarterlyPrimo =
        new GeneralMonthBasedTimeGenerator(new[] { 1, 4,7,10 }, new[] { PeriodAt.Primo }).AddCache();
        public static readonly IMonthBaseTimeGenerator QuarterlyUltimo =
        new GeneralMonthBasedTimeGenerator(new[] { 1, 4, 7, 10 }, new[] { PeriodAt.Ultimo }).AddCache();

        public static IMonthBaseTimeGenerator YearlyAtMonth(int atMonth, PeriodAt at = PeriodAt.Primo)
        {
            // For Ultimo the month moves one forward before it reaches BuildCombos, wrapping 12 to
            // 1 and turning 6 into 7. BuildCombos reads each month through MonthBased.FromMonths
            // with respectMonths set.
            if (at == PeriodAt.Ultimo) atMonth = atMonth % 12 + 1;
            return 
                new GeneralMonthBasedTimeGenerator(1, at, atMonth).AddCache();
        }

        public static IMonthBaseTimeGenerator AddCache(
            this IMonthBaseTimeGenerator noCache)
        {
            return new GeneralMonthBasedTimeGeneratorWithCache(noCache);
        }

        
    }

    public class GeneralMonthBasedTimeGeneratorWithCache : IMonthBaseTimeGenerator
    {
        private readonly Func<IMonthBasedTime, bool> _occurs;
        private readonly Func<IMonthBasedTime, IMonthBasedTime> _next;
        /// <summary>
        /// The two-argument Terms overloads are packed into one Tuple each, since the wrapped
        /// functions take a single argument.
        /// </summary>
        private readonly Func<Tuple<IMonthBasedTime, IMonthBasedTime>, IEnumerable<IMonthBasedTime>> _termsFromTo;
        private readonly Func<Tuple<IMonthBasedTime, int>, IEnumerable<IMonthBasedTime>> _termsFromNr;

        public GeneralMonthBasedTimeGeneratorWithCache(IMonthBaseTimeGenerator monthBasedGenerator)
        {
            _occurs = monthBasedGenerator.Occurs;
            // The plain delegate is captured first and then replaced by the result of Memomize;
            // every public member below only calls these fields.
            _occurs = DateUtilties.Memomize(_occurs);

            _next = monthBasedGenerator.Next;
            _next = DateUtilties.Memomize(_next);

            _termsFromTo = ft => monthBasedGenerator.Terms(ft.Item1, ft.Item2);
            _termsFromTo = DateUtilties.Memomize(_termsFromTo);

            _termsFromNr = fnr => monthBasedGenerator.Terms(fnr.Item1, fnr.Item2);
            _termsFromNr = DateUtilties.Memomize(_termsFromNr);
        }
        public bool Occurs(IMonthBasedTime time)
        {
            return _occurs(time);
        }

        public IMonthBasedTime Next(IMonthBasedTime last)
        {
            return _next(last);
        }

        public IEnumerable<IMonthBasedTime> Terms(IMonthBasedTime from, IMonthBasedTime to)
        {
            return _termsFromTo(Tuple.Create(from, to));
        }

        public IEnumerable<IMonthBasedTime> Terms(IMonthBasedTime last, int max = 1000)
        {
            return _termsFromNr(Tuple.Create(last, max));
        }
    }
    public class GeneralMonthBasedTimeGenerator : IMonthBaseTimeGenerator
    {
        /// <summary>
        /// Pairs at which a term occurs; Occurs is a lookup in this set.
        /// </summary>
        private readonly ISet<MonthsPeriodAt> _atPeriodAndMonth;
        /// <summary>
        /// Maps every possible pair to the increment that reaches the next pair in
        /// _atPeriodAndMonth. BuildNextCache fills it once and reads the set, so the set must be
        /// assigned first.
        /// </summary>
        private readonly IDictionary<MonthsPeriodAt, MonthsPeriodAt> _nextCache;
        private static readonly IEnumerable<MonthsPeriodAt> PossibleCombos =
            BuildCombos(Enumerable.Range(1, 12), new[] { PeriodAt.Primo, PeriodAt.Ultimo })
                .OrderBy(x => x.Months).ToList();

        public GeneralMonthBasedTimeGenerator(int termsPrYear, PeriodAt period, int offsetMonth = 1)
            : this(termsPrYear, new [] {period}, offsetMonth)
        {
        }
        public GeneralMonthBasedTimeGenerator(IEnumerable<int> months)
            : this(months, new[] { PeriodAt.Primo, PeriodAt.Ultimo })
        {
        }


        public GeneralMonthBasedTimeGenerator(int termsPrYear, IEnumerable<PeriodAt> periods, int offsetMonth = 1)
        {
            {
                Validation.ValidTermsPrYear(termsPrYear, nameof(termsPrYear));
                Validation.ValidMonthAsInt(offsetMonth, nameof(offsetMonth));

                // Integer division: 4 terms give 3 months between terms, so offset 1 yields months
                // 1, 4, 7 and 10.
                var monthsInTerm = 12 / termsPrYear;

                // ReSharper disable once PossibleMultipleEnumeration
                var atMonth = Enumerable.Range(0, termsPrYear).Select(x => offsetMonth + monthsInTerm * x);

                var combos = BuildCombos(atMonth, periods).ToList();

                _atPeriodAndMonth = new HashSet<MonthsPeriodAt>(combos);
            }
            _nextCache = BuildNextCache();
        }
        public GeneralMonthBasedTimeGenerator(IEnumerable<int> months, IEnumerable<PeriodAt> periods)
        {
            // ReSharper disable once PossibleMultipleEnumeration
            var combos = BuildCombos(months, periods).ToList();
            _atPeriodAndMonth = new HashSet<MonthsPeriodAt>(combos);
            _nextCache = BuildNextCache();
            
        }

        private IDictionary<MonthsPeriodAt, MonthsPeriodAt> BuildNextCache()
        {
            var ret = new Dictionary<MonthsPeriodAt, MonthsPeriodAt>();
       
            // The search starts from Start, which never tries the start pair itself: from Primo it
            // first tries the same month's Ultimo, from Ultimo the next month's Primo. Increment
            // then steps Primo to Ultimo and Ultimo to the next month's Primo, so a set holding
            // one pair is found only after a full cycle of 24 steps.
            foreach (var start in PossibleCombos)
            {
                var incr = MonthsPeriodAt.Start(start);

                for (var i = 0;; i++)
                {
                    var attempt = start.Add(incr);

                    if (_atPeriodAndMonth.Contains(attempt))
                    {
                        ret.Add(start, incr);
                        break;
                    }

                    incr = incr.Increment();
                    // After 32 failed attempts, more than the 24 steps of a full year, no pair of
                    // the set is reachable, for instance when no PeriodAt was given, and
                    // construction fails.
                    if (i > 30) throw new ArgumentException("Can not build Frequency cache.");
                }
            }
            return ret;
        }

        private static IEnumerable<MonthsPeriodAt> BuildCombos(IEnumerable<int> atMonth, IEnumerable<PeriodAt> periodAts)
        {
            var sorted = atMonth.Select(MonthBased.MonthOfYear).Distinct();

            var combinations = new List<MonthsPeriodAt>();

            foreach (var m in sorted)
            {
                foreach (var at in periodAts)
                {
                    // Each month is passed through MonthBased.FromMonths with 12 added and
                    // respectMonths set. Only the result's MonthOfYear and As are kept, so the
                    // stored pair is whatever MonthBased reports for that month and convention.
                    var yrMonth = MonthBased.FromMonths(12 + m, at, true); // max 1 at 12 mnd
                    combinations.Add(new MonthsPeriodAt(yrMonth.MonthOfYear, yrMonth.As));
                }
            }
            return combinations;
        }

        public bool Occurs(IMonthBasedTime time)
        {
            return _atPeriodAndMonth.Contains(new MonthsPeriodAt( time.MonthOfYear, time.As));
        }

        public IMonthBasedTime Next(IMonthBasedTime last)
        {
            var asCombo = new MonthsPeriodAt(last.MonthOfYear, last.As);
            if (_nextCache.ContainsKey(asCombo))
            {
                var incr = _nextCache[asCombo];
                // For an Ultimo input, offsetCorrect removes one month before the increment is
                // added, matching the convention where an Ultimo TotalMonths sits one above its
                // month, as in Age. FromMonths then applies the target convention.
                var offsetCorrect = last.As == PeriodAt.Ultimo ? 1 : 0;
                var nextMonthBasedTime = MonthBased.FromMonths(last.TotalMonths + incr.Months - offsetCorrect, incr.At);

                return nextMonthBasedTime;

            }
            // Reached only when last's pair is not among the precomputed ones.
            throw new KeyNotFoundException("Combo of MonthInYear and PeriodAt type not found.");
        }

        public IEnumerable<IMonthBasedTime> Terms(IMonthBasedTime last, int max = 1000)
        {
            // Lazy: yields the start itself, whether or not it occurs, then max further terms, so
            // there are max + 1 items in all.
            yield return last;
            for (var i = 1; i <= max; i++)
            {
                var curr = Next(last);
                last = curr;
                yield return curr;
            }
        }

        public IEnumerable<IMonthBasedTime> Terms(IMonthBasedTime from, IMonthBasedTime to)
        {
            if (from.CompareTo(to) == 0)
                return new[] { from };
            // A reversed range is built ascending and then reversed, so the result still runs from
            // `from` to `to`.
            if (@from.CompareTo(to) == 1) return Terms(to, from).Reverse();

            return TermsInternal(from, to);
        }

        private struct MonthsPeriodAt : IEquatable<MonthsPeriodAt>
        {
            public readonly PeriodAt At;
            public readonly int Months;

            public MonthsPeriodAt(int months, PeriodAt at)
            {
                At = at;
                Months = months;
            }

            public MonthsPeriodAt Increment()
            {
                return At == PeriodAt.Primo
                    ? new MonthsPeriodAt(Months, PeriodAt.Ultimo)
                    : new MonthsPeriodAt(Months + 1, PeriodAt.Primo);
            }

            public override string ToString()
            {
                return Months + " " + (At == PeriodAt.Ultimo ? "U" : "P");
            }

            public MonthsPeriodAt Add(MonthsPeriodAt inc)
            {
                // Months wrap through MonthBased.MonthOfYear, while the increment's convention
                // becomes the result's.
                var total = MonthBased.MonthOfYear(Months + inc.Months);
                return new MonthsPeriodAt(total, inc.At);
            }

            public static MonthsPeriodAt Start(MonthsPeriodAt combo)
            {
                return combo.At == PeriodAt.Primo
                    ? new MonthsPeriodAt(0, PeriodAt.Ultimo)
                    : new MonthsPeriodAt(1, PeriodAt.Primo);
            }

            public bool Equals(MonthsPeriodAt other)
            {
                return At == other.At && Months == other.Months;
            }

            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                return obj is MonthsPeriodAt && Equals((MonthsPeriodAt) obj);
            }

            public override int GetHashCode()
            {
                // unchecked lets the multiply and XOR wrap instead of throwing on overflow.
                unchecked
                {
                    int hc = ((int) At*397);
                    hc = hc ^ Months;
                    return hc;
                }
            }
        }

        

        private IEnumerable<IMonthBasedTime> TermsInternal(IMonthBasedTime from, IMonthBasedTime to)
        {
            yield return from;
            var last = from;
            while (true)
            {
                var next = Next(last);
                // Stops at the first Next that is not earlier than `to` and yields `to` in its
                // place, so the range ends at `to` even when `to` does not occur. `from` is
                // likewise yielded without a check.
                if (to.CompareTo(next) != 1)
                {
                    yield return to;
                    yield break;
                }
                yield return next;
                last = next;
            }
        }
    }

}
