/*
 * Percent stores one fraction in ToFraction, where 1 means one hundred percent. FromPercent
 * divides its argument by 100 and FromFraction keeps it unchanged, and since the constructor is
 * private these factories are the only way in from outside. Operators between two Percent values
 * work on the fractions. Operators with a plain number return that number: * scales it, + grows it
 * by one plus the fraction, and - divides it by that same factor.
 */
using System;
using System.Diagnostics;

namespace Elvezo.Core.BasicTypes
{
    ///
    /// A percent type used for rate calculations, which bases itself on a base of 1 for one hundred percent.
    /// 

    [DebuggerDisplay("{ToPercent}%")]
    public struct Percent : IEquatable<Percent>, IComparable
    {
        public static readonly Percent Zero = new Percent(decimal.Zero);
        /// <summary>
        /// Hundred holds the fraction 1, not 100.
        /// </summary>
        public static readonly Percent Hundred = new Percent(decimal.One);


        /// <summary>
        /// FromPercent(5) stores 0.05.
        /// </summary>
        public static Percent FromPercent(decimal percent)
        {
            return new Percent(percent / 100.0M);
        }

        public static Percent FromPercent(double percent)
        {
            // The division happens in double before the cast, so binary rounding of the input
            // carries into the decimal, and NaN or infinity throws OverflowException.
            return new Percent((decimal)(percent / 100.0));
        }

        public static Percent FromPercent(long percent)
        {
            return new Percent(percent / 100.0M);
        }

        public static Percent FromPercent(int percent)
        {
            return new Percent(percent / 100.0M);
        }


        public static Percent FromFraction(decimal fraction)
        {
            return new Percent(fraction);
        }

        public static Percent FromFraction(double fraction)
        {
            return new Percent((decimal)fraction);
        }


        /// <summary>
        /// Chaining to this() zero-initialises the struct so the auto-property setter can be called
        /// in the constructor. A default(Percent) likewise has fraction 0 and equals Zero.
        /// </summary>
        private Percent(decimal fraction)
            : this()
        {
            this.ToFraction = fraction;
        }

        public decimal ToPercent { get { return this.ToFraction * 100M; } }

        public decimal ToFraction { get; private set; }

        /// <summary>
        /// Multiplies the fractions: 50% times 10% gives 5%.
        /// </summary>
        public static Percent operator *(Percent left, Percent right)
        {
            return Percent.FromFraction(left.ToFraction * right.ToFraction);
        }

        public static decimal operator *(Percent percent, decimal value)
        {
            return percent.ToFraction * value;
        }

        public static decimal operator *(decimal value, Percent percent)
        {
            return percent * value;
        }

        public static double operator *(Percent percent, double value)
        {
            return (double)percent.ToFraction * value;
        }

        public static double operator *(double value, Percent percent)
        {
            return percent * value;
        }


        /// <summary>
        /// Grows the value instead of adding the fraction: 100 + 5% gives 105.
        /// </summary>
        public static decimal operator +(decimal value, Percent percent)
        {
            return value * (decimal.One + percent.ToFraction);
        }

        public static double operator +(double value, Percent percent)
        {
            return value * (double)(decimal.One + percent.ToFraction);
        }

        /// <summary>
        /// Undoes the + operator by dividing, so 105 - 5% gives 100, not 99.75.
        /// </summary>
        public static decimal operator -(decimal value, Percent percent)
        {
            return value / (decimal.One + percent.ToFraction);
        }

        public static double operator -(double value, Percent percent)
        {
            return value / (double)(decimal.One + percent.ToFraction);
        }

        public static bool operator >(Percent left, Percent right)
        {
            return left.ToFraction > right.ToFraction;
        }

        public static bool operator <(Percent left, Percent right)
        {
            return left.ToFraction < right.ToFraction;
        }

        /// <summary>
        /// A right-hand fraction of zero throws DivideByZeroException.
        /// </summary>
        public static Percent operator /(Percent left, Percent right)
        {
            return new Percent(left.ToFraction / right.ToFraction);
        }

        public static Percent operator +(Percent left, Percent right)
        {
            return new Percent(left.ToFraction + right.ToFraction);
        }

        public static Percent operator -(Percent left, Percent right)
        {
            return new Percent(left.ToFraction - right.ToFraction);
        }

        public static bool operator ==(Percent left, Percent right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Percent left, Percent right)
        {
            return !left.Equals(right);
        }

        public Percent Abs()
        {
            return new Percent(Math.Abs(this.ToFraction));
        }

        /// <summary>
        /// Chains two rates multiplicatively: 5% compounded with 10% is 1.05 × 1.10 − 1 = 0.155,
        /// that is 15.5%.
        /// </summary>
        public Percent CompoundWith(Percent percent)
        {
            return new Percent((decimal.One + this.ToFraction) * (decimal.One + percent.ToFraction) - 1.0M);
        }

        public override Int32 GetHashCode()
        {
            return this.ToFraction.GetHashCode();
        }

        public int CompareTo(object obj)
        {
            // The unboxing cast throws NullReferenceException for null and InvalidCastException
            // for any non-Percent object.
            var o = (Percent)obj;
            return this.ToFraction.CompareTo(o.ToFraction);
        }

        public bool Equals(Percent other)
        {
            // Decimal equality ignores scale, so 0.05 equals 0.050; == and != both route through
            // here.
            return this.ToFraction == other.ToFraction;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return (obj is Percent) ? this.Equals((Percent)obj) : false;
        }

        public override string ToString()
        {
            // N3 follows the current culture, so 5% prints as 5.000% under en-US.
            return String.Format("{0:N3}%", this.ToPercent);
        }
    }
}
