/*
 * A cashflow action that never pays. Every payment is zero, and Transform returns the same
 * instance. DefinedAsReal returns null, which CombineDeposits rejects as a member.
 */
using System;
using System.Collections.Generic;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.MoneyMath.Calculator.DepositStop;
using Elvezo.Core.Time.Dates.DayCount;

namespace Elvezo.Core.MoneyMath.Calculator
{
    public class NoPayment : ICashflowAction
    {
        public IDepositStop Stopper => null;

        public bool? DefinedAsReal() => null;

        public decimal GetPayment(DateTime start, DateTime end, DateTime time, DateTime endTerm, ISet<TermType> events,
            decimal nrTerms, decimal balance, decimal principal, decimal interestRatePayment, Rounding rounding, decimal discountFactor,
            decimal growthFactor, IDayCountConvention dayCount)
        {
            return decimal.Zero;
        }

        public ICashflowAction Transform(DateTime toDate, IDiscountFactors discountFactors, Rounding rounding)
            => this;

        /// <summary>
        /// The term-date bounds span the widest possible dates and ignore the stopper.
        /// </summary>
        public DateTime FirstTermDate(IDepositStop stopper, DateTime from, DateTime to) => DateTime.MinValue;

        public DateTime LastPaymentTerm(IDepositStop stopper, DateTime from, DateTime to) => DateTime.MaxValue;
    }
}
