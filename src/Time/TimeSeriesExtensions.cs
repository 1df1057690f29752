/*
 * Extension helpers for TimeSeries that build a series from elements, combine two series point by
 * point, map values and bound a series with padding points. Most helpers gather (time, value)
 * pairs into a Series, read values back through the TimeSeries indexer and finish with Build, so
 * each returns a newly built TimeSeries. Several helpers only apply to int times with decimal
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvezo.Core.Time
{
    public static class TimeSeriesExtensions
    {
        public static void ThrowIfNull(this object o, string paramName)
        {
            if(o == null) throw new ArgumentNullException(paramName);
        }

        public static TimeSeries<T, TK> Build<T, TK>(this IEnumerable<SeriesElement<T, TK>> series)
        {
           return TimeSeries<T, TK>.Build(series);
        }

        /// <summary>
        /// Lazy and runs up to int.MaxValue - 1, so callers must take a finite prefix.
        /// </summary>
        public static IEnumerable<Tuple<int, decimal>> EnumerateFrom(this TimeSeries<int, decimal> series, int frTime)
        {
            // ReSharper disable once LoopCanBeConvertedToQuery
            for (int i = frTime; i < int.MaxValue; i++)
            {
                yield return Tuple.Create(i, series[i]);
            }
        }

        public static T[] Union<T, T1, T2>(this TimeSeries<T, T1> first, TimeSeries<T, T2> second)
        {
            // The HashSet drops times present in both series, and its order is not defined, so
            // Weave sorts the result.
            return new HashSet<T>(first.Ts.Concat(second.Ts)) // remove dublicates
                .ToArray();
        }

        public static IEnumerable<TimeSeries<int, decimal>> AddHead(
        this IEnumerable<TimeSeries<int, decimal>> l, TimeSeries<int, decimal> item)
        {
            yield return item;
            foreach (var ts in l)
            {
                yield return ts;
            }
        }

        public static TimeSeries<int, decimal> Empty( int t)
        {
            return TimeSeries<int, decimal>.Build(new List<SeriesElement<int, decimal>>
            {
                new SeriesElement<int, decimal>(t, 0m)
            });
        }
        public static TimeSeries<TI, T> Empty<TI,T>(TI time, T defaultVal)
        {
            return TimeSeries<TI, T>.Build(new List<SeriesElement<TI, T>>
            {
                new SeriesElement<TI, T>(time, defaultVal)
            });
        }
        public static TimeSeries<int, decimal> FoldByAdd(this IEnumerable<TimeSeries<int, decimal>> l, TimeSeries<int, decimal> defaultValue)
        {
            // Weaves the series pairwise from left to right with addition; an empty input returns
            // defaultValue unchanged.
            return l.Any() ? l.Aggregate((ts1, ts2) => ts1.WeaveByAdd(ts2)) : defaultValue;
        }

        public static TimeSeries<int, decimal> WeaveByAdd(this TimeSeries<int, decimal> ts, TimeSeries<int, decimal> ts2)
        {
            return ts.Weave(ts2, (d1, d2) => d1 + d2);
        }

        public static TimeSeries<T,TK> Weave<T, TK>(this TimeSeries<T, TK> left, TimeSeries<T, TK> right, Func<TK, TK, TK> fun) where T : IComparable<T>, IComparable
        {
            // Every time from either side is visited in ascending order, and fun receives both
            // sides' indexer values there. A time missing from one side uses whatever that side's
            // indexer returns for it.
            var everything = left.Union(right).OrderBy(x => x);

            var s = new Series<T, TK>();

            foreach (var time in everything)
            {
                s.Add(time, fun(left[time], right[time]));
            }

            var ts = s.Build();

            return ts;
        }

        public static TimeSeries<T,TK> Transform<T, TK>(this TimeSeries<T, TK> left,  Func<TK, TK> fun) where T: IComparable<T>, IComparable
        {
            var everything = left.Ts;

            var s = new Series<T, TK>();

            foreach (var time in everything)
            {
                s.Add(time, fun(left[time]));
            }

            return s.Build();
        }
       
        public static TimeSeries<T, TK> Transform<T, TK>(this TimeSeries<T, TK> left, Func<TK, T, TK> fun)
            where T : IComparable<T>, IComparable
        {
            var everything = left.Ts;

            var s = new Series<T, TK>();

            foreach (var time in everything)
            {
                s.Add(time, fun(left[time], time));
            }

            return s.Build();
        }
        public static TimeSeries<T, TK2> Transform<T, TK, TK2>(this TimeSeries<T, TK> left, Func<T, TK, TK2> fun)
            where T : IComparable<T>, IComparable
        {
            var everything = left.Ts;

            var s = new Series<T, TK2>();

            foreach (var time in everything)
            {
                s.Add(time, fun(time, left[time]));
            }

            return s.Build();
        }
        public static TimeSeries<int, decimal> Close(this TimeSeries<int, decimal> series, int? from, int? to)
        {
            if (series == null || series.IsEmpty())
            {
                var s = new Series<int, decimal>();
                // Null or empty input gives a single zero point at from, else at to, else at 2016.
                s.Add(from ?? to ?? 2016, 0);
                return s.Build();
            }
            
            var bounded = new Series<int, decimal>();

            // Example with from 3 and to 5: the points are 2→0, 3→series[3], the times above 3 up
            // to 5, then 6→0. With from null only times above 0 are kept, and with to null only
            // times up to 9999.
            if (from != null)
            {
                bounded.Add((from.Value - 1), 0);
                bounded.Add(from.Value, series[from.Value]);
            }

            foreach (var t in series.Ts.Where(t => t > (from??0) && t <= (to??9999)))
            {
                bounded.Add(t, series[t]);
            }

            // A to of 0 or below adds no closing zero.
            if (to != null && to > 0)
            {
                bounded.Add(to.Value + 1, 0);
            }

            return bounded.Build();
        }

        public static TimeSeries<int, decimal> CloseStart(this TimeSeries<int, decimal> series)
        {
            if (series.Ts == null || series.Ts.Length == 0) return series;
            return series.Close(series.Ts.Min(), null);
        }
        public static TimeSeries<int, decimal> CloseStartAndEnd(this TimeSeries<int, decimal> series)
        {
            if (series.Ts == null || series.Ts.Length == 0) return series;
            return series.Close(series.Ts.Min(), series.Ts.Max());
        }

        public static decimal[] ToArray(this TimeSeries<int, decimal> series, int from, int size, bool zeroTerminate = false)
        {
            var ret = new decimal[size];
            for (var i = 0; i < size; i++)
            {
                ret[i] = series[i + from];
            }
            // zeroTerminate overwrites the last sampled value and does not add a slot.
            if (zeroTerminate && size > 0)
            {
                ret[ret.Length - 1] = default(decimal);
            }
            return ret;
        }

        public static TimeSeries<int, decimal> Bounded(
        this TimeSeries<int, decimal> series, int from, int to, int boxInWith = 0)
        {
            // A series that holds 0 everywhere is returned as it is, with no box points.
            if (series.SameAllTheWay && series.Ys[0] == 0) return series;

            // from and to may come in either order; the slice and the padding points at first - 1
            // and last + 1 use the ordered pair.
            var ascending = to >= from;
            var first = ascending ? from : to;
            var last = ascending ? to : from;

            var box = new Series<int, decimal>
            {
                { first - 1, boxInWith },
                { last + 1, boxInWith } 
            };

            return series[first, last].Concat(box).Build();
        }

        public static TimeSeries<int, decimal> Bounded(
        this TimeSeries<int, decimal> series, int boxInWith = 0)
        {
            if (series.Ts.Length == 0) return series;
            return series.Bounded(series.Ts[0], series.Ts.Last(), boxInWith);
        }

        public static TimeSeries<int, decimal> FillGapsWith(this TimeSeries<int, decimal> ts, decimal fillWith)
        {
            if (ts.Ts.Length == 0) return ts;

            var first = ts.First().Time;
            var accumulator = new Series<int, decimal>();

            foreach (var elem in ts)
            {
                // Only one filler point is added per gap, right after the previous time, so times
                // 1 and 4 give 1, 2 and 4.
                var gap = elem.Time - first;
                if (gap > 1) accumulator.Add(first + 1, fillWith);
                accumulator.Add(elem);

                first = elem.Time;
            }

            return accumulator.Build();
        }

        public static TimeSeries<T, TK> Clone<T, TK>(
            this TimeSeries<T, TK> ts)
            where T : struct
            where TK : struct
        {
            // Both type parameters are structs, so each element's time and value are copied into
            // the new list.
            var newSeries = ts.Select(elem =>
                new SeriesElement<T, TK>(elem.Time, elem.Value)).ToList();
            return newSeries.Build();

        }
    }
}
