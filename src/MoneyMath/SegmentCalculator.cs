/*
 * Projects a savings balance over a date range and reports it as payment statements.
 * SegmentCalculator merges summary dates, the start and end, single payments, rate and inflation
 * changes, and deposit starts and ends into one ordered timeline. It then walks that timeline:
 * each step compounds the balance at the real rate for the elapsed terms, adds recurring deposits
 * accrued since they were last booked, adds any single payments, and at summary points yields
 * deposit, interest and balance statements. The nested Builder collects settings with defaults and
 * constructs the calculator, which wraps its lazy result in a CachePaymentStatments.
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
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.MoneyMath
{
    /// <summary>
    /// Turns dates into time points that each carry exactly one event.
    /// </summary>
    public static class SegmentUtil
    {
        public static IEnumerable<TimePoint> ToTimeSegment(this IEnumerable<DateTime> times, TimeEvent typeOfSegment) =>
            times.Select(x => new TimePoint(x, new[] { typeOfSegment }));

        public static TimePoint ToTimeSegment(this DateTime time, TimeEvent typeOfSegment) =>
            new TimePoint(time, new[] { typeOfSegment });
    }

    public class SegmentCalculator
    {
        private readonly DateTime _from;
        private readonly DateTime _to;
        private readonly IDayCountConvention _generalDayCountConvention;
        private readonly IDateGenerator _generalDateGenerator;
        private readonly IInterestRateConvention _interestRateConvention;
        private readonly int _generalMonthsInTerm;
        private readonly IDateGenerator _summaryDateGenerator;
        private readonly PaymentAmountSeries _singlePayments;
        private readonly DepositTimeSeries _deposits;
        private readonly PercentTimeSeries _inflation;
        private readonly PercentTimeSeries _interestRates;
        private readonly IDiscountFactors _discountFactors;
        private readonly bool _showAllEvents;
        private readonly INegativBalanceHandler _negativBalance;

        /// <summary>
        /// Only Builder.Build calls this. It stores the settings and wraps the lazy statement
        /// sequence in a cache.
        /// </summary>
        private SegmentCalculator(
            DateTime from,
            DateTime to,
            IDayCountConvention generalDayCountConvention,
            IDateGenerator generalDateGenerator,
            IInterestRateConvention interestRateConvention,
            int generalMonthsInTerm,
            IDateGenerator summaryDateGenerator,
            PaymentAmountSeries singlePayments,
            DepositTimeSeries deposits,
            PercentTimeSeries inflation,
            PercentTimeSeries interestRates,
            IDiscountFactors discountFactors,
            bool showAllEvents,
            INegativBalanceHandler negativBalance,
            ISegmentCalculatorBuilder builder)
        {
            _from = from;
            _to = to;
            _generalDayCountConvention = generalDayCountConvention;
            _generalDateGenerator = generalDateGenerator;
            _interestRateConvention = interestRateConvention;
            _generalMonthsInTerm = generalMonthsInTerm;
            _summaryDateGenerator = summaryDateGenerator;
            _singlePayments = singlePayments;
            _deposits = deposits;
            _inflation = inflation;
            _interestRates = interestRates;
            _discountFactors = discountFactors;
            _showAllEvents = showAllEvents;
            _negativBalance = negativBalance;
            GetBuilder = builder;

            // CalculateInternal is an iterator, so none of its body runs until the sequence is
            // first enumerated, and that includes the from/to check.
            Calculator = new CachePaymentStatments(CalculateInternal(), true);
        }

        private IEnumerable<IPaymentStatement> CalculateInternal()
        {
            // from must be strictly before to, so equal dates also throw.
            if (_to <= _from)
                throw new ArgumentException($"to:{_to} must greater than from:{_from}.");

            decimal balance = 0;

            // Missing inputs fall back to a pass-through discount repository, no deposits, zero
            // rates and no single payments, so the walk below never works on null series.
            IDiscountFactors discountFactorRepository = _discountFactors ??
                                                        new DiscountFactorsRepositoryPassThrough();
            var payments = _deposits ?? DepositTimeSeries.NoPayments;
            var nominalRate = _interestRates ?? PercentTimeSeries.NoRate;
            var inflation = _inflation ?? PercentTimeSeries.NoRate;
            var principalPayments = _singlePayments ?? PaymentAmountSeries.NoPayments;


            // Single payments are grouped by their exact timestamp, and several payments at one
            // instant are summed when that date is reached.
            var principalByTime = principalPayments.Series.ToLookup(x => x.AtTime, x => x.Payment);

            // Collects every date where something happens, each tagged with its event, so one
            // instant may appear several times. Skip(1) drops the first element of what has been
            // concatenated up to that point, which is the first generated summary date whenever
            // the generator yields any. The final filter keeps only dates from _from to _to
            // inclusive.
            var allDates = _summaryDateGenerator.FromTo(_from, _to, false)
                .ToTimeSegment(TimeEvent.Summary)
                .Concat(new[]
                {
                    _from.ToTimeSegment(TimeEvent.Start),
                    _to.ToTimeSegment(TimeEvent.End)
                })
                .Concat(principalPayments.Series.Select(x => x.AtTime).ToTimeSegment(TimeEvent.SingleDeposit))
                .Skip(1)
                .Concat(nominalRate.TimeSeries.Ts.ToTimeSegment(TimeEvent.ChangeRate))
                .Concat(payments.Starts.ToTimeSegment(TimeEvent.DepositStart))
                .Concat(payments.Ends.ToTimeSegment(TimeEvent.DepositEnd))
                .Concat(inflation.TimeSeries.Ts.ToTimeSegment(TimeEvent.ChangeInflation))
                .Where(x => x.Time >= _from & x.Time <= _to).ToList();


            // These are the rates in force at the start. The inflation-adjusted yearly rate is
            // converted by the interest rate convention into a rate per term of
            // _generalMonthsInTerm months.
            var nr = nominalRate[_from];
            var i = inflation[_from];
            var realRatePrTerm =
                _interestRateConvention.TransformYearlyRateToTermRateDecimal(RealRate(nr, i).ToFraction,
                    _generalMonthsInTerm);
            // timeLast marks where interest was last accrued, and timeLastSummary marks where the
            // current reporting interval began.
            DateTime timeLast = _from;

            var timeLastSummary = _from;

            // These hold the deposits and interest accrued since the last emitted statements and
            // are reset after each set.
            decimal ratesSummary = 0;
            decimal depositsSummary = 0;

            // Builds one time point per distinct instant, in chronological order, carrying all
            // events at that instant, so each date is processed once.
            var dates = allDates.GroupBy(o => o.Time).OrderBy(o => o.Key)
                .Select(x => new TimePoint(x.Key, x.SelectMany(y => y.TimeEvent).ToArray())).ToList();

            var eventPoints = allDates.Where(x =>
                    !x.HasEvent(TimeEvent.Summary) &&
                    !x.HasEvent(TimeEvent.Start) &&
                    !x.HasEvent(TimeEvent.End))
                .JoinTimePoints();


            var intervals =
                _from.Summary(_to, _summaryDateGenerator)
                    .Select(x => new
                    {
                        Interval = x,
                        TimePoints = eventPoints.Where(x.IsInInterval).ToList()
                    })
                    .ToList();


            var zeroHit = false;
            // For each deposit entry, this is the instant from which its next accrual is measured.
            // It starts at the entry's start, or at _from if the entry began earlier, and is
            // indexed in step with payments.Entries.
            var lastDeposit = payments.Entries.Select(x => x.Interval.From < _from ? _from : x.Interval.From).ToArray();

            foreach (var segment in dates)
            {
                var time = segment.Time;
                var events = new HashSet<TimeEvent>(segment.TimeEvent);

                // Works on a copy so the segment's interest comes from the balance before this
                // step's additions.
                var balanceL = balance;

                // The number of terms between the previous step and this date, possibly
                // fractional, as counted by the day count convention.
                decimal terms = (decimal) _generalDayCountConvention
                    .PeriodsFromTo(timeLast, time.AsPrimo(), _generalDateGenerator);


                // Compound interest over the elapsed terms is balance × ((1 + r)^terms − 1). For
                // example, balance 1000, r 0.01 and 2 terms give 1000 × 0.0201 = 20.1. The power
                // is computed in double, so small rounding differences can appear.
                decimal rate = balance * ((decimal) Math.Pow((double) (realRatePrTerm + 1), (double) terms) - 1);
                decimal ratesSummaryL = 0;
                decimal depositSummaryL = 0;
                ratesSummaryL += rate;
                balanceL += rate;

                // Recurring deposits are booked only when time has passed since the previous step.
                if (terms != 0 & !zeroHit)
                {
                    // paymentNr is the position in payments.Entries. It must advance exactly once
                    // per entry, skipped ones included, or lastDeposit would be read for the wrong
                    // entry.
                    var paymentNr = 0;
                    foreach (var paymentEntry in payments.Entries)
                    {
                        if (!paymentEntry.Interval.IsInInterval(time) || paymentEntry.Deposit.Payment.IsZero())
                        {
                            paymentNr++;
                            continue;
                        }

                        // Each deposit is evaluated with the rate and inflation in force at the
                        // start of this segment.
                        var deposit = paymentEntry.Deposit.MakeBuilder()
                            .WithDayCountConvention(_generalDayCountConvention)
                            .WithDiscountFactors(_discountFactors)
                            .WithInflation(i)
                            .WithRate(nr)
                            .WithInterestRateConvention(_interestRateConvention)
                            .Build();
                        
                        if (deposit.PaymentPrTerm.IsZero())
                        {
                            paymentNr++;
                            continue;
                        }

                        // On a summary date that is neither one of the deposit's own term dates
                        // nor the instant one second before one, booking is deferred so the
                        // accrual runs on to a term date. The end date always books.
                        if (events.Contains(TimeEvent.Summary) && time != _to && !deposit.DateGenerator.IsTermDate(time) && !deposit.DateGenerator.IsTermDate(time.AddSeconds(1)))
                        {
                            paymentNr++;
                            continue;
                        }

                        // For deposits paid at the start of a period, a first-of-period date cuts
                        // the window off one second earlier, so the payment due at that instant
                        // falls into the next window.
                        var toTime = deposit.PaidAt == PeriodAt.Primo && time.IsPrimo()
                            ? time.AddSeconds(-1)
                            : time;

                        // Accrues the deposit from where it last stopped up to toTime and returns
                        // its nominal balance and the premium paid within that span.
                        var rates = deposit.CumulativeSum(lastDeposit[paymentNr], toTime);

                        

                        if (rates.NominalBalance != 0)
                        {
                            balanceL += rates.NominalBalance;


                            // The accrued amount beyond the premium is interest earned by the
                            // deposits themselves, so it goes into the interest summary.
                            var onlyRate = rates.NominalBalance - rates.NominalPremium;


                            ratesSummaryL += onlyRate;
                            depositSummaryL += rates.NominalPremium;
                        }


                        // The next window starts one second after this one ends, so no instant is
                        // counted twice.
                        lastDeposit[paymentNr++] = toTime.AddSeconds(1);
                    }
                }


                depositsSummary += depositSummaryL;
                ratesSummary += ratesSummaryL;
                balance = balanceL;

                // Single payments are converted to nominal amounts and added after this segment's
                // interest, so they earn only from this date on. A SinglePayment statement is
                // yielded immediately.
                if (events.Contains(TimeEvent.SingleDeposit))
                {
                    decimal amountNominal = 0;
                    foreach (var amount in principalByTime[time])
                        amountNominal += amount.AsNominal(time, discountFactorRepository).Amount;

                    balance += amountNominal;
                    yield return new SinglePayment
                    (
                        new TimePoint(time, events.ToArray()),
                        amountNominal,
                        TermType.SinglePayment
                    );
                    depositsSummary += amountNominal;
                }

                // New rates take effect only after the segment ending here has been accrued at the
                // old rate.
                if (events.Contains(TimeEvent.ChangeInflation) || events.Contains(TimeEvent.ChangeRate))
                {
                    i = inflation[time];
                    nr = nominalRate[time];
                    realRatePrTerm =
                        _interestRateConvention.TransformYearlyRateToTermRateDecimal(RealRate(nr, i).ToFraction,
                            _generalMonthsInTerm);
                }

                // Statements are emitted at the start and end, at summary dates where time has
                // elapsed, or at every date when _showAllEvents is set. The & binds tighter than
                // ||.
                if (_showAllEvents || terms != 0 & events.Contains(TimeEvent.Summary) ||
                    events.Contains(TimeEvent.Start) ||
                    events.Contains(TimeEvent.End))
                {
                    var fromPoint = new TimePoint(timeLastSummary, new TimeEvent[0]);
                    var toPoint = new TimePoint(time, events.ToArray());

                    var interval = new TimePointInterval(fromPoint, toPoint);

                    // Amounts are reported as computed when the current inflation is zero or at
                    // the start date. Otherwise they pass through PaidAt(_from), which ties them
                    // to the start date.
                    yield return new DepositStatement(interval,
                        i == Percent.Zero | time == _from ? depositsSummary : depositsSummary.PaidAt(_from),
                        TermType.Deposit);

                    yield return new InterestRate(interval,
                        i == Percent.Zero | time == _from ? ratesSummary : ratesSummary.PaidAt(_from),
                        TermType.Interest);


                    yield return new Balance(toPoint,
                        i == Percent.Zero | time == _from ? balance : balance.PaidAt(_from),
                        TermType.Balance);


                    ratesSummary = 0;
                    depositsSummary = 0;


                    // The end date finishes the sequence.
                    if (events.Contains(TimeEvent.End))
                        yield break;

                    // The next reporting interval starts at this date's AsPrimo value.
                    timeLastSummary = time.AsPrimo();
                }


                // Interest for the next step is measured from here.
                timeLast = time.AsPrimo();
            }
        }

        /// <summary>
        /// Real rate by the Fisher relation (1 + nominal) / (1 + inflation) − 1, treating both as
        /// fractions. For example, 0.05 nominal and 0.02 inflation give 1.05 / 1.02 − 1 ≈ 0.0294.
        /// </summary>
        private static Percent RealRate(Percent nr, Percent i)
        {
            return Percent.FromFraction((1m + nr) / (1m + i) - 1m);
        }

        public CachePaymentStatments Calculator { get; }

        public ISegmentCalculatorBuilder GetBuilder { get; }

        /// <summary>
        /// Fluent builder in which each With method changes this instance and returns it. Build
        /// reads whatever settings have been collected so far.
        /// </summary>
        public class Builder : ISegmentCalculatorBuilder
        {
            private readonly DateTime _from;
            private readonly DateTime _to;
            private readonly IDateGenerator _generalDateGenerator;
            private readonly int _generalMonthsInTerm;
            
            private IDayCountConvention _generalDayCountConvention;
            private IDateGenerator _summaryDateGenerator;
            private IInterestRateConvention _interestRateConvention;
            private IDiscountFactors _discountFactors;
            private DepositTimeSeries _deposits;
            private PaymentAmountSeries _singlePayments;
            private bool _showAllEvents;
            private INegativBalanceHandler _negativBalanceHandler;
            private readonly List<IPaymentStatus> _singlePaymentsL;
            private readonly Dictionary<DateTime, Percent> _inflation = new Dictionary<DateTime, Percent>();
            private readonly Dictionary<DateTime, Percent> _interestRates = new Dictionary<DateTime, Percent>();
            private PercentTimeSeries _inflationSeries = null;
            private PercentTimeSeries _interestSeries = null;

            /// <summary>
            /// Defaults are one-month terms, Actual/Actual day count, a compounding rate
            /// convention, no deposits or single payments, a negative balance allowed, and no
            /// discount factors, which are then derived at Build.
            /// </summary>
            public Builder(DateTime from, DateTime to)
            {
                _from = from;
                _to = to;
                _generalMonthsInTerm = 1;
                _generalDateGenerator = new DateGenerator(12, 0, 0, FirstTermRules.PassThrough);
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

            public ISegmentCalculatorBuilder WithGeneralDayCountConvention(IDayCountConvention convention)
            {
                _generalDayCountConvention = convention;
                return this;
            }

            public ISegmentCalculatorBuilder WithSummaryAt(IDateGenerator summary)
            {
                _summaryDateGenerator = summary;
                return this;
            }

            public ISegmentCalculatorBuilder WithInterestRateConvention(IInterestRateConvention interestRateConvention)
            {
                _interestRateConvention = interestRateConvention;
                return this;
            }

            public ISegmentCalculatorBuilder WithInterestRates(PercentTimeSeries rates)
            {
                _interestSeries = rates;
                return this;
            }

            /// <summary>
            /// An undated rate is stored under DateTime.MinValue, making it the rate in force from
            /// the beginning; calling this again replaces it.
            /// </summary>
            public ISegmentCalculatorBuilder WithInterestRates(Percent rate)
            {
                var date = DateTime.MinValue;
                if (_interestRates.ContainsKey(date))
                {
                    _interestRates[date] = rate;
                }
                else
                    _interestRates.Add(date, rate);

                return this;
            }

            /// <summary>
            /// Adds or replaces the rate taking effect at date. A whole series passed to
            /// WithInterestRates overrides all dated entries at Build.
            /// </summary>
            public ISegmentCalculatorBuilder WithInterestRatesFrom(DateTime date, Percent rate)
            {
                if (_interestRates.ContainsKey(date))
                {
                    _interestRates[date] = rate;
                }
                else
                    _interestRates.Add(date, rate);

                return this;
            }


            public ISegmentCalculatorBuilder WithInflationRates(PercentTimeSeries rates)
            {
                _inflationSeries = rates;
                return this;
            }

            /// <summary>
            /// Follows the same scheme as interest rates, keeping undated inflation under
            /// DateTime.MinValue.
            /// </summary>
            public ISegmentCalculatorBuilder WithInflationRates(Percent rate)
            {
                var date = DateTime.MinValue;
                if (_inflation.ContainsKey(date))
                {
                    _inflation[date] = rate;
                }
                else
                    _inflation.Add(date, rate);

                return this;
            }

            public ISegmentCalculatorBuilder WithInflationRatesFrom(DateTime date, Percent rate)
            {
                if (_inflation.ContainsKey(date))
                {
                    _inflation[date] = rate;
                }
                else
                    _inflation.Add(date, rate);

                return this;
            }


            public ISegmentCalculatorBuilder WithDiscountFactors(IDiscountFactors discountFactors)
            {
                _discountFactors = discountFactors;
                return this;
            }

            public ISegmentCalculatorBuilder WithSinglePayments(PaymentAmountSeries amountSeries)
            {
                _singlePayments = amountSeries;
                return this;
            }

            public ISegmentCalculatorBuilder WithNegativBalanceAllowed(INegativBalanceHandler negativBalanceAllowed)
            {
                _negativBalanceHandler = negativBalanceAllowed;
                return this;
            }

            /// <summary>
            /// These payments are kept in a separate list that is merged at Build, so they survive
            /// a later call that replaces the whole single payment series.
            /// </summary>
            public ISegmentCalculatorBuilder WithSinglePayments(DateTime atTime, Payment payment)
            {
                _singlePaymentsL.Add(new PrioriPaymentStatus(payment, atTime));
                return this;
            }
            
            public ISegmentCalculatorBuilder WithSinglePayments(IEnumerable<IPaymentStatus> amountSeries)
            {
                _singlePayments = new PaymentAmountSeries(amountSeries);
                return this;
            }

            public ISegmentCalculatorBuilder WithDeposits(DepositTimeSeries deposits)
            {
                _deposits = deposits;
                return this;
            }
            
            /// <summary>
            /// Appends an entry to a copy of the current deposit entries, whereas WithDeposits
            /// replaces the series.
            /// </summary>
            public ISegmentCalculatorBuilder WithDepositBetween(DateTime from, DateTime to, Deposit deposit)
            {
                _deposits = new DepositTimeSeries(new List<DepositEntry>(_deposits.Entries)
                {
                    new DepositEntry(from, to, deposit)
                });
                return this;
            }
            
            public ISegmentCalculatorBuilder WithNoDeposits()
            {
                _deposits = DepositTimeSeries.NoPayments;
                return this;
            }
            
            /// <summary>
            /// Appends a deposit with no start or end limit.
            /// </summary>
            public ISegmentCalculatorBuilder WithDeposit(Deposit deposit)
            {
                _deposits = new DepositTimeSeries(new List<DepositEntry>(_deposits.Entries)
                {
                    new DepositEntry(DateTime.MinValue, DateTime.MaxValue, deposit)
                });
                return this;
            }

            public ISegmentCalculatorBuilder WithDepositFrom(DateTime @from, Deposit deposit)
            {
                _deposits = new DepositTimeSeries(new List<DepositEntry>(_deposits.Entries)
                {
                    new DepositEntry(from, DateTime.MaxValue, deposit)
                });
                return this;
            }

            public ISegmentCalculatorBuilder WithDepositUntil(DateTime until, Deposit deposit)
            {
                _deposits = new DepositTimeSeries(new List<DepositEntry>(_deposits.Entries)
                {
                    new DepositEntry(DateTime.MinValue, until, deposit)
                });
                return this;
            }

            /// <summary>
            /// Replaces all deposits with this one through Deposit's conversion to
            /// DepositTimeSeries.
            /// </summary>
            public ISegmentCalculatorBuilder WithDeposits(Deposit deposit)
            {
                _deposits = deposit;
                return this;
            }

            public ISegmentCalculatorBuilder WithShowAllEvents(bool showAllEvents)
            {
                _showAllEvents = showAllEvents;
                return this;
            }

            public SegmentCalculator Build()
            {
                // When no rates were given, zero from DateTime.MinValue is used, so both series
                // have a value from the earliest date.
                if (_inflation.Count == 0)
                {
                    _inflation.Add(DateTime.MinValue, Percent.Zero);
                }

                if (_interestRates.Count == 0)
                {
                    _interestRates.Add(DateTime.MinValue, Percent.Zero);
                }

                // An explicitly supplied series takes precedence over dated entries.
                var inflation = _inflationSeries ??
                                new PercentTimeSeries(_inflation.Select(x => SeriesElement.Create(x.Key, x.Value))
                                    .Build());

                var interestRates = _interestSeries ??
                                    new PercentTimeSeries(_interestRates.Select(x => SeriesElement.Create(x.Key, x.Value))
                                        .Build());

                // If no discount factors were supplied, they are derived from the inflation series
                // with annual compounding.
                if (_discountFactors == null & _inflation.Count != 0)
                {
                    if (_inflation.Count != 0)
                    {
                        _discountFactors =
                            new DiscountFactorsRepository(inflation.TimeSeries.Select(x =>
                                    SeriesElement.Create(x.Time, x.Value.ToFraction))
                                .Build(),
                                InterestRateConventions.CompoundsToAnnual);
                    }
                    else
                    {
                        _discountFactors = new DiscountFactorsRepositoryPassThrough();
                    }
                }


                // Individually added single payments are appended to the series.
                if (_singlePaymentsL.Any())
                {
                    _singlePayments = new PaymentAmountSeries(_singlePayments.Series.Concat(_singlePaymentsL));
                }

                // The builder passes itself, so the calculator exposes it as GetBuilder.
                return new SegmentCalculator(
                    _from,
                    _to,
                    _generalDayCountConvention,
                    _generalDateGenerator,
                    _interestRateConvention,
                    _generalMonthsInTerm,
                    _summaryDateGenerator,
                    _singlePayments,
                    _deposits,
                    inflation,
                    interestRates,
                    _discountFactors,
                    _showAllEvents,
                    _negativBalanceHandler,
                    this);
            }
        }
    }
}
