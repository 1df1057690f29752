/*
 * Contract for stepping to the next or previous viable day, and for checking or fixing a date.
 */
using System;

namespace Elvezo.Core.Time.Dates.DateRolling;

public interface IDateRolling
{
    DateTime NextDay(DateTime currentDate);
    DateTime PreviousDay(DateTime currentDate);
    bool IsViableDay(DateTime currentDate);
    DateTime FixDate(DateTime currentDate);
}
