/*
 * Draws standard normal samples with the Ziggurat method over 128 blocks of equal area. The
 * constructor builds the block edges and fast-accept thresholds once. NextDouble then uses one
 * random byte for block and sign and one uint for position, accepting most draws with a single
 * comparison and otherwise falling back to a density test or SampleTail.
 */
using System;

namespace Elvezo.Core.RandomNumbers
{
    public class ZigguratGaussianSampler : IContinuousDistribution
    {
        private const int __blockCount = 128;
        private const double __R = 3.442619855899;
        private const double __A = 9.91256303526217E-3;
        private const double __UIntToU = 1.0 / uint.MaxValue;
        private readonly IRandomSource _rng;
        private readonly double[] _x;
        private readonly double[] _y;
        private readonly uint[] _xComp;
        private readonly double _A_Div_Y0;

        public ZigguratGaussianSampler()
            : this(new XorShiftRandom())
        {
        }

        public ZigguratGaussianSampler(int seed)
            : this(new XorShiftRandom(seed))
        {
        }

        public ZigguratGaussianSampler(IRandomSource rng)
        {
            _rng = rng;
            _x = new double[__blockCount + 1];
            _y = new double[__blockCount];
            _x[0] = __R;
            _y[0] = GaussianPdfDenorm(__R);

            // Block 1 shares the base width R, and each next height adds A divided by the width,
            // so every block has area A.
            _x[1] = __R;
            _y[1] = _y[0] + (__A / _x[1]);
            for (int i = 2; i < __blockCount; i++)
            {
                // Each width is the x at which exp(-x²/2) equals the previous height.
                _x[i] = GaussianPdfDenormInv(_y[i - 1]);
                _y[i] = _y[i - 1] + (__A / _x[i]);
            }

            _x[__blockCount] = 0.0;
            _A_Div_Y0 = __A / _y[0];
            _xComp = new uint[__blockCount];
            // Thresholds are fractions scaled to uint.MaxValue: for block 0, the share of its area
            // that is the rectangle of width R; for block i, the width ratio x[i+1]/x[i] that lies
            // fully under the curve.
            _xComp[0] = (uint)(((__R * _y[0]) / __A) * uint.MaxValue);
            for (int i = 1; i < 127; i++)
            {
                _xComp[i] = (uint)((_x[i + 1] / _x[i]) * uint.MaxValue);
            }

            // A threshold of zero sends every top-block draw to the density test.
            _xComp[127] = 0;
            // The top height should reach 1, the peak of exp(-x²/2) at zero.
            System.Diagnostics.Debug.Assert((Math.Abs(1.0 - _y[127]) < 1E-10));
        }

        public double NextDouble()
        {
            double sign;
            int i;
            while (true)
            {
                var u = _rng.NextByte();
                // The low seven bits pick the block, and bit 7 picks the sign.
                i = u & 0x7F;
                sign = ((u & __blockCount) == 0) ? -1.0 : 1.0;
                var uAbs = _rng.NextUInt();
                if (i == 0)
                {
                    if (uAbs < _xComp[0])
                    {
                        // Scaling by A/y0 maps the accepted range of uAbs onto [0, R).
                        return (uAbs * __UIntToU * _A_Div_Y0) * sign;
                    }

                    var f = SampleTail();
                    return f * sign;
                }

                if (uAbs < _xComp[i])
                {
                    return (uAbs * __UIntToU * _x[i]) * sign;
                }

                var x = uAbs * __UIntToU * _x[i];
                // A uniform height within the block's band is tested against exp(-x²/2); on
                // rejection the loop draws again.
                if (_y[i - 1] + (_y[i] - _y[i - 1]) * _rng.NextDouble() < GaussianPdfDenorm(x))
                {
                    return x * sign;
                }
            }
        }

        public double NextDouble(double mean, double stdDev)
        {
            var normal = NextDouble();
            return mean + normal * stdDev;
        }

        private double SampleTail()
        {
            double u1;
            double u2;
            do
            {
                // Nonzero draws keep Math.Log finite; the pair is accepted when 2·u2 ≥ u1², giving
                // a value beyond R.
                u1 = -Math.Log(_rng.NextDoubleNonZero()) / __R;
                u2 = -Math.Log(_rng.NextDoubleNonZero());
            }
            while (u2 + u2 < u1 * u1);

            return __R + u1;
        }

        private double GaussianPdfDenorm(double x)
        {
            return Math.Exp(-(x * x / 2.0));
        }

        private double GaussianPdfDenormInv(double y)
        {
            return Math.Sqrt(-2.0 * Math.Log(y));
        }
    }
}
