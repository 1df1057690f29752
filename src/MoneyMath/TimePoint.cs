/*
 * Pairs a date-time with the events at it, kept both as an ordered array and as a set for HasEvent
 * lookups. Ordering looks at Time only, while equality and hashing also compare the event
 * sequence, so two points can compare as 0 yet be unequal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvezo.Core.Time;

namespace Elvezo.Core.MoneyMath
{
  public class TimePoint : IComparable<TimePoint>, IComparable, IEquatable<TimePoint>
  {
    private readonly HashSet<TimeEvent> _events;

    public DateTime Time { get; }
    public TimeEvent[] TimeEvent { get; }

    /// <summary>
    /// Lets NewTime share the existing event set instead of rebuilding it.
    /// </summary>
    private TimePoint(DateTime time, IEnumerable<TimeEvent> types, HashSet<TimeEvent> events)
    {
      Time = time;
      TimeEvent = types.ToArray();
      _events = events;
    }

    public TimePoint(DateTime time, IEnumerable<TimeEvent> types)
    {
      Time = time;
      TimeEvent = types.ToArray();
      _events = new HashSet<TimeEvent>(TimeEvent);
    }

    public TimePoint NewTime(DateTime time) => new TimePoint(time, TimeEvent, _events);


    public bool HasEvent(TimeEvent timeEvent)
    {
      return _events.Contains(timeEvent);
    }


    public override string ToString()
    {
      return Time.DateToString() + "|" + string.Join(",", TimeEvent);
    }

    public int CompareTo(object obj)
    {
      if (ReferenceEquals(this, obj)) return 0;
      if (ReferenceEquals(null, obj)) return 1;
      // This point counts as greater than null or than any non-TimePoint.
      if (!(obj is TimePoint m)) return 1;
      return Time.CompareTo(m.Time);
    }

    public int CompareTo(TimePoint other)
    {
      if (ReferenceEquals(this, other)) return 0;
      if (ReferenceEquals(null, other)) return 1;
      return Time.CompareTo(other.Time);
    }

    public bool Equals(TimePoint other)
    {
      if (ReferenceEquals(null, other))
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Events compare in order, so the same events in a different order, or with duplicates, make
      // the points unequal.
      return Time.Equals(other.Time) && this.TimeEvent.SequenceEqual(other.TimeEvent);
    }

    public override bool Equals(object obj)
    {
      if (obj is null) return false;

      if (ReferenceEquals(this, obj)) return true;

      if (obj.GetType() != GetType()) return false;

      return Equals((TimePoint) obj);
    }

    public override int GetHashCode()
    {
      var eventsHash = 0;
      if (TimeEvent != null)
      {
        // Hashes the events in order with a multiply-by-31 mix, matching the order-sensitive
        // Equals.
        foreach (var e in TimeEvent) eventsHash = (eventsHash * 31) ^ e.GetHashCode();
      }

      return (Time.GetHashCode() * 397) ^ eventsHash;
    }
  }
}
