/*
 * Rate series keyed by date, built up through fluent additions and converted implicitly from a
 * single Percent or from an existing TimeSeries.
 */
using System;
using Elvezo.Core.BasicTypes;
using Elvezo.Core.Time;

namespace Elvezo.Core.MoneyMath
{
  public class PercentTimeSeries : Series<DateTime, Percent>
  {
    /// <summary>
    /// Calls Build again on every access, including each indexer lookup.
    /// </summary>
    public TimeSeries<DateTime, Percent> TimeSeries => Build();

    public Percent this[DateTime t] => TimeSeries[t];

    public PercentTimeSeries()
    {
    }

    public PercentTimeSeries(TimeSeries<DateTime, Percent> ts)
    {
      foreach (var element in ts) Add(element);
    }

    public PercentTimeSeries WithPercentFrom(DateTime date, Percent rate)
    {
      Add(date, rate);
      return this;
    }

    /// <summary>
    /// A rate at DateTime.MinValue applies from the earliest possible date; both With methods
    /// change this instance and return it.
    /// </summary>
    public PercentTimeSeries WithPercent(Percent rate)
    {
      Add(DateTime.MinValue, rate);
      return this;
    }

    public static readonly PercentTimeSeries NoRate =
      new PercentTimeSeries(new Series<DateTime, Percent>
      {
        {DateTime.MinValue, Percent.Zero}
      }.Build());

    public static implicit operator PercentTimeSeries(Percent percent)
      => new PercentTimeSeries(new Series<DateTime, Percent>{{DateTime.MinValue, percent}}.Build());

    public static implicit operator PercentTimeSeries(TimeSeries<DateTime, Percent> percent)
      => new PercentTimeSeries(percent);
  }
}
