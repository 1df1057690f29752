/*
 * Supplies IDepositStop instances, either directly or from a BalanceStopCriteria value through the
 * Get extension. NoStop and StopAtZero are single shared instances, while target and time stops
 * are created fresh on each call.
 */
using System;

namespace Elvezo.Core.MoneyMath.Calculator.DepositStop
{
    public static class DepositStopFactory
    {
        public static readonly IDepositStop NoStop = new NoStopDeposit();
        public static readonly IDepositStop StopAtZero = new StopAtZero();
        public static IDepositStop StopAtTarget(decimal target) => new StopAtTarget(target);

        public static IDepositStop StopAtTime(DateTime timeTarget) => new StopAtTime(timeTarget);

        public static IDepositStop Get(this BalanceStopCriteria type, decimal target = decimal.Zero, DateTime? time = null)
        {
            switch (type)
            {
                case BalanceStopCriteria.NoStop:
                    return NoStop;
                case BalanceStopCriteria.AtZero:
                    return StopAtZero;
                case BalanceStopCriteria.AtTarget:
                    return new StopAtTarget(target);
                case BalanceStopCriteria.AtTime:
                    // Without a time, the stop sits at DateTime.MaxValue, so installments pass
                    // through unchanged for every earlier date.
                    return new StopAtTime(time ?? DateTime.MaxValue);
                default:
                    throw new ArgumentException($"{type} was not found.");
            }
        }
    }
}
