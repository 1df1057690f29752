/*
 * Represents a month as a single running count of months, TotalMonths, together with a Primo or
 * Ultimo convention, and derives month-of-year and year from that count. For Ultimo, the count is
 * stored one higher than the month it names, so Ultimo December 2020 has the same count as Primo
 * January 2021 and differs only in As. Comparison and equality go through MonthBased.Compare and
 * MonthBased.Equals, while arithmetic works directly on TotalMonths and keeps the convention.
 */
using System;

namespace Elvezo.Core.Time.Months
{

    public class MonthTime : IMonthBasedTime, IEquatable<MonthTime>, IComparable<MonthTime>,IComparable
    {
        /// <summary>
        /// Count 1 with Primo, used by CompareTo(object) as the comparison target for anything that
        /// is not a MonthTime.
        /// </summary>
        public static MonthTime Origin = new MonthTime(1, PeriodAt.Primo);

        public int MonthOfYear { get; }

        public int YearValue { get; }

        public IMonthBasedTime Flip()
        {
            // Keeps the stored count and switches the convention. Passing true stops the Ultimo
            // shift from being added a second time, so the result marks the same point.
            return new MonthTime(TotalMonths, As == PeriodAt.Ultimo ? PeriodAt.Primo : PeriodAt.Ultimo, true);
        }

        public int TotalMonths { get; }

        public PeriodAt As { get; }

        /// <summary>
        /// Pass respectMonths as true when totalMonths already comes from an existing TotalMonths
        /// rather than naming a month.
        /// </summary>
        public static MonthTime WithMonths(int totalMonths, PeriodAt convention = PeriodAt.Primo, bool respectMonths = false)
        {

            return new MonthTime(totalMonths, convention, respectMonths);
        }

        public static MonthTime WithYearAndMonth(int year, int month, PeriodAt convention = PeriodAt.Primo)
        {
            return new MonthTime(year, month, convention);
        }

        public static MonthTime WithPrimoYear(int totalYears)
        {
            // totalYears*12 + 1 is the January count of that year, with Primo.
            return WithMonths(totalYears * 12 + 1);
        }

        public static MonthTime WithUltimoYear(int totalYears)
        {
            // totalYears*12 + 13 with respectMonths true stores the January count of the next
            // year, while the month fields name December of totalYears.
            return WithMonths(totalYears * 12 + 1 + 12, PeriodAt.Ultimo, true);
        }

        public MonthTime(int totalMonths, PeriodAt convention, bool respectMonths = false)
        {

            // With respectMonths, an Ultimo count is already shifted. The decrement here and the
            // +1 below cancel, so TotalMonths stays as given, while month and year are taken from
            // the month it names.
            if (convention == PeriodAt.Ultimo && respectMonths)
            {
                totalMonths--;
            }
            As = convention;
            // Without respectMonths, Ultimo adds one. For example, new MonthTime(2020, 12, Ultimo)
            // passes 24252 and stores 24253, the same count as Primo January 2021.
            TotalMonths = totalMonths + (convention == PeriodAt.Primo ? 0 : 1);
            // Month and year come from the count before the Ultimo shift, so they name the month
            // that was passed in.
            MonthOfYear = MonthBased.Mod(totalMonths - 1, 12) + 1;
            YearValue = (totalMonths - MonthOfYear) / 12;

        }

        /// <summary>
        /// year*12 + month is the running count, so January 2020 is 24241. respectMonths is false
        /// here, so Ultimo is shifted by one.
        /// </summary>
        public MonthTime(int year, int month = 1, PeriodAt convention = PeriodAt.Primo):this(year * 12 + month, convention)
        {

        }

        public MonthTime FlipConvention()
        {
            return new MonthTime(TotalMonths, As != PeriodAt.Primo ? PeriodAt.Primo : PeriodAt.Ultimo, true);
        }

        public MonthTime FlipConvention(PeriodAt convention)
        {
            // Returns the same instance when the convention already matches.
            return (As == convention) ? this : FlipConvention();
        }

        public bool Equals(IMonthBasedTime other)
        {
            return TotalMonths == other.TotalMonths && As == other.As;
        }

        public override string ToString()
        {
            return MonthBased.ToString(YearValue, MonthOfYear, As);
        }

        public static Boolean operator ==(MonthTime left, IMonthBasedTime right) =>
            ReferenceEquals(left,null) ? ReferenceEquals(right,null) : !ReferenceEquals(right,null) && left.CompareTo(right) == 0;



        /// <summary>
        /// Swaps the operands to reuse the MonthTime-first overload.
        /// </summary>
        public static bool operator ==(IMonthBasedTime left, MonthTime right) => right == left;

        public static bool operator !=(IMonthBasedTime left, MonthTime right) => !(left == right);

        public static bool operator !=(MonthTime left, IMonthBasedTime right) => !(left == right);

        public static bool operator ==(MonthTime left, MonthTime right)
            => ReferenceEquals(left, null) ? ReferenceEquals(right, null) : !ReferenceEquals(right, null) && left.CompareTo(right) == 0;

        public static bool operator !=(MonthTime left, MonthTime right)
            => !(left == right);

        public static bool operator >(MonthTime left, MonthTime right)
        {
            // Null on either side gives false instead of throwing.
            return !(ReferenceEquals(left, null) || ReferenceEquals(right, null)) && MonthBased.Compare(left, right) == 1;
        }

        /// <summary>
        /// This operator has no null check, so a null left operand throws NullReferenceException.
        /// </summary>
        public static bool operator <(MonthTime left, MonthTime right) => left.CompareTo(right) == -1;

        public static MonthTime operator +(MonthTime mt, int months)
        {
            // Shifts the stored count and keeps the convention. respectMonths is true so an Ultimo
            // count is not shifted again.
            return new MonthTime(mt.TotalMonths+months,mt.As, true);
        }
        public static MonthTime operator +(int months, MonthTime mt)
        {
            return mt + months;
        }

        public static MonthTime operator -(MonthTime mt, int months)
        {
            return new MonthTime(mt.TotalMonths - months, mt.As, true);
        }

        public static int operator -(MonthTime mt2, MonthTime mt1)
        {
            // Subtracts raw counts and ignores the conventions of the two operands.
            return mt2.TotalMonths - mt1.TotalMonths;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Any IMonthBasedTime, not only a MonthTime, is handed to MonthBased.Equals.
            return obj is IMonthBasedTime mons ? MonthBased.Equals(this,mons) : false;

        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = TotalMonths;
                // The hash mixes count and convention, matching the fields that
                // Equals(IMonthBasedTime) compares.
                result = (result * 397) ^ As.GetHashCode();
                return result;
            }
        }

        public int CompareTo(MonthTime other)
        {
            return MonthBased.Compare(this, other);
        }

        public int CompareTo(IMonthBasedTime other)
        {
            return MonthBased.Compare(this, other);
        }

        public int CompareTo(object obj)
        {
            // A null or non-MonthTime argument does not throw; this instance is compared with
            // Origin instead.
            return obj is MonthTime monthTime ? CompareTo(monthTime) : CompareTo(Origin);
        }



        public bool Equals(MonthTime other)
        {
            return (CompareTo(other)==0);
        }
    }
}
