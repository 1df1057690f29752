/*
 * Immutable money amount with an optional date. Arithmetic keeps or reconciles dates through
 * ResolveNullTime, so only payments at the same date, or with no date, can combine; equality and
 * hashing compare amount and date together.
 */
using System;
using System.Globalization;

#pragma warning disable 660,661

namespace Elvezo.Core.PaymentType {
    public class Payment : IEquatable<Payment> {
        public Decimal Amount { get; }

        public DateTime? AtTime { get; }

        public static Payment Ultimo(int year, decimal amount = 0)
            => new Payment(amount, new DateTime(year, 12, 31));

        public static Payment Primo(int year, decimal amount = 0)
            => new Payment(amount, new DateTime(year, 1, 1));

        /// <summary>
        /// Shared timeless zero; because + and - short-circuit on zero amounts, it combines with a
        /// payment of any date.
        /// </summary>
        public static Payment Zero = new Payment(Decimal.Zero, null);

        public bool IsZero() => Amount == decimal.Zero;

        public Payment(decimal amount)
            : this(amount, atTime: null) {
        }

        public Payment(decimal amount, DateTime? atTime) {
            Amount = amount;
            AtTime = atTime;
        }

        /// <summary>
        /// The int is read as a year and placed on 1 January of that year, the same date Primo
        /// uses.
        /// </summary>
        public Payment(decimal amount, int atTime)
            : this(amount, new DateTime(atTime, 1, 1)) {
        }

        /// <summary>
        /// Converting a decimal gives a timeless payment, so it can join arithmetic with a payment
        /// of any date.
        /// </summary>
        public static implicit operator Payment(decimal d)
            => new Payment(d, null);

        public Payment NewTime(DateTime? atTime)
            => new Payment(Amount, atTime);

        public Payment NewAmount(decimal amount)
            => new Payment(amount, AtTime);

        public Payment Round(int digits = 2, MidpointRounding midpoint = MidpointRounding.AwayFromZero)
            => NewAmount(Math.Round(Amount, digits, midpoint));

        /// <summary>
        /// A null time acts as a wildcard: null with null stays null, null with a date takes the
        /// date, and equal dates pass, while two different dates throw ArgumentException.
        /// </summary>
        private static DateTime? ResolveNullTime(DateTime? t1, DateTime? t2) {
            if (t1 == null && t2 == null)
                return null;
            if (t1 == null)
                return t2;
            if (t2 == null)
                return t1;

            if (t1 == t2)
                return t1;

            throw new ArgumentException("p1 and p2 are not from the same AtTime.", "p1");
        }

        /// <summary>
        /// Scaling keeps the payment's time; decimal division by zero throws DivideByZeroException.
        /// </summary>
        public static Payment operator /(Payment p, decimal d)
            => new Payment(p.Amount/d, p.AtTime);

        public static Payment operator /(decimal d, Payment p)
            => new Payment(d/p.Amount, p.AtTime);

        public static Payment operator *(Payment p, decimal d)
            => d * p;

        public static Payment operator *(decimal d, Payment p)
            => new Payment(p.Amount*d, p.AtTime);

        /// <summary>
        /// A zero-amount operand returns the other one unchanged, time included, before any dates
        /// are compared, so 0 at one date plus 5 at another gives 5 at the second date without an
        /// exception.
        /// </summary>
        public static Payment operator +(Payment p1, Payment p2) {
            if (p1.IsZero()) return p2;
            if (p2.IsZero()) return p1;
            return new Payment(p1.Amount + p2.Amount, ResolveNullTime(p1.AtTime, p2.AtTime));
        }

        public static Payment operator -(Payment p1, Payment p2) {
            // Zero minus p gives -p with p's time, and p minus zero gives p itself.
            if (p1.IsZero()) return new Payment(-p2.Amount, p2.AtTime);
            if (p2.IsZero()) return p1;
            return new Payment(p1.Amount - p2.Amount, ResolveNullTime(p1.AtTime, p2.AtTime));
        }

        /// <summary>
        /// Checking the left side for null keeps null == null true and avoids calling Equals on
        /// null, while Equals itself covers a null right side.
        /// </summary>
        public static bool operator ==(Payment p1, Payment p2)
            => p1 is null ? p2 is null : p1.Equals(p2);

        public static bool operator !=(Payment p1, Payment p2)
            => !(p1 == p2);

        /// <summary>
        /// Two timeless payments compare by amount alone; otherwise both need the same non-null
        /// date, so a timeless payment never equals a dated one with the same amount.
        /// </summary>
        public bool Equals(Payment other) {
            if (other is null)
                return false;

            if (other.AtTime == null && AtTime == null)
                return other.Amount == Amount;

            return AtTime != null && AtTime == other.AtTime && other.Amount == Amount;
        }

        public override bool Equals(object obj)
            => !(obj is null) &&
                (ReferenceEquals(this, obj) ||
                obj.GetType() == GetType() && Equals((Payment) obj));

        /// <summary>
        /// Unchecked lets the sum wrap on overflow; combining the amount and date hashes gives
        /// equal payments equal hashes, since decimal hashes 1.0 and 1.00 alike.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                var hashCode = 13;
                hashCode += Amount.GetHashCode();
                hashCode = (hashCode ^ 13) + (AtTime?.GetHashCode() ?? 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Amount is shown with two decimals in invariant culture, so 1234.5 prints as 1234.50; the
        /// date uses the current culture's short date pattern.
        /// </summary>
        public override string ToString()
            => Amount.ToString("F2", CultureInfo.InvariantCulture) + (AtTime == null ? "" : " @ " + AtTime.Value.ToString("d"));
    }
}
