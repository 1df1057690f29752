using System;
using Elvezo.Core.BasicTypes;
using Elvezo.Core.MoneyMath;
using Elvezo.Core.Time.Months;

// A yearly account statement from 2020 to 2023: 2% interest, 1% inflation, 1000 deposited at the
// end of every month and a single payment of 5000 on 1 June 2021.
var calculator = new SegmentCalculator.Builder(new DateTime(2020, 1, 1), new DateTime(2023, 1, 1))
    .WithInterestRates(Percent.FromPercent(2))
    .WithInflationRates(Percent.FromPercent(1))
    .WithDeposit(new Deposit(1000m, 12, PeriodAt.Ultimo))
    .WithSinglePayments(new DateTime(2021, 6, 1), 5000m)
    .Build();

Console.Write(calculator.Calculator.ToStringTable());
