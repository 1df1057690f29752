/*
 * Finds the first day on which the summed nominal balance of all savings and deposits, counted
 * from the start date, falls to zero or below. Fun returns a closure that evaluates that sum for a
 * day count and stores each intermediate in the Current* properties, so they describe the last day
 * evaluated. Calculate checks the horizon end first, then runs the BrentsMethod root search over
 * whole days, then steps forward to the first non-positive day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvezo.Core.MoneyMath;
using Elvezo.Core.RootFinding;

namespace Elvezo.Core.NegativBalance {
    public class StopAtZeroNegativBalanceHandler : INegativBalanceHandler {

        public readonly Func<double, int> Rounding = x => (int) Math.Floor(x);

        public IEnumerable<DepositResult> CurrentDepositResult { get; private set; }

        public RootFindingResult RootFindingResult { get; private set; }

        public IEnumerable<SavingResult> CurrentSavingResult { get; private set; }

        public decimal CurrentFunctionValue { get; private set; }

        public decimal CurrentTotalDeposit { get; private set; }

        public decimal CurrentTotalSavingResult { get; private set; }

        public int Days { get; private set; }

        private Func<double, decimal> Fun(IEnumerable<Saving> saving, IEnumerable<DepositCalculator> deposit,
            DateTime from, DateTime to)
            => days => {
                var nTo = from.AddDays(days);
                CurrentSavingResult = saving.Select(y => y.Calculate(from, nTo));
                CurrentTotalSavingResult = CurrentSavingResult.Select(y => y.NominalBalance).Sum();
                CurrentDepositResult = deposit.Select(x => x.CumulativeSum(@from, nTo));
                CurrentTotalDeposit = CurrentDepositResult.Select(y => y.NominalBalance).Sum();
                CurrentFunctionValue = CurrentTotalSavingResult + CurrentTotalDeposit;
                return CurrentFunctionValue;
            };

        public DateTime? Calculate(DateTime from, DateTime to, IEnumerable<Saving> saving, IEnumerable<DepositCalculator> deposits) {
            var baseCalc = Fun(saving, deposits, from, to);

            var limit = (to - from).Days;
            var functionValue = baseCalc(limit);

            // A non-negative value at the horizon end means there is no crossing to report, and
            // the Current* properties then describe that end day.
            if (functionValue >= decimal.Zero) {
                return null;
            }

            // Flooring turns the target into a step function over whole days, so a trial of 10.7
            // evaluates day 10.
            double Calc(double days) {
                Days = Rounding(days);
                var funValue = baseCalc(Days);
                return (double) funValue;
            }

            RootFindingResult = RootFindingMethods.BrentsMethod(Calc, 0, limit, 1, 100);
            // A failed search throws instead of returning null, because the value at the horizon
            // end is already known to be negative.
            if (!RootFindingResult.SolutionFound) {
                throw new ArgumentException($"Solution was not found status: {RootFindingResult.Status}");
            }

            // The floored root can land on a day that is still above zero, so this steps forward
            // one day at a time until the value is zero or below; if the root lies within [0,
            // limit], it stops at limit at the latest.
            var chk = 0;
            do {
                Days = Rounding(RootFindingResult.Solution) + chk;
                var fun = baseCalc(Days);
                chk++;
                if (fun <= decimal.Zero) break;
            } while (true);

            return from.AddDays(Days);
        }

        public bool Calculated => true;
    }
}
