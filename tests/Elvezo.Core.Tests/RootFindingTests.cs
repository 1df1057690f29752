/*
 * Checks the secant and Brent root finders on x² − 2, whose root is √2, and the status each
 * reports when it fails. A flat function gives a horizontal secant. A function with no root that
 * flattens out gives a horizontal tangent. An iteration cap that is too small gives MaxIterations.
 * Brent also returns an exact root at a limit of its bracket.
 */
using System;
using Elvezo.Core.RootFinding;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class RootFindingTests
    {
        [Fact]
        public void Secant_and_Brent_find_the_root_of_x2_minus_2()
        {
            Func<double, double> square = x => x * x - 2;
            // Starts the secant from 1 and 2, allows 100 iterations, and uses the two 1e-12 values
            // as tolerances.
            var secant = RootFindingMethods.SecantMethod(1, 2, square, 100, 1e-12, 1e-12);
            Assert.True(secant.SolutionFound);
            Assert.Equal(Math.Sqrt(2), secant.Solution, 10);

            // The same search also takes the FunctionValue delegate instead of Func.
            FunctionValue objective = x => x * x - 2;
            Assert.Equal(Math.Sqrt(2), RootFindingMethods.SecantMethod(1, 2, objective, 100, 1e-12, 1e-12).Solution, 10);

            // Brent needs a sign change over [1, 2]: f(1) = −1 and f(2) = 2.
            var brent = RootFindingMethods.BrentsMethod(new RootFindingFunction(objective), 1, 2, 1e-12, 100);
            Assert.True(brent.SolutionFound);
            Assert.Equal(SolutionStatus.FoundLessThanEpsilon, brent.Status);
            Assert.Equal(Math.Sqrt(2), brent.Solution, 10);
            // Limits given in reverse order, 2 then 1, still find √2.
            Assert.Equal(Math.Sqrt(2), RootFindingMethods.BrentsMethod(x => x * x - 2, 2, 1, 1e-12, 100).Solution, 10);
        }

        [Fact]
        public void Root_finders_report_flat_unbracketed_and_exhausted_searches()
        {
            Func<double, double> square = x => x * x - 2;
            Func<double, double> constant = x => 1.0;
            // A constant function makes the first secant horizontal, so the search stops at once
            // without a solution.
            var flat = RootFindingMethods.SecantMethod(1, 2, constant, 100, 1e-12, 1e-12);
            Assert.False(flat.SolutionFound);
            Assert.Equal(SolutionStatus.HorizontalSecant, flat.Status);
            // The secant flattens out along exp(-x) + 1, far from any root.
            Func<double, double> noRoot = x => Math.Exp(-x) + 1;
            // exp(−x) + 1 stays above 1 and its slope shrinks towards zero, so the search reports
            // a horizontal tangent.
            var flattened = RootFindingMethods.SecantMethod(0, 1, noRoot, 100, 1e-6, 1e-12);
            Assert.Equal(SolutionStatus.HorizontalTangent, flattened.Status);
            Assert.False(flattened.SolutionFound);

            // An exact root at a limit that brackets no sign change is the limit returned.
            Assert.Equal(2.0, RootFindingMethods.BrentsMethod(x => x - 2, 0, 2, 1e-9, 100).Solution);
            // f(0) = 0 exactly, so the lower limit itself is returned and counts as found.
            var atLower = RootFindingMethods.BrentsMethod(x => x, 0, 2, 1e-9, 100);
            Assert.Equal(0.0, atLower.Solution);
            Assert.Equal(SolutionStatus.FoundLessThanEpsilon, atLower.Status);

            // Two iterations at a tolerance of 1e-15 are too few, and both methods report
            // MaxIterations.
            var exhausted = RootFindingMethods.BrentsMethod(x => x * x - 2, 1, 2, 1e-15, 2);
            Assert.False(exhausted.SolutionFound);
            Assert.Equal(SolutionStatus.MaxIterations, exhausted.Status);
            Assert.Equal(SolutionStatus.MaxIterations, RootFindingMethods.SecantMethod(1, 2, square, 2, 1e-15, 1e-15).Status);
        }
    }
}
