using System;

namespace Elvezo.Core.Time.Dates.DateGenerator
{
    /// <summary>
    /// The terms of DateGenerator one second earlier: 23:59:59 on the last day of the month before
    /// each term, the ultimo that DateBased.Ultimo uses.
    /// </summary>
    public class DateGeneratorUltimo : IDateGenerator
    {
        private readonly IDateGenerator _primo;

        public DateGeneratorUltimo(int termsPrYear)
        {
            _primo = new DateGenerator(termsPrYear, 0, 0, FirstTermRules.PassThrough);
        }

        public int TermsPrYear => _primo.TermsPrYear;

        public DateTime NextTerm(DateTime currentDate) => _primo.NextTerm(currentDate.AddSeconds(1)).AddSeconds(-1);

        public DateTime PreviousTerm(DateTime currentDate) => _primo.PreviousTerm(currentDate.AddSeconds(1)).AddSeconds(-1);

        public DateTime FirstTerm(DateTime firstDate) => FirstTermRules.PassThrough(firstDate, this);

        public bool IsTermDate(DateTime currentDate) => _primo.IsTermDate(currentDate.AddSeconds(1));
    }
}
