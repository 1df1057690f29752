/*
 * Fluent contract that collects day count, inflation, rate, interest convention, discount factors
 * and start and end boundaries before Build produces a DepositCalculator. The boundaries are
 * IPartialTerm objects, whose First and Last give decimal values for the opening and closing
 * terms.
 */
using Elvezo.Core.BasicTypes;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.InterestRates;
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time.Dates.DayCount;

namespace Elvezo.Core.MoneyMath
{
    public interface IDepositBuilder
    {
        IDepositBuilder WithDayCountConvention(IDayCountConvention convention);
        IDepositBuilder WithInflation(Percent inflation);
        IDepositBuilder WithRate(Percent rate);
        IDepositBuilder WithInterestRateConvention(IInterestRateConvention convention);
        IDepositBuilder WithDiscountFactors(IDiscountFactors factors);
        IDepositBuilder WithStartBoundary(IPartialTerm startBoundary);
        IDepositBuilder WithEndBoundary(IPartialTerm endBoundary);

        DepositCalculator Build();
    }
}
