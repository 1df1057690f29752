/*
 * Pairs a Payment with a status time for every status kind; the decimal constructor stamps the new
 * Payment with that same time, while the Payment constructor does not compare the given payment's
 * own time with atTime.
 */
using System;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.PaymentStatus {
    public abstract class AbstractPaymentStatus : IPaymentStatus {
        public Payment Payment { get; }

        public DateTime AtTime { get; }

        protected AbstractPaymentStatus(decimal payment, DateTime atTime)
            : this(new Payment(payment, atTime), atTime) {
        }

        protected AbstractPaymentStatus(Payment payment, DateTime atTime)
        {
            Payment = payment;
            AtTime = atTime;
        }

        public abstract IPaymentStatus NewPayment(Payment newPayment);

        public override string ToString()
            => $"[{AtTime.ToString("d").PadLeft(8)} | {GetType().Name} : {Payment.ToString()}]";
    }
}
