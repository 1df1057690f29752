/*
 * Builds dated payments from decimals and converts payments to a nominal value. The int PaidAt
 * overloads take a year, which maps to 1 January when primo (the default) and otherwise to 31
 * December.
 */
using System;
using Elvezo.Core.DiscountFactors;

namespace Elvezo.Core.PaymentType
{
    public static class PaymentExtension
    {
        public static Payment PaidAt(this decimal amount, DateTime atTime) => 
            new Payment(amount, atTime);

        public static Payment PaidAt(this decimal amount, int atTime) => 
            amount.PaidAt(atTime, true);

        public static Payment PaidAt(this decimal amount, int atTime, bool isPrimo) => 
            new Payment(amount, isPrimo ? new DateTime(atTime, 1, 1) : new DateTime(atTime, 12, 31));

        /// <summary>
        /// Timeless payments, or a null repository, come back unchanged; otherwise the amount is
        /// multiplied by Factor(payment time, pvTime) and the payment keeps its time.
        /// </summary>
        public static Payment AsNominal(this Payment payment, DateTime pvTime, IDiscountFactors repository) {
            if(!payment.AtTime.HasValue | repository == null) return payment;
            return payment * repository.Factor(payment.AtTime.Value, pvTime);
        }
    }
}
