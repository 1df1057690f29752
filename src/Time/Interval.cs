/*
 * Describes a range between two comparable values, with each end open or closed, and tests whether
 * a value falls inside it. The constructor records whether From is greater than To, and
 * IsInInterval uses that flag to pick one of two membership checks, so the bounds may be given in
 * either order. FindRule turns two closed-end flags into a rule, and ToString prints the range
 * with outward brackets for open ends.
 */
using System;

namespace Elvezo.Core.Time
{
    public static class IntervalUtils
    {

		/// <summary>
		/// start and end say whether each end is closed; for example, start true and end false
		/// gives ClosedOpen.
		/// </summary>
		public static IntervalRule FindRule(bool start, bool end)
		{
			if (( (start) &  (end))) return IntervalRule.ClosedClosed;
			if (( (!start) &  (end))) return IntervalRule.OpenClosed;
			if (( (start) & (!end))) return IntervalRule.ClosedOpen;
			return IntervalRule.OpenOpen;
		}

    }
    
    
    
    public class Interval<T> where T : IComparable<T>, IComparable
	{
		public readonly T From;
		public readonly T To;
		public readonly IntervalRule Rule;

		public Interval(T from, T to) 
			: this(from,to, IntervalRule.ClosedClosed)
		{

		}

		public Interval(T from, T to, IntervalRule rule)
		{

			// The flag is computed once from the constructor arguments, and From and To are
			// readonly, so the flag stays consistent with them.
			ReversedOrder = GreaterThan(from, to);
			From = from;
			To = to;
			Rule = rule;
		}
		public bool ReversedOrder { get; private set; }
		
		private static bool GreaterThan(T a, T b)
		{
			return (a.CompareTo(b) > 0);
		}

		private static bool GreaterThanOrEqual(T a, T b)
		{
			return GreaterThan(a, b) || Equal(a, b);
		}

		private static bool LessThanOrEqual(T a, T b)
		{
			return LessThan(a, b) || Equal(a, b);
		}

		private static bool Equal(T a, T b)
		{
			return (a.CompareTo(b) == 0);
		}

		private static bool LessThan(T a, T b)
		{
			return (a.CompareTo(b) < 0);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			var inv = obj as Interval<T>;
			return inv != null && Equals(inv);
		}
		
		/// <summary>
		/// Bounds are compared with Equals, not CompareTo, and ReversedOrder needs no check because
		/// it follows from From and To.
		/// </summary>
		public bool Equals(Interval<T> inv)
		{
			return inv != null && 
			       ((inv.From.Equals(From)) && (inv.To.Equals(To)) &&
			        (inv.Rule == Rule));
		}

		public override int GetHashCode()
		{
			var hashCode = 7;
			hashCode = (hashCode * 15) + From.GetHashCode();
			hashCode = (hashCode * 15) + To.GetHashCode();
			hashCode = (hashCode * 15) + Rule.GetHashCode();
			return hashCode;
		}

		public bool IsInInterval(T value)
		{
			return ReversedOrder ? InReversedInterval(value) : InInterval(value);
		}

		/// <summary>
		/// With From above To, To acts as the lower bound, while each rule's first side still
		/// applies to From: for OpenClosed with From 10 and To 2, the value 2 is in and 10 is out.
		/// </summary>
		private bool InReversedInterval(T value)
		{
			var b = false;
			switch (Rule)
			{
				case IntervalRule.ClosedClosed:
					if (((GreaterThanOrEqual(value, To)) & (LessThanOrEqual(value, From))))
					{
						b = true;
					}
					break;
				case IntervalRule.OpenClosed:
					if (((GreaterThanOrEqual(value, To)) & (LessThan(value, From))))
					{
						b = true;
					}
					break;
				case IntervalRule.ClosedOpen:
					if (((GreaterThan(value, To)) & (LessThanOrEqual(value, From))))
					{
						b = true;
					}
					break;
				case IntervalRule.OpenOpen:
					if (((GreaterThan(value, To)) & (LessThan(value, From))))
					{
						b = true;
					}
					break;
			}
			return b;
		}

		private bool InInterval(T value)
		{
			var b = false;
			switch (Rule)
			{
				case IntervalRule.ClosedClosed:
					if (((GreaterThanOrEqual(value, From)) & (LessThanOrEqual(value, To))))
					{
						b = true;
					}
					break;
				case IntervalRule.ClosedOpen:
					if (((GreaterThanOrEqual(value, From)) & (LessThan(value, To))))
					{
						b = true;
					}
					break;
				case IntervalRule.OpenClosed:
					if (((GreaterThan(value, From)) & (LessThanOrEqual(value, To))))
					{
						b = true;
					}
					break;
				case IntervalRule.OpenOpen:
					if (((GreaterThan(value, From)) & (LessThan(value, To))))
					{
						b = true;
					}
					break;
			}
			return b;
		}

		public override string ToString()
		{
			var brackets = GetIntervalBrackets(Rule);
			return $"{brackets[0]}{From}; {To}{brackets[1]}";
		}

		/// <summary>
		/// An open end uses a bracket turned away from the value, so ClosedOpen prints as [a; b[
		/// and OpenOpen as ]a; b[.
		/// </summary>
		public static string[] GetIntervalBrackets(IntervalRule intervalRule)
		{
			if (intervalRule == IntervalRule.ClosedClosed) return new[] {"[", "]"};
			if (intervalRule == IntervalRule.ClosedOpen) return new[] {"[", "["};
			return intervalRule == IntervalRule.OpenClosed ? new[] {"]", "]"} : new[] {"]", "["};
		}
	}
}
