/*
 * Supplies two equality comparers for month-based times: one matches on TotalMonths alone, the
 * other also requires the same Primo or Ultimo convention.
 */
using System.Collections.Generic;
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.Time
{
    internal class TotalMonthsCompare : IEqualityComparer<IMonthBasedTime>
    {
        /// <summary>
        /// Convention is ignored, so Primo and Ultimo of the same month are equal, and hashing
        /// TotalMonths keeps equal items in one bucket.
        /// </summary>
        public bool Equals(IMonthBasedTime x, IMonthBasedTime y)
        {
            return x.TotalMonths == y.TotalMonths;
        }

        public int GetHashCode(IMonthBasedTime obj)
        {
            return obj.TotalMonths.GetHashCode();
        }
    }

    internal class TotalMonthsAndConventionCompare : IEqualityComparer<IMonthBasedTime>
    {
        public bool Equals(IMonthBasedTime x, IMonthBasedTime y)
        {
            return x.TotalMonths == y.TotalMonths && x.As == y.As;
        }

        /// <summary>
        /// The hash comes from the object's own GetHashCode rather than from the compared fields.
        /// </summary>
        public int GetHashCode(IMonthBasedTime obj)
        {
            return obj.GetHashCode();
        }
    }

    
    public static class TimeCompare
    {
        public static readonly IEqualityComparer<IMonthBasedTime> OnTotalMonths 
            = new TotalMonthsCompare();
       
        public static readonly IEqualityComparer<IMonthBasedTime> OnTotalMonthsAndConvention 
            = new TotalMonthsAndConventionCompare();
    }
}
