/*
 * Closed interval between two time points, compared by time; ToString prints both dates followed
 * by the events at each end.
 */
using System.Linq;
using Elvezo.Core.Time;


namespace Elvezo.Core.MoneyMath
{
  public class TimePointInterval : Interval<TimePoint>
  {
    public TimePointInterval(TimePoint from, TimePoint to) : base(from, to, IntervalRule.ClosedClosed)
    {
    }


    public override string ToString()
    {
      return "[" + From.Time.DateToString() +
             "; " + To.Time.DateToString() + "] [" + string.Join(",", From.TimeEvent) + ";" +
             string.Join(",", To.TimeEvent) + "]";
    }
  }
}
