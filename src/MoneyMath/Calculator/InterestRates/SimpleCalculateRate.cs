/*
 * Computes interest with simple rates: the term rate scales linearly with period length. For
 * example, 1% over 0.5 periods gives 0.5%.
 */
using Elvezo.Core.BasicTypes;
using Elvezo.Core.InterestRates;
using Elvezo.Core.Time;

namespace Elvezo.Core.MoneyMath.Calculator.InterestRates
{
    public class SimpleCalculateRate : ICalculateRate
    {
        public IInterestRateConvention Convention => InterestRateConventions.Simple;

        public Percent CalculateRatePayment(Percent ratePrTerm, decimal periodLength)
        {
            if (periodLength == decimal.One) return ratePrTerm;
            if (periodLength == decimal.Zero) return Percent.Zero;
            return Percent.FromFraction(ratePrTerm * periodLength);
        }

        public Percent TransformToRatePrTerm(Percent ratePrYear, TermsPrYear termsPrYear)
        {
            // A zero yearly rate is not short-circuited here; it goes to the convention like any
            // other rate.
            return Convention.TransformYearlyRateToTermRatePercent(ratePrYear, 12 / (int)termsPrYear);
        }
    }
}
