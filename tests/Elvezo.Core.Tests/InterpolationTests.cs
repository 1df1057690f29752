/*
 * Checks linear and piecewise-constant interpolations. Each is built both directly from points and
 * as a delegate that takes the points later. It also checks how values outside the points are
 * handled and which point sets are refused.
 */
using System;
using Elvezo.Core.Interpolation;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class InterpolationTests
    {
        [Fact]
        public void Interpolations_direct_and_as_delegates()
        {
            var linear = Interpolations.Linear(new[] { 0.0, 2.0 }, new[] { 10.0, 20.0 });
            // 0.5 is a quarter of the way from 0 to 2, so 10 + 0.25 × 10 = 12.5.
            Assert.Equal(12.5, linear.Interpolate(0.5));
            Assert.Equal(20.0, linear.Interpolate(2.0));
            // Outside the points, linear holds the nearest end value by default.
            Assert.Equal(10.0, linear.Interpolate(-1.0));
            // Explicit outside values −1 and −2 replace the end values; 3.0 lies right of the
            // points and gets −2.
            Assert.Equal(-2.0, Interpolations.Linear(new[] { 0.0, 2.0 }, new[] { 10.0, 20.0 }, -1.0, -2.0).Interpolate(3.0));

            var points = new[] { 0.0, 1.0, 2.0 };
            var values = new[] { 4.0, 8.0, 6.0 };
            // The 0.25 weights the previous value: 0.25 × 4 + 0.75 × 8 = 7.
            Assert.Equal(7.0, Interpolations.Constant(points, values, 0.25).Interpolate(0.5));
            // At a point the constant form returns that point's own value.
            Assert.Equal(8.0, Interpolations.Constant(points, values, 0.25).Interpolate(1.0));
            Assert.Equal(8.0, Interpolations.ConstantNext(points, values).Interpolate(0.5));
            Assert.Equal(4.0, Interpolations.ConstantPrevious(points, values).Interpolate(0.5));
            // Left of the points the given left value −1 is returned.
            Assert.Equal(-1.0, Interpolations.Constant(points, values, -1.0, -2.0, 0.5).Interpolate(-5.0));

            Assert.Equal(12.5, Interpolations.Linear()(new[] { 0.0, 2.0 }, new[] { 10.0, 20.0 }).Interpolate(0.5));
            // LinearLeftFixed sets only the left outside value, here 0.
            Assert.Equal(0.0, Interpolations.LinearLeftFixed(0.0)(new[] { 0.0, 2.0 }, new[] { 10.0, 20.0 }).Interpolate(-1.0));
            Assert.Equal(8.0, Interpolations.ConstantPrevious()(points, values).Interpolate(1.5));
            // Between 1 and 2, ConstantPrevious takes 8 from point 1 and ConstantNext takes 6 from
            // point 2.
            Assert.Equal(6.0, Interpolations.ConstantNext()(points, values).Interpolate(1.5));
        }

        [Fact]
        public void Interpolation_rejects_unsorted_short_or_mismatched_points()
        {
            // Equal points are refused as well as unsorted ones.
            Assert.Throws<ArgumentException>(() => Interpolations.Linear(new[] { 0.0, 0.0 }, new[] { 1.0, 2.0 }));
            Assert.Throws<ArgumentException>(() => Interpolations.Linear(new[] { 1.0, 0.0 }, new[] { 1.0, 2.0 }));
            // A single point throws ArgumentOutOfRangeException rather than ArgumentException.
            Assert.Throws<ArgumentOutOfRangeException>(() => Interpolations.Linear(new[] { 0.0 }, new[] { 1.0 }));
            Assert.Throws<ArgumentException>(() => Interpolations.Linear(new[] { 0.0, 1.0 }, new[] { 1.0 }));
            Assert.Throws<ArgumentNullException>(() => Interpolations.Linear(null, new[] { 1.0 }));
            var lazy = Interpolations.Linear();
            // The delegate form checks its points when it is called, not when Linear() builds it.
            Assert.Throws<ArgumentException>(() => lazy(new[] { 1.0, 0.0 }, new[] { 1.0, 2.0 }));
        }
    }
}
