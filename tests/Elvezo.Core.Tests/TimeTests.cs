/*
 * Checks the time layer. This covers term-date generators and their first-term rules, schedules
 * over a span and Danish business days. It also covers day-boundary conventions, day-count
 * conventions and month-based types such as MonthTime, Year and Age. Frequencies, step-wise time
 * series, intervals and input validation come last. The shared Monthly generator starts terms on
 * the first of each month, and Ultimo2020 marks the year end as 23:59:59 on 31 December.
 */
using System;
using System.Linq;
using Elvezo.Core.BasicTypes;
using Elvezo.Core.MoneyMath;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Dates.Period;
using Elvezo.Core.Time.Months;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class TimeTests
    {
        /// <summary>
        /// Builds a midnight date, the form the Monthly generator treats as a term date.
        /// </summary>
        private static DateTime D(int year, int month, int day) => new DateTime(year, month, day);

        private static readonly DateTime Ultimo2020 = new DateTime(2020, 12, 31, 23, 59, 59);

        /// <summary>
        /// Generates twelve terms a year on the first of each month, with no month or day offset;
        /// PassThrough takes the next term as the first term.
        /// </summary>
        private static readonly IDateGenerator Monthly = new DateGenerator(12, 0, 0, FirstTermRules.PassThrough);

        [Fact]
        public void DateGenerator_terms_ultimo_and_cache()
        {
            // From mid-January the next term is the first of February.
            Assert.Equal(D(2020, 2, 1), Monthly.NextTerm(D(2020, 1, 15)));
            Assert.Equal(D(2020, 3, 1), Monthly.NextTerm(D(2020, 2, 1)));
            Assert.Equal(D(2020, 1, 1), Monthly.PreviousTerm(D(2020, 2, 1)));
            Assert.True(Monthly.IsTermDate(D(2020, 2, 1)));
            // A term date must match to the second; one second after midnight is no longer one.
            Assert.False(Monthly.IsTermDate(D(2020, 2, 1).AddSeconds(1)));
            // Under PassThrough the first term from 15 January is simply the next term.
            Assert.Equal(D(2020, 2, 1), Monthly.FirstTerm(D(2020, 1, 15)));
            Assert.Equal(12, Monthly.TermsPrYear);

            // Quarterly one month on, and yearly fourteen days on.
            Assert.Equal(D(2020, 5, 1), new DateGenerator(4, 1).NextTerm(D(2020, 2, 1)));
            // The third argument shifts yearly terms by fourteen days, to 15 January.
            Assert.Equal(D(2020, 1, 15), new DateGenerator(1, 0, 14).NextTerm(D(2020, 1, 1)));

            // Ultimo generators end each term at 23:59:59, so the yearly one points to the year
            // end.
            Assert.Equal(Ultimo2020, DateGenerator.Ultimo(1).NextTerm(D(2020, 6, 1)));
            var ultimo = new DateGeneratorUltimo(12);
            // In the leap year 2020 the month end before 15 March is 29 February.
            Assert.Equal(new DateTime(2020, 2, 29, 23, 59, 59), ultimo.PreviousTerm(D(2020, 3, 15)));
            Assert.True(ultimo.IsTermDate(Ultimo2020));

            // A cached generator answers the same as the one it wraps.
            var cached = Monthly.AddCache();
            Assert.Equal(Monthly.PreviousTerm(D(2020, 5, 5)), cached.PreviousTerm(D(2020, 5, 5)));
            // Four terms a year fall on 1 January, April, July and October, so after 10 February
            // comes 1 April.
            Assert.Equal(D(2020, 4, 1), DateGeneratorFactory.GetGenerator(TermsPrYear.Four).NextTerm(D(2020, 2, 10)));
            Assert.Equal(D(2021, 1, 1), new DateGeneratorCache(new DateGenerator(1)).NextTerm(D(2020, 1, 1)));
        }

        [Fact]
        public void FirstTermRules_through_a_generators_FirstTerm()
        {
            // Builds a generator with the given rule and frequency and returns its first term from
            // a start date.
            DateTime First(FirstTermRule rule, int termsPrYear, DateTime start) =>
                new DateGenerator(termsPrYear, firstTermRule: rule).FirstTerm(start);

            // Under the Danish convention a monthly start on 15 January skips February and begins
            // on 1 March; the quarterly one begins on 1 April.
            Assert.Equal(D(2020, 3, 1), First(FirstTermRules.FirstMonthDanishConvention, 12, D(2020, 1, 15)));
            Assert.Equal(D(2020, 4, 1), First(FirstTermRules.FirstMonthDanishConvention, 4, D(2020, 1, 15)));
            // From 20 January, 1 February is only twelve days away, which is inside fifteen days,
            // so March is taken.
            Assert.Equal(D(2020, 3, 1), First(FirstTermRules.FifteenDaysBefore, 12, D(2020, 1, 20)));
            // With a ten-day limit the same twelve days are enough, so 1 February stays.
            Assert.Equal(D(2020, 2, 1), First(FirstTermRules.NDaysBefore(10), 12, D(2020, 1, 20)));
            // 1 April is more than a month after 10 January and is kept; from 10 March it is not,
            // so 1 July is taken.
            Assert.Equal(D(2020, 4, 1), First(FirstTermRules.OneMonthBefore, 4, D(2020, 1, 10)));
            Assert.Equal(D(2020, 7, 1), First(FirstTermRules.OneMonthBefore, 4, D(2020, 3, 10)));
            // 1 August is six monthly terms after the next term, 1 February.
            Assert.Equal(D(2020, 8, 1), First(FirstTermRules.BondPaymentPeriod(6), 12, D(2020, 1, 15)));
            Assert.Equal(D(2020, 6, 1), First(FirstTermRules.BondPaymentToDate(D(2020, 6, 1)), 12, D(2020, 1, 15)));
            // A non-callable rule returns its given date even years later.
            Assert.Equal(D(2030, 1, 1), First(FirstTermRules.NonCallable(D(2030, 1, 1)), 12, D(2020, 1, 15)));
        }

        [Fact]
        public void Schedules_over_a_span()
        {
            var yearly = new DateGenerator(1, 0, 0, FirstTermRules.PassThrough);
            // A span of two years from 15 March gives the start date followed by the term dates of
            // the next two year starts.
            Assert.Equal(new[] { D(2020, 3, 15), D(2021, 1, 1), D(2022, 1, 1) }, 2.Years().Dates(D(2020, 3, 15), false, yearly));
            // Under YearsExact the schedule ends exactly one year on. YearsBefore ends at the term
            // before that day, 1 January, and YearsAfter at the term after it, 1 February.
            Assert.Equal(D(2021, 1, 15), 1.YearsExact().Dates(D(2020, 1, 15), false, Monthly).Last());
            Assert.Equal(D(2021, 1, 1), 1.YearsBefore().Dates(D(2020, 1, 15), false, Monthly).Last());
            Assert.Equal(D(2021, 2, 1), 1.YearsAfter().Dates(D(2020, 1, 15), false, Monthly).Last());
            // Periods(n) gives the start followed by n term dates.
            Assert.Equal(new[] { D(2020, 1, 15), D(2020, 2, 1), D(2020, 3, 1) }, 2.Periods().Dates(D(2020, 1, 15), false, Monthly));
            Assert.Equal(new[] { D(2020, 1, 15), D(2020, 2, 1) }, 1.Periods().Dates(D(2020, 1, 15), false, Monthly));
            // A negative count runs backwards, so the start date comes last.
            Assert.Equal(new[] { D(2019, 12, 1), D(2020, 1, 1), D(2020, 1, 15) }, (-2).Periods().Dates(D(2020, 1, 15), false, Monthly));
            // An end date that is not a term date is appended after the last term.
            Assert.Equal(new[] { D(2020, 1, 15), D(2020, 2, 1), D(2020, 3, 1), D(2020, 3, 10) },
                D(2020, 3, 10).EndDate().Dates(D(2020, 1, 15), false, Monthly));

            // FromTo gives the first term of a PassThrough generator; a rule that skips it is followed.
            Assert.Equal(new[] { D(2020, 1, 15), D(2020, 2, 1), D(2020, 3, 1), D(2020, 3, 10) },
                Monthly.FromTo(D(2020, 1, 15), D(2020, 3, 10)));
            // Under the Danish rule FromTo also skips February.
            var danish = new DateGenerator(12, 0, 0, FirstTermRules.FirstMonthDanishConvention);
            Assert.Equal(new[] { D(2020, 1, 15), D(2020, 3, 1), D(2020, 3, 10) }, danish.FromTo(D(2020, 1, 15), D(2020, 3, 10)));

            // Switching from monthly to quarterly at 1 February moves to the first quarterly term
            // after it, 1 April.
            Assert.Equal(D(2020, 4, 1), DateUtilties.SmoothChangeInDateGenerators(D(2020, 2, 1), Monthly, new DateGenerator(4)));

            // Four quarterly intervals cover 2020. Each ends at 23:59:59 on its last day, and the
            // last one starts on 1 October.
            var quarters = TermsPrYear.Four.Intervals(D(2020, 1, 1), D(2021, 1, 1)).ToList();
            Assert.Equal(4, quarters.Count);
            Assert.Equal(new DateTime(2020, 3, 31, 23, 59, 59), quarters[0].To);
            Assert.Equal(D(2020, 10, 1), quarters[3].From);

            // A two-year span splits at the year end. The first piece is tagged with the Start
            // event and the last with the End event.
            var summary = MoneyMath.IntervalUtils.Summary(D(2020, 1, 1), new DateTime(2021, 12, 31, 23, 59, 59)).ToList();
            Assert.Equal(2, summary.Count);
            Assert.True(summary[0].From.HasEvent(TimeEvent.Start));
            Assert.Equal(Ultimo2020, summary[0].To.Time);
            Assert.Equal(D(2021, 1, 1), summary[1].From.Time);
            Assert.True(summary[1].To.HasEvent(TimeEvent.End));
        }

        [Fact]
        public void Danish_business_days_roll_over_holidays()
        {
            // Maundy Thursday 2021 to Easter Monday.
            Assert.Equal(D(2021, 4, 6), D(2021, 4, 1).ThisOrNext());
            // Going back from Maundy Thursday 2021 lands on Wednesday 31 March.
            Assert.Equal(D(2021, 3, 31), D(2021, 4, 1).ThisOrLast());
            // Christmas Day 2020 is a Friday and the weekend follows, so the next business day is
            // Monday 28 December.
            Assert.Equal(D(2020, 12, 28), D(2020, 12, 25).ThisOrNext());
            // With the Danish calendar given explicitly, New Year's Day 2020 rolls to 2 January.
            Assert.Equal(D(2020, 1, 2), D(2020, 1, 1).ThisOrNext(Time.Dates.Calender.Calender.Dk));
            // Great Prayer Day was a holiday up to 2023.
            Assert.Equal(D(2023, 5, 8), D(2023, 5, 5).ThisOrNext());
            // In 2024 the same Friday is a business day and comes back unchanged.
            Assert.Equal(D(2024, 4, 26), D(2024, 4, 26).ThisOrNext());
        }

        [Fact]
        public void Day_boundaries()
        {
            // 23:59:59 marks the end of a day, the other convention beside midnight.
            var end = new DateTime(2020, 1, 5, 23, 59, 59);
            // EndOfDay(n) moves n days ahead and gives 23:59:59, whichever convention the input
            // uses.
            Assert.Equal(new DateTime(2020, 1, 6, 23, 59, 59), end.EndOfDay(1));
            Assert.Equal(new DateTime(2020, 1, 6, 23, 59, 59), D(2020, 1, 5).EndOfDay(1));
            Assert.Equal(D(2020, 1, 6), D(2020, 1, 5).BeginningOfDay(1));
            Assert.Equal(D(2020, 1, 5), end.BeginningOfDay());
            // Flip swaps between the two conventions, from midnight to 23:59:59 of the day before
            // and back.
            Assert.Equal(new DateTime(2019, 12, 31, 23, 59, 59), D(2020, 1, 1).Flip());
            Assert.Equal(D(2020, 1, 6), end.Flip());
            Assert.True(end.IsEndOfDay());
            Assert.True(D(2020, 1, 5).IsBeginningOfDay());
            // A midday time follows neither convention, so Flip returns it unchanged and EndOfDay
            // throws.
            Assert.Equal(DateOnDayConvention.Unknown, new DateTime(2020, 1, 5, 12, 0, 0).OnDayConvention());
            Assert.Equal(new DateTime(2020, 1, 5, 12, 0, 0), new DateTime(2020, 1, 5, 12, 0, 0).Flip());
            Assert.Throws<ArgumentException>(() => new DateTime(2020, 1, 5, 12, 0, 0).EndOfDay());
            // A spare three hours counts as an extra day, but a spare thirty minutes does not.
            Assert.Equal(2, DateUtilties.CalculateDays(new TimeSpan(1, 3, 0, 0)));
            Assert.Equal(1, DateUtilties.CalculateDays(new TimeSpan(1, 0, 30, 0)));
        }

        [Fact]
        public void Day_count_conventions()
        {
            var yearly = new DateGenerator(1);
            // Actual/actual measures in terms of the generator: December to the year end is one
            // monthly term, and 15 January to 1 February is 17/31.
            Assert.Equal(1.0, DayCountConvention.ActualActual.PeriodsFromTo(D(2020, 12, 1), Ultimo2020, Monthly));
            Assert.Equal(17 / 31.0, DayCountConvention.ActualActual.PeriodsFromTo(D(2020, 1, 15), D(2020, 2, 1), Monthly), 12);
            // The same year is 12 monthly periods or 1 yearly period, while DecimalFromTo gives
            // years.
            Assert.Equal(12.0, DayCountConvention.ActualActual.PeriodsFromTo(D(2020, 1, 1), D(2021, 1, 1), Monthly));
            Assert.Equal(1.0, DayCountConvention.ActualActual.PeriodsFromTo(D(2020, 1, 1), D(2021, 1, 1), yearly));
            Assert.Equal(1.0, DayCountConvention.ActualActual.DecimalFromTo(D(2020, 1, 1), D(2021, 1, 1), Monthly));
            // A reversed span counts as zero periods.
            Assert.Equal(0.0, DayCountConvention.ActualActual.PeriodsFromTo(D(2021, 1, 1), D(2020, 1, 1), Monthly));

            Assert.Equal(1.0, DayCountConvention.E30360.DecimalFromTo(D(2020, 1, 1), D(2021, 1, 1), Monthly));
            Assert.Equal(12.0, DayCountConvention.E30360.PeriodsFromTo(D(2020, 1, 1), D(2021, 1, 1), Monthly));
            // 30E/360 counts 20 January to 10 February as (30 − 20) + 10 = 20 days, 20/360 of a
            // year.
            Assert.Equal(20 / 360.0, DayCountConvention.E30360.DecimalFromTo(D(2020, 1, 20), D(2020, 2, 10), Monthly), 12);
            // Actual/360 counts 2020's 366 days against 360: 366/360 × 12 = 12.2 months.
            Assert.Equal(12.2, DayCountConvention.Actual360.PeriodsFromTo(D(2020, 1, 1), D(2021, 1, 1), Monthly), 12);
        }

        [Fact]
        public void Month_based_time()
        {
            var march = new MonthTime(2020, 3);
            // MonthTime prints the month, then P for primo or U for ultimo, then the year; March
            // plus ten months is January 2021.
            Assert.Equal("01P 2021", (march + 10).ToString());
            Assert.Equal(10, (march + 10) - march);
            Assert.True(march < march + 1);
            MonthTime none = null;
            Assert.True(none == null);
            Assert.True(march != null);

            // AsUltimo turns the start of March into the end of February, which sorts just before
            // it, and AsPrimo turns it back.
            var februaryUltimo = march.AsUltimo();
            Assert.Equal("02U 2020", februaryUltimo.ToString());
            Assert.Equal(-1, MonthBased.Compare(februaryUltimo, march));
            Assert.Equal(march, februaryUltimo.AsPrimo());
            Assert.Equal(D(2020, 2, 29), februaryUltimo.ToDateTime());
            Assert.Equal("03P 2020", MonthBased.FromMonths(march.TotalMonths).ToString());
            // Parsing fills missing parts: without a month, U means December ultimo, and a bare
            // year means January primo.
            Assert.Equal(new[] { "03P 2020", "03U 2020", "12U 2020", "01P 2020" },
                new[] { "03P2020", "3U2020", "U2020", "2020" }.Select(x => MonthBased.TryParse(x).ToString()));

            Assert.Equal(2, new Year(2020) - new Year(2018));
            // The ultimo of 2020 is one year after the primo of 2020, and flipping the primo of
            // 2020 gives the ultimo of 2019.
            Assert.Equal(1, new Year(2020, PeriodAt.Ultimo) - new Year(2020));
            Assert.Equal(new Year(2019, PeriodAt.Ultimo), new Year(2020).Flip());
            Assert.True(new Year(2019, PeriodAt.Ultimo) < new Year(2020));
            Assert.Equal(2021, (new Year(2020) + 1).YearValue);

            // Age(30, 6) is 30 × 12 + 6 = 366 months, and six more months make 31 years.
            Assert.Equal(366, new Age(30, 6).TotalMonths);
            Assert.Equal(31, (new Age(30, 6) + 6).Year);
            Assert.Equal(12, new Age(31) - new Age(30));
            // 30 years is 360 months, one less than 361.
            Assert.True(Age.FromYears(30).CompareTo(Age.FromMonths(361)) < 0);

            Assert.Equal(Ultimo2020, 2020.Ultimo());
            Assert.Equal(new DateTime(2020, 2, 29, 23, 59, 59), 2.Ultimo(2020));
            Assert.True(D(2020, 1, 31).IsUltimo());
            Assert.Equal(D(2021, 1, 1), Ultimo2020.AsPrimo());
            // A day of 20 rounds up to the next month start and a day of 10 rounds down to its
            // own.
            Assert.Equal(D(2020, 2, 1), DateToMonths.FirstFifteenDown(D(2020, 1, 20)));
            Assert.Equal(D(2020, 1, 1), DateToMonths.FirstFifteenDown(D(2020, 1, 10)));
            Assert.Equal(D(2021, 1, 1), DateToMonths.ToNextYearStart(D(2020, 6, 1)));
        }

        [Fact]
        public void Month_based_frequencies()
        {
            // Quarterly primo terms fall in January, April, July and October, so May does not
            // match.
            Assert.True(Frequency.QuarterlyPrimo.Occurs(new MonthTime(2020, 4)));
            Assert.False(Frequency.QuarterlyPrimo.Occurs(new MonthTime(2020, 5)));
            Assert.Equal("02P 2020", Frequency.MonthlyPrimo.Next(new MonthTime(2020, 1)).ToString());
            // A yearly frequency from the start of January goes to the end of December of the same
            // year.
            Assert.Equal("12U 2020", Frequency.Yearly.Next(new MonthTime(2020, 1)).ToString());
            // The terms include the start and end points, with the July terms between them.
            Assert.Equal(new[] { "01P 2020", "07P 2020", "07P 2021", "01P 2022" },
                Frequency.YearlyAtMonth(7).Terms(new MonthTime(2020, 1), new MonthTime(2022, 1)).Select(x => x.ToString()));
            // A count of two gives the start followed by two more terms.
            Assert.Equal(3, Frequency.Monthly.Terms(new MonthTime(2020, 1), 2).Count());
        }

        [Fact]
        public void YearlyAtMonth_ultimo_wraps_December_to_the_year_end()
        {
            // An ultimo December term from January 2021 is the end of 2021, not of the following
            // year.
            Assert.Equal("12U 2021", Frequency.YearlyAtMonth(12, PeriodAt.Ultimo).Next(new MonthTime(2021, 1)).ToString());
            Assert.Equal("06U 2021", Frequency.YearlyAtMonth(6, PeriodAt.Ultimo).Next(new MonthTime(2021, 1)).ToString());
        }

        [Fact]
        public void Time_series()
        {
            // The series is step-wise: a value holds from its key until the next key, so 2021
            // still reads 1.
            var ts = new Series<int, decimal> { { 2020, 1m }, { 2022, 3m } }.Build();
            Assert.Equal(1m, ts[2021]);
            Assert.Equal(3m, ts[2022]);
            // Passing false reads the value in force before the key, so 2022 gives the earlier 1.
            Assert.Equal(1m, ts[2022, false]);
            Assert.Equal(new[] { 2021, 2022, 2023 }, ts[2021, 2023].Ts);
            Assert.Equal(new[] { 3m, 3m, 1m }, ts[2023, 2021].Ys);
            Assert.Equal(new[] { 2021, 2022 }, ts.AllAtAndAfter(2021).Ts);
            // Reduce drops 2021 because it repeats the value before it.
            Assert.Equal(new[] { 2020, 2022 }, new Series<int, decimal> { { 2020, 1m }, { 2021, 1m }, { 2022, 3m } }.Build().Reduce().Ts);

            var other = new Series<int, decimal> { { 2021, 10m } }.Build();
            // Weaving merges the keys and adds values at each: 1 + 10, 1 + 10, 3 + 10.
            Assert.Equal(new[] { 11m, 11m, 13m }, ts.WeaveByAdd(other).Ys);
            Assert.Equal(new[] { 11m, 11m, 13m }, new[] { ts, other }.FoldByAdd(ts).Ys);
            Assert.Equal(new[] { 1m, 1m, 3m }, ts.Weave(other, Math.Min).Ys);
            Assert.Equal(new[] { 2m, 6m }, ts.Transform(x => x * 2).Ys);
            // Close adds a zero before the first key and after the last; Bounded adds the keys
            // 2019 and 2023.
            Assert.Equal(new[] { 0m, 1m, 3m, 0m }, ts.Close(2020, 2022).Ys);
            Assert.Equal(new[] { 2019, 2020, 2022, 2023 }, ts.Bounded(2020, 2022).Ts);
            Assert.Equal(new[] { 1m, 0m, 4m }, new Series<int, decimal> { { 2020, 1m }, { 2023, 4m } }.Build().FillGapsWith(0m).Ys);
            Assert.Equal(new[] { 1m, 1m, 0m }, ts.ToArray(2020, 3, true));
            Assert.True(ts == ts.Clone());
            Assert.False(ts.Equals(new Series<int, decimal>().Build()));

            // Rates change step-wise by date: 1% until the end of 2020 and 2% from 2021.
            var rates = new PercentTimeSeries().WithPercent(Percent.FromPercent(1)).WithPercentFrom(D(2021, 1, 1), Percent.FromPercent(2));
            Assert.Equal(Percent.FromPercent(2), rates[D(2021, 6, 1)]);
            Assert.Equal(Percent.FromPercent(1), rates[D(2020, 6, 1)]);
            var built = new PercentTimeSeries(new Series<DateTime, Percent> { { DateTime.MinValue, Percent.FromPercent(1) } }.Build())
                .WithPercentFrom(D(2021, 1, 1), Percent.FromPercent(2));
            Assert.Equal(2, built.TimeSeries.Length);
            // A series whose only key is 2021 still answers 3% for a date later in 2021.
            Assert.Equal(Percent.FromPercent(3), new PercentTimeSeries { { D(2021, 1, 1), Percent.FromPercent(3) } }[D(2021, 6, 1)]);

            // ClosedOpen includes the lower end, 1, and leaves out the upper end, 5.
            Assert.True(new Interval<int>(1, 5, IntervalRule.ClosedOpen).IsInInterval(1));
            Assert.False(new Interval<int>(1, 5, IntervalRule.ClosedOpen).IsInInterval(5));
        }

        [Fact]
        public void Reversed_intervals_keep_each_rules_open_and_closed_ends()
        {
            // For a reversed interval from 5 to 1, the rule's first letter still applies to 5 and
            // its second to 1.
            bool In(IntervalRule rule, int value) => new Interval<int>(5, 1, rule).IsInInterval(value);

            Assert.True(In(IntervalRule.ClosedClosed, 5) && In(IntervalRule.ClosedClosed, 1));
            Assert.True(In(IntervalRule.ClosedOpen, 5) && !In(IntervalRule.ClosedOpen, 1));
            Assert.True(!In(IntervalRule.OpenClosed, 5) && In(IntervalRule.OpenClosed, 1));
            Assert.True(!In(IntervalRule.OpenOpen, 5) && !In(IntervalRule.OpenOpen, 1) && In(IntervalRule.OpenOpen, 3));
            Assert.False(In(IntervalRule.ClosedClosed, 6));
        }

        [Fact]
        public void Time_rules_reject_invalid_input()
        {
            // Five terms a year and a YearPeriods of zero are rejected.
            Assert.Throws<ArgumentException>(() => new DateGenerator(5));
            Assert.Throws<ArgumentException>(() => new YearPeriods(0));
            // A payment date that is not a monthly term date makes FirstTerm throw.
            Assert.Throws<ArgumentException>(() => new DateGenerator(12, firstTermRule: FirstTermRules.BondPaymentToDate(D(2020, 6, 15))).FirstTerm(D(2020, 1, 1)));
            Assert.Throws<FormatException>(() => MonthBased.TryParse("13X2020"));
            // A duplicate key throws while the series is being filled, before Build is called.
            Assert.Throws<ArgumentException>(() => new Series<int, decimal> { { 2020, 1m }, { 2020, 2m } });
            Assert.Throws<ArgumentException>(() => DateToMonths.OverDayThenUp(0));
            Assert.Throws<ArgumentException>(() => Year.FromMonths(2));
            // The Unkown rolling value has no period and is rejected.
            Assert.Throws<ArgumentException>(() => Period.GetRollingFromEnum(FirstPeriodRolling.Unkown));
        }
    }
}
