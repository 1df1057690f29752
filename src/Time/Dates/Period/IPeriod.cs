/*
 * Declares how a first period is rolled, a contract that yields dates from a start through a
 * generator, and a delegate that maps a date range to one date.
 */
using System;
using System.Collections.Generic;
using Elvezo.Core.Time.Dates.DateGenerator;

namespace Elvezo.Core.Time.Dates.Period;

public enum FirstPeriodRolling
{
    Unkown,
    Forward,
    Backward,
    ForwardSpecial
}

public interface IPeriod
{
    IEnumerable<DateTime> Dates(DateTime fromDate, bool useFirstRule, IDateGenerator generator);
}

public delegate DateTime PeriodRolling(DateTime fromDate, DateTime toDate, bool useFirstTerm,
    IDateGenerator generator);
