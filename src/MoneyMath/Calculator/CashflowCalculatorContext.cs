/*
 * Builds the term-by-term timeline that cashflow calculations step through. The nested Builder
 * collects deposits, stops, interest, inflation, growth and output settings, fills in defaults and
 * a discount-factor model, and derives real rates before it calls the private constructor. The
 * constructor turns the annual series into per-term rates. When inflation is present, it uses the
 * output format and whether each deposit is defined as real to decide whether inflation factors
 * must be compounded and whether they are inverted. Calculate then merges every relevant date into
 * one sorted event table and lazily yields one ContextTerm per gap between consecutive dates,
 * carrying period lengths, inflation factors and the primo growth factor.
 */
using Elvezo.Core.BasicTypes;
using Elvezo.Core.MoneyMath.Calculator.DepositStop;
using Elvezo.Core.MoneyMath.Calculator.InterestRates;
using Elvezo.Core.MoneyMath.Calculator.Term;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Dates.DayCount;
using Elvezo.Core.Time.Dates.Period;
using Elvezo.Core.Time.Months;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvezo.Core.MoneyMath.Calculator
{
    /// <summary>
    /// All properties are set in the private constructor, which only the nested Builder calls;
    /// Calculate reads them but never changes them, so it can be run repeatedly for different date
    /// ranges.
    /// </summary>
    public class CashflowCalculatorContext
    {
        /// <summary>
        /// Primo is the action evaluated at the start of each term and Ultimo the one evaluated at
        /// its end, as CashflowCalculatorGrowth uses them.
        /// </summary>
        public ICashflowAction Primo { get; }
        public IDepositStop PrimoStop { get; }
        public ICashflowAction Ultimo { get; }
        public IDepositStop UltimoStop { get; }
        public PercentTimeSeries Rates { get; }
        public PercentTimeSeries Inflation { get; }
        public PercentTimeSeries RealRates { get; }
        public ICalculateRate RateCalculator { get; }
        /// <summary>
        /// True exactly when an inflation series was supplied.
        /// </summary>
        public bool HasInflation { get; private set; }
        public IDateGenerator DateGenerator { get; }

        public PercentTimeSeries PrTermNominalRates { get; }
        public PercentTimeSeries PrTermRealRates { get; }
        public PercentTimeSeries PrTermInflation { get; }
        /// <summary>
        /// The per-term series used for each term: nominal rates by default, switched to real rates
        /// only for present-value output with inflation.
        /// </summary>
        public PercentTimeSeries PrTermRatesToUse { get; }
        /// <summary>
        /// When true, the primo factor handed to each term is the inverse of the accumulated
        /// inflation factor, which deflates a nominally defined action.
        /// </summary>
        public bool BackPrimo { get; }
        public bool BackUltimo { get; }

        public Rounding Rounding { get; }
        public IDayCountConvention DayConvention { get; }
        public TermsPrYear TermsPrYear { get; }
        public ICashflowCalculatorContextBuilder GetBuilder { get; }
        /// <summary>
        /// Only read by TransformCashflowAction, and only when inflation is set.
        /// </summary>
        public DiscountFactors.IDiscountFactors DiscountFactors { get; }
        public bool IsNominal { get; }
        /// <summary>
        /// Extra dates added through Builder.WithEvents; Calculate merges them into the event table
        /// under their own term type.
        /// </summary>
        public IDictionary<TermType, IList<DateTime>> ExtraEvents { get; }
        /// <summary>
        /// After construction this holds per-application-period growth rates, not the series as it
        /// was given.
        /// </summary>
        public PercentTimeSeries PrimoGrowth { get; }
        public TermsPrYear PrimoGrowthApply { get; }
        public IDateGenerator PrimoGrowthDateGenerator { get; }

        public bool CalculateDiscountFactors { get; }

        /// <summary>
        /// Without inflation the action is returned unchanged; otherwise it is transformed from
        /// fromTime using the discount factors and rounding.
        /// </summary>
        public ICashflowAction TransformCashflowAction(ICashflowAction action, DateTime fromTime) =>
            (Inflation == null) ? action : action.Transform(fromTime, DiscountFactors, Rounding);

        /// <summary>
        /// Yields fromTime only for present-value output with inflation; nominal output or no
        /// inflation gives null.
        /// </summary>
        public DateTime? PresentTime(DateTime fromTime) => HasInflation && !IsNominal ? fromTime : null;
        
        private CashflowCalculatorContext(
            ICashflowAction primo,
            IDepositStop primoStop,
            ICashflowAction ultimo,
            IDepositStop ultimoStop,
            PercentTimeSeries rates,
            PercentTimeSeries inflation,
            PercentTimeSeries realRates,
            Rounding rounding,
            ICalculateRate calculateRate,
            TermsPrYear termsPrYear,
            IDayCountConvention dayCountConvention,
            DiscountFactors.IDiscountFactors discountFactors,
            bool isNominal,
            IDictionary<TermType, IList<DateTime>> extraEvents,
            PercentTimeSeries growth,
            TermsPrYear growthApply,
            ICashflowCalculatorContextBuilder builder
            )
        {
            Primo = primo;
            PrimoStop = primoStop;
            Ultimo = ultimo;
            UltimoStop = ultimoStop;
            Rates = rates;
            Inflation = inflation;
            RealRates = realRates;
            Rounding = rounding;
            DayConvention = dayCountConvention;
            GetBuilder = builder;
            DiscountFactors = discountFactors;
            IsNominal = isNominal;
            ExtraEvents = extraEvents;
            TermsPrYear = termsPrYear;
            RateCalculator = calculateRate;
            PrimoGrowth = growth;
            PrimoGrowthApply = growthApply;
            // Built whether or not growth is set, because PrimoGrowthApply has a builder default
            // of once a year.
            PrimoGrowthDateGenerator = DateGeneratorFactory.GetGenerator(PrimoGrowthApply);

            // BACKWARD COMPATIBILITY: If a growth is there convert back into termsPrYear
            if (PrimoGrowth != null)
            {
                // Growth is always converted with the compound calculator at the
                // growth-application frequency, independent of the configured RateCalculator.
                PrimoGrowth = CashflowCalculatorUtils.ConvertToTermRate(PrimoGrowth, CalculateRateFactory.Compound, PrimoGrowthApply);
            }

            HasInflation = Inflation != null;
            DateGenerator = DateGeneratorFactory.GetGenerator(TermsPrYear);
            // Per-term rates use the configured RateCalculator, which the builder defaults to the
            // simple calculator.
            PrTermNominalRates = CashflowCalculatorUtils.ConvertToTermRate(Rates, this.RateCalculator, TermsPrYear);
            // RealRates is null when there is no inflation or the inflation is constantly zero;
            // the fallback further down relies on that.
            PrTermRealRates = CashflowCalculatorUtils.ConvertToTermRate(RealRates, this.RateCalculator, TermsPrYear);
            
            // Without inflation this stays null, but it is only read inside the
            // CalculateDiscountFactors branch of Calculate, which needs inflation.
            PrTermInflation = Inflation;
            PrTermRatesToUse = PrTermNominalRates;
            BackPrimo = false;
            BackUltimo = false;
            CalculateDiscountFactors = false;
            
            // These local flags only feed CalculateDiscountFactors; they do not change the rate
            // series. Real deposits in nominal output therefore get uninverted factors, which
            // inflate them.
            bool useRealRates = false;
            bool useRealRatesUltimo = false;
            if (Inflation != null)
            {
                PrTermInflation =
                    CashflowCalculatorUtils.ConvertToTermRate(Inflation, CalculateRateFactory.Compound, TermsPrYear);

                
                // Check if real or nominal 
                var primoIsReal = Primo.DefinedAsReal();
                var ultimoIsReal = Ultimo.DefinedAsReal();

                
                // BackPrimo / BackUltimo are if the primo/ultimo is fixed evaluator meaning we need to undo inflation.
                if (IsNominal)
                {
                    // Only an explicit true sets the flag.
                    if (primoIsReal == true) // Deposits given as real but needs to be reported as nominal.
                    {
                        useRealRates = true;
                    }

                    if (ultimoIsReal == true) // Deposits given as real but needs to be reported as nominal.
                    {
                        useRealRatesUltimo = true;
                    }

                }
                else // probably present-value
                {
                    // Only an explicit false sets the flag; a real-defined action in present-value
                    // output needs no deflation.
                    if (primoIsReal == false) // If the cashflow action given is nominal then deflate it.
                    {
                        BackPrimo = true;
                    }

                    if (ultimoIsReal == false)
                    {
                        BackUltimo = true; 
                    }

                    // A constant zero inflation has no real rates of its own: they are the nominal ones.
                    PrTermRatesToUse = PrTermRealRates ?? PrTermNominalRates;
                }

                // Without any of these flags the factors in every term stay at 1, and no inflation
                // compounding is done.
                CalculateDiscountFactors = useRealRates || useRealRatesUltimo || BackPrimo || BackUltimo;
            }
        }

        /// <summary>
        /// The result is a lazy iterator, so nothing is computed until it is enumerated. Each
        /// enumeration rebuilds the event table, and a table holding a single date yields no terms.
        /// </summary>
        public IEnumerable<ContextTerm> Calculate(DateTime fromTime, DateTime toTime)
        {
            // If toTime clash with 30/360 then add one second
            toTime = toTime.IsUltimo() ? toTime.AddSeconds(1) : toTime;
            var hasPrimoGrowth = PrimoGrowth != null;

            // Keyed by date, so events falling on the same instant share one term boundary and
            // their types accumulate in one list.
            var events = new Dictionary<DateTime, List<TermType>>();

            CashflowCalculatorUtils.AddEvent(events, fromTime, toTime, new[] {fromTime}, TermType.Start);
            CashflowCalculatorUtils.AddEvent(events, fromTime, toTime, new[] {toTime}, TermType.End);

            // Each side's first and last deposit dates get separate tags so that PrimoListToHash
            // and UltimoListToHash can drop the other side's tags.
            CashflowCalculatorUtils.AddEvent(events, fromTime, toTime,
                new[] {Ultimo.FirstTermDate(UltimoStop, fromTime, toTime)}, TermType.DepositFirstU);
            CashflowCalculatorUtils.AddEvent(events, fromTime, toTime,
                new[] {Primo.FirstTermDate(PrimoStop, fromTime, toTime)}, TermType.DepositFirstP);
            
            CashflowCalculatorUtils.AddEvent(events, fromTime, toTime,
                new[] {Ultimo.LastPaymentTerm(UltimoStop, fromTime, toTime)}, TermType.DepositLastU);
            CashflowCalculatorUtils.AddEvent(events, fromTime, toTime,
                new[] {Primo.LastPaymentTerm(PrimoStop, fromTime, toTime)}, TermType.DepositLastP);

            CashflowCalculatorUtils.AddEvent(events, fromTime, toTime, Rates.TimeSeries.Ts, TermType.RateChange);
            CashflowCalculatorUtils.AddEvent(events, fromTime, toTime,
                DateUtilties.FromTo(DateGenerator, fromTime, toTime, false), TermType.Summary);
            // Stop action times are tagged NoEvent: they only force a term boundary, so a stop can
            // act on a term edge.
            CashflowCalculatorUtils.AddEvent(events, fromTime, toTime, new[] {UltimoStop.ActionTime},
                TermType.NoEvent);
            CashflowCalculatorUtils.AddEvent(events, fromTime, toTime, new[] {PrimoStop.ActionTime},
                TermType.NoEvent);
            if (hasPrimoGrowth)
            {
                CashflowCalculatorUtils.AddEvent(events, fromTime, toTime, PrimoGrowth.TimeSeries.Ts,
                    TermType.GrowthRateChangeP);
                CashflowCalculatorUtils.AddEvent(events, fromTime, toTime,
                    DateUtilties.FromTo(PrimoGrowthDateGenerator, fromTime, toTime, true),
                    TermType.ApplyGrowthP);
            }

            // Inflation change dates split terms, so each term's inflation factor comes from a
            // single rate.
            if (HasInflation) CashflowCalculatorUtils.AddEvent(events, fromTime, toTime, Inflation.TimeSeries.Ts, TermType.InflationChange);
            if (ExtraEvents != null)
            {
                // Added where requested.
                foreach (var kv in ExtraEvents)
                {
                    CashflowCalculatorUtils.AddEvent(events, fromTime, toTime, kv.Value, kv.Key);
                }
            }

            // primoDiscountFactor is the accumulated inflation factor at the start of the current
            // term, and ultimoDiscountFactor the factor at its end.
            decimal primoDiscountFactor = 1;
            decimal ultimoDiscountFactor = 1;

            
            // Sum of period lengths since the last Summary boundary. The ultimo payment at a
            // summary uses it, so interest covers the whole summary span.
            decimal accruedPeriodLength = 0;

            decimal growthPrimoFactor = 1;

            // The step part of the calculator which uses a term as the step var to calculate each cashflow term.
            var dates = events.Select(x => (x.Key, x.Value)).OrderBy(x => x.Key).ToArray();

            // These are the factors handed to each term; they stay 1 unless
            // CalculateDiscountFactors is set.
            decimal primoFactorToUse = 1;
            decimal ultimoFactorToUse = 1;

            // Starting at 1 pairs each date with its predecessor. For example, dates Jan 1, Feb 1
            // and Mar 1 give two terms: Jan 1 to Jan 31 23:59:59, and Feb 1 to Feb 28/29 23:59:59.
            for (var i = 1; i < dates.Length; i++)
            {
                var pTime = dates[i - 1].Key;
                // The term start carries the tags of the earlier date, minus the ultimo-only tags.
                var pType = PrimoListToHash(dates[i - 1].Value);

                // The term end is one second before the next date, so consecutive terms do not
                // overlap; the next term starts exactly on that date.
                var uTime = dates[i].Key.AddSeconds(-1);
                var uType = UltimoListToHash(dates[i].Value);

                // Get rate of the term pr
                var ratePrTerm = PrTermRatesToUse[pTime];
                
                // Calculate length of the term in decimal.
                var periodLength = (decimal) DayConvention.PeriodsFromTo(pTime, dates[i].Key, DateGenerator);
                accruedPeriodLength += periodLength;

                // Check if we need to calculate discount factors.
                if (CalculateDiscountFactors)
                {
                    // Compounds the end factor by the inflation of this term. If Compound returns
                    // 0.01 for each term, ultimoDiscountFactor goes 1.01 then 1.0201, while
                    // primoDiscountFactor goes 1 then 1.01.
                    ultimoDiscountFactor *= 1m + CalculateRateFactory.Compound.CalculateRatePayment(
                        PrTermInflation[pTime],
                        periodLength);

                    // With a Back flag the factor is inverted to deflate. For example, an end
                    // factor of 1.0201 becomes about 0.9803.
                    primoFactorToUse = BackPrimo ? 1 / primoDiscountFactor : primoDiscountFactor;
                    ultimoFactorToUse = BackUltimo ? 1 / ultimoDiscountFactor : ultimoDiscountFactor;
                }

                // Growth is applied before the yield, so the term starting on an apply date
                // already uses the raised factor, which then persists for all later terms. If each
                // application returns 0.03, the factor goes 1.03, then 1.0609.
                if (pType.Contains(TermType.ApplyGrowthP))
                {
                    growthPrimoFactor *= 1m + CalculateRateFactory.Compound.CalculateRatePayment(PrimoGrowth[pTime], 1);
                }

                yield return new ContextTerm(
                    pTime,
                    uTime,
                    periodLength,
                    accruedPeriodLength,
                    primoFactorToUse,
                    ultimoFactorToUse,
                    pType,
                    uType,
                    growthPrimoFactor);

                // The reset happens after the yield, so the summary term still reports its own
                // length in the accrued total. For example, lengths 0.5, 0.25 and 0.25 ending at a
                // summary report 0.5, 0.75 and 1.0, and the next term starts again from its own
                // length.
                if (uType.Contains(TermType.Summary)) // Reset accrued intrest 
                {
                    accruedPeriodLength = 0;
                }

                // Carries the end factor forward, so the next term's start factor equals this
                // term's end factor; this also runs when no factors are calculated, where both
                // stay 1.
                primoDiscountFactor = ultimoDiscountFactor;
            }
        }

        /// <summary>
        /// Keeps every tag except the ultimo-side deposit and growth tags; duplicate tags collapse
        /// in the set.
        /// </summary>
        private static HashSet<TermType> PrimoListToHash(List<TermType> events, bool first = false, bool last = false)
        {
            var hs = new HashSet<TermType>();
            int count = 0;
            for (int i = 0; i < events.Count; i++)
            {
                if (events[i] == TermType.DepositLastU)
                {
                }
                else if (events[i] == TermType.DepositFirstU)
                {
                }
                else if (events[i] == TermType.GrowthRateChangeU)
                {
                }
                else if (events[i] == TermType.ApplyGrowthU)
                {
                }
                else
                {
                    hs.Add(events[i]);
                    count++;
                }
            }

            // NoEvent is added when nothing was kept, so the returned set is never empty.
            if (count == 0) hs.Add(TermType.NoEvent);
            return hs;
        }

        /// <summary>
        /// Mirror of PrimoListToHash: keeps every tag except the primo-side deposit and growth
        /// tags, for the term end.
        /// </summary>
        private static HashSet<TermType> UltimoListToHash(List<TermType> events, bool first = false, bool last = false)
        {
            var hs = new HashSet<TermType>();
            int count = 0;
            for (int i = 0; i < events.Count; i++)
            {
                if (events[i] == TermType.DepositLastP)
                {
                }
                else if (events[i] == TermType.DepositFirstP)
                {
                }
                else if (events[i] == TermType.GrowthRateChangeP)
                {
                }
                else if (events[i] == TermType.ApplyGrowthP)
                {
                }
                else
                {
                    hs.Add(events[i]);
                    count++;
                }
            }
            if (count == 0) hs.Add(TermType.NoEvent);
            return hs;

        }

        /// <summary>
        /// Fluent builder: each With method overwrites one setting and returns the same instance,
        /// and Build turns the settings into a context.
        /// </summary>
        public class Builder : ICashflowCalculatorContextBuilder
        {
            private ICashflowAction _primo;
            private IDepositStop _primoStop;
            private ICashflowAction _ultimo;
            private IDepositStop _ultimoStop;
            private PercentTimeSeries _rates;
            private PercentTimeSeries _inflation;
            private ICalculateRate _rateCalculator;
            private Rounding _rounding;
            private IDayCountConvention _dayCountConvention;
            private TermsPrYear _termsPrYear;
            private DiscountFactors.IDiscountFactors _discountFactors;
            private bool _isNominal;
            private IDictionary<TermType, IList<DateTime>> _events;
            private PercentTimeSeries _primoGrowth;
            private TermsPrYear _primoGrowthApply;

            /// <summary>
            /// Defaults: no payments, no stops, zero interest, no inflation, the simple rate
            /// calculator, monthly terms, actual/actual day count, nominal output and growth
            /// applied once a year.
            /// </summary>
            public Builder()
            {
                _primo = new NoPayment();
                _primoStop = DepositStopFactory.NoStop;
                _ultimo = new NoPayment();
                _ultimoStop = DepositStopFactory.NoStop;
                _rates = (PercentTimeSeries)Percent.Zero;
                _inflation = null;
                _rateCalculator = new SimpleCalculateRate();
                // Math.Round on a decimal with two digits rounds midpoints to even, so 2.345
                // becomes 2.34.
                _rounding = new Rounding(t => Math.Round(t, 2));
                _dayCountConvention = DayCountConvention.ActualActual;
                _termsPrYear = TermsPrYear.Twelve;
                _discountFactors = null;
                _isNominal = true;
                _events = null;
                _primoGrowthApply = TermsPrYear.One;
                _primoGrowth = null;
            }

            /// <summary>
            /// Real rate by the Fisher relation (1 + nominal) / (1 + inflation) - 1. For example,
            /// 5% interest with 2% inflation gives 1.05 / 1.02 - 1, about 2.94%.
            /// </summary>
            private PercentTimeSeries MakeRealRates(PercentTimeSeries rates, PercentTimeSeries inflation)
            {
                // If its not possible to calc the real just return null.
                if (!RealRateCalculationPossible(inflation))
                    return null;

                // Evaluated at every change date of either series, with Distinct dropping dates
                // present in both, so the result changes wherever either input does.
                return new PercentTimeSeries(
                    (from d in rates.TimeSeries.Ts.Concat(inflation.TimeSeries.Ts).Distinct()
                     select SeriesElement.Create(d,
                         Percent.FromFraction((rates[d].ToFraction + 1) / (inflation[d].ToFraction + 1) - 1)))
                    .Build<DateTime, Percent>());
            }

            private bool RealRateCalculationPossible(PercentTimeSeries inflation)
            {
                if (inflation == null)
                    return false;

                // A constant zero inflation makes real rates equal nominal ones, so null is
                // returned and the constructor falls back to the nominal series.
                if (inflation.TimeSeries.SameAllTheWay && inflation.TimeSeries.First().Value == Percent.Zero)
                    return false;

                return true;
            }

            /// <summary>
            /// A discount-factor model is only chosen here when none was given explicitly.
            /// </summary>
            public CashflowCalculatorContext Build()
            {
                // If no model has been defined - try to find one
                if (_discountFactors == null)
                {
                    // Inflation is added
                    if (_inflation != null)
                    {
                        // This writes to the builder field, so a later Build on the same builder
                        // reuses this model, even if WithInflationRates is called afterwards.
                        _discountFactors = new DiscountFactors.DiscountFactorsRepository(_inflation);
                    }
                    // Nothing to be added - nothing to do.
                    else
                    {
                        _discountFactors = new DiscountFactors.DiscountFactorsRepositoryPassThrough();
                    }
                        
                }

                // The builder passes itself in, so the context's GetBuilder refers to this same
                // instance.
                return new CashflowCalculatorContext(
                    _primo,
                    _primoStop,
                    _ultimo,
                    _ultimoStop,
                    _rates,
                    _inflation,
                    MakeRealRates(_rates, _inflation),
                    _rounding,
                    _rateCalculator,
                    _termsPrYear,
                    _dayCountConvention,
                    _discountFactors,
                    _isNominal,
                    _events,
                    _primoGrowth,
                    _primoGrowthApply,
                    this
                );
            }

            public ICashflowCalculatorContextBuilder WithDayCountConvention(
                IDayCountConvention dayCountConvention)
            {
                _dayCountConvention = dayCountConvention;
                return this;
            }

            public ICashflowCalculatorContextBuilder WithInflationRates(PercentTimeSeries series)
            {
                // Null means no inflation; Build then falls back to the pass-through model unless
                // discount factors were set.
                _inflation = series;
                return this;
            }

            public ICashflowCalculatorContextBuilder WithInterestRates(PercentTimeSeries series)
            {
                _rates = series;
                return this;
            }

            public ICashflowCalculatorContextBuilder WithPrimo(ICashflowAction primo)
            {
                _primo = primo;
                return this;
            }

            public ICashflowCalculatorContextBuilder WithPrimoStop(IDepositStop primoStop)
            {
                _primoStop = primoStop;
                return this;
            }

            public ICashflowCalculatorContextBuilder WithRateCalculator(ICalculateRate calculator)
            {
                _rateCalculator = calculator;
                return this;
            }

            public ICashflowCalculatorContextBuilder WithRoundingMoney(Rounding rounding)
            {
                _rounding = rounding;
                return this;
            }

            public ICashflowCalculatorContextBuilder WithTermsPrYear(TermsPrYear tpa)
            {
                _termsPrYear = tpa;
                return this;
            }

            public ICashflowCalculatorContextBuilder WithUltimo(ICashflowAction ultimo)
            {
                _ultimo = ultimo;
                return this;
            }

            public ICashflowCalculatorContextBuilder WithUltimoStop(IDepositStop ultimoStop)
            {
                _ultimoStop = ultimoStop;
                return this;
            }

            public ICashflowCalculatorContextBuilder WithDiscountFactors(DiscountFactors.IDiscountFactors discountFactors)
            {
                _discountFactors = discountFactors;
                return this;
            }


            /// <summary>
            /// Nominal output is also the default.
            /// </summary>
            public ICashflowCalculatorContextBuilder WithOutputFormatNominal()
            {
                _isNominal = true;
                return this;
            }

            /// <summary>
            /// Present-value output makes the constructor deflate nominal actions and switch to
            /// real rates when inflation is set.
            /// </summary>
            public ICashflowCalculatorContextBuilder WithOutputFormatPresentValue()
            {
                // evaluate thing in terms of present value
                _isNominal = false;
                return this;
            }

            public ICashflowCalculatorContextBuilder WithGrowth(PercentTimeSeries series)
            {
                _primoGrowth = series;
                return this;
            }

            public ICashflowCalculatorContextBuilder WithGrowthApply(TermsPrYear apply)
            {
                _primoGrowthApply = apply;
                return this;
            }

            /// <summary>
            /// Calls accumulate: each one adds a single date under its type, creating the
            /// dictionary and the list on first use.
            /// </summary>
            public ICashflowCalculatorContextBuilder WithEvents(TermType eventType, DateTime atDates)
            {
                if (_events == null)
                {
                    _events = new Dictionary<TermType, IList<DateTime>>()
                    {
                        {eventType, new List<DateTime>() {atDates}}
                    };
                }
                else if (!_events.ContainsKey(eventType))
                {
                    _events.Add(eventType, new List<DateTime>() {atDates});
                }
                else
                {
                    _events[eventType].Add(atDates);
                }

                return this;
            }
        }
    }
}
