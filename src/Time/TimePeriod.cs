/*
 * Pairs an Age with a DateTime and orders such pairs by the date alone, ignoring the age.
 */
using System;
using Elvezo.Core.Time.Months;

namespace Elvezo.Core.Time
{
    public class TimePeriod : IComparable<TimePeriod>, IComparable
    {
        public readonly Age Age;
        public readonly DateTime Date;

        public TimePeriod(Age age, DateTime date)
        {
            Age = age;
            Date = date;
        }
        
        public int CompareTo(object obj)
        {
            // A null argument sorts before any instance, and a non-TimePeriod argument throws
            // ArgumentException.
            if (obj == null) return 1;

            if (obj is TimePeriod tObj)
                return Date.CompareTo(tObj.Date);
            throw new ArgumentException("Object is not a TimePeriod");
        }
        public int CompareTo(TimePeriod other)
        {
            return Date.CompareTo(other.Date);
        }
        public override string ToString()
        {
            return Date.ToString() + " | " + Age.ToString();
        }
    }    
}
