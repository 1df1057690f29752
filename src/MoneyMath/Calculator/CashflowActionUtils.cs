/*
 * Holds shared predicates and a default per-term payment rule for cashflow actions. The TermSplit
 * delegates test a term's event set. BasicTermBehaviour scales an amount by a partial-term
 * fraction on deposit start or stop events, pays it in full on a Summary event, and otherwise
 * returns zero.
 */
using System.Linq;

namespace Elvezo.Core.MoneyMath.Calculator
{
    using System.Collections.Generic;

    public static class CashflowActionUtils
    {
        public delegate bool TermSplit(ISet<TermType> events, bool isFirst);

        public static TermSplit AtStart = (events, isFirst) => events.Contains(TermType.Start);

        public static TermSplit AtEnd = (events, isFirst) => events.Contains(TermType.End);

        public static TermSplit FirstSummary = (events, isFirst) => isFirst && events.Contains(TermType.Summary);

        public static TermSplit AtSummary = (events, isFirst) => events.Contains(TermType.Summary);

        public static readonly TermType[] StartOrStopRequiresPartialTerm =
        {
            TermType.DepositFirstU, TermType.DepositLastU, TermType.DepositFirstP, TermType.DepositLastP
        };

        public static decimal BasicTermBehaviour(decimal amount, ISet<TermType> events, decimal partialTerm,
            Rounding rounding)
        {
            // Partial-term events take precedence over Summary. A set holding both DepositFirstP
            // and Summary returns rounding(partialTerm * amount), for example 0.5 × 1000 = 500
            // before rounding.
            if (events.Overlaps(StartOrStopRequiresPartialTerm))
            {
                return rounding(partialTerm * amount);
            }

            if (events.Contains(TermType.Summary))
            {
                return amount;
            }

            return decimal.Zero;
        }
    }
}
