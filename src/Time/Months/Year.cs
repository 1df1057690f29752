/*
 * Represents a whole year on the same month count that MonthTime uses. Primo marks the start of
 * the year at its January count, and Ultimo marks the end, stored as the January count of the next
 * year. Equality and hashing use TotalMonths and As, ordering goes through MonthBased.Compare,
 * arithmetic shifts YearValue and keeps the convention, and an int converts implicitly to a Primo
 * year.
 */
using System;
using System.Collections.Generic;

namespace Elvezo.Core.Time.Months
{
    public sealed class Year : IMonthBasedTime, IEquatable<Year>, IComparable<Year>,IComparable,IEqualityComparer<Year>
    {
        /// <summary>
        /// Year 0 Primo has count 1, the same count as MonthTime.Origin.
        /// </summary>
        public static Year Origin = new Year(0);

        public int CompareTo(IMonthBasedTime other)
        {
           return MonthBased.Compare(this, other);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Any IMonthBasedTime, not only a Year, is handed to MonthBased.Equals.
            return obj is IMonthBasedTime monthTime ? MonthBased.Equals(this, monthTime) : false;
        }

        public Year(int year):this(year, PeriodAt.Primo)
        {}

        public Year(int year, PeriodAt convention)
        {
            As = convention;
            YearValue = year;
            // For 2020, Primo gives 2020*12+1 = 24241 and Ultimo gives 2021*12+1 = 24253, which
            // equals the count of 2021 Primo.
            TotalMonths = convention == PeriodAt.Primo ? year * 12 + 1 : (year + 1) * 12 + 1;
            MonthOfYear = convention == PeriodAt.Primo ? 1 : 12;
        }

        public PeriodAt As { get; }

        public static Boolean ValidYear(int totalMonth)
        {
            // True only for a January count. For example, 24241 gives 24240 % 12 = 0.
            return (totalMonth - 1) % 12 == 0;
        }

        public static Year FromMonths(int totalMonths)
        {
            if (!ValidYear(totalMonths))
                throw new ArgumentException("Not a valid year must be (months - 1) % 12", nameof(totalMonths));

            // The count is read as that year's January and always gives a Primo year.
            return new Year( (totalMonths - 1) / 12 );
        }

        public static Year FromMonths(int totalMonths, PeriodAt periodAt)
        {
            if (!ValidYear(totalMonths))
                throw new ArgumentException("Not a valid year must be (months - 1) % 12", nameof(totalMonths));

            // The count is read as the January of the year to build, even for Ultimo, so 24253
            // with Ultimo gives year 2021 Ultimo with count 24265, not 2020 Ultimo.
            return new Year((totalMonths - 1) / 12, periodAt);
        }

        public int TotalMonths { get; }

        public int YearValue { get; }

        public int MonthOfYear { get; }

        public IMonthBasedTime Flip()
        {
            // Keeps the point and switches the convention. 2021 Primo becomes 2020 Ultimo and the
            // other way round, with the count 24253 in both cases.
            return IsPrimo(As) ? new Year(YearValue - 1, PeriodAt.Ultimo) : new Year(YearValue + 1);
        }

        public Year ToDefinition(PeriodAt toAt)
        {
            // Returns this instance when the convention already matches.
            return (Year)(toAt != As ? Flip() : this);
        }


        public static Year operator +(Year left, int right)
        {
            return new Year(left.YearValue + right, left.As);
        }

        public static Year operator +(int left, Year right)
        {
            return new Year(right.YearValue + left, right.As);
        }

        public static Boolean IsPrimo(PeriodAt at)
        {
            return at == PeriodAt.Primo;
        }

        public static int operator -(Year left, Year right)
        {

            // An Ultimo year is counted as the start of the following year, so 2021 Primo minus
            // 2020 Ultimo is 2021 - 2021 = 0.
            var r = IsPrimo(right.As) ? right.YearValue : right.YearValue + 1;
            var l = IsPrimo(left.As) ? left.YearValue : left.YearValue + 1;

            return l - r;
        }

        public static Year operator -(Year left, int right)
        {
            return new Year(left.YearValue - right,left.As);
        }

        public static bool operator ==(Year left, IMonthBasedTime right)
        {
            return EqualityOpComparison(left, right);
        }

        public static bool operator !=(Year left, IMonthBasedTime right)
        {
            return !EqualityOpComparison(left, right);
        }

        public static bool operator ==(IMonthBasedTime left, Year right)
        {
            return EqualityOpComparison(left, right);
        }

        static Boolean EqualityOpComparison(IMonthBasedTime left, IMonthBasedTime right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (left == null || right == null)
                return false;

            // Equal only when both count and convention match, so 2020 Ultimo and 2021 Primo are
            // not equal even though their counts match.
            return left.TotalMonths == right.TotalMonths && left.As == right.As;
        }

        public static bool operator !=(IMonthBasedTime left, Year right)
        {
            return !EqualityOpComparison(left, right);
        }

        public static bool operator !=(Year left, Year right)
        {
            return !EqualityOpComparison(left, right);
        }

        public static bool operator ==(Year left, Year right)
        {
            return EqualityOpComparison(left, right);
        }

        

        public static bool operator <(Year left, Year right)
        {
            // These comparisons call CompareTo on the left operand, so a null left operand throws
            // NullReferenceException.
            return left.CompareTo(right) == -1;
        }

        public static bool operator >(Year left, Year right)
        {
            return left.CompareTo(right) == 1;
        }

        public static bool operator >=(Year left, Year right)
        {
            var comp = left.CompareTo(right);
            return comp == 0 || comp == 1;
        }

        public static bool operator <=(Year left, Year right)
        {
            var comp = left.CompareTo(right);
            return comp == 0 || comp == -1;
        }


        /// <summary>
        /// Lets a plain int be used where a Year is expected, always with Primo.
        /// </summary>
        public static implicit operator Year(int year) => new Year(year);

        public int CompareTo(Year other)
        {
            return MonthBased.Compare(this, other);
        }

        public bool Equals(Year other)
        {
            if (other == null)
                return false;

            return other.TotalMonths == TotalMonths && other.As == As;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = TotalMonths;
                result = (result * 397) ^ As.GetHashCode();
                return result;
            }
        }

        public int CompareTo(object obj)
        {
            // Anything other than a Year, including null, throws instead of being ordered.
            if (!(obj is Year moy))
                throw new ArgumentException("Can not be cast to MonthOfYear", nameof(obj));

            return CompareTo(moy);
        }

        public bool Equals(Year x, Year y)
        {
            // x must not be null, since Equals is called on it.
            return x.Equals(y);
        }

        public int GetHashCode(Year obj)
        {
            // Hashes only the count, so 2020 Ultimo and 2021 Primo share a hash while Equals keeps
            // them apart.
            return obj.TotalMonths.GetHashCode();
        }

        public bool Equals(IMonthBasedTime other)
        {
            
            // Compares with any IMonthBasedTime by count and convention, so Year 2020 equals a
            // Primo MonthTime for January 2020, since both have count 24241.
            return TotalMonths == other.TotalMonths && As == other.As;
        }

        public override string ToString()
        {
            return MonthBased.ToString(YearValue, MonthOfYear, As);
        }
    }
}
