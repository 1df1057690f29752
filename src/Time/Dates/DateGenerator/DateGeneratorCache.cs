/*
 * Wraps an IDateGenerator so that NextTerm, PreviousTerm, FirstTerm and IsTermDate are each
 * memoized per date through DateUtilties.Memomize, while TermsPrYear is copied once at
 * construction. The answers match the wrapped generator only as long as it gives the same answer
 * for the same date.
 */
using System;

namespace Elvezo.Core.Time.Dates.DateGenerator
{
    /// <summary>
    /// Answers as the generator it wraps, remembering each answer once it is asked.
    /// </summary>
    public class DateGeneratorCache : IDateGenerator
    {
        private readonly Func<DateTime, DateTime> _nextTerm;
        private readonly Func<DateTime, DateTime> _previousTerm;
        private readonly Func<DateTime, DateTime> _firstTerm;
        private readonly Func<DateTime, bool> _isTermDate;

        /// <summary>
        /// The wrapped generator's methods are captured as delegates, so later calls reach it only
        /// on dates not yet remembered.
        /// </summary>
        public DateGeneratorCache(IDateGenerator dateGenerator)
        {
            _nextTerm = DateUtilties.Memomize<DateTime, DateTime>(dateGenerator.NextTerm);
            _previousTerm = DateUtilties.Memomize<DateTime, DateTime>(dateGenerator.PreviousTerm);
            _firstTerm = DateUtilties.Memomize<DateTime, DateTime>(dateGenerator.FirstTerm);
            _isTermDate = DateUtilties.Memomize<DateTime, bool>(dateGenerator.IsTermDate);
            // Read once here; a later change in the wrapped generator's TermsPrYear is not seen.
            TermsPrYear = dateGenerator.TermsPrYear;
        }

        public int TermsPrYear { get; }

        public DateTime NextTerm(DateTime currentDate) => _nextTerm(currentDate);

        public DateTime PreviousTerm(DateTime currentDate) => _previousTerm(currentDate);

        public DateTime FirstTerm(DateTime firstDate) => _firstTerm(firstDate);

        public bool IsTermDate(DateTime currentDate) => _isTermDate(currentDate);
    }
}
