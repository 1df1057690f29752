/*
 * Checks the seeded XorShift source and two Gaussian samplers. Equal seeds must repeat a sequence
 * and Reinitialise must restart it. Over 1000 rounds each draw method must stay within its stated
 * range. Both samplers must give a sample mean near 0 and a standard deviation near 1.
 */
using System;
using System.Linq;
using Elvezo.Core.RandomNumbers;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class RandomNumbersTests
    {
        /// <summary>
        /// Draws 20000 values and compares their mean and population standard deviation with 0 and
        /// 1 at one decimal place.
        /// </summary>
        private static void AssertStandardNormal(Func<double> draw)
        {
            var samples = Enumerable.Range(0, 20000).Select(_ => draw()).ToArray();
            var mean = samples.Average();
            Assert.Equal(0.0, mean, 1);
            Assert.Equal(1.0, Math.Sqrt(samples.Select(x => (x - mean) * (x - mean)).Average()), 1);
        }

        [Fact]
        public void Seeded_sources_repeat_and_samplers_are_standard_normal()
        {
            var first = new XorShiftRandom(42);
            var second = new XorShiftRandom(42);
            var draws = Enumerable.Range(0, 5).Select(_ => first.NextDouble()).ToArray();
            Assert.Equal(draws, Enumerable.Range(0, 5).Select(_ => second.NextDouble()));
            Assert.Equal(5, draws.Distinct().Count());
            first.Reinitialise(42);
            // After Reinitialise with the original seed, the next draw repeats the first one.
            Assert.Equal(draws[0], first.NextDouble());
            Assert.NotEqual(draws[0], new XorShiftRandom(43).NextDouble());

            var random = new XorShiftRandom(7);
            for (var i = 0; i < 1000; i++)
            {
                var d = random.NextDouble();
                Assert.InRange(d, 0.0, 0.9999999999);
                Assert.InRange(random.NextDoubleNonZero(), 1e-12, 0.9999999999);
                // The upper bound of Next is exclusive, so Next(3, 7) stays within 3 to 6 and
                // Next(10) within 0 to 9.
                Assert.InRange(random.Next(3, 7), 3, 6);
                Assert.InRange(random.Next(10), 0, 9);
                Assert.InRange(random.NextInt(), 0, int.MaxValue);
                Assert.InRange(random.NextFloat(), 0f, 0.99999994f);
            }

            var buffer = new byte[16];
            random.NextBytes(buffer);
            // Sixteen random bytes are expected to include at least one non-zero byte.
            Assert.Contains(buffer, b => b != 0);

            // Two samplers with the same seed give the same first value, with or without a mean
            // and deviation.
            Assert.Equal(new BoxMullerGaussianSampler(3).NextDouble(), new BoxMullerGaussianSampler(3).NextDouble());
            Assert.Equal(new ZigguratGaussianSampler(3).NextDouble(10, 2), new ZigguratGaussianSampler(3).NextDouble(10, 2));
            AssertStandardNormal(new BoxMullerGaussianSampler(11).NextDouble);
            AssertStandardNormal(new ZigguratGaussianSampler(11).NextDouble);
        }
    }
}
