/*
 * Defines PeriodRolling delegates that move a computed end date onto the generator's term dates,
 * plus int and DateTime extensions that build IPeriod schedules. Forward and Backward move an end
 * date that is not a term date to the next or previous term, and NoRoll keeps it as it is. None of
 * the delegates here reads the third argument.
 */
using System;

namespace Elvezo.Core.Time.Dates.Period
{
    public static class Period
    {
        public static PeriodRolling Forward = (fromDate,toDate,term,generator) => generator.IsTermDate(toDate) ?  toDate : generator.NextTerm(toDate);
        
        public static PeriodRolling Backward = (fromDate, toDate, term, generator) => generator.IsTermDate(toDate) ? toDate : generator.PreviousTerm(toDate);

        public static PeriodRolling ForwardSpecial = (fromDate, toDate, term, generator) =>
        {
            if (generator.IsTermDate(toDate))
                return toDate;

            // Is true when the generator's first-term rule gives a different date than the plain
            // next term after fromDate.
            var first = generator.FirstTerm(fromDate) != generator.NextTerm(fromDate);

            // Only an annual generator whose first-term rule matches the plain next term rolls
            // back. Every other case rolls forward, like Forward.
            return generator.TermsPrYear == 1 && !first ? generator.PreviousTerm(toDate) : generator.NextTerm(toDate);
        };

        public static PeriodRolling NoRoll = (fromDate,toDate,term,generator)=> toDate;
        
        
        public static PeriodRolling GetRollingFromEnum(FirstPeriodRolling rolling)
        {
            switch (rolling)
            {
                case FirstPeriodRolling.Forward:
                    return Forward;
                case FirstPeriodRolling.Backward:
                    return Backward;
                case FirstPeriodRolling.ForwardSpecial:
                    return ForwardSpecial;
                default:
                    // Any enum value other than the three handled above throws.
                    throw new ArgumentException(@"FirstPeriodRolling is of tyep Unknown",nameof(rolling));
            }
        }


        /// <summary>
        /// With no roll given, years default to ForwardSpecial, which matches YearsForwardSpecial
        /// and the one-argument YearPeriods constructor.
        /// </summary>
        public static IPeriod Years(this int years)
        {
            return YearsForwardSpecial(years);
        }

        public static IPeriod Years(this int years, PeriodRolling roll)
        {
            return new YearPeriods(years,roll);
        }

        public static IPeriod YearsForwardSpecial(this int years)
        {
            return new YearPeriods(years,ForwardSpecial);
        }

        public static IPeriod YearsExact(this int years)
        {
            return new YearPeriods(years, NoRoll);
        }

        public static IPeriod YearsBefore(this int years)
        {
            return new YearPeriods(years,Backward);
        }

        public static IPeriod YearsAfter(this int years)
        {
            return new YearPeriods(years, Forward);
        }

        /// <summary>
        /// Builds a schedule that ends exactly on the given date, with no rolling.
        /// </summary>
        public static IPeriod EndDate(this DateTime toDate)
        {
            return new ToDate(toDate);
        }

        /// <summary>
        /// Builds a schedule by term count instead of by length. A negative count runs backward
        /// from the start date.
        /// </summary>
        public static IPeriod Periods(this int periods)
        {
            return new Periods(periods);
        }
    }
}
