/*
 * Computes a year fraction under the 30E/360 rule, where each month counts as 30 days and a year
 * as 360; PeriodsFromTo scales that fraction by the generator's terms per year.
 */
using System;
using Elvezo.Core.Time.Dates.DateGenerator;

namespace Elvezo.Core.Time.Dates.DayCount
{
    public class DayCountConvention30E360 : IDayCountConvention
    {
        public double DecimalFromTo(DateTime fromDate, DateTime untilDate, IDateGenerator dateGenerator)
        {
            // Equal or reversed dates give 0, never a negative fraction.
            if (untilDate <= fromDate)
                return 0;

            // For 31 Jan 2021 to 28 Feb 2021: 0 + 30*1 + 28 - 30 = 28 days, so 28/360.
            var difference = (360) * (untilDate.Year - fromDate.Year) +
                             (30) * (untilDate.Month - fromDate.Month) + Math.Min(untilDate.Day, 30) - Math.Min(fromDate.Day, 30);

            return difference / 360.0;
        }

        public double PeriodsFromTo(DateTime fromDate, DateTime untilDate, IDateGenerator dateGenerator)
        {
            return DecimalFromTo(fromDate, untilDate, dateGenerator) * dateGenerator.TermsPrYear;
        }
    }
}
