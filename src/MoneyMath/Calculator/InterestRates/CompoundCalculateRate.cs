/*
 * Computes interest with compounding: a term rate is raised to a fractional period length through
 * (1 + r)^n − 1. The power is computed in double arithmetic and converted back to decimal.
 */
using System;
using Elvezo.Core.BasicTypes;
using Elvezo.Core.InterestRates;
using Elvezo.Core.Time;

namespace Elvezo.Core.MoneyMath.Calculator.InterestRates
{
    public class CompoundCalculateRate : ICalculateRate
    {
        public IInterestRateConvention Convention => InterestRateConventions.CompoundsToAnnual;

        public decimal CalculateRatePayment(decimal periodLength, decimal balancePrimo, Percent ratePrTerm)
        {
            // A whole period skips the double round trip. For example, 1% over 0.5 periods gives
            // about 0.4988% of the balance.
            if (periodLength == decimal.One) return balancePrimo * ratePrTerm;

            return (decimal)(Math.Pow(1 + (double)ratePrTerm.ToFraction, (double)periodLength) - 1) * balancePrimo;
        }

        public Percent CalculateRatePayment(Percent ratePrTerm, decimal periodLength)
        {
            if (periodLength == decimal.One) return ratePrTerm;
            if (periodLength == decimal.Zero) return Percent.Zero;
            return
                Percent.FromFraction((decimal)(Math.Pow(1 + (double)ratePrTerm.ToFraction, (double)periodLength) - 1));
        }

        public Percent TransformToRatePrTerm(Percent ratePrYear, TermsPrYear termsPrYear)
        {
            if (ratePrYear.ToFraction == decimal.Zero) return Percent.Zero;
            // The expression 12 / (int)termsPrYear uses integer division to get months per term.
            return Convention.TransformYearlyRateToTermRatePercent(ratePrYear, 12 / (int)termsPrYear);
        }
    }
}
