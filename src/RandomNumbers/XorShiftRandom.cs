/*
 * A xorshift generator (Marsaglia's xorshift128) over four 32-bit words of state. The seed sets the
 * first word, so one seed always gives the same sequence; the parameterless constructor seeds from
 * the clock. Every draw derives from the next 32-bit output.
 */
using System;
using Elvezo.Core.ScenarioGeneration;

namespace Elvezo.Core.RandomNumbers
{
    public class XorShiftRandom : IRandomSource, IRandom
    {
        private const double UIntToUnit = 1.0 / (uint.MaxValue + 1.0);

        private uint _x;
        private uint _y;
        private uint _z;
        private uint _w;

        public XorShiftRandom() : this(Environment.TickCount)
        {
        }

        public XorShiftRandom(int seed)
        {
            Reinitialise(seed);
        }

        public void Reinitialise(int seed)
        {
            _x = (uint)seed;
            _y = 362436069;
            _z = 521288629;
            _w = 88675123;
        }

        private uint NextState()
        {
            var t = _x ^ (_x << 11);
            _x = _y;
            _y = _z;
            _z = _w;
            _w = _w ^ (_w >> 19) ^ t ^ (t >> 8);
            return _w;
        }

        public int Next() => NextInt();

        /// <summary>
        /// In [0, upperBound).
        /// </summary>
        public int Next(int upperBound) => (int)(NextDouble() * upperBound);

        /// <summary>
        /// In [lowerBound, upperBound).
        /// </summary>
        public int Next(int lowerBound, int upperBound) => lowerBound + (int)(NextDouble() * ((long)upperBound - lowerBound));

        /// <summary>
        /// In [0, 1).
        /// </summary>
        public double NextDouble() => NextState() * UIntToUnit;

        /// <summary>
        /// In (0, 1).
        /// </summary>
        public double NextDoubleNonZero() => (NextState() + 0.5) * UIntToUnit;

        public void NextBytes(byte[] buffer)
        {
            for (var i = 0; i < buffer.Length; i++)
            {
                buffer[i] = NextByte();
            }
        }

        /// <summary>
        /// In [0, 1), from the top 24 bits that a float holds exactly.
        /// </summary>
        public float NextFloat() => (NextState() >> 8) / 16777216f;

        public uint NextUInt() => NextState();

        /// <summary>
        /// In [0, int.MaxValue].
        /// </summary>
        public int NextInt() => (int)(NextState() >> 1);

        public bool NextBool() => (NextState() & 0x80000000) != 0;

        public byte NextByte() => (byte)(NextState() >> 24);
    }
}
