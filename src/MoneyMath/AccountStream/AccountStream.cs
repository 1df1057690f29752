/*
 * Configures and runs a savings account projection. The nested Builder collects the period, the
 * day-count, interest and summary conventions, the rate and inflation series, deposits and single
 * payments, and fills in defaults. Build then passes everything to the private constructor. The
 * constructor turns each single payment into a SinglePayment statement and hands all inputs to
 * AccountStreamCalculator.Calculate, whose statements are kept in Calculator. Every With method
 * returns the same builder, so calls chain in any order before Build; later calls either replace
 * or add to earlier settings, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvezo.Core.BasicTypes;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.InterestRates;
using Elvezo.Core.NegativBalance;
using Elvezo.Core.PaymentStatus;
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Dates.DayCount;

namespace Elvezo.Core.MoneyMath.AccountStream
{

    /// Beregner for et konto
    public class AccountStream
    {
        /// <summary>
        /// Statements from AccountStreamCalculator.Calculate for the whole period from the
        /// builder's from to to, wrapped in CachePaymentStatments.
        /// </summary>
        public CachePaymentStatments Calculator { get; }


        /// Builderen for alle parameterne til kontoen
        public IAccountStreamBuilder GetBuilder { get; }

        private AccountStream(DateTime from,
            DateTime to,
            IDayCountConvention dayCountConvention,
            IDateGenerator dateGenerator,
            IInterestRateConvention interestRateConvention,
            IDateGenerator summaryDateGenerator,
            PaymentAmountSeries singlePayments,
            DepositTimeSeries deposits,
            PercentTimeSeries inflation,
            PercentTimeSeries interestRates,
            IDiscountFactors discountFactors,
            bool showAllEvents,
            INegativBalanceHandler negativBalance,
            IAccountStreamBuilder builder)
        {
            GetBuilder = builder;
            // Each single payment becomes a SinglePayment statement whose time point carries the
            // SingleDeposit event, so the calculator can place it as an event point and group it
            // by time.
            var single = singlePayments.Series.Select(x => (IPaymentStatement)new SinglePayment(
                new TimePoint(x.AtTime, new[] { TimeEvent.SingleDeposit }), x.Payment, TermType.SinglePayment)).ToArray();
            // Only the summary generator's TermsPrYear reaches the calculator, which builds its
            // own ultimo generator from that frequency.
            Calculator = new CachePaymentStatments(AccountStreamCalculator.Calculate(from, to, dayCountConvention,
                (TermsPrYear)summaryDateGenerator.TermsPrYear, deposits, interestRates, inflation,
                interestRateConvention, discountFactors, single));
        }


        /// <summary>
        /// Collects account parameters in mutable fields; nothing is validated or computed until
        /// Build.
        /// </summary>
        public class Builder : IAccountStreamBuilder
        {
            private readonly DateTime _from;
            private readonly DateTime _to;

            private readonly IDateGenerator _generalDateGenerator;

            private IDayCountConvention _generalDayCountConvention;

            private IDateGenerator _summaryDateGenerator;

            private IInterestRateConvention _interestRateConvention;

            private IDiscountFactors _discountFactors;

            /// <summary>
            /// Rates keyed by the date from which they apply; a rate given without a date is stored
            /// under DateTime.MinValue.
            /// </summary>
            private readonly Dictionary<DateTime, Percent> _inflation = new Dictionary<DateTime, Percent>();
            private readonly Dictionary<DateTime, Percent> _interestRates = new Dictionary<DateTime, Percent>();

            private DepositTimeSeries _deposits;
            private PaymentAmountSeries _singlePayments;

            /// <summary>
            /// When set by WithInflationRates(PercentTimeSeries), Build uses this series as it
            /// stands and ignores the _inflation dictionary.
            /// </summary>
            private PercentTimeSeries _inflationSeries = null;

            /// <summary>
            /// When set by WithInterestRates(PercentTimeSeries), Build uses this series as it
            /// stands and ignores the _interestRates dictionary.
            /// </summary>
            private PercentTimeSeries _interestSeries = null;

            private bool _showAllEvents;

            private INegativBalanceHandler _negativBalanceHandler;

            /// <summary>
            /// Payments added one at a time; Build appends them after the entries of
            /// _singlePayments.
            /// </summary>
            private readonly List<IPaymentStatus> _singlePaymentsL;

            /// <summary>
            /// Defaults: Actual/Actual day count, Ultimo(1) summaries, compounding to term, no
            /// deposits or single payments and a minus-balance-allowing handler; discount factors
            /// stay null so Build can derive them from inflation.
            /// </summary>
            public Builder(DateTime from, DateTime to)
            {
                _from = from;
                _to = to;
                _generalDateGenerator = new DateGenerator(12, firstTermRule: FirstTermRules.PassThrough);
                _generalDayCountConvention = new DayCountConventionActualActual();
                _summaryDateGenerator = DateGenerator.Ultimo(1);
                _interestRateConvention = new CompoundsToTermInterestRateConvention();
                _deposits = DepositTimeSeries.NoPayments;
                _singlePayments = PaymentAmountSeries.NoPayments;
                _singlePaymentsL = new List<IPaymentStatus>();
                _discountFactors = null;
                _showAllEvents = false;
                _negativBalanceHandler = new AllowMinusBalanceHandler();
            }

            public IAccountStreamBuilder WithGeneralDayCountConvention(IDayCountConvention convention)
            {
                _generalDayCountConvention = convention;
                return this;
            }

            public IAccountStreamBuilder WithSummaryAt(IDateGenerator summary)
            {
                _summaryDateGenerator = summary;
                return this;
            }

            public IAccountStreamBuilder WithInterestRateConvention(IInterestRateConvention interestRateConvention)
            {
                _interestRateConvention = interestRateConvention;
                return this;
            }

            public IAccountStreamBuilder WithInterestRates(PercentTimeSeries rates)
            {
                _interestSeries = rates;
                return this;
            }

            /// <summary>
            /// Sets a flat rate under DateTime.MinValue; a second call overwrites the first, and a
            /// series given through WithInterestRates(PercentTimeSeries) takes precedence at Build.
            /// </summary>
            public IAccountStreamBuilder WithInterestRates(Percent rate)
            {
                var key = DateTime.MinValue;
                if (_interestRates.ContainsKey(key))
                {
                    _interestRates[key] = rate;
                }
                else
                {
                    _interestRates.Add(key, rate);
                }

                return this;
            }

            /// <summary>
            /// Adds a rate that applies from date; a repeated date overwrites. For example,
            /// WithInterestRates(2%) followed by WithInterestRatesFrom(d, 3%) leaves two entries:
            /// MinValue→2% and d→3%.
            /// </summary>
            public IAccountStreamBuilder WithInterestRatesFrom(DateTime date, Percent rate)
            {

                var key = date;

                if (_interestRates.ContainsKey(key))
                {
                    _interestRates[key] = rate;
                }
                else
                {
                    _interestRates.Add(key, rate);
                }

                return this;
            }

            public IAccountStreamBuilder WithInflationRates(PercentTimeSeries rates)
            {
                _inflationSeries = rates;
                return this;
            }

            /// <summary>
            /// Flat inflation under DateTime.MinValue, overwritten by a repeat call; an inflation
            /// series set through the other overload takes precedence at Build.
            /// </summary>
            public IAccountStreamBuilder WithInflationRates(Percent rate)
            {
                var key = DateTime.MinValue;
                if (_inflation.ContainsKey(key))
                {
                    _inflation[key] = rate;
                }
                else
                {
                    _inflation.Add(key, rate);
                }

                return this;
            }

            /// <summary>
            /// Adds inflation from date; a repeated date overwrites the earlier value.
            /// </summary>
            public IAccountStreamBuilder WithInflationRatesFrom(DateTime date, Percent rate)
            {

                var key = date;

                if (_inflation.ContainsKey(key))
                {
                    _inflation[key] = rate;
                }
                else
                {
                    _inflation.Add(key, rate);
                }

                return this;
            }

            public IAccountStreamBuilder WithDiscountFactors(IDiscountFactors discountFactors)
            {
                _discountFactors = discountFactors;
                return this;
            }

            /// <summary>
            /// Replaces the series, but payments added through WithSinglePayments(DateTime,
            /// Payment) are still appended at Build.
            /// </summary>
            public IAccountStreamBuilder WithSinglePayments(PaymentAmountSeries amountSeries)
            {
                _singlePayments = amountSeries;
                return this;
            }

            public IAccountStreamBuilder WithNegativBalanceAllowed(INegativBalanceHandler negativBalanceAllowed)
            {
                _negativBalanceHandler = negativBalanceAllowed;
                return this;
            }

            public IAccountStreamBuilder WithSinglePayments(DateTime atTime, Payment payment)
            {
                _singlePaymentsL.Add(new PrioriPaymentStatus(payment, atTime));
                return this;

            }

            /// <summary>
            /// Replaces the series with one built from the given statuses.
            /// </summary>
            public IAccountStreamBuilder WithSinglePayments(IEnumerable<IPaymentStatus> amountSeries)
            {
                _singlePayments = new PaymentAmountSeries(amountSeries);
                return this;
            }

            /// <summary>
            /// Replaces every deposit entry gathered so far.
            /// </summary>
            public IAccountStreamBuilder WithDeposits(DepositTimeSeries deposits)
            {
                _deposits = deposits;
                return this;
            }

            /// <summary>
            /// Copies the existing entries into a new series and appends one, so deposits
            /// accumulate; WithDeposit, WithDepositFrom and WithDepositUntil do the same, using
            /// MinValue and MaxValue as open ends.
            /// </summary>
            public IAccountStreamBuilder WithDepositBetween(DateTime from, DateTime to, Deposit deposit)
            {
                _deposits = new DepositTimeSeries(new List<DepositEntry>(_deposits.Entries)
                    {new DepositEntry(from, to, deposit)});
                return this;
            }

            public IAccountStreamBuilder WithNoDeposits()
            {
                _deposits = DepositTimeSeries.NoPayments;
                return this;
            }

            public IAccountStreamBuilder WithDeposit(Deposit deposit)
            {
                _deposits = new DepositTimeSeries(new List<DepositEntry>(_deposits.Entries)
                    {new DepositEntry(DateTime.MinValue, DateTime.MaxValue, deposit)});
                return this;
            }

            public IAccountStreamBuilder WithDepositFrom(DateTime from, Deposit deposit)
            {
                _deposits = new DepositTimeSeries(new List<DepositEntry>(_deposits.Entries)
                    {new DepositEntry(from, DateTime.MaxValue, deposit)});
                return this;
            }

            public IAccountStreamBuilder WithDepositUntil(DateTime until, Deposit deposit)
            {
                _deposits = new DepositTimeSeries(new List<DepositEntry>(_deposits.Entries)
                    {new DepositEntry(DateTime.MinValue, until, deposit)});
                return this;
            }

            public IAccountStreamBuilder WithDeposits(Deposit deposit)
            {
                _deposits = deposit;
                return this;
            }

            public IAccountStreamBuilder WithShowAllEvents(bool showAllEvents)
            {
                _showAllEvents = showAllEvents;
                return this;
            }

            public AccountStream Build()
            {
                // Zero defaults at DateTime.MinValue guarantee that the dictionary-built series
                // have at least one point.
                if (_inflation.Count == 0)
                {
                    _inflation.Add(DateTime.MinValue, Percent.Zero);
                }

                if (_interestRates.Count == 0)
                {
                    _interestRates.Add(DateTime.MinValue, Percent.Zero);
                }
                // An explicitly set series wins over the dictionary entries.
                var inflationSeries = _inflationSeries ?? new PercentTimeSeries(_inflation.Select(x => SeriesElement.Create(x.Key, x.Value)).Build());
                var interestSeries = _interestSeries ?? new PercentTimeSeries(_interestRates.Select(x => SeriesElement.Create(x.Key, x.Value)).Build());


                // Discount factors are derived from inflationSeries, with each percent turned into
                // a fraction and compounded annually, so an inflation series set explicitly also
                // drives discounting.
                if (_discountFactors == null && _inflation.Count != 0)
                {
                    if (_inflation.Count != 0)
                    {
                        _discountFactors = new DiscountFactorsRepository(inflationSeries.TimeSeries.Select(x =>
                            SeriesElement.Create(x.Time, x.Value.ToFraction)).Build(), InterestRateConventions.CompoundsToAnnual);
                    }
                    else
                    {
                        _discountFactors = new DiscountFactorsRepositoryPassThrough();
                    }
                }

                // Merges the individually added payments after those in _singlePayments.
                if (_singlePaymentsL.Any())
                {

                    _singlePayments = new PaymentAmountSeries(_singlePayments.Series.Concat(_singlePaymentsL));
                }

                return new AccountStream(_from, _to,
                    _generalDayCountConvention,
                    _generalDateGenerator,
                    _interestRateConvention,
                    _summaryDateGenerator,
                    _singlePayments,
                    _deposits,
                    inflationSeries,
                    interestSeries,
                    _discountFactors,
                    _showAllEvents,
                    _negativBalanceHandler,
                    this
                );
            }


        }
    }
}
