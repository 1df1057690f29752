/*
 * Contract for a seedable pseudo-random source that yields integers, unsigned integers, floats,
 * doubles, booleans and bytes, some of them within given bounds.
 */
using System;

namespace Elvezo.Core.RandomNumbers
{
    /// <summary>
    /// Interface used to access pseudo random numbers.
    /// </summary>
    public interface IRandomSource
    {
        void Reinitialise(Int32 seed);
        Int32 Next();
        Int32 Next(Int32 upperBound);
        Int32 Next(Int32 lowerBound, Int32 upperBound);
        Double NextDouble();
        void NextBytes(Byte[] buffer);
        Single NextFloat();
        UInt32 NextUInt();
        Int32 NextInt();
        Double NextDoubleNonZero();
        Boolean NextBool();
        Byte NextByte();
    }
}
