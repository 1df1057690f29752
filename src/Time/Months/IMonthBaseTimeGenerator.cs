/*
 * Month-granular time contracts: a point known by total months, year, month of year and a PeriodAt
 * position, and a generator that tests and enumerates such points.
 */
using System;
using System.Collections.Generic;

namespace Elvezo.Core.Time.Months;

public interface IMonthBaseTimeGenerator
{
    bool Occurs(IMonthBasedTime time);
    IMonthBasedTime Next(IMonthBasedTime last);

    IEnumerable<IMonthBasedTime> Terms(IMonthBasedTime from, IMonthBasedTime to);

    /// <summary>
    /// When no end point is given, max defaults to 1000.
    /// </summary>
    IEnumerable<IMonthBasedTime> Terms(IMonthBasedTime last, int max = 1000);
}

/// <summary>
/// Implements both the generic and the non-generic IComparable, so points sort through either API.
/// </summary>
public interface IMonthBasedTime : IComparable<IMonthBasedTime>, IEquatable<IMonthBasedTime>, IComparable
{
    int TotalMonths { get; }
    PeriodAt As { get; }
    int MonthOfYear { get; }
    int YearValue { get; }

    IMonthBasedTime Flip();
}

public enum PeriodAt
{
    Primo,
    Ultimo
}

public delegate DateTime DateToMonth(DateTime inputDate);
