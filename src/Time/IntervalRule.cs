/*
 * Lists the four ways an interval's start and end can each be included or excluded.
 */
namespace Elvezo.Core.Time;

public enum IntervalRule
{
    ClosedClosed,
    ClosedOpen,
    OpenClosed,
    OpenOpen
}
