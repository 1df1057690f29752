/*
 * Holds a term's date span and its primo and ultimo balances as read-only values set once in the
 * constructor.
 */
using System;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.MoneyMath.Calculator.Term
{
    public class BalanceTerm : ITermBalance
    {
        public DateTime From { get; }
        public DateTime To { get; }
        public Payment BalancePrimo { get; }
        public Payment BalanceUltimo { get; }

        public BalanceTerm(DateTime from, DateTime to, Payment balancePrimo,
            Payment balanceUltimo)

        {
            BalancePrimo = balancePrimo;
            BalanceUltimo = balanceUltimo;
            From = from;
            To = to;
        }
    }
}
