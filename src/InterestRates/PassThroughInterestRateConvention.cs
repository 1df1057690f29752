/*
 * Returns the yearly rate unchanged and ignores monthsInTerm. When DiscountFactorsCore compounds
 * the term rate per period, the series value itself is therefore used as the per-period rate.
 */
using Elvezo.Core.BasicTypes;

namespace Elvezo.Core.InterestRates
{
    public class PassThroughInterestRateConvention : IInterestRateConvention
    {
        public double TransformYearlyRateToTermRate(decimal yearlyRate, int monthsInTerm = 1)
        {
            return (double)yearlyRate;
        }

        public decimal TransformYearlyRateToTermRateDecimal(decimal yearlyRate, int monthsInTerm = 1)
        {
            return yearlyRate;
        }

        public Percent TransformYearlyRateToTermRatePercent(Percent yearlyRate, int monthsInTerm = 1)
        {
            return yearlyRate;
        }
    }
}
