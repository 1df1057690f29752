/*
 * Caches factors between dates for one rate series. On a miss it computes every interval and
 * running factor for the requested span and stores each one under string keys built from its
 * endpoints and their Flip() variants. It also stores the reciprocals for the reverse direction,
 * then looks the request up again. A series that is zero throughout bypasses both the calculation
 * and the cache and always returns one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvezo.Core.InterestRates;
using Elvezo.Core.MoneyMath;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates;

namespace Elvezo.Core.DiscountFactors
{
    public class DiscountFactorsRepository : IDiscountFactors
    {
        private readonly TimeSeries<DateTime, decimal> _rateSeries;
        private readonly IInterestRateConvention _interestRateToMonthly;

        public DiscountFactorsRepository(TimeSeries<DateTime, decimal> rateSeries, IInterestRateConvention interestRateToMonthly)
        {
            _rateSeries = rateSeries;
            _interestRateToMonthly = interestRateToMonthly;
            // Set once: when Reduce reports SameAllTheWay and the first value is zero, Factor
            // returns 1 at once for every request.
            ZeroInflation = _rateSeries.Reduce().SameAllTheWay && _rateSeries.First().Value == 0.0M;
        }

        /// <summary>
        /// Converts each Percent to its fraction before building the decimal series. The
        /// single-argument overload does the same and uses the compounding convention.
        /// </summary>
        public DiscountFactorsRepository(PercentTimeSeries rateSeries, IInterestRateConvention interestRateToMonthly) : this(
            TimeSeriesExtensions.Build(rateSeries.TimeSeries.Select(x => SeriesElement.Create(x.Time, x.Value.ToFraction))), interestRateToMonthly)
        {
        }

        public DiscountFactorsRepository(PercentTimeSeries rateSeries) : this(TimeSeriesExtensions.Build(rateSeries.TimeSeries.Select(x => SeriesElement.Create(x.Time, x.Value.ToFraction))), new CompoundsToTermInterestRateConvention())
        {
            
        }


        public bool ZeroInflation { get; }
        /// <summary>
        /// The round-trip format keeps full tick precision and the DateTime kind in the key, so
        /// dates that differ only in time of day get separate entries.
        /// </summary>
        private static string CustomKey(DateTime from, DateTime to)
        {
            return from.ToString("O") + " | "  + to.ToString("O");
        }

        

        public DiscountFactor Factor(int from, int to)
        {
            // Each year maps to 1 January of that year.
            return Factor(new DateTime(from, 1, 1), new DateTime(to, 1, 1));
        }

        public DiscountFactor Factor(DateTime from, DateTime to)
        {
            if (ZeroInflation) return new DiscountFactor(1.0M, from, to);
            // The cache key depends on direction: from-to and to-from are separate entries.
            if (_factors.TryGetValue(CustomKey(from, to), out var val)) return val;


            // Computing the span also yields the sub-spans that start at from, and these are
            // cached too, so later requests sharing that start hit the cache.
            foreach (var f in DiscountFactorsCore.Calculate(_rateSeries, from, to, _interestRateToMonthly))
            {
                var key = CustomKey(f.FromTime, f.ToTime);
                // An entry that already exists, under its own key or as another factor's variant,
                // keeps its first value; the variants of an existing primary key are not added again.
                if (_factors.ContainsKey(key)) continue;
                _factors.TryAdd(key, f);
                _factors.TryAdd(CustomKey(f.FromTime.Flip(), f.ToTime), new DiscountFactor(f.Factor, f.FromTime.Flip(), f.ToTime));
                _factors.TryAdd(CustomKey(f.FromTime.Flip(), f.ToTime.Flip()), new DiscountFactor(f.Factor, f.FromTime.Flip(), f.ToTime.Flip()));
                _factors.TryAdd(CustomKey(f.FromTime, f.ToTime.Flip()), new DiscountFactor(f.Factor, f.FromTime, f.ToTime.Flip()));
                
                // Reciprocals cover the reverse direction: 1.0583 from July 2020 to July 2021
                // stores 0.9449 from July 2021 back to July 2020. A zero-length request is
                // excluded, since reversing its single factor would produce the key just added.
                if (from != to & from != to.Flip())
                {
                    _factors.TryAdd(CustomKey(f.ToTime, f.FromTime), new DiscountFactor(1 / f.Factor, f.ToTime, f.FromTime));
                    _factors.TryAdd(CustomKey(f.ToTime.Flip(), f.FromTime), new DiscountFactor(1 / f.Factor, f.ToTime.Flip(), f.FromTime));
                    _factors.TryAdd(CustomKey(f.ToTime.Flip(), f.FromTime.Flip()), new DiscountFactor(1 / f.Factor, f.ToTime.Flip(), f.FromTime.Flip()));
                    _factors.TryAdd(CustomKey(f.ToTime, f.FromTime.Flip()), new DiscountFactor(1 / f.Factor, f.ToTime, f.FromTime.Flip()));
                }
                
            }
            // The second lookup hits the cache, because the last factor from Calculate always
            // spans from to to.
            return Factor(from, to);
        }



        
        private readonly Dictionary<string, DiscountFactor> _factors = new Dictionary<string, DiscountFactor>();
    }
}
