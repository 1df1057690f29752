/*
 * Shared date types: a first-term delegate that takes a date generator, the calendar months, and a
 * day-position convention.
 */
using System;
using Elvezo.Core.Time.Dates.DateGenerator;

namespace Elvezo.Core.Time.Dates;

public delegate DateTime FirstTermRule(DateTime startDate, IDateGenerator dateGenerator);

public enum Month : short
{
    /// <summary>
    /// Numbering starts at 1, so each value equals the matching DateTime.Month.
    /// </summary>
    January = 1,
    February,
    March,
    April,
    May,
    June,
    July,
    August,
    September,
    October,
    November,
    December
}

public enum DateOnDayConvention
{
    Unknown,
    BeginningOfDay,
    EndOfDay
}
