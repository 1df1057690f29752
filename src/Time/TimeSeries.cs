/*
 * An immutable step-function series held as parallel arrays: times Ts, sorted ascending by Build,
 * and values Ys. A lookup at t returns the value at the last time at or before t, clamped so that
 * times before the first key get the first value; slicing and AllAtAndAfter build on the same
 * binary-search helpers. The == operator compares point by point, while Equals compares as step
 * functions, so the two can disagree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Elvezo.Core.Time
{
    public class TimeSeries<T, TK> : IEnumerable<SeriesElement<T, TK>>, IEquatable<TimeSeries<T, TK>>
    {
        /// <summary>
        /// Ts and Ys share indexes: Ys[i] holds from Ts[i] until the next time.
        /// </summary>
        public readonly T[] Ts;
        public readonly TK[] Ys;
        private readonly int _hashCode;
        
        public static TimeSeries<T,TK> Build(IEnumerable<SeriesElement<T, TK>> series)
        {
            // Elements from Series have distinct times, so the sorted keys come out strictly
            // ascending, as BinarySearch needs.
            var seriesOrdered
                = series.OrderBy(x => x.Time).ToArray();
            var n = seriesOrdered.Length;

            var observationTimes = new T[n];
            var observationValues = new TK[n];

            for (var i = 0; i < n; i++)
            {
                observationTimes[i] = seriesOrdered[i].Time;
                observationValues[i] = seriesOrdered[i].Value;
            }
            return new TimeSeries<T, TK>(observationTimes, observationValues);
        }
        
        private TimeSeries(T[] ts, TK[] ys)
        {
            Ts = ts;
            Ys = ys;
            _hashCode = CalculateHashCode();
        }

        public TK FirstValue()
        {
            if (IsEmpty()) return default(TK);
            return Ys.First();
        }

        public TK LastValue()
        {
            if (IsEmpty()) return default(TK);
            return Ys.Last();
        }

        public T FirstKey()
        {
            if (IsEmpty()) return default(T);
            return Ts.First();
        }

        public T LastKey()
        {
            if (IsEmpty()) return default(T);
            return Ts.Last();
        }

        /// <summary>
        /// Returns a slice that starts exactly at from, with the value in force there, and, if to
        /// is not a key, ends with an extra point at to carrying the last value. With Ts {1,5,9}
        /// and Ys {a,b,c}, [6,10] gives keys {6,9,10} and values {b,c,c}. Reversed bounds slice
        /// forward and then reverse both arrays, so that result runs backwards in time.
        /// </summary>
        public TimeSeries<T, TK> this[T from, T to]
        {
            get
            {
                if (Comparer<T>.Default.Compare(from, to) > 0) 
                {
                    var tmp = this[to, from];
                    var ts = tmp.Ts;
                    Array.Reverse(ts);
                    var ys = tmp.Ys;
                    Array.Reverse(ys);
                    return new TimeSeries<T, TK>(ts, ys);
                }

                var startIndex = IndexAtOrBefore(from);
                var endIndex = IndexAtOrBefore(to);
                var additional = Comparer<T>.Default.Compare(Ts[endIndex], to) == 0 ? 0 : 1;
                var n = endIndex - startIndex + 1;

                var c = 0;
                var keys = new T[n + additional];
                var values = new TK[n + additional];

                for (var i = startIndex; i <= endIndex; i++)
                {
                    keys[c] = Ts[i];
                    values[c] = Ys[i];
                    c++;
                }

                // Overwrites the first copied key so the slice begins at from, even when from lies
                // between keys or before the first one.
                keys[0] = from;

                if (additional != 1) return new TimeSeries<T, TK>(keys, values);
                keys[n] = to;
                values[n] = Ys[endIndex];
                return new TimeSeries<T, TK>(keys, values);
            }
        }

        private int IndexAtOrBefore(T t)
        {
            // A miss returns the complement of the insertion index, so -index - 1 is that index
            // and one less is the last key below t. With Ts {1,5,9}, t 6 gives -3 and then 1; t 0
            // gives -1 and clamps to 0; t 10 gives 2.
            var index = Array.BinarySearch(Ts, t);
            if (index < 0) {
                index = -index - 1 - 1;
            }
            return Math.Min(Math.Max(index, 0), Ts.Length - 1);
        }

        public int IndexBefore(T t)
        {
            // Finds the key strictly before t: a hit at i becomes i - 1 and a miss becomes the
            // insertion index minus 1, so with Ts {1,5,9}, t 5 gives 0 and t 6 gives 1.
            var index = Array.BinarySearch(Ts, t);
            if (index < 0) {
                index = -index - 1;
            }

            index--;
            return Math.Min(Math.Max(index, 0), Ts.Length - 1);
        }

        public IEnumerator<SeriesElement<T, TK>> GetEnumerator() 
        {
            for (var i = 0; i < Ts.Length; i++) 
            {
                yield return new SeriesElement<T, TK>(Ts[i], Ys[i]);
            }
        }

        public TK this[T t] => this[t,true];

        public TK this[T t, bool andEqual] 
        {
            get 
            {
                // With a single key, that value answers every t and the search is skipped.
                if (SameAllTheWay)
                    return Ys[0];
                return andEqual ? Ys[IndexAtOrBefore(t)] : Ys[IndexBefore(t)];
            }
        }

        public TimeSeries<T, TK> AllAtAndAfter(T t) 
        {
            // The value in force at t becomes the first point, re-keyed to t; for example, t 6 on
            // Ts {1,5,9} gives keys {6,9} with the values held at 5 and 9.
            var index = IndexAtOrBefore(t);

            var value = Ys[index];
            var keys = Ts.Skip(index).ToArray();
            var values = Ys.Skip(index).ToArray();
            keys[0] = t;
            values[0] = value;
            
            return new TimeSeries<T, TK>(keys, values);
        }

        public TimeSeries<T, TK> Reduce()
        {
            // Keeps index 0 and each index whose value differs from the one before it, so Ys
            // {a,a,b,b,a} keeps indexes 0, 2 and 4. Comparer<TK>.Default needs TK to implement
            // IComparable, otherwise Compare throws.
            var indexes = new List<int>() {0};
            for (var i = 1; i < Ts.Length; i++)
            {
                if (Comparer<TK>.Default.Compare(Ys[i-1], Ys[i]) != 0) indexes.Add(i);
            }

            var n = indexes.Count();
            var tsNew = new T[n];
            var ysNew = new TK[n];
            for (var i = 0; i < n; i++)
            {
                tsNew[i] = Ts[indexes[i]];
                ysNew[i] = Ys[indexes[i]];
            }

            return new TimeSeries<T, TK>(tsNew, ysNew);
        }

        public TimeSeries<T, TK> AllAtAndBetween(T t, T t2) 
        {
            return this[t, t2];
        }

        public bool SameAllTheWay => Ts.Length == 1;

        public override string ToString()
        {
            var sb = new StringBuilder();
            for (var i = 0; i < Ts.Length; i++) 
            {
                sb.AppendFormat("{0}[{1}] ", Ts[i], Ys[i]);
            }
            return sb.ToString();
        }

        IEnumerator IEnumerable.GetEnumerator() 
        {
            return GetEnumerator();
        }

        /// <summary>
        /// An exact comparison: equal lengths and equal values and times at every position, so
        /// {1:a, 2:a} and {1:a} differ here even though Equals treats them as equal.
        /// </summary>
        public static bool operator ==(TimeSeries<T, TK> a, TimeSeries<T, TK> b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object) a == null) || ((object) b == null))
            {
                return false;
            }

            if (a.Ts.Length != b.Ts.Length || a.Ys.Length != b.Ys.Length)
            {
                return false;
            }

            for (var i = 0; i < a.Ys.Length; i++)
            {
                if (!Equals(a.Ys[i], b.Ys[i]))
                {
                    return false;
                }
            }

            for (var i = 0; i < a.Ts.Length; i++)
            {
                if (!Equals(a.Ts[i], b.Ts[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool operator !=(TimeSeries<T, TK> a, TimeSeries<T, TK> b)
        {
            return !(a == b);
        }

        public bool IsEmpty() 
        {
            return (Ts == null || Ts.Length == 0);
        }
        
        private int CalculateHashCode()
        {
            var hash = 0;
            // Series that Equals finds equal as step functions hold the same values, so only those are hashed.
            foreach (var item in Ys.Distinct())
                hash = hash^item.GetHashCode();
            return hash;
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (obj == null) return false;
            
            var objType = obj.GetType();
            
            if (!objType.IsGenericType || objType.GetGenericArguments().Length != 2)
                return false;

            if (obj is TimeSeries<T, TK> other)
                return Equals(other);
            
            return base.Equals(obj);
        }
        
        /// <summary>
        /// Each side's points are looked up in the other through the step indexer, so series that
        /// differ only by repeated values, such as a series and its Reduce result, are equal. Two
        /// empty series are equal because both loops run zero times.
        /// </summary>
        public bool Equals(TimeSeries<T,TK> other)
        {
            if (other == null || other.IsEmpty() != IsEmpty())
            {
                return false;
            }
            
            if (ReferenceEquals(this, other)) return true;

            foreach (var thisElem in this)
            {
                if (!other[thisElem.Time].Equals(thisElem.Value))
                {
                    return false;
                }
            }
            
            foreach (var otherElem in other)
            {
                if (!this[otherElem.Time].Equals(otherElem.Value))
                {
                    return false;
                }
            }
            
            return true;
        }

        public int Length => Ts.Length;
    }
}
