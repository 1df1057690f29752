/*
 * Limits each installment so the balance moves toward Target without crossing it.
 */
using System;

namespace Elvezo.Core.MoneyMath.Calculator.DepositStop
{
    public class StopAtTarget : IDepositStop

    {
        public decimal Target { get; set; }

        public bool Sticky { get; }

        public StopAtTarget(decimal target = decimal.Zero, bool sticky = true)
        {
            Target = target;
            Sticky = sticky;
        }

        public DateTime ActionTime => DateTime.MaxValue;

        public decimal CalculateInstallment(DateTime time, decimal balance, decimal installment,
            decimal interestRatePayment)
        {
            // When Sticky is set and the balance minus this term's interest equals Target, the
            // result cancels the interest so the balance holds. For example, balance 105, interest
            // 5 and target 100 return -5.
            if (Sticky && balance - interestRatePayment == Target)
            {
                return -interestRatePayment;
            }

            if (installment == decimal.Zero) return installment;
            if (balance > Target)
            {
                if (installment > decimal.Zero)
                {
                    return installment;
                }

                // Here the installment is negative and is capped at the target. For example,
                // balance 100, target 80 and installment -30 return -20.
                return Math.Max(Target - balance, installment);
            }

            if (balance < Target)
            {
                if (installment < decimal.Zero)
                {
                    return installment;
                }

                return Math.Min(Target - balance, installment);
            }

            return decimal.Zero;
        }
    }
}
