/*
 * Produces standard normal numbers from a uniform source by drawing random points inside the unit
 * circle and turning each point into two values. One value is returned and the other is cached for
 * the next call. The int constructor seeds XorShiftRandom for repeatable sequences, and the third
 * constructor accepts any IRandomSource.
 */
namespace Elvezo.Core.RandomNumbers
{
    using System;

    /// <summary>
    /// See http://en.wikipedia.org/wiki/Box%E2%80%93Muller_transform
    /// This generates 2 random numbers at a time but only returns one, so the other one can be used next time.
    /// </summary>
    public class BoxMullerGaussianSampler : IContinuousDistribution
    {
        public BoxMullerGaussianSampler() : this(new XorShiftRandom()) { }
        public BoxMullerGaussianSampler(int seed) : this(new XorShiftRandom(seed)) { }

        public BoxMullerGaussianSampler(IRandomSource rng)
        {
            _rng = rng;
        }

        /// <summary>
        /// A place to store a spare value.
        /// </summary>
        private double? _spareValue = null;

        private IRandomSource _rng;

        /// <summary>
        /// Return a random number from a Normal distribution with mean = 0.0 and
        /// standard deviation = 1.0.
        /// Use the returned value like this: (return_value * your_std_dev) + your_mean
        /// </summary>
        /// <returns></returns>
        public double NextDouble()
        {
            double u1, u2, r2, multi;

            // The cached value is used once, so calls alternate between a fresh pair and the saved
            // partner.
            if (_spareValue != null)
            {
                // if we have a spare value, then return it
                double value = _spareValue.Value;
                _spareValue = null;
                return value;
            }

            // generate new values, we are on unit sphere
            do
            {
                // A draw in [0, 1) maps to [-1, 1). Points outside the unit circle are rejected,
                // and r2 = 0 is rejected as well because Log(0) and the division would not give a
                // finite value.
                u1 = 2.0 * _rng.NextDouble() - 1.0;
                u2 = 2.0 * _rng.NextDouble() - 1.0;
                r2 = u1 * u1 + u2 * u2;
            } while (r2 > 1.0 || r2 == 0.0);

            // project into pdf of gaussian distribution
            multi = Math.Sqrt(-2.0 * Math.Log(r2) / r2);

            // Save the value for next call and return it
            _spareValue = u1 * multi;
            // With u1 = 0.3 and u2 = 0.4, r2 = 0.25 and multi = 3.3302, so this call returns
            // 1.3321 and the next call returns 0.9991.
            return u2 * multi;
        }

        /// <summary>
        /// Return a random number from a Normal distribution with the given mean and standard deviation.
        /// </summary>
        public double NextDouble(double mean, double stdDev) => mean + NextDouble() * stdDev;
    }
}
