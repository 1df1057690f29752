/*
 * A mutable builder that collects time-stamped values keyed by their time and hands them to
 * TimeSeries.Build, which sorts them into an immutable series. Series allows one element per time
 * and exposes ICollection operations; enumeration and CopyTo follow the dictionary's order, not
 * time order, and only Build sorts. SeriesElement is the immutable time and value pair that both
 * types share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Elvezo.Core.Time
{
    public class Series<T, TK> : ICollection<SeriesElement<T, TK>> 
        where T: IComparable<T>, IComparable
    {
        /// <summary>
        /// Keying by Time is what lets Add detect duplicate times.
        /// </summary>
        private readonly Dictionary<T, SeriesElement<T, TK>> _internal;
        
        public Series()
        {
            _internal = new Dictionary<T, SeriesElement<T, TK>>();
        }
        
        public void Add(SeriesElement<T, TK> element)
        {
            // A repeated time throws even when the value is the same, so existing entries are
            // never overwritten.
            if (_internal.ContainsKey(element.Time))
            {
                throw new ArgumentException(
                    string.Format("Series already has a key for : {0}.",
                        element.Time.ToString()));
            }
            _internal[element.Time] = element;
        }

        public void Add(T time, TK value)
        {
            Add(new SeriesElement<T, TK>(time, value));
        }

        /// <summary>
        /// Returns the same instance so calls can chain, e.g. new
        /// Series&lt;int,string&gt;().With(1, "a").With(5, "b").Build().
        /// </summary>
        public Series<T, TK> With(T time, TK value)
        {
            Add(new SeriesElement<T, TK>(time, value));
            return this;
        }

        public TimeSeries<T, TK> Build()
        {
            return TimeSeries<T,TK>.Build(_internal.Values);
        }

        public void Clear()
        {
            _internal.Clear();
        }

        public bool Contains(SeriesElement<T, TK> item)
        {
            // True only when the time is present and the stored element also has an equal value.
            return _internal.ContainsKey(item.Time) && _internal[item.Time].Equals(item);
        }

        public void CopyTo(SeriesElement<T, TK>[] array, int arrayIndex)
        {
            _internal.Values.ToArray().CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _internal.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(SeriesElement<T, TK> item)
        {
            // ContainsValue scans every element using SeriesElement.Equals, so removal needs both
            // the time and the value to match.
            if (_internal.ContainsValue(item))
                return _internal.Remove(item.Time);
            return false;
        }

        public IEnumerator<SeriesElement<T, TK>> GetEnumerator()
        {
            return _internal.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SeriesElement<T, TK>
    {
        public readonly T Time;
        public readonly TK Value;

        public SeriesElement(T time, TK value)
        {
            TimeSeriesExtensions.ThrowIfNull(time, nameof(time));
            TimeSeriesExtensions.ThrowIfNull(value, nameof(value));
            Time = time;
            Value = value;
        }

        public override bool Equals(object obj)
        {
            var other = obj as SeriesElement<T,TK>;
            
            if (other == null)
                return false;
            
            // Time and Value both use their own Equals, which Contains and Remove in Series depend
            // on.
            return Time.Equals(other.Time) && Value.Equals(other.Value);
        }

        public override int GetHashCode()
        {
            var hashCode = 11;
            hashCode = (hashCode*23) + Time.GetHashCode();
            hashCode = (hashCode*23) + Value.GetHashCode();
            return hashCode;
        }
        
        public override string ToString()
        {
            return Time.ToString() + " | " + Value.ToString();
        }
    }

    public static class SeriesElement
    {
        /// <summary>
        /// Lets the compiler infer both type arguments from time and value.
        /// </summary>
        public static SeriesElement<T1, T2> Create<T1, T2>(T1 time, T2 value)
        {
            return new SeriesElement<T1, T2>(time, value);
        }        
    }

}
