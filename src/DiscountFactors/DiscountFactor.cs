/*
 * Immutable factor that carries a value from FromTime to ToTime. Multiplying two factors that
 * share an endpoint chains them into one factor spanning both. Multiplying a Payment by a factor
 * scales the amount and moves the payment to ToTime. Equality compares the two times exactly and
 * the factor to twelve decimal places.
 */
using System;
using Elvezo.Core.PaymentType;

namespace Elvezo.Core.DiscountFactors
{
    public class DiscountFactor : IEquatable<DiscountFactor>
    {
        public decimal Factor { get; }
        public DateTime FromTime { get; }
        public DateTime ToTime { get; }

        public DiscountFactor(decimal factor, DateTime fromTime, DateTime toTime)
        {
            Factor = factor;
            FromTime = fromTime;
            ToTime = toTime;
        }

        // operators
        public static DiscountFactor operator *(DiscountFactor d1, DiscountFactor d2)
        {
            // The operand order does not matter: whichever factor ends where the other begins
            // becomes the first leg. For example, January to July times July to December yields
            // January to December with the product of the two factors.
            if (d1.ToTime.CompareTo(d2.FromTime) == 0) return new DiscountFactor(d1.Factor * d2.Factor, d1.FromTime, d2.ToTime);
            if (d2.ToTime.CompareTo(d1.FromTime) == 0) return new DiscountFactor(d1.Factor * d2.Factor, d2.FromTime, d1.ToTime);
            throw new ArgumentException("d1 and d2 are not linked.");
        }

        public static Payment operator *(Payment p, DiscountFactor d)
        {
            // A zero payment is moved to ToTime without checking that its time matches FromTime.
            if (p.Amount == 0.0m) return new Payment(0.0m, d.ToTime);
            if (d.FromTime != p.AtTime) throw new ArgumentException("Payment AtTime and the DiscountFactor FromTime are not the same.");
            return new Payment(p.Amount * d.Factor, d.ToTime);
        }

        public override string ToString()
        {
            return FromTime + " : " + ToTime + " | " + Factor.ToString("N6");
        }

        public static Payment operator *(DiscountFactor d, Payment p)
        {
            return p * d;
        }


        public bool Equals(DiscountFactor other)
        {
            return FromTime.CompareTo(other.FromTime) == 0 && ToTime.CompareTo(other.ToTime) == 0 && Math.Round(Factor, 12) == Math.Round(other.Factor, 12);
        }
    }
}
