/*
 * Contract that computes terms between two dates and returns them as a MonthDateCalculationOutput.
 */
using System;

namespace Elvezo.Core.MoneyMath
{
    public interface IMonthBasedTimeCalculator
    {
        MonthDateCalculationOutput CalculateTerms(DateTime from, DateTime to);
    }
}
