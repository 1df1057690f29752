/*
 * Computes the accumulated value of a regular payment over a date range. A Deposit holds the
 * payment, the terms per year and whether it is paid Primo (start of term) or Ultimo (end of
 * term), and MakeBuilder hands these to a DepositCalculator.Builder, which fills in defaults that
 * its With methods can replace before Build. The calculator converts the yearly rate and inflation
 * to per-term factors once. CumulativeSum then splits the range into head, whole and tail terms
 * and sums a geometric series of payments, returning nominal balance, premium and real balance in
 * a DepositResult.
 */
using Elvezo.Core.BasicTypes;
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time.Months;
using System;
using PeriodAt = Elvezo.Core.Time.Months.PeriodAt;

namespace Elvezo.Core.MoneyMath
{
    public class Deposit
    {
        /// <summary>
        /// Zero payment with one term per year and Ultimo timing.
        /// </summary>
        public static Deposit NoDeposit = new Deposit(0, 1, PeriodAt.Ultimo);
        public Payment Payment { get; }

        /// <summary>
        /// Terms per year; passed to the calculator as TermsPrYear.
        /// </summary>
        public int Tpa { get; }

        public PeriodAt PaidAt { get; }

        public Deposit(Payment payment, int tpa, PeriodAt paidAt)
        {
            Payment = payment;
            Tpa = tpa;
            PaidAt = paidAt;
        }

        /// <summary>
        /// Each call returns a new builder seeded with this deposit and the default settings, so
        /// configuring it does not affect this Deposit or other builders.
        /// </summary>
        public IDepositBuilder  MakeBuilder()
        {
            return new DepositCalculator.Builder(Payment,Tpa,PaidAt);
        }

        public override string ToString()
        {
            return $"payment:{Payment.ToString()} tpa:{Tpa} paidAs:{PaidAt}";
        }
    }


    public class DepositCalculator
    {
        private readonly Time.Dates.DayCount.IDayCountConvention _dayCountConvention;

        private readonly DiscountFactors.IDiscountFactors _discountFactors;
        
        public Time.Dates.DateGenerator.IDateGenerator DateGenerator { get; }
        public Payment PaymentPrTerm { get; }

        public int TermsPrYear { get; }
        /// <summary>
        /// The number of months in a single Term
        /// E.g. if using 4 TermsPrUnit the number is month count is 12/4=3
        /// </summary>
        public int MonthsInTerm { get; }

        public PeriodAt PaidAt { get; }

        /// <summary>
        /// The builder that built this calculator; it stays mutable, so further With calls on it
        /// change what its next Build produces.
        /// </summary>
        public IDepositBuilder GetBuilder { get; }

        /// <summary>
        /// Zero payment, so CumulativeSum returns zeros apart from the term split.
        /// </summary>
        public readonly static DepositCalculator NoDepositCalculator = new Builder(0, 1, PeriodAt.Ultimo).Build();

        //Boundary conditionos
        private readonly IPartialTerm _startBoundary;

        //Boundary condition, handling last partial term
        private readonly IPartialTerm _endBoundary;

        /// <summary>
        /// The nominal rate pr Term
        /// </summary>
        private readonly decimal _nominalRatePrTerm;

        /// <summary>
        /// The real rate pr Term, i.e. (1 + nominal rate pr term) / (1 + inflation pr term)
        /// </summary>
        private readonly decimal _realRatePrTerm;


        /// <summary>
        /// The real rate pr Term without the nominal rate, i.e. 1 / (1 + inflation pr term)
        /// </summary>
        private readonly decimal _realRatePrTermNoNominal;

