/*
 * Pairs a ContextTerm with primo and ultimo payments. Every context value, including the growth
 * factor, is copied into a read-only record.
 */
using System;
using System.Collections.Generic;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.MoneyMath.Calculator.Term
{
    public class GrowthTerm : ITermPayment, ITermEvents, ITermDiscountFactors, ITermPeriodLength, ITermGrowthFactors
    {
        public GrowthTerm(ContextTerm term, Payment paymentPrimo, Payment paymentUltimo)
        {
            // Unlike FullTerm, this type keeps GrowthFactor but carries no balances or interest.
            From = term.From;
            To = term.To;
            PaymentPrimo = paymentPrimo;
            PaymentUltimo = paymentUltimo;
            PeriodLength = term.PeriodLength;
            PeriodLengthAccrued = term.PeriodLengthAccrued;
            // The event sets are taken by reference from term, so both objects share them.
            TypeFrom = term.TypeFrom;
            TypeTo = term.TypeTo;
            FactorPrimo = term.FactorPrimo;
            FactorUltimo = term.FactorUltimo;
            GrowthFactor = term.GrowthFactor;
        }

        public DateTime From { get; }
        public DateTime To { get; }
        public Payment PaymentPrimo { get; }
        public Payment PaymentUltimo { get; }
        public ISet<TermType> TypeFrom { get; }
        public ISet<TermType> TypeTo { get; }
        public decimal FactorPrimo { get; }
        public decimal FactorUltimo { get; }
        public decimal PeriodLength { get; }
        public decimal PeriodLengthAccrued { get; }
        public decimal GrowthFactor { get; }
    }
}
