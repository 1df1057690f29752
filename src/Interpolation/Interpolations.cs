/*
 * Factory methods that choose an interpolation scheme. The overloads that take points and values
 * build an IInterpolation at once. The other overloads return an InterpolationFunction delegate
 * that only captures the settings and builds the interpolator once points and values are passed to
 * it. Linear and constant schemes go through the same validation in AbstractInterpolation.
 */
using System.Linq;

namespace Elvezo.Core.Interpolation
{
    public static class Interpolations
    {

        public static IInterpolation Linear(double[] points, double[] values)
        {
            return new LinearInterpolation(points, values);
        }

        public static IInterpolation Linear(double[] points, double[] values, double valueLeft, double valueRight)
        {
            return new LinearInterpolation(points, values, valueLeft, valueRight);
        }

        /// <summary>
        /// f weights the earlier sample and 1 - f the later one: f = 1 holds the previous value, f
        /// = 0 takes the next value, and f = 0.5 takes the midpoint. valueLeft and valueRight apply
        /// outside the points.
        /// </summary>
        public static IInterpolation Constant(double[] points, double[] values, double valueLeft, double valueRight, double f)
        {
            return new ConstantInterpolation(points, values, valueLeft, valueRight, x => x * f, x => x * (1 - f));
        }
        public static IInterpolation Constant(double[] points, double[] values, double f)
        {
            // The edge values default to the first and last sample values.
            return new ConstantInterpolation(points, values, values[0], values.Last(), x => x * f, x => x * (1 - f));
        }

        /// <summary>
        /// Gives zero weight to the earlier sample and full weight to the later one, so between two
        /// points the later value applies. For example, values {1, 5} give 5 everywhere strictly
        /// between the two points.
        /// </summary>
        public static IInterpolation ConstantNext(double[] points, double[] values)
        {
            return new ConstantInterpolation(points, values, values[0], values.Last(), x => 0, x => x);
        }
        /// <summary>
        /// Mirror of ConstantNext: the earlier sample's value holds until the next point is
        /// reached.
        /// </summary>
        public static IInterpolation ConstantPrevious(double[] points, double[] values)
        {
            return new ConstantInterpolation(points, values, values[0], values.Last(), x => x, x => 0);
        }

        /// <summary>
        /// No interpolator is built here, so the points and values are validated each time the
        /// returned delegate is invoked.
        /// </summary>
        public static InterpolationFunction Linear()
        {
            return (points, values) => new LinearInterpolation(points, values);
        }

        public static InterpolationFunction Linear(double valueLeft, double valueRight)
        {
            return (points, values) => new LinearInterpolation(points, values, valueLeft, valueRight);
        }

        /// <summary>
        /// Only the left edge is fixed; the right edge still comes from the last value of whatever
        /// data the delegate later receives.
        /// </summary>
        public static InterpolationFunction LinearLeftFixed(double valueLeft)
        {
            return (points, values) => new LinearInterpolation(points, values, valueLeft, values.Last());
        }

        public static InterpolationFunction LinearRightFixed(double valueRight)
        {
            return (points, values) => new LinearInterpolation(points, values, values.First(), valueRight);
        }

        


        public static InterpolationFunction Constant(double valueLeft, double valueRight, double f)
        {
            return (points, values) => new ConstantInterpolation(points, values, valueLeft, valueRight, x => x * f, x => x * (1 - f));
        }

        public static InterpolationFunction Constant(double f)
        {
            return (points, values) => new ConstantInterpolation(points, values, values.First(), values.Last(), x => x * f, x => x * (1 - f));
        }

        public static InterpolationFunction ConstantNext()
        {
            return (points, values) => new ConstantInterpolation(points, values, values.First(), values.Last(), x => 0, x => x);
        }
        public static InterpolationFunction ConstantPrevious()
        {
            return (points, values) => new ConstantInterpolation(points, values, values.First(), values.Last(), x => x, x => 0);
        }

    }


}
