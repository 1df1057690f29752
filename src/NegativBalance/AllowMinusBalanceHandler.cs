/*
 * Lets a balance go negative: Calculate ignores all its inputs and returns null, and Calculated
 * reports false.
 */
using System;
using System.Collections.Generic;
using Elvezo.Core.MoneyMath;

namespace Elvezo.Core.NegativBalance {
    public class AllowMinusBalanceHandler : INegativBalanceHandler {
        public DateTime? Calculate(DateTime from, DateTime to, IEnumerable<Saving> saving, IEnumerable<DepositCalculator> deposits) => null;

        public bool Calculated => false;
    }
}
