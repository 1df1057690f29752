/*
 * Wraps AllowBrokenTerm so a broken term counts as nothing or as a whole term, never as a
 * fraction.
 */
using System.Runtime.CompilerServices;
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.MoneyMath
{
  public class NoBrokenTerms : IPartialTerm
  {
    private readonly AllowBrokenTerm _internal;

    public NoBrokenTerms()
    {
      _internal = new AllowBrokenTerm();
    }

    public decimal First(decimal head, decimal whole, decimal tail, bool startIsTerm, bool endIsTerm,
      PeriodAt paidAt)
    {
      var first = _internal.First(head, whole, tail, startIsTerm, endIsTerm, paidAt);
      // A non-zero head that AllowBrokenTerm leaves untouched is a broken first term: it counts 0
      // when paid Primo and 1 otherwise.
      if (first == head & head != 0)
      {
        if (paidAt == PeriodAt.Primo)
        {
          return 0;
        }
        else
        {
          return 1;
        }
      }

      return first;
    }


    public decimal Last(decimal head, decimal whole, decimal tail, bool startIsTerm, bool endIsTerm,
      PeriodAt paidAt)
    {
      var t = tail;

      // Ultimo payments always yield 0 here; for Primo, a term-date end counts 1, and a non-zero
      // tail counts 1 unless whole is 0 and head is non-zero.
      if (endIsTerm & tail == 0 & paidAt == PeriodAt.Primo)
      {
        t = 1;
      }

      if (whole > 0 & t != 0 & paidAt == PeriodAt.Primo)
      {
        return 1;
      }
      else if (whole == 0 & head == 0 & t != 0 & paidAt == PeriodAt.Primo)
      {
        return 1;
      }
      else if (endIsTerm)
      {
        if (paidAt == PeriodAt.Primo)
        {
          return 1;
        }
        else
        {
          return 0;
        }
      }

      return 0;
    }

  }
}
