/*
 * Balance status: both constructors defer to the base, and NewPayment swaps in another payment
 * while keeping the Balance type and this status's AtTime.
 */
using System;
using System.ComponentModel.Design;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.PaymentStatus {
    public class Balance : AbstractPaymentStatus
    {
        public Balance(decimal payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public Balance(Payment payment, DateTime atTime)
            :base(payment, atTime) {
        }

        public override IPaymentStatus NewPayment(Payment newPayment)
            => new Balance(newPayment, AtTime);
    }
}
