/*
 * Pension payout status; NewPayment keeps both the PensionPayOut type and the current AtTime and
 * replaces only the payment, so the status does not move in time.
 */
using System;
using System.ComponentModel.Design;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.PaymentStatus {
    public class PensionPayOut : AbstractPaymentStatus {

        public PensionPayOut(decimal payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public PensionPayOut(Payment payment, DateTime atTime)
            : base(payment, atTime) {
        }

        public override IPaymentStatus NewPayment(Payment newPayment)
            => new PensionPayOut(newPayment, AtTime);
    }
}
