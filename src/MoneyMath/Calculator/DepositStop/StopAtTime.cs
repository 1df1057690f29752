/*
 * A deposit stop that zeroes every installment at or after a fixed action time and passes earlier
 * installments through.
 */
using System;

namespace Elvezo.Core.MoneyMath.Calculator.DepositStop
{
    public class StopAtTime : IDepositStop
    {
        public DateTime ActionTime { get; }

        public decimal CalculateInstallment(DateTime time, decimal balance, decimal installment,
            decimal interestRatePayment)
        {
            return time >= ActionTime ? decimal.Zero : installment;
        }

        public StopAtTime(DateTime stop)
        {
            ActionTime = stop;
        }

        /// <summary>
        /// Month and day default to 1, so a year alone stops from the first day of that year.
        /// </summary>
        public StopAtTime(int year, int month = 1, int day = 1) : this(new DateTime(year, month, day))
        {
        }
    }
}
