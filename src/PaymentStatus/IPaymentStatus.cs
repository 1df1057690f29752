using Elvezo.Core.PaymentType;
using System;

namespace Elvezo.Core.PaymentStatus
{
    /// <summary>
    /// A payment status is a pair of a payment and a timestamp.
    /// Only positive payments are expected.
    /// </summary>
    public interface IPaymentStatus
    {
        Payment Payment { get; }
        DateTime AtTime { get; }

        IPaymentStatus NewPayment(Payment newPayment);
    }
}
