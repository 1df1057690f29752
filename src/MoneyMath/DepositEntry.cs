/*
 * Pairs each Deposit with the date interval it applies to, and groups such entries into a time
 * series that finds the deposits in force at a given date. A single Deposit converts implicitly
 * into a series with one entry spanning all of time.
 */
using Elvezo.Core.Time;
using Elvezo.Core.Time.Months;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvezo.Core.MoneyMath
{
    public class DepositEntry
    {
        public Interval<DateTime> Interval { get; }
        public Deposit Deposit { get; }
       

        public DepositEntry(DateTime from, DateTime to,Deposit deposit)
            : this(new Interval<DateTime>(from,to),deposit)
        {

        }

        public override string ToString()
        {
            // The extreme dates print as TimeStart and TimeEnd instead of a date.
            return $"[{ (Interval.From == DateTime.MinValue? "TimeStart":Interval.From.ToString("d"))} ;{(Interval.To == DateTime.MaxValue ? "TimeEnd" : Interval.To.ToString("d"))}] : {Deposit.ToString()}";
        }

        public DepositEntry(Interval<DateTime> interval, Deposit deposit)
        {
            Deposit = deposit;
            Interval = interval;
        }
    }


    public class DepositTimeSeries
    {
       
        public IEnumerable<DepositEntry> Entries { get; }
        /// <summary>
        /// Lazy, and re-scans every entry on each enumeration; overlapping entries are all yielded,
        /// and a date covered by none yields nothing.
        /// </summary>
        public IEnumerable<DepositEntry> this[DateTime t] {
            get
            {
                foreach (var entry in Entries)
                {
                    if (entry.Interval.IsInInterval(t))
                        yield return  entry;
                }
            }
        }
        public IEnumerable<DateTime> Starts => Entries.Select( x => x.Interval.From);
        public IEnumerable<DateTime> Ends => Entries.Select(x => x.Interval.To);
        public DepositTimeSeries(IEnumerable<DepositEntry> ts)
        {
            Entries = ts;
        }
        public static implicit operator DepositTimeSeries(Deposit deposit)
            =>  new DepositTimeSeries(new List<DepositEntry>{
                new DepositEntry(DateTime.MinValue,DateTime.MaxValue,deposit)
            });

        /// <summary>
        /// Built through the implicit conversion, so it is one zero-payment entry covering all
        /// dates.
        /// </summary>
        public static readonly DepositTimeSeries NoPayments = new Deposit(0, 1, PeriodAt.Ultimo);

        public override string ToString()
        {
            return Entries.Aggregate("",(string s, DepositEntry c) => s + "\n" + c);
        }
    }
}