        public DepositCalculator(Payment payment, int tpa, PeriodAt paidAt,
            Percent rate, Percent inflation,
            Time.Dates.DateGenerator.IDateGenerator dateGenerator,
            Time.Dates.DayCount.IDayCountConvention dayCountConvention,
            DiscountFactors.IDiscountFactors discountFactors,
            InterestRates.IInterestRateConvention interestRateConvention,
            IPartialTerm startBoundary, IPartialTerm endBoundary,
            IDepositBuilder builder)
        {
            PaymentPrTerm = payment;
            PaidAt = paidAt;
            DateGenerator = dateGenerator;
            GetBuilder = builder;
            TermsPrYear = tpa;
            _dayCountConvention = dayCountConvention;
            _discountFactors = discountFactors;
            _startBoundary = startBoundary;
            _endBoundary = endBoundary;
            // Integer division: 4 terms give 3 months and 12 give 1; a count not dividing 12 is
            // truncated, e.g. 5 gives 2.
            MonthsInTerm = 12 / TermsPrYear;

            var inflationRateInCalculationPeriod =
                interestRateConvention.TransformYearlyRateToTermRateDecimal(inflation.ToFraction, MonthsInTerm);
            _nominalRatePrTerm = interestRateConvention.TransformYearlyRateToTermRateDecimal(rate.ToFraction, MonthsInTerm);
            // A growth factor rather than a rate: with 1% nominal and 0.5% inflation per term it
            // is 1.01 / 1.005, about 1.004975.
            _realRatePrTerm = (_nominalRatePrTerm + 1) / (inflationRateInCalculationPeriod + 1);
            // Pure deflation factor, e.g. 1 / 1.005, about 0.995025, used to value the payments
            // without nominal interest.
            _realRatePrTermNoNominal = (1M) / (inflationRateInCalculationPeriod + 1);
        }

        /// <summary>
        /// Throws when from is after to; from equal to to is allowed.
        /// </summary>
        public DepositResult CumulativeSum(DateTime from, DateTime to)
        {
            if (from > to)
                throw new ArgumentException("from > to");
           
           

            var start = DateGenerator.IsTermDate(from);
            var end = DateGenerator.IsTermDate(to);
            if (PaidAt == PeriodAt.Ultimo)
            {
                // For Ultimo the term-date checks look one second later, so an instant one second
                // before a term date counts as lying on it.
                start= DateGenerator.IsTermDate(from.AddSeconds(1));
                end = DateGenerator.IsTermDate(to.AddSeconds(1));
            }
            // Splits the range into the broken head term, the count of whole terms and the broken
            // tail term, all as decimal term counts.
            var terms = new CalculateMonthsBetween(DateGenerator, _dayCountConvention).CalculateTerms(from, to);
            var whole = terms.Whole;
            var head = terms.Head;
            var tail = terms.Tail;

            //Given a zero payment return a NoDeposit calculation, without any numerical evaluations.
            if (PaymentPrTerm.IsZero())
                return new DepositResult(0,0,0,head,whole,tail);

            var paymentNoBoundary = PaymentPrTerm.Amount;
            // A payment tied to its own time other than from is first moved to from with the
            // discount factor between the two times.
            if(PaymentPrTerm.AtTime.HasValue && PaymentPrTerm.AtTime.Value != from)
                paymentNoBoundary = (_discountFactors.Factor(PaymentPrTerm.AtTime.Value, from) * PaymentPrTerm).Amount;

            decimal amount = 0;
            decimal premium = 0;
            decimal nominalBalance = 0;
            // The factor's direction depends on whether the payment has its own time: from to the
            // end of to's day when it does, the reverse when it does not.
            var factor1 = PaymentPrTerm.AtTime.HasValue ? _discountFactors.Factor(from, Time.Dates.DateUtilties.EndOfDay(to)).Factor : _discountFactors.Factor(Time.Dates.DateUtilties.EndOfDay(to), from).Factor;

            // With a dated payment the series is grown with the real factor and the nominal
            // balance is derived from it; any PaidAt other than Primo or Ultimo leaves all three
            // results zero.
            if (PaymentPrTerm.AtTime.HasValue)
            {
                if (PaidAt == PeriodAt.Primo)
                {
                    amount = CalculatePrimo(head, whole, tail, _realRatePrTerm, start, end, _startBoundary, _endBoundary) * paymentNoBoundary;
                    nominalBalance = amount * factor1;
                    premium = CalculatePrimo(head, whole, tail, _realRatePrTermNoNominal, start, end, _startBoundary, _endBoundary) * paymentNoBoundary * factor1;
                }
                if (PaidAt == PeriodAt.Ultimo)
                {
                    amount = CalculateUltimo(head, whole, tail, _realRatePrTerm, start, end, _startBoundary, _endBoundary) * paymentNoBoundary;
                    nominalBalance = amount * factor1;
                    premium = CalculateUltimo(head, whole, tail, _realRatePrTermNoNominal, start, end, _startBoundary, _endBoundary) * paymentNoBoundary * factor1;
                }
            }
            else
            {
                // Without a dated payment the series is grown with 1 plus the nominal rate, and
                // the premium uses factor 1, which reduces the series to the sum of the term
                // counts times the payment.
                if (PaidAt == PeriodAt.Primo)
                {
                    nominalBalance = CalculatePrimo(head, whole, tail, _nominalRatePrTerm + 1.0M, start, end, _startBoundary, _endBoundary) * paymentNoBoundary;
                    amount = nominalBalance * factor1;
                    premium = CalculatePrimo(head, whole, tail, 1, start, end, _startBoundary, _endBoundary) * paymentNoBoundary;
                }
                if (PaidAt == PeriodAt.Ultimo)
                {
                    nominalBalance = CalculateUltimo(head, whole, tail, _nominalRatePrTerm + 1.0M, start, end, _startBoundary, _endBoundary) * paymentNoBoundary;
                    amount = nominalBalance * factor1;
                    premium = CalculateUltimo(head, whole, tail, 1, start, end, _startBoundary, _endBoundary) * paymentNoBoundary;
                }
            }
           
            // The amount goes in as RealBalance, matching the constructor's parameter order.
            return new DepositResult(nominalBalance,premium,amount,head, whole, tail);
        }

