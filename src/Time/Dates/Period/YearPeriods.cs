/*
 * Builds a schedule spanning whole years. It adds the years to the start date, lets the roll
 * delegate move that end onto the generator's terms, and hands the result to ToDate to list the
 * dates.
 */
using System;
using System.Collections.Generic;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Months;
using static Elvezo.Core.Time.Dates.Period.Period;

namespace Elvezo.Core.Time.Dates.Period
{
    public class YearPeriods : IPeriod
    {
        private readonly int _years;
        private readonly PeriodRolling _roll;

        /// <summary>
        /// Defaults to ForwardSpecial rolling.
        /// </summary>
        public YearPeriods(int years):this(years,FirstPeriodRolling.ForwardSpecial)
        {
        }

        public YearPeriods(int years, FirstPeriodRolling roll):this(years,GetRollingFromEnum(roll))
        {
        }

        public YearPeriods(int years, PeriodRolling roll)
        {
            // Only zero is rejected. With negative years the end falls before the start, and
            // ToDate swaps the two, so the schedule runs from the rolled end up to fromDate.
            if (years ==0)
                throw new ArgumentException(@"Can not have length 0" , nameof(years));
            
            _years = years;
            _roll = roll;
        }

        public IEnumerable<DateTime> Dates(DateTime fromDate, bool useFirstRule, IDateGenerator generator)
        {
            // useFirstRule is passed as the roll's third argument, which the rolls in Period do
            // not read.
            var toDate = _roll(fromDate, fromDate.AddYears(_years), useFirstRule, generator);


            var toDateRepr = new ToDate(toDate);
        
            return toDateRepr.Dates(fromDate, useFirstRule, generator);
        } 

    }
}
