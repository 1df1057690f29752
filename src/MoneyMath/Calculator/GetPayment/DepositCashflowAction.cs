/*
 * Computes a recurring deposit's payment for one term from its amount, a date generator and a
 * day-count convention. Instances come from the nested Builder, which sets the term frequency, the
 * month offset and the date window. Transform turns the amount into a nominal amount at a date and
 * keeps the prior amount as OriginalAmount. GetPayment handles the partial-term deposit events
 * first, then pays a full or scaled amount on term dates, and otherwise returns zero.
 * FirstTermDate and LastPaymentTerm clip the payment window to a stopper's action time and align
 * it to term dates according to Type.
 */
using System;
using System.Collections.Generic;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.MoneyMath.Calculator.DepositStop;
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Dates.DayCount;
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.MoneyMath.Calculator.GetPayment
{
    public class DepositCashflowAction : ICashflowAction
    {
        public Payment Amount { get; }
        private TermsPrYear TermsPrYear { get; }
        public DateTime Stop { get; }
        public PeriodAt Type { get; }
        public DateTime Start { get; }
        public IDateGenerator DateGenerator { get; }
        public decimal MonthsPrTerm { get; }

        public IDepositBuilder GetBuilder { get; }

        public Payment OriginalAmount { get; }

        public static readonly TermType[] ChangeDate =
        {
            TermType.InflationChange, TermType.RateChange, TermType.GrowthRateChangeP, TermType.GrowthRateChangeU
        };

        private DepositCashflowAction(Payment amount, PeriodAt type, DateTime start, DateTime stop, TermsPrYear tpa,
            IDateGenerator dateGenerator, Payment originalAmount, IDepositBuilder builder)
        {
            Amount = amount;
            TermsPrYear = tpa;
            OriginalAmount = originalAmount;
            Start = start;
            Stop = stop;
            Type = type;
            DateGenerator = dateGenerator;
            // Gives the months per term. For example, if the cast yields 4, each term spans 3
            // months. GetPayment divides nrTerms by this value.
            MonthsPrTerm = 12m / (decimal)tpa;
            GetBuilder = builder;
        }

        /// <summary>
        /// The action counts as real when the amount carries a time. This method never returns
        /// null.
        /// </summary>
        public bool? DefinedAsReal() => Amount.AtTime.HasValue;

        public DateTime LastPaymentTerm(IDepositStop stopper, DateTime from, DateTime to)
        {
            if (stopper != null)
            {
                // Both ends are pulled back to the stopper's action time when that time is
                // earlier, so the window never extends past the stop.
                to = stopper.ActionTime < to ? stopper.ActionTime : to;
                from = stopper.ActionTime < from ? stopper.ActionTime : from;
            }

            if (Type == PeriodAt.Ultimo)
            {
                return to;
            }

            // For types other than Ultimo, the last payment is the generator's previous term
            // before to, but never earlier than from.
            var latestPayment = DateGenerator.PreviousTerm(to);
            return latestPayment <= from ? from : latestPayment;
        }

        public DateTime FirstTermDate(IDepositStop stopper, DateTime from, DateTime to)
        {
            if (stopper != null)
            {
                to = stopper.ActionTime < to ? stopper.ActionTime : to;
                from = stopper.ActionTime < from ? stopper.ActionTime : from;
            }

            if (Type == PeriodAt.Ultimo)
            {
                // Ultimo deposits first pay at the generator's next term from from, capped at to.
                var firstPayment = DateGenerator.NextTerm(from);
                return firstPayment >= to ? to : firstPayment;
            }

            return from;
        }

        public decimal GetPayment(DateTime start, DateTime end, DateTime time, DateTime endTerm, ISet<TermType> events,
            decimal nrTerms, decimal balance, decimal principal, decimal interestRatePayment, Rounding rounding,
            decimal discountFactor, decimal growthFactor,
            IDayCountConvention dayCount)
        {
            // The partial-term events are checked in the order FirstP, FirstU, LastP, LastU, and
            // only the first match applies. Each one scales the amount by the day-count fraction
            // of a term.
            if (events.Contains(TermType.DepositFirstP))
            {
                var nextTerm = DateGenerator.NextTerm(time);
                // The partial span runs from time to whichever comes first, the next term date or
                // end.
                var endTime = nextTerm <= end ? nextTerm : end;
                var partialTerm = dayCount.PeriodsFromTo(time, endTime, DateGenerator);
                return rounding(Amount.Amount * discountFactor * growthFactor * (decimal)partialTerm);
            }

            if (events.Contains(TermType.DepositFirstU))
            {
                var prev = DateGenerator.PreviousTerm(time);
                var fromTime = prev >= start ? prev : start;
                var partialTerm = dayCount.PeriodsFromTo(fromTime, time, DateGenerator);
                return rounding(Amount.Amount * discountFactor * growthFactor * (decimal)partialTerm);
            }

            if (events.Contains(TermType.DepositLastP))
            {
                var partialTerm = dayCount.PeriodsFromTo(time, endTerm, DateGenerator);
                return rounding(Amount.Amount * discountFactor * growthFactor * (decimal)partialTerm);
            }

            if (events.Contains(TermType.DepositLastU))
            {
                var prev = DateGenerator.PreviousTerm(time);
                var fromTime = prev >= start ? prev : start;
                var partialTerm = dayCount.PeriodsFromTo(fromTime, time, DateGenerator);
                return rounding(Amount.Amount * discountFactor * growthFactor * (decimal)partialTerm);
            }

            // Also matches when time is one second before a term date, so a time stored just ahead
            // of a boundary still pays.
            if (DateGenerator.IsTermDate(time) || DateGenerator.IsTermDate(time.AddSeconds(1)))
            {
                if (nrTerms == decimal.One) return rounding(Amount.Amount * discountFactor * growthFactor);
                // nrTerms is divided by months per term. For example, with 3 months per term, an
                // nrTerms of 6 pays twice the amount.
                return rounding(Amount.Amount * discountFactor * growthFactor * (nrTerms / MonthsPrTerm));
            }

            if (events.Overlaps(ChangeDate)) return decimal.Zero;
            return decimal.Zero;
        }

        public ICashflowAction Transform(DateTime toDate, IDiscountFactors discountFactors, Rounding rounding)
        {
            // Converts the amount to nominal at toDate and rounds it. The new instance receives
            // the pre-transform Amount as its OriginalAmount.
            var timePayment = Amount.AsNominal(toDate, discountFactors);
            timePayment = timePayment.NewAmount(rounding(timePayment.Amount));

            return new DepositCashflowAction(timePayment, Type, Start, Stop, TermsPrYear, DateGenerator, Amount, GetBuilder);
        }

        public class Builder : IDepositBuilder
        {
            private readonly PeriodAt _paidAt;
            private TermsPrYear _tpa;
            private int _offset;
            private DateTime _from;
            private DateTime _to;
            private IDepositStop _stopper;
            private Payment _originalPayment;
            private readonly Payment _amount;

            public Builder(Payment amount, PeriodAt paidAt)
            {
                _amount = amount;
                _paidAt = paidAt;
                // By default there are twelve terms a year, offset 1, an unbounded date window,
                // and no original payment.
                _tpa = TermsPrYear.Twelve;
                _offset = 1;
                _from = DateTime.MinValue;
                _to = DateTime.MaxValue;
                _stopper = null;
                _originalPayment = null;
            }

            public DepositCashflowAction Build()
            {
                // Terms fall in the month atMonth; atMonth 1 keeps the factory's generator.
                var dateGenerator = _offset == 1
                    ? DateGeneratorFactory.GetGenerator(_tpa)
                    : new DateGenerator((int)_tpa, _offset - 1, 0, FirstTermRules.PassThrough).AddCache();
                // Each build returns a new action whose GetBuilder is this same mutable builder
                // instance.
                return new DepositCashflowAction(_amount, _paidAt, _from, _to, _tpa, dateGenerator, _originalPayment, this);
            }

            public IDepositBuilder WithFromTo(DateTime from, DateTime to)
            {
                _from = from;
                _to = to;
                return this;
            }

            /// <summary>
            /// An atMonth other than 1 makes Build create a cached DateGenerator offset by atMonth
            /// − 1 instead of the factory's generator.
            /// </summary>
            public IDepositBuilder WithTermsPrMonth(TermsPrYear tpa, int atMonth = 1)
            {
                _tpa = tpa;
                _offset = atMonth;
                return this;
            }

            public IDepositBuilder WithOriginalAmount(Payment payment)
            {
                _originalPayment = payment;
                return this;
            }
        }
    }
}
