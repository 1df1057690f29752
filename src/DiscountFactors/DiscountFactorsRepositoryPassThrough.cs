/*
 * Discount source with no discounting: every factor is one with the requested endpoints, and the
 * year overload builds its dates through DateBased.January.
 */
using System;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates;

namespace Elvezo.Core.DiscountFactors
{
    public class DiscountFactorsRepositoryPassThrough : IDiscountFactors
    {
        public DiscountFactor Factor(int from, int to)
        {
            return new DiscountFactor(1.0M, DateBased.January(1, from), DateBased.January(1, to));
        }

        public DiscountFactor Factor(DateTime from, DateTime to)
        {
            return new DiscountFactor(1.0M, from, to);
        }
    }
}
