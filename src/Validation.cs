/*
 * Argument checks that throw ArgumentException when a terms-per-year count is not 1, 2, 3, 4, 6 or
 * 12, or when a month is outside 1 to 12, and ArgumentNullException for null values.
 */
using System;
using System.Linq;

namespace Elvezo.Core
{
    public static class Validation
    {
        private static readonly int[] ValidTerms = {1, 2, 3, 4, 6, 12};
        private static readonly int[] ValidMonths = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12};

        public static void ValidTermsPrYear(this int termsPrYear, string name)
        {
            if (!ValidTerms.Any(x => x == termsPrYear)) throw new ArgumentException(
                $"{name}: {termsPrYear} must be one of [1,2,3,4,6,12]. ",
                name);
        }

        public static void ValidMonthAsInt(this int month, string name)
        {
            if (!ValidMonths.Any(x => x == month)) throw new ArgumentException(
                $"{name}: {month} must be one of [1,2,3,4,5,6,7,8,9,10,11,12]",
                name);
        }

        /// <summary>
        /// For a non-nullable value type, o is never null, so this check never throws.
        /// </summary>
        public static void ThrowIfNull<T>(this T o, string paramName)
        {
            if (o == null) throw new ArgumentNullException(paramName);
        }
    }
}
