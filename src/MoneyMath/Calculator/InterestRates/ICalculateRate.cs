using Elvezo.Core.BasicTypes;
using Elvezo.Core.InterestRates;
using Elvezo.Core.Time;

namespace Elvezo.Core.MoneyMath.Calculator.InterestRates
{
    public interface ICalculateRate
    {
        IInterestRateConvention Convention { get; }

        /// <summary>
        /// Transforms the yearly and to the number of terms with the selected convention.
        ///
        /// The default value if none is selected is that number of terms pr month corresponds to
        /// the same number of terms pr year, which means that just one setting is needed.
        ///
        /// Whether or not you need to specify a different setting depends on the interest rate convention.
        /// </summary>
        Percent TransformToRatePrTerm(Percent ratePrYear, TermsPrYear termsPrYear);

        /// <summary>
        /// Calculates the final rate to be used when calculating the payment.
        /// </summary>
        Percent CalculateRatePayment(Percent ratePrTerm, decimal periodLength);
    }
}
