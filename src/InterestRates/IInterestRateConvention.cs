using Elvezo.Core.BasicTypes;

namespace Elvezo.Core.InterestRates
{
    public interface IInterestRateConvention
    {
        /// 
        /// This method transforms the yearly rate into a rate over the period of monthsInTerm.
        ///  The implementation has to be defined depending on the country specific interest rate convention.
        ///  I.e. to calculate the rae for a month (in Denmark), this method has to be called with
        ///  monthsInTerm equal to 1
        /// 
        double TransformYearlyRateToTermRate(decimal yearlyRate, int monthsInTerm);

        decimal TransformYearlyRateToTermRateDecimal(decimal yearlyRate, int monthsInTerm);

        Percent TransformYearlyRateToTermRatePercent(Percent yearlyRate, int monthsInTerm);
    }
}
