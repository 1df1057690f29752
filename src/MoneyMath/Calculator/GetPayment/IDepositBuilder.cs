/*
 * Fluent contract that sets terms per year with a starting month, a date range and an original
 * amount, then builds a DepositCashflowAction.
 */
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time;

namespace Elvezo.Core.MoneyMath.Calculator.GetPayment
{
    public interface IDepositBuilder
    {
        IDepositBuilder WithTermsPrMonth(TermsPrYear tpa, int atMonth = 1);
        IDepositBuilder WithFromTo(System.DateTime from, System.DateTime to);
        IDepositBuilder WithOriginalAmount(Payment payment);

        DepositCashflowAction Build();
    }
}
