/*
 * Builds FirstTermRule delegates, which take a start date and a date generator and return the
 * first term date of a schedule. Most rules step forward with the generator's NextTerm, some after
 * a shift or a skip. BondPaymentToDate and NonCallable instead return a fixed date and ignore the
 * start date.
 */
using System;
using Elvezo.Core.Time.Dates.DateGenerator;

namespace Elvezo.Core.Time.Dates
{
    public static class FirstTermRules
    {
        /// <summary>
        /// Returns the first term lying more than n days after the start date. For example, with n
        /// = 15 and a next term 10 days away, that term is skipped and the following one is tested.
        /// </summary>
        public static FirstTermRule NDaysBefore(int n)
        {
            return (startDate, dateGenerator) =>
            {
                var firstDate = dateGenerator.NextTerm(startDate);
                while (true)
                {
                    if ((firstDate - startDate).Days > n)
                        return firstDate;
                    
                    firstDate = dateGenerator.NextTerm(firstDate);
                }
            };
        }

        public static FirstTermRule BondPaymentPeriod(int numberOfMonths)
        {
            return (startDate, dateGenerator) =>
            {
                // Moves the start forward by the given months, then takes the next term after that
                // shifted date.
                var afterPeriod = startDate.AddMonths(numberOfMonths);
                return PassThrough(afterPeriod,dateGenerator);
            };
        }

        public static FirstTermRule BondPaymentToDate(DateTime atTime)
        {
            return (startDate, dateGenerator) =>
            {
                // The rule is checked when it runs, not when it is built, so a date that is not a
                // term of the generator throws only then.
                if (!dateGenerator.IsTermDate(atTime))
                    throw new ArgumentException("Input date is not a term in the given dateGenerator.");
                
                return atTime;
            };
        }


        public static FirstTermRule NonCallable(DateTime maturity)
        {
            return (startDate, dateGenerator) => maturity;
        }
        
        public static FirstTermRule OneMonthBefore = (startDate, dateGenerator) =>
        {
            // 12 / TermsPrYear is the number of months per term. With 4 terms that is 3, so a
            // start in June gives 6 % 3 = 0 and the term after next is returned, while a start in
            // May gives 2 and the next term is returned.
            var numMonth = startDate.Month % (12 / dateGenerator.TermsPrYear);
            
            if (numMonth == 0)
                return dateGenerator.NextTerm(dateGenerator.NextTerm(startDate));
        
            return dateGenerator.NextTerm(startDate);
        };
        
        public static FirstTermRule PassThrough = (startDate, dateGenerator) => dateGenerator.NextTerm(startDate);
        
        public static FirstTermRule FifteenDaysBefore = (startDate, dateGenerator) =>
        {
            return NDaysBefore(15)(startDate, dateGenerator);
        };

        public static FirstTermRule FirstMonthDanishConvention = (startDate, dateGenerator) =>
        {
            var nextTerm = dateGenerator.NextTerm(startDate);
            // The next term is kept only if it lies more than one month after the start. Otherwise
            // the following term is used, so a first period is never a month or shorter.
            return nextTerm.AddMonths(-1) > startDate
                ? nextTerm
                : dateGenerator.NextTerm(nextTerm);
        };
        
    }
}
