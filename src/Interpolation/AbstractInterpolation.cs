/*
 * Interpolates over strictly increasing sample points. The constructor validates the points and
 * values, then stores them together with the values to return outside the sampled range.
 * Subclasses implement Interpolate from the protected bounds and lists, and use IndexBefore to
 * find the segment that holds t.
 */
using System;
using System.Collections.Generic;

using System.Linq;

namespace Elvezo.Core.Interpolation
{
    public abstract class AbstractInterpolation : IInterpolation
    {
        public abstract double Interpolate(double t);

        /// <summary>
        /// Uses the first and last sample values as the values returned to the left and right of
        /// the sampled range.
        /// </summary>
        protected AbstractInterpolation(double[] x, double[] ys) : this(x, ys, ys.First(), ys.Last())
        {
             
        }

        protected AbstractInterpolation(double[] x, double[] ys, double valueLeft, double valueRight)
        {
            if (x == null) throw new ArgumentNullException("x");
            if (ys == null) throw new ArgumentNullException("ys");
            if (x.Length < 2) throw new ArgumentOutOfRangeException("x");
            if (x.Length != ys.Length) throw new ArgumentException("points and y must have same number of elements.");

            for (int i = 1; i < x.Length; i++)
            {
                // The check is strict, so equal neighbouring points are rejected as well. This
                // keeps every segment width above zero for the linear formula and keeps the array
                // sorted for the binary search.
                if (x[i] <= x[i - 1]) throw new ArgumentException("points must be a monotonic increasing sequence.");
            }

            _x = x;
            _ys = ys;
            ValueLeft = valueLeft;
            ValueRight = valueRight;
            PointLeft = x.First();
            PointRight = x.Last();
            _pointIndex = Enumerable.Range(0, X.Count).ToList();
        }

        protected double PointRight { get; }
        protected double PointLeft { get; }
        protected double ValueRight { get; }
        protected double ValueLeft { get; }

        protected IList<double> X => _x;
        protected IList<double> Ys => _ys;
        protected IList<int> Indexes => _pointIndex;



        /// <summary>
        /// Finds the index of the last point at or below t. An exact hit returns its own index;
        /// otherwise BinarySearch returns the complement of the next larger point, and one is
        /// subtracted. For example, x = {0, 1, 2} and t = 1.5 gives ~2, then 1. The result is
        /// clamped to the array, so a t below x[0] yields 0.
        /// </summary>
        protected int IndexBefore(double t)
        {
            var idx = Array.BinarySearch(_x, t);
            if (idx < 0)
            {
                idx = (~idx) - 1;
            }
            return Math.Min(Math.Max(idx, 0), _x.Length - 1);
        }



        private readonly double[] _x;
        private readonly double[] _ys;
        private readonly List<int> _pointIndex;
    }
}
