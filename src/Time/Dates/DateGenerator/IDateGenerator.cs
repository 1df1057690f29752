/*
 * Contracts for stepping forward and backward through schedule term dates, and for building such
 * generators from month, day and week offsets.
 */
using System;

namespace Elvezo.Core.Time.Dates.DateGenerator;

public interface IDateGenerator
{
    DateTime NextTerm(DateTime currentDate);
    DateTime PreviousTerm(DateTime currentDate);
    DateTime FirstTerm(DateTime firstDate);
    bool IsTermDate(DateTime currentDate);
    int TermsPrYear { get; }
}

public interface IDateGeneratorOffsetBuilder
{
    /// <summary>
    /// Each offset call returns a builder, so offsets can be chained before Build.
    /// </summary>
    IDateGeneratorOffsetBuilder Months(int months);
    IDateGeneratorOffsetBuilder Days(int days);
    IDateGeneratorOffsetBuilder Weeks(int weeks);
    IDateGenerator Build();
}
