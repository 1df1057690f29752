/*
 * Converts a yearly rate to a term rate by simple proportion, with no compounding. For example, 12
 * percent over 3 months gives 3 percent.
 */
using Elvezo.Core.BasicTypes;

namespace Elvezo.Core.InterestRates
{
    public class SimpleInterestRateConvention : IInterestRateConvention
    {
        public double TransformYearlyRateToTermRate(decimal yearlyRate, int monthsInTerm = 1)
        {
            return (double)yearlyRate * monthsInTerm / 12;
        }

        public decimal TransformYearlyRateToTermRateDecimal(decimal yearlyRate, int monthsInTerm = 1)
        {
            // Stays in decimal arithmetic throughout, so unlike the double form it keeps decimal
            // precision.
            return yearlyRate * monthsInTerm / 12;
        }

        public Percent TransformYearlyRateToTermRatePercent(Percent yearlyRate, int monthsInTerm)
        {
            return Percent.FromFraction(yearlyRate.ToFraction * monthsInTerm / 12);
        }
    }
}
