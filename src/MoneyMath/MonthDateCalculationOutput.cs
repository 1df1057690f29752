/*
 * Immutable result of CalculateMonthsBetween.CalculateTerms: Head and Tail are the broken-term
 * fractions at the span's start and end, Whole the full periods between.
 */
using Elvezo.Core.BasicTypes;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Dates.DayCount;
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.MoneyMath
{
  public class MonthDateCalculationOutput
  {
    public MonthDateCalculationOutput(decimal head, decimal whole, decimal tail)
    {
      Head = head;
      Whole = whole;
      Tail = tail;
    }

    public decimal Head { get; }

    public decimal Whole { get; }

    public decimal Tail { get; }
  }
}
