/*
 * Computes a year fraction as actual elapsed days over 360, and PeriodsFromTo scales it by the
 * generator's terms per year.
 */
using System;
using Elvezo.Core.Time.Dates.DateGenerator;

namespace Elvezo.Core.Time.Dates.DayCount
{
    public class DayCountConventionActual360 : IDayCountConvention
    {
        public double DecimalFromTo(DateTime fromDate, DateTime untilDate, IDateGenerator dateGenerator)
        {
            if (untilDate <= fromDate)
                return 0;

            // 1 Jan 2021 to 1 Jan 2022 is 365 days, giving 365/360, about 1.0139.
            return (untilDate - fromDate).Days / 360.0;
        }

        public double PeriodsFromTo(DateTime fromDate, DateTime untilDate, IDateGenerator dateGenerator)
        {
            return DecimalFromTo(fromDate, untilDate, dateGenerator) * dateGenerator.TermsPrYear;
        }
    }
}
