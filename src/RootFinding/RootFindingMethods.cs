/*
 * Finds a root of a one-variable function, either by the secant method from two starting points or
 * by Brent's method inside a bracket where the function changes sign. Both evaluate through
 * IObjectiveFunction, so the delegate overloads only wrap their argument in RootFindingFunction
 * and forward it. Each method returns a RootFindingResult holding the last estimate, its function
 * value, the step count, a SolutionStatus and a found flag.
 */
namespace Elvezo.Core.RootFinding
{
    using System;

    public static class RootFindingMethods
    {
        public static RootFindingResult SecantMethod(
            double x0,
            double x1,
            FunctionValue objective,
            int maxNrIterations,
            double epsilon,
            double delta
            )
            => SecantMethod(x0, x1, new RootFindingFunction(objective), maxNrIterations, epsilon, delta);

        /// <summary>
        /// Repeats x2 = x1 - f(x1)(x1 - x0)/(f(x1) - f(x0)), sliding the pair forward each step.
        /// For f(x) = x*x - 2 with x0 = 1 and x1 = 2, the values -1 and 2 give slope 1/3 and x2 =
        /// 1.3333, where f is -0.2222.
        /// </summary>
        public static RootFindingResult SecantMethod(
            double x0,
            double x1,
            IObjectiveFunction objective,
            int maxNrIterations,
            double epsilon,
            double delta
            )
        {
            var status = SolutionStatus.NotCalculated;
            var solutionFound = false;

            var functionValue0 = objective.FunctionValue(x0);
            var functionValue1 = objective.FunctionValue(x1);
            // Nearly equal starting values would make the first slope divide by almost zero, so
            // the method returns at once with zero iterations and no solution.
            if (Math.Abs(functionValue0 - functionValue1) < epsilon)
                return new RootFindingResult(x1, functionValue1, 0, SolutionStatus.HorizontalSecant, false);

            // The counter starts at one and rises before each step, so at most maxNrIterations - 1
            // steps run, and a limit of one or less runs none.
            var nrIterations = 1;
            while (nrIterations < maxNrIterations)
            {
                nrIterations++;

                var slope = (x1 - x0) / (functionValue1 - functionValue0);
                x0 = x1;
                functionValue0 = functionValue1;
                x1 = x1 - functionValue1 * slope;
                functionValue1 = objective.FunctionValue(x1);

                // validate epsilon, delta
                if (Math.Abs(functionValue1) < epsilon) status = SolutionStatus.FoundLessThanEpsilon;
                if (Math.Abs(x1 - x0) < delta) status = SolutionStatus.FoundSmallStep;
                // The tests run in sequence and a later match overwrites an earlier one: a flat
                // secant is reported over a small step, and a small step over a small function
                // value. The flat test also stops the next slope from dividing by almost zero.
                if (Math.Abs(functionValue1 - functionValue0) < epsilon) status = SolutionStatus.HorizontalTangent;

                // if we found a solution, mark it and break; a flat secant stops without one
                if (status != SolutionStatus.NotCalculated)
                {
                    solutionFound = status != SolutionStatus.HorizontalTangent;
                    break;
                }
            }

            // determine if we ended because the iteration limit was reached
            if (status == SolutionStatus.NotCalculated && nrIterations == maxNrIterations)
                status = SolutionStatus.MaxIterations;

            return new RootFindingResult(x1, functionValue1, nrIterations, status, solutionFound);
        }

        public static RootFindingResult SecantMethod(
            double x0,
            double x1,
            Func<double, double> objective,
            int maxNrIterations,
            double epsilon,
            double delta
            )
        {
            var problem = new RootFindingFunction(objective);
            return SecantMethod(x0, x1, problem, maxNrIterations, epsilon, delta);
        }

        // *************************************************************************************************

        public static RootFindingResult BrentsMethod(
            Func<double, double> objective,
            double lowerLimit,
            double upperLimit,
            double errorTol,
            int iterationMax
            )
            => BrentsMethod(new RootFindingFunction(objective), lowerLimit, upperLimit, errorTol, iterationMax);

