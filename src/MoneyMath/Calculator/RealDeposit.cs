/*
 * A deposit whose amount is scaled by discount and growth factors and then paid per term through
 * BasicTermBehaviour. Transform converts the payment to a nominal amount at a date, rounds it, and
 * keeps the prior payment as OriginalValue. The deposit counts as real when its payment carries a
 * time.
 */
using System;
using System.Collections.Generic;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.MoneyMath.Calculator.DepositStop;
using Elvezo.Core.MoneyMath.Calculator.GetPayment;
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time.Dates.DayCount;
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.MoneyMath.Calculator
{
    public class RealDeposit : ICashflowAction
    {
        private bool _isNominal;

        private DepositCashflowAction _nominalPayment;

        public Payment Payment { get; }

        public Payment OriginalValue { get; }

        public RealDeposit(Payment payment, Payment originalValue = null)
        {
            Payment = payment;
            _isNominal = !payment.AtTime.HasValue;
            _nominalPayment = new DepositCashflowAction.Builder(payment.Amount, PeriodAt.Ultimo).Build();
            OriginalValue = originalValue;
        }

        public ICashflowAction Transform(DateTime toDate, IDiscountFactors discountFactors, Rounding rounding)
        {
            var timePayment = Payment.AsNominal(toDate, discountFactors);
            timePayment = timePayment.NewAmount(rounding(timePayment.Amount));
            return new RealDeposit(timePayment, Payment);
        }

        public decimal GetPayment(DateTime start, DateTime end, DateTime time, DateTime endTerm,
            ISet<TermType> events,
            decimal nrTerms,
            decimal balance, decimal principal, decimal interestRatePayment, Rounding rounding, decimal discountFactor,
            decimal growthFactor, IDayCountConvention dayCount)
        {
            // The amount is rounded once after scaling, and again inside BasicTermBehaviour when a
            // partial-term event applies. For example, 1000 × 0.98 × 1.02 = 999.6 before rounding.
            var pay = rounding(Payment.Amount * discountFactor * growthFactor);
            // nrTerms is passed as the partial-term fraction, so a Summary term pays the full
            // amount while partial events scale it by nrTerms.
            return CashflowActionUtils.BasicTermBehaviour(pay, events, nrTerms, rounding);
        }

        public IDepositStop Stopper => null;

        public bool? DefinedAsReal() => Payment.AtTime.HasValue;

        public DateTime FirstTermDate(IDepositStop stopper, DateTime from, DateTime to) => DateTime.MinValue;

        public DateTime LastPaymentTerm(IDepositStop stopper, DateTime from, DateTime to) => DateTime.MaxValue;
    }
}
