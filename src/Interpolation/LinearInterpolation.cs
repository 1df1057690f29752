/*
 * Piecewise-linear interpolation between neighbouring samples, returning the fixed edge values
 * outside the sampled range.
 */
using System;
using System.Linq;

namespace Elvezo.Core.Interpolation
{
    public class LinearInterpolation : AbstractInterpolation
    {
        public LinearInterpolation(double[] x, double[] ys) : base(x, ys)
        {
        }

        public LinearInterpolation(double[] x, double[] ys, double valueLeft, double valueRight) : base(x, ys, valueLeft, valueRight)
        {
        }


        public override double Interpolate(double t)
        {
            if (t < PointLeft) return ValueLeft;
            if (t > PointRight) return ValueRight;


            // Capping at Count - 2 keeps a right neighbour in range. A t equal to the last point
            // then uses the last segment, where the formula returns that point's value.
            var i1 = Math.Min(IndexBefore(t), X.Count - 2);

            return LinearInterpolationFormula(t, Ys[i1], Ys[i1 + 1], X[i1], X[i1 + 1]);
        }


        /// <summary>
        /// Here xa and xb are values and ta and tb are their points. For example, points 0 and 2
        /// with values 10 and 20 give 12.5 at t = 0.5.
        /// </summary>
        private static double LinearInterpolationFormula(double t, double xa, double xb, double ta, double tb)
        {
            return xa + ((xb - xa) * (t - ta) / (tb - ta));
        }


    }
}
