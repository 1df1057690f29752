using System;
using Elvezo.Core.Time.Dates.DateGenerator;

namespace Elvezo.Core.Time.Dates.DayCount
{
    public class DayCountConventionActualActual : IDayCountConvention
    {
        /// <summary>
        /// The span in years: PeriodsFromTo over the generator's terms in a year.
        /// </summary>
        public double DecimalFromTo(DateTime fromDate, DateTime untilDate, IDateGenerator dateGenerator)
        {
            return PeriodsFromTo(fromDate, untilDate, dateGenerator) / dateGenerator.TermsPrYear;
        }

        /// <summary>
        /// Counts the generator's terms from fromDate to untilDate, each broken piece as its actual
        /// days over the days of the term that holds it. An ultimo at 23:59:59 closes its day, so on a
        /// monthly generator 1 December to 31 December 23:59:59 is 1, and 15 January to 1 February is
        /// 17/31.
        /// </summary>
        public double PeriodsFromTo(DateTime fromDate, DateTime untilDate, IDateGenerator dateGenerator)
        {
            var periods = 0.0;
            var start = fromDate;
            while (start < untilDate)
            {
                var termStart = dateGenerator.IsTermDate(start) ? start : dateGenerator.PreviousTerm(start);
                var termEnd = dateGenerator.NextTerm(start);
                var end = termEnd < untilDate ? termEnd : untilDate;
                periods += (double)DateUtilties.CalculateDays(end - start) / DateUtilties.CalculateDays(termEnd - termStart);
                start = end;
            }

            return periods;
        }
    }
}
