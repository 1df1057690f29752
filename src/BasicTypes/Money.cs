/*
 * Money pairs a decimal Amount with a Currency. Both have private setters that only the
 * constructor assigns, so NewAmount and every arithmetic operator return a new instance. Binary
 * arithmetic takes the currency from the Money operand, or from the left one when both are Money,
 * and never checks that the two currencies agree. The ordering operators and CompareTo compare
 * Amount alone, while Equals and == also require the same Currency and runtime type. The implicit
 * conversion lets a Money stand wherever a decimal is expected, dropping the currency.
 */
using System;

namespace Elvezo.Core.BasicTypes
{
    ///
    /// Exposes a money type stump usable for composition in Saving and Deposit calculations.
    ///     The idea is to both be decimal precision and remove all methods used when 
    ///     using a decimal type for money to keep the interface clean when working with
    ///     financial calculations in a Saving or Deposit.
    ///     The implementation does not postulate any notion of concurrency handling.
    /// 

    public class Money : IEquatable<Money>, IComparable<Money>
    {
        /// <summary>
        /// Stores both values as given, with no validation.
        /// </summary>
        public Money(decimal amount, Currency currency)
        {
            this.Amount = amount;
            this.Currency = currency;
        }

        /// <summary>
        /// Decimal equality ignores scale, so an Amount of 0.00 also counts as zero.
        /// </summary>
        public bool IsZero
        {
            get { return this.Amount == decimal.Zero; }
        }

        public bool NotZero
        {
            get { return this.Amount != decimal.Zero; }
        }

        public Currency Currency { get; private set; }


        public decimal Amount { get; private set; }

        /// <summary>
        /// Keeps this instance's currency: for an amount of 10, NewAmount(12.5) gives 12.5 in the
        /// same currency and leaves this instance unchanged.
        /// </summary>
        public Money NewAmount(decimal amount)
        {
            return new Money(amount, this.Currency);
        }

        /// <summary>
        /// Because of the runtime type check, a subclass instance never equals a plain Money with
        /// the same values. Amounts compare by decimal value, so 1.0 equals 1.00.
        /// </summary>
        public bool Equals(Money other)
        {
            // If other is null, then no equality.
            if (other is null) return false;

            // If the other is the same reference, then equality is true
            if (ReferenceEquals(this, other)) return true;

            // If the money types are different, then there is no equality.
            if (this.GetType() != other.GetType()) return false;


            // Here we know that the objects are of the same type, therefore we compar the actual content.
            return this.Amount == other.Amount && this.Currency == other.Currency;
        }

        public override bool Equals(object obj)
        {
            // The as cast yields null for any non-Money object, and Equals turns that null into
            // false.
            return this.Equals(obj as Money);
        }

        public override int GetHashCode()
        {
            // Only the Amount is hashed, so equal values get equal hash codes, and values that
            // differ only in currency share a hash code.
            return this.Amount.GetHashCode();
        }

        public static bool operator ==(Money lhs, Money rhs)
        {
            // Check for same reference first
            if (ReferenceEquals(lhs, rhs)) return true;

            // The reference check has already caught two nulls. A null left side alone falls
            // through to false, and a null right side is handled inside Equals.
            if (!(lhs is null))
                return lhs.Equals(rhs);

            return false;
        }

