/*
 * Installment status; both constructors pass straight to the base, and NewPayment rebuilds an
 * Installment around the new payment at the unchanged AtTime.
 */
using System;
using System.ComponentModel.Design;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.PaymentStatus {
    public class Installment : AbstractPaymentStatus {

        public Installment(decimal payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public Installment(Payment payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public override IPaymentStatus NewPayment(Payment newPayment)
            => new Installment(newPayment, AtTime);
    }
}
