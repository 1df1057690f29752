/*
 * Passes partial-term fractions through: Last returns tail, and First returns head, except that a
 * zero head at a term-date start paid Ultimo counts as 1.
 */
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.MoneyMath
{
  public class AllowBrokenTerm : IPartialTerm
  {
    public decimal First(decimal head, decimal whole, decimal tail, bool startIsTerm, bool endIsTerm,
      PeriodAt paidAt)
    {
      var hasHead = head == 0;
      if(startIsTerm & hasHead & paidAt == PeriodAt.Ultimo)
      {
        return 1m;
      }

      return head;
    }


    public decimal Last(decimal head, decimal whole, decimal tail, bool startIsTerm, bool endIsTerm,
      PeriodAt paidAt)
    {
      return tail;
    }

  }
}
