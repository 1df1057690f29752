/*
 * Contract for asking a calendar whether a given date is a business day.
 */
using System;

namespace Elvezo.Core.Time.Dates.Calender;

public interface ICalender
{
    bool IsBusinessDay(DateTime date);
}
