/*
 * Shares single compound and simple rate calculator instances for reuse.
 */
namespace Elvezo.Core.MoneyMath.Calculator.InterestRates
{
    public static class CalculateRateFactory
    {
        public static readonly CompoundCalculateRate Compound = new CompoundCalculateRate();
        public static readonly SimpleCalculateRate Simple = new SimpleCalculateRate();
    }
}
