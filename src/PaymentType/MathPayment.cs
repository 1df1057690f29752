/*
 * Rounds amounts into Payments: the decimal overload yields a timeless Payment, and the Payment
 * overload keeps the payment's time; by default it rounds to two digits with midpoints away from
 * zero, so 2.345 becomes 2.35.
 */
using System;

namespace Elvezo.Core.PaymentType
{
    public static class MathPayment
    {
        public static Payment Round(decimal amount, int digits = 2, MidpointRounding midpoint = MidpointRounding.AwayFromZero)
            => new Payment(Math.Round(amount, digits, midpoint));

        public static Payment Round(Payment payment, int digits = 2, MidpointRounding midpoint = MidpointRounding.AwayFromZero)
            => payment.Round(digits, midpoint);
    }
}
