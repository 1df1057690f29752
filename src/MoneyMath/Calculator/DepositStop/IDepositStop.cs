/*
 * Contract that turns a term's time, balance, installment and interest payment into an
 * installment, exposes an ActionTime, and enumerates balance stop criteria.
 */
using System;

namespace Elvezo.Core.MoneyMath.Calculator.DepositStop
{
    public interface IDepositStop
    {
        decimal CalculateInstallment(DateTime time, decimal balance, decimal installment,
            decimal interestRatePayment);

        DateTime ActionTime { get; }
    }

    public enum BalanceStopCriteria { NoStop, AtZero, AtTarget, AtTime }
}
