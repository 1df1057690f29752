/*
 * Checks the cash-flow calculators. It covers how a context splits a span into terms and deposits
 * under growth, inflation and stoppers, as well as present-value output and real deposits paid in
 * nominal terms. It also covers quarterly scheduling, the balance calculator stopping at a target,
 * each stop criterion, and the refusal to mix real and nominal deposits. The helpers build a primo
 * deposit and run CashflowCalculatorGrowth from 1 January 2021, returning each term's primo
 * amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvezo.Core.BasicTypes;
using Elvezo.Core.MoneyMath.Calculator;
using Elvezo.Core.MoneyMath.Calculator.DepositStop;
using Elvezo.Core.MoneyMath.Calculator.GetPayment;
using Elvezo.Core.MoneyMath.Calculator.InterestRates;
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Months;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class MoneyMathCalculatorTests
    {
        private static DateTime D(int year, int month, int day) => new DateTime(year, month, day);

        private static DepositCashflowAction Primo(Payment amount) => new DepositCashflowAction.Builder(amount, PeriodAt.Primo).Build();

        /// <summary>
        /// Always starts on 1 January 2021, so index i is the term starting i months later.
        /// </summary>
        private static decimal[] PrimoPayments(ICashflowCalculatorContextBuilder builder, DateTime to) =>
            CashflowCalculatorGrowth.Calculate(builder.Build(), D(2021, 1, 1), to).Select(x => x.PaymentPrimo.Amount).ToArray();

        [Fact]
        public void CashflowCalculatorContext_terms()
        {
            var terms = new CashflowCalculatorContext.Builder()
                .WithEvents(TermType.SinglePayment, D(2021, 2, 15))
                .Build().Calculate(D(2021, 1, 15), D(2021, 4, 1)).ToList();

            // Terms start at the start date, at each month's start and at the single-payment date,
            // which splits February in two.
            Assert.Equal(new[] { D(2021, 1, 15), D(2021, 2, 1), D(2021, 2, 15), D(2021, 3, 1) }, terms.Select(x => x.From));
            Assert.Equal(new DateTime(2021, 1, 31, 23, 59, 59), terms[0].To);
            // 15 January to 31 January 23:59:59 covers 17 of January's 31 days.
            Assert.Equal(17m / 31m, terms[0].PeriodLength, 12);
            Assert.Contains(TermType.Start, terms[0].TypeFrom);
            Assert.Contains(TermType.SinglePayment, terms[1].TypeTo);
            // The second half of February still has an accrued length of a full month, though the
            // term itself is shorter.
            Assert.Equal(1m, terms[2].PeriodLengthAccrued, 12);
            Assert.Contains(TermType.End, terms[3].TypeTo);
        }

        [Fact]
        public void CashflowCalculatorGrowth_deposits_stops_and_growth()
        {
            var grown = PrimoPayments(new CashflowCalculatorContext.Builder()
                .WithPrimo(Primo(100m)).WithUltimo(new NoPayment()).WithGrowth(Percent.FromPercent(10)), D(2022, 3, 1));
            Assert.Equal(100m, grown[11]);
            // 10% growth steps the deposit up from the thirteenth term, January 2022.
            Assert.Equal(110m, grown[12]);

            var combined = PrimoPayments(new CashflowCalculatorContext.Builder()
                .WithPrimo(new CombineDeposits(Primo(100m), Primo(50m)))
                .WithPrimoStop(DepositStopFactory.StopAtTime(D(2021, 3, 1))), D(2021, 4, 1));
            // The two deposits add to 150. Stopping at 1 March already gives 0 in the March term.
            Assert.Equal(new[] { 150m, 150m, 0m }, combined);

            var nominal = PrimoPayments(new CashflowCalculatorContext.Builder()
                .WithPrimo(new RealDeposit(new Payment(100m, D(2020, 1, 1)))).WithInflationRates(Percent.FromPercent(12)), D(2021, 4, 1));
            // A real 100 from 2020 is paid as 112 a year later at 12% inflation. It then grows by
            // 1.12^(1/12) a month: 112 × 1.0094888 ≈ 113.06, then ≈ 114.14.
            Assert.Equal(new[] { 112.00m, 113.06m, 114.14m }, nominal);
        }

        [Fact]
        public void Present_value_deflates_nominal_deposits()
        {
            var payments = CashflowCalculatorGrowth.Calculate(new CashflowCalculatorContext.Builder()
                .WithPrimo(Primo(100m)).WithInflationRates(Percent.FromPercent(12)).WithOutputFormatPresentValue()
                .Build(), D(2021, 1, 1), D(2021, 4, 1)).Select(x => x.PaymentPrimo).ToList();

            // Present value deflates the nominal 100 back to 1 January 2021: 100 / 1.0094888 ≈
            // 99.06 and 100 / 1.12^(2/12) ≈ 98.13.
            Assert.Equal(new[] { 100.00m, 99.06m, 98.13m }, payments.Select(x => x.Amount));
            Assert.All(payments, x => Assert.Equal(D(2021, 1, 1), x.AtTime));

            // Without inflation the real rates are the nominal ones.
            var noInflation = CashflowCalculatorGrowth.Calculate(new CashflowCalculatorContext.Builder()
                .WithPrimo(Primo(100m)).WithInflationRates(Percent.Zero).WithOutputFormatPresentValue()
                .Build(), D(2021, 1, 1), D(2021, 4, 1));
            Assert.Equal(new[] { 100m, 100m, 100m }, noInflation.Select(x => x.PaymentPrimo.Amount));
        }

        [Fact]
        public void Real_deposits_are_paid_in_nominal_terms_from_the_start()
        {
            var builder = new CashflowCalculatorContext.Builder()
                .WithPrimo(Primo(new Payment(100m, D(2020, 1, 1)))).WithInflationRates(Percent.FromPercent(12));
            // A deposit built from a dated Payment behaves as the RealDeposit of the growth test.
            Assert.Equal(new[] { 112.00m, 113.06m, 114.14m }, PrimoPayments(builder, D(2021, 4, 1)));

            var transformed = (DepositCashflowAction)Primo(new Payment(100m, D(2020, 1, 1)))
                .Transform(D(2021, 1, 1), builder.Build().DiscountFactors, x => Math.Round(x, 2));
            Assert.Equal(100m, transformed.OriginalAmount.Amount);
            // Transform keeps the original real amount and adds the nominal amount at the start
            // date.
            Assert.Equal(112.00m, transformed.Amount.Amount);
        }

        [Fact]
        public void Deposit_terms_fall_in_the_chosen_month()
        {
            // The 2 moves the quarterly terms to begin in February, so May is a term date and
            // April is not.
            var action = new DepositCashflowAction.Builder(100m, PeriodAt.Primo).WithTermsPrMonth(TermsPrYear.Four, 2).Build();
            Assert.True(action.DateGenerator.IsTermDate(D(2021, 5, 1)));
            Assert.False(action.DateGenerator.IsTermDate(D(2021, 4, 1)));

            var payments = PrimoPayments(new CashflowCalculatorContext.Builder().WithPrimo(action), D(2022, 1, 1));
            Assert.Equal(new[] { 2, 5, 8 }, payments.Select((x, i) => (x, month: i + 1)).Where(x => x.x == 100m).Select(x => x.month));
            // Without the month, quarters begin in January, so April is a term date.
            Assert.True(new DepositCashflowAction.Builder(100m, PeriodAt.Primo).WithTermsPrMonth(TermsPrYear.Four).Build().DateGenerator.IsTermDate(D(2021, 4, 1)));
        }

        [Fact]
        public void CashflowCalculatorWithBalance_stops_at_target()
        {
            var context = new CashflowCalculatorContext.Builder()
                .WithUltimo(new DepositCashflowAction.Builder(1000m, PeriodAt.Ultimo).Build())
                .WithUltimoStop(DepositStopFactory.StopAtTarget(3500m))
                .WithInterestRates(Percent.FromPercent(12))
                .WithRateCalculator(CalculateRateFactory.Compound)
                .Build();
            var terms = CashflowCalculatorWithBalance.Calculate(context, D(2021, 1, 1), D(2021, 7, 1)).ToList();

            // Interest is credited every month here. 1000 earns 9.49, giving 2009.49, then 19.07,
            // giving 3028.56. The fourth month's 28.74 interest leaves 3057.30, so only 442.70 is
            // deposited to reach 3500.
            Assert.Equal(new[] { 1000.00m, 2009.49m, 3028.56m, 3500.00m, 3500.00m, 3500.00m }, terms.Select(x => x.BalanceUltimo.Amount));
            Assert.Equal(442.70m, terms[3].PaymentUltimo.Amount);
            Assert.Equal(33.21m, terms[5].InterestRateUltimo.Amount);
            // At the target, the 33.21 of interest (3500 × 0.0094888) is taken out again to hold
            // 3500.
            Assert.Equal(-33.21m, terms[5].PaymentUltimo.Amount);
        }

        [Fact]
        public void Deposit_stops_by_criteria()
        {
            var time = D(2021, 3, 1);
            Assert.Same(DepositStopFactory.NoStop, BalanceStopCriteria.NoStop.Get());
            // NoStop passes a withdrawal of 1000 through even though the balance is only 500.
            Assert.Equal(-1000m, BalanceStopCriteria.NoStop.Get().CalculateInstallment(time, 500m, -1000m, 0m));
            Assert.Same(DepositStopFactory.StopAtZero, BalanceStopCriteria.AtZero.Get());
            // AtZero caps the withdrawal at the balance of 500.
            Assert.Equal(-500m, BalanceStopCriteria.AtZero.Get().CalculateInstallment(time, 500m, -1000m, 0m));
            Assert.Equal(200m, BalanceStopCriteria.AtTarget.Get(700m).CalculateInstallment(time, 500m, 1000m, 0m));
            // Below the 700 target the deposit is cut to the 200 still missing. With a balance of
            // 800, already above it, the full 1000 passes.
            Assert.Equal(1000m, BalanceStopCriteria.AtTarget.Get(700m).CalculateInstallment(time, 800m, 1000m, 0m));
            Assert.Equal(0m, BalanceStopCriteria.AtTime.Get(time: time).CalculateInstallment(time, 0m, 1000m, 0m));
            // AtTime pays nothing at its time and pays in full the day before; without a time it
            // acts at DateTime.MaxValue.
            Assert.Equal(1000m, BalanceStopCriteria.AtTime.Get(time: time).CalculateInstallment(time.AddDays(-1), 0m, 1000m, 0m));
            Assert.Equal(DateTime.MaxValue, BalanceStopCriteria.AtTime.Get().ActionTime);
            // A value outside the enum is refused.
            Assert.Throws<ArgumentException>(() => ((BalanceStopCriteria)9).Get());
        }

        [Fact]
        public void Cashflow_actions_split_terms_and_refuse_mixed_deposits()
        {
            var end = new HashSet<TermType> { TermType.End };
            Assert.True(CashflowActionUtils.AtEnd(end, false));
            Assert.False(CashflowActionUtils.AtStart(end, false));
            Assert.True(CashflowActionUtils.FirstSummary(new HashSet<TermType> { TermType.Summary }, true));

            var real = Primo(new Payment(100m, D(2020, 1, 1)));
            Assert.False(new CombineDeposits(Primo(100m), Primo(50m)).DefinedAsReal());
            // Combining a real and a nominal deposit throws once asked whether it is real, and so
            // does building a context with inflation around it.
            Assert.Throws<ArgumentException>(() => new CombineDeposits(real, Primo(50m)).DefinedAsReal());
            Assert.Throws<ArgumentException>(() => new CashflowCalculatorContext.Builder()
                .WithPrimo(new CombineDeposits(real, Primo(50m))).WithInflationRates(Percent.FromPercent(2)).Build());
        }
    }
}
