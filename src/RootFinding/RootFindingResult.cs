/*
 * Holds a root finder's result as values set once in the constructor. Update returns a copy with a
 * new status and found flag, keeping the solution, function value and iteration count.
 */
namespace Elvezo.Core.RootFinding
{
    public class RootFindingResult
    {
        public RootFindingResult(double solution, double functionValue, int iterationCount, SolutionStatus status, bool solutionFound)
            => (Solution, FunctionValue, IterationCount, Status, SolutionFound) =
				(solution, functionValue, iterationCount, status, solutionFound);

        public double Solution { get; }

        public double FunctionValue { get; }

		public int IterationCount { get; }

		public bool SolutionFound { get; }

		public SolutionStatus Status { get; }

        public RootFindingResult Update(SolutionStatus newStatus, bool solutionFound)
            => new RootFindingResult(this.Solution, this.FunctionValue, this.IterationCount, newStatus, solutionFound);
    }
}
