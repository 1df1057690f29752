/*
 * Contract that takes a date range, savings and deposit calculators and returns a date or null,
 * together with a Calculated flag.
 */
using Elvezo.Core.MoneyMath;
using System;
using System.Collections.Generic;

namespace Elvezo.Core.NegativBalance
{
    /// Exposes an interface to handle negative balances.
    public interface INegativBalanceHandler
    {
        DateTime? Calculate(DateTime from, DateTime to, IEnumerable<Saving> saving, IEnumerable<DepositCalculator> deposits);
        bool Calculated { get; }
    }
}
