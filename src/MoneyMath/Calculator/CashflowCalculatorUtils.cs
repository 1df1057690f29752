using Elvezo.Core.MoneyMath.Calculator.InterestRates;
using Elvezo.Core.Time;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvezo.Core.MoneyMath.Calculator
{
    public static class CashflowCalculatorUtils
    {
        /// <summary>
        /// Turns each yearly rate of the series into a rate pr term, at the same dates. No series gives null.
        /// </summary>
        public static PercentTimeSeries ConvertToTermRate(PercentTimeSeries series, ICalculateRate calculator,
            TermsPrYear termsPrYear)
        {
            if (series == null) return null;

            return new PercentTimeSeries(series.TimeSeries.Transform(x => calculator.TransformToRatePrTerm(x, termsPrYear)));
        }

        /// <summary>
        /// Adds the event type at each of the dates from from to to, both included.
        /// </summary>
        public static void AddEvent(Dictionary<DateTime, List<TermType>> events, DateTime from, DateTime to,
            IEnumerable<DateTime> dates, TermType type)
        {
            foreach (var date in dates.Where(x => x >= from && x <= to))
            {
                if (!events.TryGetValue(date, out var types))
                {
                    types = new List<TermType>();
                    events.Add(date, types);
                }

                types.Add(type);
            }
        }
    }
}
