/*
 * Splits a date span into a broken head, whole periods and a broken tail, using a date generator
 * to find term dates and a day-count convention to measure each piece. Terms separately counts how
 * many generator steps fit in a span.
 */
using System;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Dates.DayCount;

namespace Elvezo.Core.MoneyMath
{
  public class CalculateMonthsBetween : IMonthBasedTimeCalculator
  {
    private readonly IDateGenerator _dateGenerator;
    private readonly IDayCountConvention _convention;

    public CalculateMonthsBetween(IDateGenerator dateGenerator,
      IDayCountConvention convention)
    {
      _dateGenerator = dateGenerator;
      _convention = convention;
    }

    /// <summary>
    /// Counts the NextTerm steps from from that land on or before to, so three term dates inside
    /// the span give 3. NextTerm must move strictly forward, or the loop never ends.
    /// </summary>
    public int Terms(DateTime from, DateTime to)
    {
      var count = 0;
      if (to <= from) return count;
      while (true)
      {
        var next = _dateGenerator.NextTerm(from);
        if (next <= to)
        {
          count += 1;
        }
        else
        {
          return count;
        }

        from = next;
      }
    }

    public MonthDateCalculationOutput CalculateTerms(DateTime from, DateTime to)
    {
      var isTermFirst = _dateGenerator.IsTermDate(from);
      var isTermSecond = _dateGenerator.IsTermDate(to);

      if (isTermFirst & isTermSecond)
      {
        return new MonthDateCalculationOutput(0m, (decimal)_convention.PeriodsFromTo(from, to, _dateGenerator), 0m);
      }

      var previous = _dateGenerator.PreviousTerm(to);

      // The last term date before to is earlier than from, so the span sits inside one term and
      // its whole length is reported as head.
      if (previous < from)
      {
        return new MonthDateCalculationOutput(
          (decimal)_convention.PeriodsFromTo(from, to, _dateGenerator), 0m, 0m);
      }

      var next = _dateGenerator.NextTerm(from);

      if (isTermFirst & !isTermSecond)
      {
        var head = 0m;
        var tail = (decimal)_convention.PeriodsFromTo(previous, to, _dateGenerator);
        var whole = (decimal)_convention.PeriodsFromTo(from, previous, _dateGenerator);
        // A broken piece measuring exactly one period is a full term, so it moves into whole; head
        // 0, whole 4, tail 1 becomes 0, 5, 0.
        if (tail == 1m)
        {
          whole += 1m;
          tail = 0m;
        }

        return new MonthDateCalculationOutput(head, whole, tail);
      }
      else if (isTermSecond ) 
      {
        // Reached only when to is a term date and from is not, so the tail is empty.
        var head = (decimal)_convention.PeriodsFromTo(from, next, _dateGenerator);
        var tail = 0m;
        var whole = (decimal)_convention.PeriodsFromTo(next, to, _dateGenerator);
        if (head == 1m)
        {
          whole += 1m;
          head = 0m;
        }

        return new MonthDateCalculationOutput(head, whole, tail);
      }
      else
      {
        // Neither end is a term date: head runs from from to the next term, tail from the previous
        // term to to, and whole lies between them.
        var head = (decimal)_convention.PeriodsFromTo(from, next, _dateGenerator);
        var tail = (decimal)_convention.PeriodsFromTo(previous, to, _dateGenerator);
        var whole = (decimal)_convention.PeriodsFromTo(next, previous, _dateGenerator);

        if (tail == 1m)
        {
          whole += 1;
          tail = 0m;
        }

        if (head == 1m)
        {
          whole += 1;
          head = 0m;
        }

        return new MonthDateCalculationOutput(head, whole, tail);
      }
    }
  }
}
