/*
 * Principal status; both constructors forward to the base, and NewPayment produces a Principal
 * with the new payment at this status's unchanged AtTime.
 */
using System;
using System.ComponentModel.Design;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.PaymentStatus {
    public class Principal : AbstractPaymentStatus
    {
        public Principal(decimal payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public Principal(Payment payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public override IPaymentStatus NewPayment(Payment newPayment)
            => new Principal(newPayment, AtTime);
    }
}
