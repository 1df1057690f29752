/*
 * Produces a schedule by counting terms from a start date. For a positive count the list holds
 * fromDate and then that many term dates going forward. For a negative count it steps back through
 * previous terms and reverses the list, so dates always ascend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvezo.Core.Time.Dates.DateGenerator;

namespace Elvezo.Core.Time.Dates.Period
{
    public class Periods : IPeriod
    {
        private readonly int _periods;

        public Periods(int periods)
        {
            _periods = periods;
        }

        public IEnumerable<DateTime> Dates(DateTime fromDate, bool useFirstRule,
            IDateGenerator generator)
        {
            // The first forward step may use the generator's first-term rule. The backward branch
            // never uses it.
            var first = useFirstRule ? generator.FirstTerm(fromDate) : generator.NextTerm(fromDate);
            if (_periods == 1)
                return new List<DateTime>() {fromDate, first};

            if (_periods >= 2)
            {
                // The first term is already in the seed list, so Range adds _periods - 1 more
                // terms. With _periods = 3 the result is fromDate, first and two further terms,
                // four dates in all.
                var result = Enumerable.Range(0, _periods - 1)
                    .Aggregate(new List<DateTime>() {fromDate, first},
                        (current, next) =>
                        {
                            current.Add(generator.NextTerm(current.Last()));
                            return current;
                        });

                return result;
            }

            {
                // A count of 0 also reaches this branch, where Enumerable.Range gets a count of -1
                // and throws ArgumentOutOfRangeException. With -2 the list is built as fromDate,
                // prev1, prev2.
                var result = Enumerable.Range(0, Math.Abs(_periods) - 1)
                    .Aggregate(new List<DateTime>() {fromDate, generator.PreviousTerm(fromDate)},
                        (current, next) =>
                        {
                            current.Add(generator.PreviousTerm(current.Last()));
                            return current;
                        });
                // After reversing, the list reads prev2, prev1, fromDate and ends on the start
                // date.
                result.Reverse();
                return result;
            }
        }
    }
}
