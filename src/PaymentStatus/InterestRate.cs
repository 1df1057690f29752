/*
 * Interest-rate status held as a Payment; NewPayment yields a new InterestRate with the given
 * payment, keeping this status's AtTime rather than the payment's time.
 */
using System;
using System.ComponentModel.Design;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.PaymentStatus {
    public class InterestRate : AbstractPaymentStatus {

        public InterestRate(decimal payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public InterestRate(Payment payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public override IPaymentStatus NewPayment(Payment newPayment)
            => new InterestRate(newPayment, AtTime);
    }
}
