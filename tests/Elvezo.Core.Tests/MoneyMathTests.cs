/*
 * Runs xUnit facts over the money-math layer. They cover deposit streams summed over a year,
 * saving growth in nominal and real terms, statements from the segment calculator and the account
 * stream, and the lazy statement cache that both return as `Calculator`. The helpers `Statement`
 * and `Monthly1000` set up one 2020–2022 plan: 2% interest, 1% inflation, 1000 at each month end
 * and a single 5000 on 1 June 2021. Several facts compare variations against that plan. Each fact
 * builds its own calculator and reads it through the time-and-type indexer or `TakeAll`.
 */
using System;
using System.Linq;
using Elvezo.Core.BasicTypes;
using Elvezo.Core.MoneyMath;
using Elvezo.Core.MoneyMath.AccountStream;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Months;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class MoneyMathTests
    {
        /// <summary>
        /// Builds a midnight date; the statement lookups below use these for single-payment dates
        /// and span limits.
        /// </summary>
        private static DateTime D(int year, int month, int day) => new DateTime(year, month, day);

        /// <summary>
        /// Gives 23:59:59 on 31 December, the year-end key under which the yearly Deposit, Interest
        /// and Balance statements are looked up.
        /// </summary>
        private static DateTime Ultimo(int year) => new DateTime(year, 12, 31, 23, 59, 59);

        /// <summary>
        /// Pays 1000 twelve times a year at month end, so a full year with no rate sums to 12 ×
        /// 1000 = 12000.
        /// </summary>
        private static readonly Deposit Monthly1000 = new Deposit(1000m, 12, PeriodAt.Ultimo);

        /// <summary>
        /// Returns a new builder on each call, so a fact can add a setting such as a later rate
        /// change without touching a calculator already built from the base plan.
        /// </summary>
        private static ISegmentCalculatorBuilder Statement() =>
            new SegmentCalculator.Builder(D(2020, 1, 1), D(2023, 1, 1))
                .WithInterestRates(Percent.FromPercent(2))
                .WithInflationRates(Percent.FromPercent(1))
                .WithDeposit(Monthly1000)
                .WithSinglePayments(D(2021, 6, 1), 5000m);

        /// <summary>
        /// Reads the booked amount for one term type at one time; the cache indexer needs both the
        /// time and the type.
        /// </summary>
        private static decimal Amount(CachePaymentStatments statements, DateTime time, TermType type) =>
            statements[time, type].Amount.Amount;

        [Fact]
        public void Deposit_cumulative_sums_and_broken_terms()
        {
            // With no rate the nominal balance is just the paid terms, 12 × 1000.
            Assert.Equal(12000m, Monthly1000.MakeBuilder().Build().CumulativeSum(D(2020, 1, 1), Ultimo(2020)).NominalBalance);
            // The same stream is rerun at 12% to split growth from premium.
            var withRate = Monthly1000.MakeBuilder().WithRate(Percent.FromPercent(12)).Build().CumulativeSum(D(2020, 1, 1), Ultimo(2020));
            // 12646.50 matches twelve month-end payments grown at the monthly rate 1.12^(1/12) − 1
            // ≈ 0.9489%: 1000 × 0.12 / 0.009489 ≈ 12646.5.
            Assert.Equal(12646.50m, withRate.NominalBalance, 2);
            // NominalPremium counts only what was paid in, so the rate raises the balance but
            // leaves the premium at 12000.
            Assert.Equal(12000m, withRate.NominalPremium);
            // Paying at the start of each month instead of the end still gives twelve terms, so
            // the premium stays 12000.
            Assert.Equal(12000m, new Deposit(1000m, 12, PeriodAt.Primo).MakeBuilder().Build().CumulativeSum(D(2020, 1, 1), Ultimo(2020)).NominalPremium);

            // A broken head: 17 of January's 31 days, or a full term without broken terms.
            Assert.Equal(11548.39m, Monthly1000.MakeBuilder().WithStartBoundary(PartialTerms.AllowBrokenTerm).Build()
                .CumulativeSum(D(2020, 1, 15), Ultimo(2020)).NominalPremium, 2);
            // With NoBrokenTerms a start on 15 January still yields twelve whole terms, 12000.
            // With broken terms allowed it is 11 × 1000 + 1000 × 17/31 = 11548.39.
            Assert.Equal(12000m, Monthly1000.MakeBuilder().WithStartBoundary(PartialTerms.NoBrokenTerms).Build()
                .CumulativeSum(D(2020, 1, 15), Ultimo(2020)).NominalPremium);
            // Without a broken head no extra term is paid.
            Assert.Equal(12000m, Monthly1000.MakeBuilder().WithStartBoundary(PartialTerms.NoBrokenTerms).Build()
                .CumulativeSum(D(2020, 1, 1), Ultimo(2020)).NominalPremium);
        }

        [Fact]
        public void Saving_growth_nominal_and_real()
        {
            // Starts a balance of 1000 at 12% with 2% inflation and grows it over exactly one
            // year.
            var saving = new Saving.Builder().WithRate(Percent.FromPercent(12)).WithInflation(Percent.FromPercent(2))
                .WithStartBalance(1000m).Build().Calculate(D(2020, 1, 1), D(2021, 1, 1));
            // One year at 12% gives 1000 × 1.12 = 1120.
            Assert.Equal(1120m, saving.NominalBalance, 10);
            // The real balance deflates by one year of inflation: 1120 / 1.02 ≈ 1098.04.
            Assert.Equal(1098.04m, saving.RealBalance, 2);
            Assert.Equal(1m, saving.Years);
            // The real rate follows the Fisher relation (1 + r)/(1 + i) − 1 = 1.12/1.02 − 1 ≈
            // 9.80%, compared to 20 decimals.
            Assert.Equal(1.12m / 1.02m - 1m, Saving.RealRate(Percent.FromPercent(12), Percent.FromPercent(2)).ToFraction, 20);

            var monthly = new Saving.Builder().WithRate(Percent.FromPercent(12)).WithCompoundingFrequency(TermsPrYear.Twelve)
                .WithStartBalance(1000m).Build().Calculate(D(2020, 1, 1), D(2020, 7, 1));
            // Even with twelve compoundings a year, 12% acts as a yearly effective rate. Half a
            // year gives 1000 × 1.12^0.5 ≈ 1058.30, not 1000 × 1.01^6 ≈ 1061.52.
            Assert.Equal(1058.30m, monthly.NominalBalance, 2);
        }

        [Fact]
        public void SegmentCalculator_yearly_statement()
        {
            // Builds the three-year base plan and takes its statement cache.
            var statements = Statement().Build().Calculator;
            Assert.Equal(12000m, Amount(statements, Ultimo(2020), TermType.Deposit));
            // At 2% the twelve month-end deposits earn interest at the monthly rate 1.02^(1/12) −
            // 1 ≈ 0.16516%. That gives 1000 × 0.02 / 0.0016516 ≈ 12109.61, of which 109.61 is
            // interest.
            Assert.Equal(109.61m, Amount(statements, Ultimo(2020), TermType.Interest), 2);
            // The year-end balance is the 12000 deposited plus the 109.61 of interest.
            Assert.Equal(12109.61m, Amount(statements, Ultimo(2020), TermType.Balance), 2);
            // The single payment is booked at its own date, not only at year end.
            Assert.Equal(5000m, Amount(statements, D(2021, 6, 1), TermType.SinglePayment));
            // In the segment calculator the 2021 Deposit total takes in the single payment: 12 ×
            // 1000 + 5000 = 17000.
            Assert.Equal(17000m, Amount(statements, Ultimo(2021), TermType.Deposit));
            // Each year-end balance rolls forward as the previous balance plus that year's
            // deposits and interest.
            Assert.Equal(Amount(statements, Ultimo(2020), TermType.Balance) + 17000m + Amount(statements, Ultimo(2021), TermType.Interest),
                Amount(statements, Ultimo(2021), TermType.Balance));
            // The Balance statement's Amount carries the span start, 1 January 2020, as its time,
            // not the year end.
            Assert.Equal(D(2020, 1, 1), statements[Ultimo(2021), TermType.Balance].Amount.AtTime);

            // Raises the rate to 4% from 2022 on top of the base plan. The 2021 balance must match
            // the base plan, and the 2022 interest is expected to exceed twice the base figure.
            var higherRate = Statement().WithInterestRatesFrom(D(2022, 1, 1), Percent.FromPercent(4)).Build().Calculator;
            Assert.Equal(Amount(statements, Ultimo(2021), TermType.Balance), Amount(higherRate, Ultimo(2021), TermType.Balance));
            Assert.True(Amount(higherRate, Ultimo(2022), TermType.Interest) > 2 * Amount(statements, Ultimo(2022), TermType.Interest));

            // DateGenerator.Ultimo(2) sets two summary points a year, at the ends of June and
            // December.
            var halfYearly = new SegmentCalculator.Builder(D(2020, 1, 1), D(2021, 1, 1)).WithDeposit(Monthly1000)
                .WithSummaryAt(DateGenerator.Ultimo(2)).Build().Calculator;
            // The first half year holds six month-end deposits, 6 × 1000.
            Assert.Equal(6000m, Amount(halfYearly, new DateTime(2020, 6, 30, 23, 59, 59), TermType.Deposit));
            // No interest rate is set here, so the year-end balance equals the 12000 deposited.
            Assert.Equal(12000m, Amount(halfYearly, Ultimo(2020), TermType.Balance));
        }

        [Fact]
        public void SegmentCalculator_books_each_deposit_in_its_own_span_in_either_order()
        {
            // Pays 500 a month up to 1 July 2020: six terms, 3000.
            var until = new Deposit(500m, 12, PeriodAt.Ultimo);
            // Pays 3000 a quarter from 2021: four terms, 12000 in 2021.
            var from = new Deposit(3000m, 4, PeriodAt.Ultimo);
            // The same two deposits are added in both orders to show that the order of the builder
            // calls does not change where each is booked.
            var builders = new[]
            {
                new SegmentCalculator.Builder(D(2020, 1, 1), D(2022, 1, 1)).WithDepositUntil(D(2020, 7, 1), until).WithDepositFrom(D(2021, 1, 1), from),
                new SegmentCalculator.Builder(D(2020, 1, 1), D(2022, 1, 1)).WithDepositFrom(D(2021, 1, 1), from).WithDepositUntil(D(2020, 7, 1), until)
            };
            Assert.All(builders.Select(x => x.Build().Calculator), statements =>
            {
                // 2020 holds only the capped deposit (3000) and 2021 only the quarterly one
                // (12000).
                Assert.Equal(new[] { 3000m, 12000m }, new[] { 2020, 2021 }.Select(year => Amount(statements, Ultimo(year), TermType.Deposit)));
                // With no rate, the 2021 balance is 3000 carried over plus 12000 = 15000.
                Assert.Equal(new[] { 3000m, 15000m }, new[] { 2020, 2021 }.Select(year => Amount(statements, Ultimo(year), TermType.Balance)));
            });
        }

        [Fact]
        public void AccountStream_yearly_statement()
        {
            // Sets up the base plan without rates on the account stream instead of the segment
            // calculator.
            var stream = new AccountStream.Builder(D(2020, 1, 1), D(2023, 1, 1))
                .WithDeposit(Monthly1000)
                .WithSinglePayments(D(2021, 6, 1), 5000m)
                .Build();
            var statements = stream.Calculator;

            Assert.NotNull(stream.GetBuilder);
            // Sums the individual Deposit statements by the year they were paid. Unlike the
            // segment calculator's 17000, the account stream keeps the 5000 out of 2021's
            // deposits, which stay at 12000.
            Assert.All(new[] { 2020, 2021, 2022 }, year => Assert.Equal(12000m,
                statements.TakeAll().Where(x => x.Source == TermType.Deposit && x.PaidAtTime.Time.Year == year).Sum(x => x.Amount.Amount)));
            Assert.Equal(5000m, Amount(statements, D(2021, 6, 1), TermType.SinglePayment));
            // Three years of deposits plus the single payment, with no interest: 3 × 12000 + 5000
            // = 41000.
            Assert.Equal(41000m, Amount(statements, Ultimo(2022), TermType.Balance));
        }

        [Fact]
        public void AccountStream_books_deposits_after_a_single_payment_off_a_term_date()
        {
            // The single payment on 15 March falls between two month-end term dates.
            var statements = new AccountStream.Builder(D(2020, 1, 1), D(2021, 1, 1))
                .WithDeposit(Monthly1000)
                .WithSinglePayments(D(2020, 3, 15), 2500m)
                .Build().Calculator;
            // The off-term payment must neither drop nor repeat a monthly term, so the deposits
            // still total 12 × 1000.
            Assert.Equal(12000m, statements.TakeAll().Where(x => x.Source == TermType.Deposit).Sum(x => x.Amount.Amount));
            // 12000 of deposits plus the 2500 payment.
            Assert.Equal(14500m, Amount(statements, Ultimo(2020), TermType.Balance));
        }

        [Fact]
        public void AccountStream_books_each_deposit_within_its_own_span()
        {
            // Sums every Deposit statement the built stream yields.
            decimal Deposits(IAccountStreamBuilder builder) =>
                builder.Build().Calculator.TakeAll().Where(x => x.Source == TermType.Deposit).Sum(x => x.Amount.Amount);
            // Runs 1000 a month through all of 2020, to which each assertion adds a second deposit
            // of 500.
            IAccountStreamBuilder Year() => new AccountStream.Builder(D(2020, 1, 1), D(2021, 1, 1)).WithDeposit(Monthly1000);
            // Worked sums: capping at 15 July gives 12000 + 6 × 500 + 500 × 14/31 = 15225.81.
            // Starting on 15 March gives 12000 + 500 × 17/31 + 9 × 500 = 16774.19.
            var half = new Deposit(500m, 12, PeriodAt.Ultimo);

            // Until 15 July: six terms and 14/31 of July, and nothing after it; the other deposit pays all year.
            Assert.Equal(15225.81m, Deposits(Year().WithDepositUntil(D(2020, 7, 15), half)), 2);
            // From 15 March: 17/31 of March and nine terms; the other deposit keeps its whole March term.
            Assert.Equal(16774.19m, Deposits(Year().WithDepositFrom(D(2020, 3, 15), half)), 2);
        }

        [Fact]
        public void Single_payments_are_each_booked_once()
        {
            // 31 January ends one event interval and begins the next; two payments share 1 June.
            var stream = new AccountStream.Builder(D(2020, 1, 1), D(2021, 1, 1))
                .WithSinglePayments(D(2020, 1, 31), 5000m)
                .WithSinglePayments(D(2020, 6, 1), 1000m).WithSinglePayments(D(2020, 6, 1), 500m)
                .Build().Calculator;
            // Each payment becomes its own statement, including the two on the same date and the
            // one on an interval boundary, so there are three.
            Assert.Equal(3, stream.TakeAll().Count(x => x.Source == TermType.SinglePayment));
            // 5000 + 1000 + 500 = 6500.
            Assert.Equal(6500m, Amount(stream, Ultimo(2020), TermType.Balance));

            // Puts the two same-day payments through the segment calculator instead.
            var segment = new SegmentCalculator.Builder(D(2020, 1, 1), D(2021, 1, 1))
                .WithSinglePayments(D(2020, 6, 1), 1000m).WithSinglePayments(D(2020, 6, 1), 500m)
                .Build().Calculator;
            // In the segment calculator the two 1 June payments read back as one amount, 1000 +
            // 500.
            Assert.Equal(1500m, Amount(segment, D(2020, 6, 1), TermType.SinglePayment));
        }

        [Fact]
        public void Statement_cache_lazy_and_eager()
        {
            // The calculator produces statements lazily; nothing has been computed yet.
            var statements = new SegmentCalculator.Builder(D(2020, 1, 1), D(2021, 1, 1)).WithDeposit(Monthly1000).Build().Calculator;
            Assert.False(statements.Done);
            // Looking up the year-end balance computes only as far as that time, after which the
            // cache is still not Done.
            Assert.Equal(12000m, statements[Ultimo(2020)][TermType.Balance].Amount.Amount);
            Assert.Equal(2, statements.Take(2).Count);
            // TakeAll drains the source, giving nine statements in all, and only then is Done
            // true.
            Assert.Equal(9, statements.TakeAll().Count);
            Assert.True(statements.Done);
            // Indexing by type alone returns every statement of that type; three of the nine are
            // Balance statements.
            Assert.Equal(3, statements[TermType.Balance].Count);

            // Passing false builds the cache eagerly, so it is Done at once and AllSoFar already
            // holds all nine.
            var eager = statements.TakeAll().ToCache(false);
            Assert.True(eager.Done);
            Assert.Equal(9, eager.AllSoFar.Count);

            var period = statements.TakeAll().OfType<DepositStatement>().First().Period;
            // A DepositStatement keeps the very Period instance it was given rather than a copy.
            Assert.Same(period, new DepositStatement(period, 1m).Period);

            // The table puts column names, including Balance, on its first line and has four
            // non-empty lines.
            var table = statements.ToStringTable().Split('\n');
            Assert.Contains("Balance", table[0]);
            Assert.Equal(4, table.Count(x => x.Length > 0));
        }

        [Fact]
        public void Statement_cache_over_an_array_ends_with_the_array()
        {
            // Materialises a year of 100-a-month statements into an array to feed back into a
            // cache.
            var array = new SegmentCalculator.Builder(D(2020, 1, 1), D(2021, 1, 1)).WithDeposit(new Deposit(100m, 12, PeriodAt.Ultimo))
                .Build().Calculator.TakeAll().ToArray();
            // A lazy cache over the array stops when the array ends, yielding the same nine
            // statements.
            Assert.Equal(9, array.ToCache().TakeAll().Count);
            // The year-end balance is read back from the array: 12 × 100 = 1200.
            Assert.Equal(1200m, Amount(array.ToCache(), Ultimo(2020), TermType.Balance));
            // An eager cache over the array holds all nine at once.
            Assert.Equal(9, array.ToCache(false).AllSoFar.Count);
        }

        [Fact]
        public void MoneyMath_rejects_reversed_spans()
        {
            // A span whose start is after its end raises ArgumentException.
            Assert.Throws<ArgumentException>(() => new SegmentCalculator.Builder(D(2021, 1, 1), D(2020, 1, 1)).Build().Calculator.TakeAll());
            // CumulativeSum also rejects a reversed span.
            Assert.Throws<ArgumentException>(() => Monthly1000.MakeBuilder().Build().CumulativeSum(D(2021, 1, 1), D(2020, 1, 1)));
            // Five terms a year is rejected as soon as a builder is made from the deposit.
            Assert.Throws<ArgumentException>(() => new Deposit(1000m, 5, PeriodAt.Ultimo).MakeBuilder());
        }
    }
}