        //t0 = remainding head term, i.e. the head term left
        //t1 = whole terms
        //t2 = term left of last tail
        private static decimal CalculatePrimo(decimal t0, decimal t1, decimal t2, decimal rateToUse, bool startIsTerm, bool endIsTerm,
            IPartialTerm start, IPartialTerm end)
        {
            // Head, whole and tail together give the number of terms over which the head payment
            // earns interest.
            var termsAccountingInterest = t0 + t1 + t2;

            // Powers are computed in double and cast back to decimal, so every factor carries
            // double precision.
            var firstPart = start.First(t0,t1,t2,startIsTerm, endIsTerm,PeriodAt.Primo)*(decimal) Math.Pow((double)rateToUse, (double)termsAccountingInterest);

            // Whole-term payments grow through the tail as well; e.g. r 1.01, t1 2, t2 0 gives
            // 1.01 * 2.01 = 2.0301, i.e. 1.01² + 1.01.
            var secondPart = Primo(rateToUse, t1) * (decimal)Math.Pow((double)rateToUse, (double)t2);

            // The tail boundary contribution is compounded over the tail only.
            var lastPart = end.Last(t0, t1, t2, startIsTerm, endIsTerm, PeriodAt.Primo) * (decimal) Math.Pow((double)rateToUse, (double)t2);


            var result = firstPart + secondPart + lastPart;
            return result;
        }
        private static decimal Primo(decimal r, decimal t)
        {
            // Sum of r^1 through r^t; a factor of exactly 1 would divide by zero, so it returns
            // the term count t instead.
            var result = r == 1M ? t : (r * ((decimal)Math.Pow((double)r, (double)t) - 1)) / (r - 1);
            return result;
        }

        //t0 = (remainding) head term, i.e. the head term left
        //t1 = whole terms
        //t2 = term left of last tail
        private static decimal CalculateUltimo(decimal t0, decimal t1, decimal t2, decimal rateToUse, bool startIsTerm,
            bool endIsTerm, IPartialTerm start, IPartialTerm end)
        {
            // Unlike Primo, the head contribution is not compounded over the head itself, only
            // over the whole and tail terms.
            var firstPart = start.First(t0, t1, t2, startIsTerm, endIsTerm, PeriodAt.Ultimo) * (decimal)Math.Pow((double)rateToUse, (double)(t1 + t2));
            var secondPart = Ultimo(rateToUse, t1) * (decimal)Math.Pow((double)rateToUse, (double)t2);
            // The tail contribution is added without compounding.
            var lastPart = end.Last(t0, t1, t2, startIsTerm, endIsTerm, PeriodAt.Ultimo);
            
            return  firstPart + secondPart + lastPart;
        }

