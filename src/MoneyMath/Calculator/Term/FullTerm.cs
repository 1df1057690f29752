/*
 * Combines a ContextTerm with computed payments, balances and interest into one read-only record
 * of a fully calculated term.
 */
using System;
using System.Collections.Generic;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.MoneyMath.Calculator.Term
{
    public class FullTerm : ITermBalance, ITermDiscountFactors, ITermPayment, ITermInterestRate, ITermEvents, ITermPeriodLength
    {
        public ISet<TermType> TypeFrom { get; }
        public ISet<TermType> TypeTo { get; }

        /// <summary>
        /// Copies the dates, event sets, period lengths and discount factors from term, but not its
        /// growth factor, which this type does not expose. The accruedRate argument is stored as
        /// InterestRateAccrued.
        /// </summary>
        public FullTerm(ContextTerm term, Payment paymentPrimo, Payment paymentUltimo,
            Payment balancePrimo, Payment balanceUltimo, Payment accruedRate, Payment interestRateUltimo)
        {
            // The event sets are shared with term rather than copied.
            TypeTo = term.TypeTo;
            TypeFrom = term.TypeFrom;
            InterestRateUltimo = interestRateUltimo;
            PaymentUltimo = paymentUltimo;
            PaymentPrimo = paymentPrimo;
            PeriodLength = term.PeriodLength;
            PeriodLengthAccrued = term.PeriodLengthAccrued;
            InterestRateAccrued = accruedRate;
            FactorPrimo = term.FactorPrimo;
            FactorUltimo = term.FactorUltimo;
            From = term.From;
            To = term.To;
            BalancePrimo = balancePrimo;
            BalanceUltimo = balanceUltimo;
        }

        public DateTime From { get; }
        public DateTime To { get; }
        public Payment BalancePrimo { get; }
        public Payment BalanceUltimo { get; }
        public Payment InterestRateUltimo { get; }
        public Payment InterestRateAccrued { get; }
        public Payment PaymentUltimo { get; }
        public Payment PaymentPrimo { get; }
        public decimal PeriodLength { get; }
        public decimal PeriodLengthAccrued { get; }
        public decimal FactorPrimo { get; }
        public decimal FactorUltimo { get; }
    }
}
