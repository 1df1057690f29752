/*
 * Cost status; NewPayment returns a Cost carrying the new payment but the old status time,
 * whatever time the payment itself holds.
 */
using System;
using System.ComponentModel.Design;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.PaymentStatus {
    public class Cost : AbstractPaymentStatus  {

        public Cost(decimal payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public Cost(Payment payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public override IPaymentStatus NewPayment(Payment newPayment)
            => new Cost(newPayment, AtTime);
    }
}
