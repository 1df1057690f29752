/*
 * Declares a lookup of a discount factor between two points, addressed either by integer indices
 * or by dates, and an adaptor that exposes such a source.
 */
using System;

namespace Elvezo.Core.DiscountFactors
{
    public interface IDiscountFactors
    {
        DiscountFactor Factor(int from, int to);
        DiscountFactor Factor(DateTime from, DateTime to);
    }

    public interface IDiscountFactorsAdaptor
    {
        IDiscountFactors DiscountFactors { get; }
    }
}
