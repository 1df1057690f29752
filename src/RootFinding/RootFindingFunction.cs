/*
 * Adapts either a Func or a FunctionValue delegate to IObjectiveFunction, so the root finders
 * evaluate both through one interface.
 */
namespace Elvezo.Core.RootFinding
{
    using System;

    public class RootFindingFunction : IObjectiveFunction
    {
        private readonly Func<double, double> _function;

        public RootFindingFunction(Func<double,double> fun)
        {
            _function = fun;
        }

        public RootFindingFunction(FunctionValue fun)
        {
            _function = x => fun(x);
        }

        public double FunctionValue(double x) => _function(x);
    }
}
