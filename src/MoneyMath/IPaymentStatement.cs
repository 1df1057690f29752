/*
 * Pairs a payment with its time point and source. Source uses this namespace's TermType, and the
 * interval variant adds a period.
 */
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.MoneyMath
{
    public interface IPaymentStatement
    {
        Payment Amount { get; }
        TimePoint PaidAtTime { get; }
        TermType Source { get; }
    }

    public interface IPaymentStatementInterval : IPaymentStatement
    {
        TimePointInterval Period { get; }
    }
}
