/*
 * Represents an age as a month count tagged Primo or Ultimo, so an age can mean the start or the
 * end of a month period. Every constructor ends in the (totalMonths, convention, respectMonths)
 * one, which fixes Year, Month and TotalMonths. Equality, ordering and arithmetic then work on
 * TotalMonths, with the convention as tie-breaker.
 */
using System;

namespace Elvezo.Core.Time.Months
{
    public struct Age : IEquatable<Age>, IComparable<Age>, IComparable
    {
        public static Age FromYears(int ageInYears)
        {
            return new Age(ageInYears, 0);
        }
        
        public static Age FromMonths(int totalMonths)
        {
            return new Age(0, totalMonths);
        }

        public Age(int year): this(year, 0)
        {
        }

        public Age(int year, int months): this(year, months, PeriodAt.Primo)
        {
        }
        public Age(int year, int months, PeriodAt convention): this((year*12) + months, convention, false)
        {
        }

        public static Age WithAgeAtUltimo(int year)
        {
            return new Age(((year + 1)*12), PeriodAt.Ultimo, true);
        }

        public static Age WithAgeAtPrimo(int year)
        {
            return new Age(year*12, PeriodAt.Primo, false);
        }

        /// <summary>
        /// For Ultimo, TotalMonths ends up one above the month that Year and Month express.
        /// Example: WithAgeAtUltimo(30) passes 372 with respectMonths, which is decremented to 371,
        /// giving Month 11, Year 30 and TotalMonths 372. Age(30, 11, Ultimo) reaches the same state
        /// without respectMonths. Primo keeps all three aligned.
        /// </summary>
        public Age(int totalMonths, PeriodAt convention, bool respectMonths = false)

        {
            if (convention == PeriodAt.Ultimo && respectMonths) totalMonths--;
            As = convention;
            TotalMonths = totalMonths + (convention == PeriodAt.Primo ? 0 : 1);
            Month = MonthBased.Mod(totalMonths, 12);
            Year = ((totalMonths - Month) / 12);
        }

        public bool Equals(Age other)
        {
            return other.TotalMonths == TotalMonths && other.As == As;
        }

        /// <summary>
        /// Equal TotalMonths puts Ultimo before Primo, so 30 U sorts before 31 P although both have
        /// TotalMonths 372.
        /// </summary>
        public int CompareTo(Age other)
        {
            if (TotalMonths > other.TotalMonths) return 1;
            if (TotalMonths < other.TotalMonths) return -1;
            if (other.As == PeriodAt.Primo && As == PeriodAt.Ultimo) return -1;
            if (other.As == PeriodAt.Ultimo && As == PeriodAt.Primo) return 1; // both have same Months

            return 0; // fully equal
        }

        public Age Flip(PeriodAt convention)
        {
            // Keeps TotalMonths and recomputes Year and Month under the new convention, so 30 U
            // flips to 31 P, while 30 P (360) flips to 29/11 U.
            return new Age(TotalMonths, convention, true);
        }

        public Age Flip()
        {
            return Flip(As == PeriodAt.Ultimo ? PeriodAt.Primo : PeriodAt.Ultimo);
        }

        public int Year { get; }
        public int Month { get; }
        public int TotalMonths { get; }
        public PeriodAt As { get; }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return obj is Age && Equals((Age) obj);
        }

        /// <summary>
        /// Hashes only TotalMonths, so values that Equals separates by convention collide, while
        /// equal values still get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return TotalMonths.GetHashCode();
        }

        public int CompareTo(object obj)
        {
            if (obj is Age) return CompareTo((Age) obj);
            return CompareTo(new Age(0)); // cant compare.
        }

        public static int operator -(Age left, Age right)
        {
            return left.TotalMonths - right.TotalMonths;
        }

        public static Age operator +(Age left, int months)
        {
            // Passing respectMonths keeps the convention's offset, so the result's TotalMonths is
            // exactly left.TotalMonths + months.
            return new Age(left.TotalMonths + months, left.As, true);
        }

        public static Age operator +(int months, Age right)
        {
            return right + months;
        }

        public static bool operator ==(Age left, Age right)
        {
            return left.CompareTo(right) == 0;
        }
      
        public static bool operator !=(Age left, Age right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            if (Month == 0 && As == PeriodAt.Primo) return Year + " P";
            if (Month == 11 && As == PeriodAt.Ultimo) return Year + " U";
            return Year + "/" + Month + (As == PeriodAt.Primo ? " P" : " U");
        }

        public static implicit operator Age(int year)
        {
            return new Age(year);
        }
    }
}
