namespace Elvezo.Core.MoneyMath.Calculator
{
    /// <summary>
    /// The kinds of events that can occur at a point in time of a cashflow calculation.
    /// </summary>
    public enum TermType
    {
        NoEvent = 0,
        Summary = 1,
        RateChange = 2,
        SinglePayment = 3,
        Start = 4,
        End = 5,
        InflationChange = 6,
        ApplyGrowthP = 7,
        ApplyGrowthU = 8,
        GrowthRateChangeP = 9,
        GrowthRateChangeU = 10,
        DepositFirstU = 11,
        DepositLastU = 12,
        DepositFirstP = 13,
        DepositLastP = 14
    }
}
