/*
 * Piecewise-constant interpolation: a t strictly between two samples gets the sum of the two
 * neighbouring values, each passed through its own weight function, and a t outside the range gets
 * the fixed edge values.
 */
using System;
using Elvezo.Core.Extensions;


namespace Elvezo.Core.Interpolation
{
    public class ConstantInterpolation : AbstractInterpolation
    {
        public ConstantInterpolation(double[] x, double[] ys, double valueLeft, double valueRight, Func<double,double> leftWeight, Func<double,double> rightWeight) : base(x, ys, valueLeft, valueRight)
        {
            _left = leftWeight;
            _right = rightWeight;
        }

        public override double Interpolate(double t)
        {
            if (t < PointLeft) return ValueLeft;
            if (t > PointRight) return ValueRight;


            var i1 = IndexBefore(t);
            // A hit on a sample, within 1E-14, returns that sample directly. This also covers t
            // equal to the last point, where i1 + 1 would index past the end.
            if ((t - X[i1]).AlmostZero(1E-14)) return Ys[i1];


            // With the weights x => x * f and x => x * (1 - f), f = 0.25 between the values 4 and
            // 8 gives 1 + 6 = 7.
            return _left(Ys[i1]) + _right(Ys[i1 + 1]);




        }


        private readonly Func<double, double> _right;
        private readonly Func<double, double> _left;
    }
}
