/*
 * Builds compounding factors over a rate time series between two dates. RatesForEachTime cuts the
 * span into intervals at the series' change points and tags each interval end with the rate in
 * force over that interval. Forward or Backward then raises one plus the term rate to the period
 * count of each interval. Both yield each interval's factor and, from the second interval on, the
 * running product from start, so the last item always spans the whole request. All of this is
 * lazy, so argument errors appear only when the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvezo.Core.InterestRates;
using Elvezo.Core.Extensions;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Dates.DayCount;

namespace Elvezo.Core.DiscountFactors
{
    public static class DiscountFactorsCore
    {
        private static readonly IDateGenerator Generator = DateGeneratorFactory.TwelvePrYear;
        private static readonly IDayCountConvention DayCountConvention = new DayCountConventionActualActual();

        /// <summary>
        /// When end equals start, a single unit factor is returned without reading the series;
        /// otherwise the direction of time picks Backward or Forward.
        /// </summary>
        public static IEnumerable<DiscountFactor> Calculate(TimeSeries<DateTime, decimal> rateSeries, DateTime start, DateTime end, IInterestRateConvention interestRateToMonthly)
        {
            if (end == start) return new[] { new DiscountFactor(1.0M, start, end) };
            if (end < start) return Backward(rateSeries, start, end, interestRateToMonthly);
            return Forward(rateSeries, start, end, interestRateToMonthly);
        }

        /// <summary>
        /// Worked example: series (Jan 2020, 0.02) and (Jan 2021, 0.03), start Jul 2020 and end Jul
        /// 2021. This yields (Jul 2020, 0), (Jan 2021, 0.02), (Jul 2021, 0.03), where each value is
        /// the rate over the interval that ends at its time.
        /// </summary>
        public static IEnumerable<SeriesElement<DateTime, decimal>> RatesForEachTime(TimeSeries<DateTime, decimal> rateSeries, DateTime start, DateTime end)
        {
            if (end.CompareTo(start) < 0) throw new ArgumentException("end < start, must be start <= end for this function.", nameof(end));
            var startDone = false;
            var rate = rateSeries.Ys[0];
            foreach (var xy in rateSeries)
            {
                // When the first change point after start appears, start is emitted with a zero
                // placeholder, since no interval ends there. The same element is then handled by
                // the lines below in the same iteration.
                if (!startDone && xy.Time > start) { yield return SeriesElement.Create(start, 0.0m); startDone = true; }
                // Change points at or before start only update the rate. The rate in force at start is
                // therefore that of the last such point, or the first series value if start comes
                // before the whole series.
                if (!startDone) { rate = xy.Value; continue; }

                // A change point at or past end closes the span at end with the current rate and
                // stops, so points beyond end are never read.
                if (xy.Time >= end) { yield return SeriesElement.Create(end, rate); yield break; }
                yield return SeriesElement.Create(xy.Time, rate);
                rate = xy.Value;
            }
            // Reached when every change point lay at or before start, so the whole span uses the
            // last rate.
            if (!startDone) yield return SeriesElement.Create(start, 0.0M);
            yield return SeriesElement.Create(end, rate);
        }

        private static IEnumerable<DiscountFactor> Backward(TimeSeries<DateTime, decimal> rateSeries, DateTime start, DateTime end, IInterestRateConvention interestRateToMonthly)
        {
            // The arguments are swapped so the breakpoints run from end up to start; the loop
            // below then walks them from the later date downwards.
            var series = RatesForEachTime(rateSeries, end, start).ToArray();

            if (series.Length < 2) throw new ArgumentException("Should have length more than 1.");

            var totalFactor = 1.0M;
            var first = true;


            for (var i = series.Length - 1; i > 0; i--)
            {
                var prev = series[i - 1].Time;
                var cur = series[i].Time;
                // The negative exponent discounts: the rate of the interval ending at cur is
                // compounded backwards over the period count from prev to cur. For example, 1
                // percent per period over 6 periods gives about 0.942.
                var fromToFactor = (decimal)(Math.Pow(interestRateToMonthly.TransformYearlyRateToTermRate(series[i].Value, 1) + 1.0, -DayCountConvention.PeriodsFromTo(prev, cur, Generator)));
                yield return new DiscountFactor(fromToFactor, cur, prev);
                totalFactor *= fromToFactor;
                // The running product is labelled from start, the later date, back to prev. The
                // first interval is skipped, because its running product equals the factor just
                // yielded.
                if (!first) yield return new DiscountFactor(totalFactor, start, prev);
                first = false;
            }
        }



        private static IEnumerable<DiscountFactor> Forward(TimeSeries<DateTime, decimal> rateSeries, DateTime start, DateTime end, IInterestRateConvention interestRateToMonthly)
        {
            var series = RatesForEachTime(rateSeries, start, end).ToArray();

            if (series.Length < 2) throw new ArgumentException("Should have length more than 1.");

            var totalFactor = 1.0M;
            var first = true;

            for (var i = 0; i < series.Length - 1; i++)
            {
                var cur = series[i].Time;
                var next = series[i + 1].Time;
                // The interval from cur to next uses the rate tagged on next, which is the rate in
                // force over that interval. For example, 12 percent yearly under the compounding
                // convention over 6 periods gives 1.009489^6, about 1.0583.
                var fromToFactor = (decimal)(Math.Pow(interestRateToMonthly.TransformYearlyRateToTermRate(series[i + 1].Value, 1) + 1.0, DayCountConvention.PeriodsFromTo(cur, next, Generator) ));

                yield return new DiscountFactor(fromToFactor, cur, next);
                totalFactor *= fromToFactor;
                if (!first) yield return new DiscountFactor(totalFactor, start, next);
                first = false;
            }
        }
    }
}
