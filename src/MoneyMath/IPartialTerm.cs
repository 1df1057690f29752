/*
 * Contract that computes a decimal for the first or last term from head, whole and tail values,
 * flags for whether each end is a term, and a PeriodAt.
 */
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.MoneyMath
{
    public interface IPartialTerm
    {
        decimal First(decimal head, decimal whole, decimal tail, bool startIsTerm,
            bool endIsTerm, PeriodAt paidAt);

        decimal Last(decimal head, decimal whole, decimal tail, bool startIsTerm,
            bool endIsTerm, PeriodAt paidAt);
    }
}
