/*
 * Holds one shared instance of each day count convention, so callers pick one by name instead of
 * building it.
 */
using Elvezo.Core.Time.Dates.DayCount;

namespace Elvezo.Core.Time.Dates
{
    public static class DayCountConvention
    {
        public static IDayCountConvention ActualActual = new DayCountConventionActualActual();
        public static IDayCountConvention E30360 = new DayCountConvention30E360();
        public static IDayCountConvention Actual360 = new DayCountConventionActual360();
    }
}
