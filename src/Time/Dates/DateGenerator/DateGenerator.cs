using System;

namespace Elvezo.Core.Time.Dates.DateGenerator
{
    /// <summary>
    /// Term dates at 00:00:00 on day 1 (plus days) of every (12 / termsPrYear)th month, counted from
    /// January plus months. For example, 4 terms a year with months = 1 falls on 1 February, 1 May,
    /// 1 August and 1 November.
    /// </summary>
    public class DateGenerator : IDateGenerator
    {
        private readonly int _monthsInTerm;
        private readonly int _months;
        private readonly int _days;
        private readonly FirstTermRule _firstTermRule;

        public DateGenerator(int termsPrYear, int months = 0, int days = 0, FirstTermRule firstTermRule = null)
        {
            Validation.ValidTermsPrYear(termsPrYear, nameof(termsPrYear));
            TermsPrYear = termsPrYear;
            _monthsInTerm = 12 / termsPrYear;
            _months = months;
            _days = days;
            _firstTermRule = firstTermRule ?? FirstTermRules.PassThrough;
        }

        /// <summary>
        /// The generator whose terms fall one second before these, at 23:59:59 on the last day of a month.
        /// </summary>
        public static IDateGenerator Ultimo(int termsPrYear) => new DateGeneratorUltimo(termsPrYear);

        public int TermsPrYear { get; }

        public DateTime NextTerm(DateTime currentDate) => TermAt(IndexAtOrBefore(currentDate) + _monthsInTerm);

        public DateTime PreviousTerm(DateTime currentDate)
        {
            var index = IndexAtOrBefore(currentDate);
            return TermAt(index) < currentDate ? TermAt(index) : TermAt(index - _monthsInTerm);
        }

        public DateTime FirstTerm(DateTime firstDate) => _firstTermRule(firstDate, this);

        public bool IsTermDate(DateTime currentDate) => TermAt(IndexAtOrBefore(currentDate)) == currentDate;

        /// <summary>
        /// The month index (year * 12 + month - 1) of the last term at or before date.
        /// </summary>
        private int IndexAtOrBefore(DateTime date)
        {
            var index = date.Year * 12 + date.Month - 1;
            index -= MonthBased.Mod(index - _months, _monthsInTerm);
            return TermAt(index) <= date ? index : index - _monthsInTerm;
        }

        private DateTime TermAt(int index) => new DateTime(index / 12, index % 12 + 1, 1).AddDays(_days);
    }
}