        public static RootFindingResult BrentsMethod(
            IObjectiveFunction objective,
            double lowerLimit,
            double upperLimit,
            double errorTol,
            int iterationMax
            )
        {
            // upperLimitE holds the best estimate and lowerLimitE the point across the sign
            // change. looseEnd is the previous upper limit and prevLooseEnd the one before it.
            // mflag records whether the last step was a bisection.
            var lowerLimitE = lowerLimit;
            var upperLimitE = upperLimit;
            var looseEnd = 0.0;
            var prevLooseEnd = double.MaxValue;
            var functionValue0 = objective.FunctionValue(lowerLimitE);
            var functionValue1 = objective.FunctionValue(upperLimitE);
            var prevFunctionValue = 0.0;
            var newLimit = 0.0;
            var functionValue = 0.0;

            // A product that is not negative means the limits do not bracket a sign change. No
            // search runs, and the limit with the smaller absolute function value is returned as
            // found, with zero iterations.
            if (functionValue0 * functionValue1 >= 0.0)
            {
                // the initial condition may actually be perfect solution too
                if (Math.Abs(functionValue0) < Math.Abs(functionValue1))
                    return new RootFindingResult(lowerLimitE, functionValue0, 0, SolutionStatus.FoundLessThanEpsilon, true);
                else
                    return new RootFindingResult(upperLimitE, functionValue1, 0, SolutionStatus.FoundLessThanEpsilon, true);
            }
            else
            {
                // re-arrange the initial conditions such that abs(fa)>=abs(fb)
                if (Math.Abs(functionValue0) < Math.Abs(functionValue1))
                {
                    // upperLimitE is the point each step starts from and the one returned, so it
                    // must hold the smaller absolute function value.
                    var swap = lowerLimitE;
                    lowerLimitE = upperLimitE;
                    upperLimitE = swap;
                    swap = functionValue0;
                    functionValue0 = functionValue1;
                    functionValue1 = swap;
                }

                looseEnd = lowerLimitE;
                prevFunctionValue = functionValue0;
                var mflag = true;
                var iteration = 0;

                // Stops when upperLimitE is an exact root or when the bracket is no wider than
                // errorTol; either way the result is reported as FoundLessThanEpsilon.
                while (functionValue1 != 0.0 && Math.Abs(lowerLimitE - upperLimitE) > errorTol)
                {
                    // Three distinct function values allow inverse quadratic interpolation through
                    // both limits and looseEnd; otherwise the secant through the two limits is
                    // used. On the first pass looseEnd equals lowerLimitE, so the secant always
                    // runs first. For x*x - 2 on [1, 2], the swap gives lower 2 and upper 1, and
                    // the secant gives newLimit = 1.3333.
                    if (functionValue0 != prevFunctionValue && functionValue1 != prevFunctionValue)// for all unique values
                        newLimit = lowerLimitE * functionValue1 * prevFunctionValue / (functionValue0 - functionValue1) / (functionValue0 - prevFunctionValue) +
                            upperLimitE * functionValue0 * prevFunctionValue / (functionValue1 - functionValue0) / (functionValue1 - prevFunctionValue) +
                            looseEnd * functionValue0 * functionValue1 / (prevFunctionValue - functionValue0) / (prevFunctionValue - functionValue1);
                    else
                        // secant method applied
                        newLimit = upperLimitE - functionValue1 * (upperLimitE - lowerLimitE) / (functionValue1 - functionValue0);

                    var testLimit = (3.0 * lowerLimitE + upperLimitE) / 4.0;
                    // The candidate is replaced by the bisection midpoint when it does not lie
                    // between (3*lower + upper)/4 and upper, when it would not at least halve the
                    // step from one or two iterations back, or when that step was already below
                    // errorTol. In the trace, 1.3333 lies between 1.75 and 1 and moves 0.3333,
                    // which is less than half of |1 - 2|, so it is kept and mflag becomes false.
                    if (
                            !(newLimit > testLimit && newLimit < upperLimitE ||
                            newLimit < testLimit && newLimit > upperLimitE) ||
                            (mflag && Math.Abs(newLimit - upperLimitE) >= Math.Abs(upperLimitE - looseEnd) / 2.0) ||
                            (!mflag && Math.Abs(newLimit - upperLimitE) >= Math.Abs(looseEnd - prevLooseEnd) / 2.0) ||
                            (mflag && Math.Abs(upperLimitE - looseEnd) < errorTol) ||
                            (!mflag && Math.Abs(looseEnd - prevLooseEnd) < errorTol)
                        )
                    {
                        newLimit = (lowerLimitE + upperLimitE) / 2.0;
                        mflag = true;
                    }
                    else
                        mflag = false;

                    // what does objective function evaluate to at boundary
                    functionValue = objective.FunctionValue(newLimit);

                    // prepare for outer loop
                    prevLooseEnd = looseEnd;
                    // The history shifts back one step before the limits move, so the next pass
                    // compares against the last two upper limits.
                    looseEnd = upperLimitE;
                    prevFunctionValue = functionValue1;

                    // select bracket to recurse on
                    if ((functionValue0 * functionValue) < 0.0)
                    {
                        upperLimitE = newLimit;
                        functionValue1 = functionValue;
                    }
                    else
                    {
                        lowerLimitE = newLimit;
                        functionValue0 = functionValue;
                    }

                    // The move may leave the larger absolute value at upperLimitE, so the swap
                    // restores the ordering the next step relies on.
                    if (Math.Abs(functionValue0) < Math.Abs(functionValue1))
                    {
                        var swap = lowerLimitE;
                        lowerLimitE = upperLimitE;
                        upperLimitE = swap;
                        swap = functionValue0;
                        functionValue0 = functionValue1;
                        functionValue1 = swap;
                    }
                    iteration++;
                    // The check comes after the increment, so iterationMax + 1 steps can run
                    // before MaxIterations is returned with the current upper limit.
                    if (iteration > iterationMax)
                        return new RootFindingResult(upperLimitE, functionValue1, iteration, SolutionStatus.MaxIterations, false);
                }
                // Brent-loop terminated, return estimate
                return new RootFindingResult(upperLimitE, functionValue1, iteration, SolutionStatus.FoundLessThanEpsilon, true);
            }
        }
    }
}
