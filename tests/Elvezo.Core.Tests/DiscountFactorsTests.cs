/*
 * Checks how rate series become discount factors. It covers the split of a span at rate changes
 * and compound factors forward and backward. It also covers the repository's caching and its
 * handling of times, plus the rules by which DiscountFactor and Payment link only at matching
 * times. Helpers give short dates and a flat 12% series.
 */
using System;
using System.Linq;
using Elvezo.Core.BasicTypes;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.InterestRates;
using Elvezo.Core.MoneyMath;
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class DiscountFactorsTests
    {
        private static DateTime D(int year, int month, int day) => new DateTime(year, month, day);

        /// <summary>
        /// Starts at DateTime.MinValue, so every date finds the 12% rate.
        /// </summary>
        private static TimeSeries<DateTime, decimal> Twelve =>
            new Series<DateTime, decimal> { { DateTime.MinValue, 0.12m } }.Build();

        [Fact]
        public void DiscountFactorsRepository_forward_and_back()
        {
            var series = new Series<DateTime, decimal> { { D(2020, 1, 1), 0.02m }, { D(2021, 1, 1), 0.03m } }.Build();
            var rates = DiscountFactorsCore.RatesForEachTime(series, D(2020, 7, 1), D(2021, 7, 1)).ToList();
            // The span is cut at each rate change inside it, so 1 January 2021 appears between the
            // two ends.
            Assert.Equal(new[] { D(2020, 7, 1), D(2021, 1, 1), D(2021, 7, 1) }, rates.Select(x => x.Time));
            // Each value is the rate of the piece ending at that time; the start has no piece
            // before it and so gets 0.
            Assert.Equal(new[] { 0m, 0.02m, 0.03m }, rates.Select(x => x.Value));

            var forward = DiscountFactorsCore.Calculate(Twelve, D(2020, 7, 1), D(2021, 1, 1), InterestRateConventions.CompoundsToAnnual).Last();
            // Half a year at 12% compounded to annual is 1.12^0.5 ≈ 1.0583005.
            Assert.Equal(1.0583005m, forward.Factor, 7);
            var backward = DiscountFactorsCore.Calculate(Twelve, D(2021, 1, 1), D(2020, 7, 1), InterestRateConventions.CompoundsToAnnual).Last();
            Assert.Equal(D(2020, 7, 1), backward.ToTime);
            // Going backward yields the reciprocal factor, and ToTime is the earlier date.
            Assert.Equal(1m / 1.0583005m, backward.Factor, 7);
            Assert.Equal(1m, DiscountFactorsCore.Calculate(Twelve, D(2020, 7, 1), D(2020, 7, 1), InterestRateConventions.CompoundsToAnnual).Single().Factor);

            var repository = new DiscountFactorsRepository(new PercentTimeSeries()
                .WithPercent(Percent.FromPercent(2)).WithPercentFrom(D(2021, 1, 1), Percent.FromPercent(3)));
            var yearOn = repository.Factor(D(2020, 7, 1), D(2021, 7, 1));
            // Half a year at 2% then half a year at 3% gives sqrt(1.02 × 1.03).
            Assert.Equal((decimal)Math.Sqrt(1.02 * 1.03), yearOn.Factor, 10);
            Assert.Equal(1m / yearOn.Factor, repository.Factor(D(2021, 7, 1), D(2020, 7, 1)).Factor, 12);
            // The same instance comes back, so the repository keeps the factor it computed.
            Assert.Same(yearOn, repository.Factor(D(2020, 7, 1), D(2021, 7, 1)));
            // 23:59:59 on 30 June gives the same factor as 1 July.
            Assert.Equal(yearOn.Factor, repository.Factor(new DateTime(2020, 6, 30, 23, 59, 59), D(2021, 7, 1)).Factor);
            // Whole years map to 1 January of each year, so 2021 to 2022 is one year at 3%.
            Assert.Equal(1.03m, repository.Factor(2021, 2022).Factor, 10);

            // Flip() leaves midday as it is: the variants share the key and are kept once.
            Assert.Equal(1.12m, new DiscountFactorsRepository(Twelve, InterestRateConventions.CompoundsToAnnual)
                .Factor(new DateTime(2020, 1, 1, 12, 0, 0), new DateTime(2021, 1, 1, 12, 0, 0)).Factor, 2);

            var zero = new DiscountFactorsRepository(PercentTimeSeries.NoRate);
            Assert.True(zero.ZeroInflation);
            Assert.Equal(1m, zero.Factor(D(2020, 1, 1), D(2030, 1, 1)).Factor);
            var passThrough = new DiscountFactorsRepositoryPassThrough().Factor(2020, 2021);
            Assert.Equal((1m, D(2020, 1, 1), D(2021, 1, 1)), (passThrough.Factor, passThrough.FromTime, passThrough.ToTime));

            var firstHalf = new DiscountFactor(1.05m, D(2020, 1, 1), D(2020, 7, 1));
            var secondHalf = new DiscountFactor(1.02m, D(2020, 7, 1), D(2021, 1, 1));
            var whole = new DiscountFactor(1.071m, D(2020, 1, 1), D(2021, 1, 1));
            Assert.Equal(whole, firstHalf * secondHalf);
            // Linking is symmetric: 1.05 × 1.02 = 1.071 over the whole year, whichever factor
            // comes first.
            Assert.Equal(whole, secondHalf * firstHalf);
            // Multiplying moves the payment to the factor's ToTime.
            Assert.Equal(new Payment(105m, D(2020, 7, 1)), new Payment(100m, D(2020, 1, 1)) * firstHalf);
            // A zero payment moves even when its time does not match the factor's FromTime.
            Assert.Equal(new Payment(0m, D(2021, 1, 1)), new Payment(0m, D(2019, 1, 1)) * secondHalf);
        }

        [Fact]
        public void Discount_factors_refuse_what_does_not_link()
        {
            var firstHalf = new DiscountFactor(1.05m, D(2020, 1, 1), D(2020, 7, 1));
            // A gap between the two factors is refused.
            Assert.Throws<ArgumentException>(() => firstHalf * new DiscountFactor(1.02m, D(2020, 8, 1), D(2021, 1, 1)));
            Assert.Throws<ArgumentException>(() => new Payment(100m, D(2020, 2, 1)) * firstHalf);
            // A reversed span throws only when the sequence is enumerated.
            Assert.Throws<ArgumentException>(() => DiscountFactorsCore.RatesForEachTime(Twelve, D(2021, 1, 1), D(2020, 1, 1)).ToList());
        }
    }
}
