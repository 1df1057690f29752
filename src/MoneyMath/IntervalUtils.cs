/*
 * Turns sequences of dates and time points into consecutive intervals, then reshapes them by
 * shifting ends one second so neighbours don't share an instant, tagging a span's start and end,
 * merging same-time points and clipping to a parent. No method sorts its input; elements are
 * paired in the order given.
 */
using System;
using System.Collections.Generic;


using System.Linq;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates;
using Elvezo.Core.Time.Dates.DateGenerator;

namespace Elvezo.Core.MoneyMath
{
  public static class IntervalUtils
  {
    /// <summary>
    /// Yields one interval per adjacent pair, so n elements give n-1 intervals, and zero or one
    /// element gives none.
    /// </summary>
    public static IEnumerable<Interval<T>> ToIntervals<T>(this IEnumerable<T> elements,
      IntervalRule rule = IntervalRule.ClosedClosed)
      where T : IComparable<T>, IComparable
    {
      T last = default;
      var first = true;

      foreach (var d in elements)
      {
        if (!first)
        {
          yield return new Interval<T>(last, d, rule);
        }

        last = d;
        first = false;
      }
    }

    public static IEnumerable<Interval<DateTime>> Intervals(this TermsPrYear tpa, DateTime from, DateTime to)
    {
      var dates = DateUtilties.FromTo(
          new DateGeneratorCache(new DateGenerator((int) tpa, 0, 0, FirstTermRules.PassThrough)),
          from, to, false)
        .ToList();

      var last = DateTime.MinValue;
      var first = true;

      foreach (var d in dates)
      {
        if (!first)
        {
          // Each interval ends one second before the next term date, so adjacent intervals do not
          // overlap.
          yield return new Interval<DateTime>(last, d.AddSeconds(-1), IntervalRule.ClosedClosed);
        }

        last = d;
        first = false;
      }
    }

    public static IEnumerable<TimePointInterval> ToTimePointIntervals(this IEnumerable<TimePoint> dates)
    {
      return ToIntervals(dates).Select(x => new TimePointInterval(x.From, x.To));
    }

    /// <summary>
    /// Intervals already running from a primo to an ultimo pass unchanged; for the others, an end
    /// on second 0 or a start on second 59 is nudged one second inward, and a nudged point loses
    /// its events.
    /// </summary>
    public static IEnumerable<TimePointInterval> FilterAsPtoU(this IEnumerable<TimePointInterval> intervals)
    {
      foreach (var interval in intervals)
      {
        if (DateBased.IsPrimo(interval.From.Time) && DateBased.IsUltimo(interval.To.Time))
        {
          yield return interval;
        }
        else
        {
          var end = interval.To;
          if (interval.To.Time.Second == 0) end = new TimePoint(end.Time.AddSeconds(-1), new TimeEvent[0]);
          var start = interval.From;
          if (interval.From.Time.Second == 59) start = new TimePoint(start.Time.AddSeconds(1), new TimeEvent[0]);
          yield return new TimePointInterval(start, end);
        }
      }
    }

    /// <summary>
    /// Keeps only intervals lying wholly within from and to; an interval crossing either bound is
    /// dropped, not clipped.
    /// </summary>
    public static IEnumerable<TimePointInterval> ToTimePointIntervals(this IEnumerable<TimePoint> dates, DateTime from,
      DateTime to)
    {
      return ToIntervals(dates).Select(x => new TimePointInterval(x.From, x.To))
        .Where(x => x.From.Time >= from & x.To.Time <= to);
    }

    /// <summary>
    /// Merges points sharing a Time into one, concatenating their events in input order.
    /// </summary>
    public static IEnumerable<TimePoint> JoinTimePoints(this IEnumerable<TimePoint> tp)
    {
      return tp.GroupBy(x => x.Time, x => x)
        .Select(x => new TimePoint(x.Key, x.SelectMany(y => y.TimeEvent)));
    }

    public static IEnumerable<TimePointInterval> Summary(DateTime from, DateTime to)
    {
      return Summary(from, to, DateGenerator.Ultimo(1));
    }

    public static IEnumerable<TimePointInterval> Summary(this DateTime from, DateTime to, IDateGenerator dateGenerator)
    {
      var hadTerms = dateGenerator?.FromTo(from,to, false);



      // With no generator, only from and to serve as boundaries.
      var firstAndLast = hadTerms ?? new[] {from, to};

      var intervals =
        firstAndLast.ToTimeSegment(TimeEvent.Summary)
          .ToTimePointIntervals();

      foreach (var interval in intervals)
      {
        // Every interval start except the one at from moves one second later so it does not repeat
        // the previous end; the point at from keeps its time and is tagged Start instead.
        var newFrom = new TimePoint(interval.From.Time.AddSeconds(1), new TimeEvent[0]);

        if (interval.From.Time == from)
        {
          newFrom = new TimePoint(interval.From.Time, new[] {TimeEvent.Start});
        }

        var newTo = interval.To;

        // The point at to is tagged End, replacing any events it carried.
        if (interval.To.Time == @to)
        {
          newTo = new TimePoint(interval.To.Time, new[] {TimeEvent.End});
        }

        yield return new TimePointInterval(newFrom, newTo);
      }
    }


    /// <summary>
    /// Clips parentInterval to each interval: with both parent ends inside, the parent is yielded;
    /// with one end inside, the overlap up to the interval's edge; with neither, the interval only
    /// if it lies wholly inside the parent, otherwise nothing.
    /// </summary>
    public static IEnumerable<TimePointInterval> MakeSubIntervals(this TimePointInterval parentInterval,
      IEnumerable<TimePointInterval> intervals)
    {
      foreach (var interval in intervals)
      {
        var parentStartInside = interval.IsInInterval(parentInterval.From);

        var parentEndInside = interval.IsInInterval(parentInterval.To);

        if (parentStartInside & parentEndInside)
        {
          yield return parentInterval;
        }else if (!parentStartInside & parentEndInside)
        {
          yield return new TimePointInterval(interval.From, parentInterval.To);
        }
        else if (parentStartInside & !parentEndInside)
        {
          yield return new TimePointInterval(parentInterval.From, interval.To);
        } else if (!parentStartInside & !parentEndInside)
        {
          var intervalStartInside = parentInterval.IsInInterval(interval.From);

          var intervalEndInside = parentInterval.IsInInterval(interval.To);

          if (intervalStartInside & intervalEndInside)
          {
            yield return interval;
          }
        }
      }
    }
  }
}
