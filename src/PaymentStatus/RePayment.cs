/*
 * Repayment status; NewPayment wraps the new payment in a RePayment at this status's AtTime, so
 * replacing the payment keeps both the type and the time.
 */
using System;
using System.ComponentModel.Design;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.PaymentStatus {
    public class RePayment : AbstractPaymentStatus {

        public RePayment(decimal payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public RePayment(Payment payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public override IPaymentStatus NewPayment(Payment newPayment)
            => new RePayment(newPayment, AtTime);
    }
}
