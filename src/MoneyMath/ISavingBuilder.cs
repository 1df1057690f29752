/*
 * Fluent contract for a Saving. Each With method returns the builder so calls chain, setting day
 * count, inflation, rate, starting balance, compounding frequency, interest convention and
 * discount factors, and Build returns the configured Saving.
 */
using Elvezo.Core.BasicTypes;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.InterestRates;
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates.DayCount;

namespace Elvezo.Core.MoneyMath
{
    public interface ISavingBuilder
    {
        Saving Build();

        ISavingBuilder WithDayCountConvention(IDayCountConvention convention);
        ISavingBuilder WithInflation(Percent inflation);
        ISavingBuilder WithRate(Percent rate);
        ISavingBuilder WithStartBalance(Payment amount);

        ISavingBuilder WithCompoundingFrequency(TermsPrYear termsPrYear);

        ISavingBuilder WithInterestRateConvention(IInterestRateConvention convention);

        ISavingBuilder WithDiscountFactors(IDiscountFactors factors);
    }
}