        private static decimal Ultimo(decimal r, decimal t)
        {
            // Sum of r^0 through r^(t-1): r 1.01 and t 2 give 0.0201 / 0.01 = 2.01; a factor of 1
            // again returns t.
            var result = r == 1M ? t : ((decimal)Math.Pow((double)r, (double)t) - 1) / (r - 1);
            return result;
        }


        public override string ToString()
        {
            return $"[{TermsPrYear} tpa, {MonthsInTerm} months, {PaidAt}, {PaymentPrTerm}]";
        }

        /// <summary>
        /// Fluent builder: each With method overwrites one setting and returns the same instance,
        /// and Build can be called repeatedly.
        /// </summary>
        public class Builder : IDepositBuilder
        {
            private readonly Payment _payment;

            private readonly int _tpa;

            private readonly PeriodAt _paidAt;

            private readonly Time.Dates.DateGenerator.IDateGenerator _dateGenerator;

            private IPartialTerm _startBoundary;

            private IPartialTerm _endBoundary;

            private Time.Dates.DayCount.IDayCountConvention _dayCountConvention;

            private Percent _rate;

            private Percent _inflation;

            private InterestRates.IInterestRateConvention _interestRateConvention;

            private DiscountFactors.IDiscountFactors _discountFactors;

            public Builder(Payment payment, int tpa, PeriodAt paidAt)
            {
                // Terms per year is checked by Validation.ValidTermsPrYear before anything is
                // stored.
                Validation.ValidTermsPrYear(tpa, nameof(tpa));
                _payment = payment;
                _tpa = tpa;
                _paidAt = paidAt;
                // Defaults: broken terms allowed at both ends, Actual/Actual day count, zero rate
                // and inflation, CompoundsToAnnual and pass-through discount factors.
                _startBoundary = new AllowBrokenTerm();
                _endBoundary = new AllowBrokenTerm();

                //Caching to ensure reuse of sameobjects
                _dateGenerator = new Time.Dates.DateGenerator.DateGeneratorCache(new Time.Dates.DateGenerator.DateGenerator(tpa, 0, 0, Time.Dates.FirstTermRules.PassThrough));
                _dayCountConvention = new Time.Dates.DayCount.DayCountConventionActualActual();
                _inflation = Percent.Zero;
                _rate = Percent.Zero;
                _interestRateConvention =
                    InterestRates.InterestRateConventions
                        .CompoundsToAnnual;
                _discountFactors = new DiscountFactors.DiscountFactorsRepositoryPassThrough();

                
            }

            public IDepositBuilder WithDayCountConvention(Time.Dates.DayCount.IDayCountConvention convention)
            {
                _dayCountConvention = convention;

                return this;
            }

            public IDepositBuilder WithInflation(Percent inflation)
            {
                _inflation = inflation;
                return this;
            }

            public IDepositBuilder WithRate(Percent rate)
            {
                _rate = rate;
                return this;
            }

            public IDepositBuilder WithInterestRateConvention(InterestRates.IInterestRateConvention convention)
            {
                _interestRateConvention = convention;
                return this;
            }

            public IDepositBuilder WithDiscountFactors(DiscountFactors.IDiscountFactors factors)
            {
                _discountFactors = factors;
                return this;
            }

            public IDepositBuilder WithStartBoundary(IPartialTerm startBoundary)
            {
                _startBoundary = startBoundary;
                return this;
            }

            public IDepositBuilder WithEndBoundary(IPartialTerm endBoundary)
            {
                _endBoundary = endBoundary;
                return this;
            }

          

            /// <summary>
            /// Passes the builder itself, which becomes the calculator's GetBuilder.
            /// </summary>
            public DepositCalculator Build()
            {
                return new DepositCalculator(_payment, _tpa,_paidAt,
                    _rate,_inflation,
                    _dateGenerator,
                    _dayCountConvention,
                    _discountFactors,
                    _interestRateConvention,
                    _startBoundary,_endBoundary,
                    this);
            }
        }
    }
}
