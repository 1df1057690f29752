/*
 * Gives one shared, cached date generator for each supported number of terms per year and maps the
 * TermsPrYear enum to it. Each generator is built from its term count, two zero arguments and the
 * PassThrough first-term rule, then wrapped in a DateGeneratorCache. The fields are static
 * readonly, so every call to GetGenerator with the same term returns the same instance, and any
 * state the cache keeps is shared by all callers.
 */
using Elvezo.Core.Time.Dates.DateGenerator;
using System;

namespace Elvezo.Core.Time.Dates
{
    public static class DateGeneratorFactory
    {
        public static readonly IDateGenerator OnePrYear = new DateGeneratorCache(new DateGenerator.DateGenerator(1, 0, 0, FirstTermRules.PassThrough));
        public static readonly IDateGenerator TwoPrYear = new DateGeneratorCache(new DateGenerator.DateGenerator(2, 0, 0, FirstTermRules.PassThrough));
        public static readonly IDateGenerator ThreePrYear = new DateGeneratorCache(new DateGenerator.DateGenerator(3, 0, 0, FirstTermRules.PassThrough));
        public static readonly IDateGenerator FourPrYear = new DateGeneratorCache(new DateGenerator.DateGenerator(4, 0, 0, FirstTermRules.PassThrough));
        public static readonly IDateGenerator SixPrYear = new DateGeneratorCache(new DateGenerator.DateGenerator(6, 0, 0, FirstTermRules.PassThrough));
        public static readonly IDateGenerator TwelvePrYear = new DateGeneratorCache(new DateGenerator.DateGenerator(12, 0, 0, FirstTermRules.PassThrough));

        public static IDateGenerator GetGenerator(TermsPrYear term)
        {
            switch (term)
            {
                case TermsPrYear.One:
                    return OnePrYear;
                case TermsPrYear.Two:
                    return TwoPrYear;
                case TermsPrYear.Three:
                    return ThreePrYear;
                case TermsPrYear.Four:
                    return FourPrYear;
                case TermsPrYear.Six:
                    return SixPrYear;
                case TermsPrYear.Twelve:
                    return TwelvePrYear;
                default:
                    // Any enum value without a generator above, such as an integer cast to
                    // TermsPrYear, is rejected here instead of returning null.
                    throw new ArgumentException($"{term} was not found.");
            }
        }

    }
}
