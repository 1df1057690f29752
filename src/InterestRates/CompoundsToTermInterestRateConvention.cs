/*
 * Converts a yearly rate to the equivalent compound rate for a term of months. The computation is
 * done in double, and the decimal and Percent forms convert back from that result.
 */
using System;
using Elvezo.Core.BasicTypes;

namespace Elvezo.Core.InterestRates
{
    public class CompoundsToTermInterestRateConvention : IInterestRateConvention
    {
        
        public double TransformYearlyRateToTermRate(decimal yearlyRate, int monthsInTerm = 1)
        {
            // Computes (1 + r)^(m / 12) - 1. For example, 12 percent yearly over 1 month gives
            // about 0.9489 percent, and 12 months returns r itself. Rates below -1 give NaN, and
            // casting NaN to decimal throws OverflowException.
            return Math.Pow(1 + (double)yearlyRate, monthsInTerm / 12.0) - 1.0;
        }

        public decimal TransformYearlyRateToTermRateDecimal(decimal yearlyRate, int monthsInTerm = 1)
        {
            return (decimal) TransformYearlyRateToTermRate(yearlyRate, monthsInTerm);
        }

        public Percent TransformYearlyRateToTermRatePercent(Percent yearlyRate, int monthsInTerm = 1)
        {
            return Percent.FromFraction(TransformYearlyRateToTermRate(yearlyRate.ToFraction, monthsInTerm));
        }

      
    }
}
