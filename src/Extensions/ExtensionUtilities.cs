/*
 * Small numeric helpers: a decimal-to-Percent conversion, tolerance comparisons for doubles, and
 * lazy running-sum and pairwise-difference sequences for int, double and decimal. Applying Diff to
 * a Cumsum result gives back the input without its first element.
 */
using System;
using System.Collections.Generic;
using Elvezo.Core.BasicTypes;

namespace Elvezo.Core.Extensions
{
    public static class ExtensionUtilities
    {
        public static Percent AsPercent(this decimal fraction)
        {
            return Percent.FromFraction(fraction);
        }

        public static bool AlmostZero(this double number, double precision = 1E-14)
        {
            return AlmostEquals(number, 0.0, precision);
        }

        /// <summary>
        /// The tolerance is absolute and inclusive: values that differ by exactly precision count
        /// as equal, and large magnitudes get no wider margin.
        /// </summary>
        public static bool AlmostEquals(this double double1, double double2, double precision = 1E-14)
        {
            return Math.Abs(double1 - double2) <= precision;
        }

        /// <summary>
        /// Method to create cumsum from a sequence of ints.
        /// </summary>
        /// <param name="numbers">Given an IEnumerable of ints.</param>
        /// <returns>IEnumerable of ints, that is the cumsum of the original sequence.</returns>
        public static IEnumerable<int> Cumsum(this IEnumerable<int> numbers)
        {
            var runningSum = 0;
            foreach (var item in numbers)
            {
                runningSum += item;
                yield return runningSum;
            }
        }

        public static IEnumerable<double> Cumsum(this IEnumerable<double> numbers)
        {
            double runningSum = 0.0;
            foreach (var item in numbers)
            {
                runningSum += item;
                yield return runningSum;
            }
        }

        /// <summary>
        /// Decimal running sums throw OverflowException once they pass decimal's range, whereas the
        /// double version reaches infinity.
        /// </summary>
        public static IEnumerable<decimal> Cumsum(this IEnumerable<decimal> numbers)
        {
            decimal runningSum = 0.0m;
            foreach (var item in numbers)
            {
                runningSum += item;
                yield return runningSum;
            }
        }

        // The diff of the first element is completely unknow in this function, since there is no number to minus the first item.
        public static IEnumerable<int> Diff(this IEnumerable<int> numbers)
        {
            var first = true;
            var last = 0;
            foreach (var item in numbers)
            {
                if (!first)
                    yield return item - last;
                first = false;
                last = item;
            }
        }

        public static IEnumerable<double> Diff(this IEnumerable<double> numbers)
        {
            var first = true;
            var last = 0.0;
            foreach (var item in numbers)
            {
                if (!first)
                    yield return item - last;
                first = false;
                last = item;
            }
        }

        public static IEnumerable<decimal> Diff(this IEnumerable<decimal> numbers)
        {
            var first = true;
            decimal last = 0.0m;
            foreach (var item in numbers)
            {
                if (!first)
                    yield return item - last;
                first = false;
                last = item;
            }
        }
    }
}
