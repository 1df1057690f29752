namespace Elvezo.Core.RootFinding
{
    /// <summary>
    /// Base interface for a function where you want to find the root of the function (y = 0)
    /// </summary>
    public interface IObjectiveFunction
    {
        /// <summary>
        /// Evaluates the function at a given point x
        /// </summary>
        double FunctionValue(double x);
    }

    /// <summary>
    /// A (target) function which value must calculated in the point
    /// </summary>
    /// <param name="x">the domain value where the function should be evaluated</param>
    public delegate double FunctionValue(double x);

    /// <summary>
    /// Enumerates the different ways in which a calculation can end.
    /// </summary>
    public enum SolutionStatus : short
    {
        /// <summary>
        /// Status: Found the value, result less than epsilon from 0.
        /// </summary>
        FoundLessThanEpsilon,

        /// <summary>
        /// Status: Found the value, last step less than delta.
        /// </summary>
        FoundSmallStep,

        /// <summary>
        /// Status: Found the value, last division close to zero.
        /// </summary>
        HorizontalSecant,

        /// <summary>
        /// Status: Not found. Max number of iterations reached.
        /// </summary>
        MaxIterations,

        /// <summary>
        /// Status: Not yet invoked.
        /// </summary>
        NotCalculated,

        /// <summary>
        /// Status: Not found. A horrizontal tangent was encountered.
        /// </summary>
        HorizontalTangent,

        /// <summary>
        /// Exception in the calculation
        /// </summary>
        ExceptionThrown
    }

    /// <summary>
    /// Enumerates how extrapolation should handle points lying outside the domain of the interpolation.
    /// </summary>
    public enum ExtrapolationTypes : short
    {
        /// <summary>
        /// Return the downstream value
        /// </summary>
        UseNext,
        /// <summary>
        /// Return the upstream value
        /// </summary>
        UseLast,
        /// <summary>
        /// Get the linear interpolation value in the point
        /// </summary>
        LinearInterpolation,
        /// <summary>
        /// Get the cubic interpolation value in the point
        /// </summary>
        SplineInterpolation
    }
}
