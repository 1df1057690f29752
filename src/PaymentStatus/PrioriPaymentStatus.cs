/*
 * PrioriPaymentStatus kind; NewPayment returns the same kind holding the new payment, with AtTime
 * copied from this instance rather than from the payment.
 */
using System;
using System.ComponentModel.Design;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.PaymentStatus {
    public class PrioriPaymentStatus : AbstractPaymentStatus {

        public PrioriPaymentStatus(decimal payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public PrioriPaymentStatus(Payment payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public override IPaymentStatus NewPayment(Payment newPayment)
            => new PrioriPaymentStatus(newPayment, AtTime);
    }
}
