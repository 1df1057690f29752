/*
 * Checks when a 10000 balance drawn down by 1000 at each month end reaches zero. The stop-at-zero
 * handler returns that date, or null if zero is not reached within the span, and the allow-minus
 * handler always returns null here.
 */
using System;
using Elvezo.Core.MoneyMath;
using Elvezo.Core.NegativBalance;
using Elvezo.Core.Time.Months;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class NegativBalanceTests
    {
        [Fact]
        public void StopAtZero_finds_the_date_the_balance_reaches_zero()
        {
            var savings = new[] { new Saving.Builder().WithStartBalance(10000m).Build() };
            var withdrawals = new[] { new Deposit(-1000m, 12, PeriodAt.Ultimo).MakeBuilder().Build() };
            var handler = new StopAtZeroNegativBalanceHandler();

            // Ten month-end withdrawals, January to October, use up the 10000, so 1 November is
            // expected.
            Assert.Equal(new DateTime(2020, 11, 1), handler.Calculate(new DateTime(2020, 1, 1), new DateTime(2022, 1, 1), savings, withdrawals));
            Assert.True(handler.RootFindingResult.SolutionFound);
            Assert.Null(handler.Calculate(new DateTime(2020, 1, 1), new DateTime(2020, 6, 1), savings, withdrawals));
            Assert.Null(new AllowMinusBalanceHandler().Calculate(new DateTime(2020, 1, 1), new DateTime(2022, 1, 1), savings, withdrawals));
        }
    }
}
