/*
 * Contract for drawing successive double values from a continuous distribution.
 */
namespace Elvezo.Core.RandomNumbers
{
    public interface IContinuousDistribution
    {
        double NextDouble();
    }
}
