/*
 * Checks the conversion of yearly rates to rates per term under each convention and under the
 * compound and simple rate calculators.
 */
using Elvezo.Core.BasicTypes;
using Elvezo.Core.InterestRates;
using Elvezo.Core.MoneyMath.Calculator.InterestRates;
using Elvezo.Core.Time;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class InterestRatesTests
    {
        [Fact]
        public void Interest_rate_conventions_and_rate_calculators()
        {
            // The second argument counts months in the term. One month at 12% compounds to
            // 1.12^(1/12) − 1 ≈ 0.0094888, and twelve months give back the full 12%.
            Assert.Equal(0.0094888, InterestRateConventions.CompoundsToAnnual.TransformYearlyRateToTermRate(0.12m, 1), 7);
            Assert.Equal(0.12m, InterestRateConventions.CompoundsToAnnual.TransformYearlyRateToTermRateDecimal(0.12m, 12), 12);
            // Simple is linear: 12% × 3/12 = 3%.
            Assert.Equal(0.03m, InterestRateConventions.Simple.TransformYearlyRateToTermRateDecimal(0.12m, 3));
            Assert.Equal(Percent.FromPercent(3), InterestRateConventions.Simple.TransformYearlyRateToTermRatePercent(Percent.FromPercent(12), 3));
            // PassThrough returns the yearly rate unchanged.
            Assert.Equal(0.12, InterestRateConventions.PassThrough.TransformYearlyRateToTermRate(0.12m, 6));

            var compound = CalculateRateFactory.Compound;
            Assert.Equal(0.0094888m, compound.TransformToRatePrTerm(Percent.FromPercent(12), TermsPrYear.Twelve).ToFraction, 7);
            Assert.Equal(Percent.Zero, compound.TransformToRatePrTerm(Percent.Zero, TermsPrYear.Twelve));
            // 1% over a period length of 2 compounds to 1.01² − 1 = 2.01%. A zero period gives
            // zero interest.
            Assert.Equal(0.0201m, compound.CalculateRatePayment(Percent.FromPercent(1), 2m).ToFraction, 12);
            Assert.Equal(Percent.Zero, compound.CalculateRatePayment(Percent.FromPercent(1), 0m));
            // Takes period length, amount and rate: 1000 × (1.01¹ − 1) = 10, and for two periods
            // 1000 × 0.0201 = 20.1.
            Assert.Equal(10m, compound.CalculateRatePayment(1m, 1000m, Percent.FromPercent(1)));
            Assert.Equal(20.1m, compound.CalculateRatePayment(2m, 1000m, Percent.FromPercent(1)), 10);

            var simple = CalculateRateFactory.Simple;
            Assert.Equal(Percent.FromPercent(3), simple.TransformToRatePrTerm(Percent.FromPercent(12), TermsPrYear.Four));
            // Simple scales by the period length: 1% × 2 = 2%.
            Assert.Equal(Percent.FromPercent(2), simple.CalculateRatePayment(Percent.FromPercent(1), 2m));
        }
    }
}
