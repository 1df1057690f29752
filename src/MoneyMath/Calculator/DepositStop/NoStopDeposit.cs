/*
 * A deposit stop that never acts: its action time is DateTime.MaxValue, and every installment
 * passes through unchanged.
 */
using System;

namespace Elvezo.Core.MoneyMath.Calculator.DepositStop
{
    public class NoStopDeposit : IDepositStop
    {
        public DateTime ActionTime => DateTime.MaxValue;

        public decimal CalculateInstallment(DateTime time, decimal balance, decimal installment,
            decimal interestRatePayment)
        {
            return installment;
        }
    }
}
