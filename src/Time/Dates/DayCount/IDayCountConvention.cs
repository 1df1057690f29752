/*
 * Contract for measuring the span between two dates, both as a decimal and as a number of periods,
 * using a term generator.
 */
using System;
using Elvezo.Core.Time.Dates.DateGenerator;

namespace Elvezo.Core.Time.Dates.DayCount;

public interface IDayCountConvention
{
    double DecimalFromTo(DateTime fromDate, DateTime untilDate, IDateGenerator dateGenerator);
    double PeriodsFromTo(DateTime fromDate, DateTime untilDate, IDateGenerator dateGenerator);
}
