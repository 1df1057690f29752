/*
 * A deposit stop with a zero target. It delegates each call to a StopAtTarget built with target
 * zero and Sticky on, so installments steer the balance to zero and then hold it there.
 */
using System;

namespace Elvezo.Core.MoneyMath.Calculator.DepositStop
{
    public class StopAtZero : IDepositStop

    {
        public StopAtZero()
        {
            Internal = new StopAtTarget();
        }

        public DateTime ActionTime => DateTime.MaxValue;

        private StopAtTarget Internal { get; }

        public decimal CalculateInstallment(DateTime time, decimal balance, decimal installment,
            decimal interestRatePayment)
        {
            return Internal.CalculateInstallment(time, balance, installment, interestRatePayment);
        }
    }
}
