/*
 * Lazily yields an ascending schedule from a start date to a fixed end date, with both dates
 * included and term dates from the generator between them. If the start is after the end, the two
 * swap so the output still ascends.
 */
using System;
using System.Collections.Generic;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.Time.Dates.Period
{
    public class ToDate : IPeriod
    {
        private readonly DateTime _end;

        public ToDate(DateTime end)
        {
            _end = end;
        }

        public IEnumerable<DateTime> Dates(DateTime fromDate, bool useFirstRule, IDateGenerator generator)
        {
            // Equal dates give a one-date schedule instead of the same date twice.
            if (fromDate == _end)
            {
                yield return fromDate;
                yield break;
            }
            

            var useEnd = _end;
            var useStart = fromDate;

            if (fromDate > _end)
            {
                useEnd = fromDate;
                useStart = _end;
            }

            yield return useStart;

            var nextToFirst = useFirstRule ? generator.FirstTerm(useStart) : generator.NextTerm(useStart);

            // If the first term is not before the end, the schedule is just start and end.
            if (nextToFirst < useEnd)
            {
                yield return nextToFirst;
            }
            else
            {
                yield return useEnd;
                yield break;
            }


            var lastDate = generator.NextTerm(nextToFirst);

            // Only terms strictly before the end are yielded, so the end appears once even when it
            // is itself a term date.
            while (lastDate < useEnd)
            {
                yield return lastDate;
                lastDate = generator.NextTerm(lastDate);
            }

            yield return useEnd;
        }
    }
}