        public static bool operator !=(Money lhs, Money rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Like every ordering operator here, this compares amounts only, whatever the currencies.
        /// A null operand throws NullReferenceException.
        /// </summary>
        public static bool operator >(Money lhs, Money rhs)
        {
            return lhs.Amount > rhs.Amount;
        }

        public static bool operator <(Money lhs, Money rhs)
        {
            return lhs.Amount < rhs.Amount;
        }


        /// <summary>
        /// These mixed overloads compare Amount directly with a plain decimal.
        /// </summary>
        public static bool operator >(Money lhs, decimal rhs)
        {
            return lhs.Amount > rhs;
        }

        public static bool operator <(Money lhs, decimal rhs)
        {
            return lhs.Amount < rhs;
        }

        public static bool operator >(decimal lhs, Money rhs)
        {
            return lhs > rhs.Amount;
        }

        public static bool operator <(decimal lhs, Money rhs)
        {
            return lhs < rhs.Amount;
        }

        public static bool operator <=(Money lhs, Money rhs)
        {
            return lhs.Amount <= rhs.Amount;
        }

        public static bool operator >=(Money lhs, Money rhs)
        {
            return lhs.Amount >= rhs.Amount;
        }

        public static bool operator <=(decimal lhs, Money rhs)
        {
            return lhs <= rhs.Amount;
        }

        public static bool operator >=(decimal lhs, Money rhs)
        {
            return lhs >= rhs.Amount;
        }

        public static bool operator <=(Money lhs, decimal rhs)
        {
            return lhs.Amount <= rhs;
        }

        public static bool operator >=(Money lhs, decimal rhs)
        {
            return lhs.Amount >= rhs;
        }

        public static Money operator -(Money other)
        {
            return new Money(-other.Amount, other.Currency);
        }

        /// <summary>
        /// Because this conversion is implicit, an expression such as money * percent resolves
        /// through Percent's decimal operator and yields a bare decimal rather than Money.
        /// </summary>
        public static implicit operator decimal(Money rhs)
        {
            return rhs.Amount;
        }

        public static Money operator +(Money lhs, Money rhs)
        {
            // The result currency comes from lhs: 10 + 5 gives 15 in the left operand's currency.
            return new Money(lhs.Amount + rhs.Amount, lhs.Currency);
        }

        public static Money operator +(Money lhs, decimal rhs)
        {
            return new Money(lhs.Amount + rhs, lhs.Currency);
        }

        public static Money operator +(decimal lhs, Money rhs)
        {
            // Here the currency comes from the Money operand on the right.
            return new Money(lhs + rhs.Amount, rhs.Currency);
        }

        public static Money operator *(Money lhs, Money rhs)
        {
            // Multiplies the raw amounts and tags the product with lhs's currency.
            return new Money(lhs.Amount * rhs.Amount, lhs.Currency);
        }

        public static Money operator *(Money lhs, decimal rhs)
        {
            return new Money(lhs.Amount * rhs, lhs.Currency);
        }

        public static Money operator *(decimal lhs, Money rhs)
        {
            return new Money(rhs.Amount * lhs, rhs.Currency);
        }

        public static Money operator *(Money lhs, double rhs)
        {
            // The double-to-decimal cast throws OverflowException for NaN, infinity or values
            // outside the decimal range.
            return new Money(lhs.Amount * (decimal)rhs, lhs.Currency);
        }

        public static Money operator *(double lhs, Money rhs)
        {
            return new Money(rhs.Amount * (decimal)lhs, rhs.Currency);
        }

        public static Money operator -(Money lhs, Money rhs)
        {
            return new Money(lhs.Amount - rhs.Amount, lhs.Currency);
        }

        public static Money operator -(Money lhs, decimal rhs)
        {
            return new Money(lhs.Amount - rhs, lhs.Currency);
        }

        public static Money operator -(decimal lhs, Money rhs)
        {
            return new Money(lhs - rhs.Amount, rhs.Currency);
        }

        public static Money operator /(Money lhs, Money rhs)
        {
            // A zero divisor throws DivideByZeroException, because decimal division never returns
            // infinity.
            return new Money(lhs.Amount / rhs.Amount, lhs.Currency);
        }

        public static Money operator /(Money lhs, decimal rhs)
        {
            return new Money(lhs.Amount / rhs, lhs.Currency);
        }

        public static Money operator /(decimal lhs, Money rhs)
        {
            return new Money(lhs / rhs.Amount, rhs.Currency);
        }

        /// <summary>
        /// A null argument goes through the overloaded ==, which is true only when other is null,
        /// so null sorts below this instance. Otherwise the order is by Amount alone, so equal
        /// amounts in different currencies return 0 even though Equals gives false.
        /// </summary>
        public int CompareTo(Money other)
        {
            // A null value means that this object is greater.
            if (other == null) return 1;
            else
            {
                if (this.Amount == other.Amount) return 0;
                else return (this.Amount < other.Amount) ? -1 : 1;
            }
        }

        public override string ToString()
        {
            // The "N" format follows the current culture's group separator and decimal digits.
            // Under en-US, 1234.5 prints as 1,234.50 followed by a space and the currency.
            return this.Amount.ToString("N") + " " + this.Currency;
        }
    }
}
