/*
 * Holds shared instances of the three rate conventions; the shown conventions keep no state, so
 * one instance of each serves every caller.
 */
namespace Elvezo.Core.InterestRates
{
    public static class InterestRateConventions
    {

        public static readonly IInterestRateConvention CompoundsToAnnual = new CompoundsToTermInterestRateConvention();
        public static readonly IInterestRateConvention Simple = new SimpleInterestRateConvention();
        public static readonly IInterestRateConvention PassThrough = new PassThroughInterestRateConvention();


    }
}
