/*
 * Checks the Payment value type. It covers arithmetic that needs a shared time, equality and null
 * handling, rounding, the PaidAt helpers and nominal conversion through a pass-through discount
 * repository. It also checks that payment statuses keep their own type and time when given a new
 * amount.
 */
using System;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.PaymentStatus;
using Elvezo.Core.PaymentType;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class PaymentTypeTests
    {
        private static readonly DateTime Jan = new DateTime(2020, 1, 1);

        [Fact]
        public void Payments_operators_rounding_and_statuses()
        {
            Assert.Equal(new Payment(150m, Jan), new Payment(100m, Jan) + new Payment(50m, Jan));
            Assert.Equal(new Payment(50m, Jan), new Payment(100m, Jan) - 50m);
            // The undated Payment.Zero combines with a dated payment, and the result carries that
            // payment's date.
            Assert.Equal(new Payment(-50m, Jan), Payment.Zero - new Payment(50m, Jan));
            Assert.Equal(new Payment(200m, Jan), 2m * new Payment(100m, Jan));
            Assert.Equal(new Payment(25m, Jan), new Payment(100m, Jan) / 4m);
            // A decimal divided by a payment gives a payment: 10 / 2 = 5.
            Assert.Equal(5m, (10m / new Payment(2m)).Amount);
            Payment none = null;
            Assert.True(none == null);
            Assert.False(none != null);
            // 1.005 rounds to 1.01, so a midpoint rounds away from zero; banker's rounding would
            // give 1.00.
            Assert.Equal(1.01m, new Payment(1.005m).Round().Amount);
            Assert.Equal(1.01m, MathPayment.Round(1.005m).Amount);
            // Passing false places the payment at 31 December of the year; the default places it
            // at 1 January.
            Assert.Equal(new Payment(10m, new DateTime(2020, 12, 31)), 10m.PaidAt(2020, false));
            Assert.Equal(new Payment(10m, Jan), 10m.PaidAt(2020));

            var factors = new DiscountFactorsRepositoryPassThrough();
            // With pass-through factors, AsNominal moves the payment to the new date and leaves
            // its amount unchanged.
            Assert.Equal(new Payment(10m, new DateTime(2021, 1, 1)), 10m.PaidAt(Jan).AsNominal(new DateTime(2021, 1, 1), factors));
            // An undated payment stays undated after AsNominal.
            Assert.Equal(new Payment(10m), new Payment(10m).AsNominal(Jan, factors));

            IPaymentStatus installment = new Installment(100m, Jan);
            // NewPayment swaps the amount but keeps the Installment type and its date.
            var renewed = installment.NewPayment(new Payment(200m, Jan));
            Assert.IsType<Installment>(renewed);
            Assert.Equal(Jan, renewed.AtTime);
            Assert.Equal(200m, renewed.Payment.Amount);
            Assert.IsType<PensionPayOut>(new PensionPayOut(1m, Jan).NewPayment(2m));
        }

        [Fact]
        public void MathPayment_Round_keeps_the_payments_time()
        {
            var june = new DateTime(2020, 6, 30);
            // Rounding 2.345 up to 2.35 keeps the June date.
            Assert.Equal(new Payment(2.35m, june), MathPayment.Round(new Payment(2.345m, june)));
        }

        [Fact]
        public void Payments_at_different_times_do_not_add()
        {
            // Adding or subtracting payments dated a day apart throws instead of merging them.
            Assert.Throws<ArgumentException>(() => new Payment(1m, Jan) + new Payment(1m, Jan.AddDays(1)));
            Assert.Throws<ArgumentException>(() => new Payment(1m, Jan) - new Payment(1m, Jan.AddDays(1)));
            // An undated payment is not equal to a dated one of the same amount.
            Assert.NotEqual(new Payment(1m), new Payment(1m, Jan));
        }
    }
}
