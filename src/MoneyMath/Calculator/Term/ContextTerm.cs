/*
 * Carries one term's context: its date span, the period length and accrued period length, the
 * primo and ultimo discount factors, the event sets at each end, and a growth factor. All values
 * are set once in the constructor. The sets are stored by reference, so later changes to them show
 * through.
 */
using System;
using System.Collections.Generic;

namespace Elvezo.Core.MoneyMath.Calculator.Term
{
    public class ContextTerm : ITermEvents, ITermDiscountFactors, ITermPeriodLength, ITermGrowthFactors
    {
        public DateTime From { get; }
        public DateTime To { get; }
        public decimal PeriodLength { get; }
        public decimal PeriodLengthAccrued { get; }

        public decimal FactorPrimo { get; }
        public decimal FactorUltimo { get; }
        public ISet<TermType> TypeFrom { get; }
        public ISet<TermType> TypeTo { get; }

        /// <summary>
        /// This value is filled from the growthPrimo constructor argument.
        /// </summary>
        public decimal GrowthFactor { get; }

        public ContextTerm(DateTime from, DateTime to, decimal periodLength, decimal periodLengthAccrued,
            decimal factorPrimo, decimal factorUltimo, ISet<TermType> typeFrom, ISet<TermType> typeTo,
            decimal growthPrimo)
        {
            From = from;
            To = to;
            PeriodLength = periodLength;
            PeriodLengthAccrued = periodLengthAccrued;
            FactorPrimo = factorPrimo;
            FactorUltimo = factorUltimo;
            TypeFrom = typeFrom;
            TypeTo = typeTo;
            GrowthFactor = growthPrimo;
        }
    }
}
