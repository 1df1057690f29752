/*
 * Projects an account's balance from f to t as a lazily produced sequence of statements. The
 * period is cut at summary dates from an ultimo generator of the given frequency, and each summary
 * interval is cut again at event points: rate and inflation changes, single payments, and deposit
 * starts and ends clamped to f and t. For every sub-interval, Saving grows the running balance,
 * each active deposit's calculator adds premiums and their growth, and single payments join the
 * balance at the interval's start or end. Because balance is carried from one sub-interval to the
 * next, the statements are only correct when enumerated in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvezo.Core.BasicTypes;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.InterestRates;
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Dates.DayCount;


namespace Elvezo.Core.MoneyMath.AccountStream
{
    public static class AccountStreamCalculator
    {


        public static IEnumerable<IPaymentStatement> Calculate(
            DateTime f,
            DateTime t,
            IDayCountConvention dayCountConvention,
            TermsPrYear summaryFrequency,
            DepositTimeSeries deposits,
            PercentTimeSeries rates,
            PercentTimeSeries inflation,
            IInterestRateConvention interestRateConvention,
            IDiscountFactors discountFactors,
            IPaymentStatement[] singleDeposit)
        {




            // A null array of single payments is treated as empty.
            singleDeposit = singleDeposit ?? new IPaymentStatement[0];

            var cache = new DateGeneratorCache(new DateGeneratorUltimo((int)summaryFrequency));


            var summary = IntervalUtils.Summary(f, t, cache).ToList();

            // One combined series, keyed at the union of rate and inflation dates, holds both the
            // rate and the inflation value for each key; it is looked up at each sub-interval's
            // start.
            var rateInflationSeries = rates.TimeSeries.Ts.Concat(inflation.TimeSeries.Ts).Distinct()
                .Select(x => SeriesElement.Create(x, new
                { rate = rates[x], inflation = inflation[x] })).Build();
            // Deposit starts before f are moved to f and ends after t are moved to t, then any
            // point outside the range f to t is dropped.
            var points = SegmentUtil.ToTimeSegment(rates.TimeSeries.Ts, TimeEvent.ChangeRate)
                .Concat(SegmentUtil.ToTimeSegment(inflation.TimeSeries.Ts, TimeEvent.ChangeInflation))
                .Concat(singleDeposit.Select(x => x.PaidAtTime))
                .Concat(SegmentUtil.ToTimeSegment(deposits.Entries.Select(x => x.Interval.From <= f ? f : x.Interval.From), TimeEvent.DepositStart))
                .Concat(SegmentUtil.ToTimeSegment(deposits.Entries.Select(x => x.Interval.To >= t ? t : x.Interval.To), TimeEvent.DepositEnd))
                .Where(x => x.Time >= f && x.Time <= t).ToList();

            // Single payments grouped by exact time, so the Remove calls below find them by an
            // interval's start or end.
            var singlePaymentsByTime = singleDeposit.GroupBy(x => x.PaidAtTime.Time).ToDictionary(x => x.Key, x => x.ToArray());

            // Running nominal balance carried across every sub-interval and summary interval.
            decimal balance = 0;

            // Each summary interval's own boundaries plus the event points inside it are joined
            // into time points and split into consecutive sub-intervals.
            foreach (var eventInterval in summary.Select(x => new
            {
                SummaryInterval = x,
                EventInterval = IntervalUtils.FilterAsPtoU(IntervalUtils.ToTimePointIntervals(IntervalUtils.JoinTimePoints(
                    new[] { x.From }.Concat(points.Where(x.IsInInterval)).Concat(new[] { x.To }))))
            }))
            {


                foreach (var interval in eventInterval.EventInterval)
                {

                    var tf = interval.From.Time;
                    var tt = interval.To.Time;

                    var rateAndInflation = rateInflationSeries[tf];

                    // Each single payment is taken once, also where one interval ends where the next begins.
                    var paidAtStart = singlePaymentsByTime.Remove(tf, out var atStart) ? atStart : null;

                    // Payments are converted to nominal at tf through the discount factors and
                    // summed; the result is 0 when nothing is paid at tf.
                    var paidAtStartAmount = paidAtStart?.Sum(x => x.Amount.AsNominal(tf, discountFactors).Amount) ?? 0;

                    var paidAtEnd = singlePaymentsByTime.Remove(tt, out var atEnd) ? atEnd : null;

                    var paidAtEndAmount = paidAtEnd?.Sum(x => x.Amount.AsNominal(tt, discountFactors).Amount) ?? 0;

                    // Start payments earn interest in this interval; end payments only join
                    // balance afterwards.
                    var openingBalance = balance + paidAtStartAmount;

                    // Grows openingBalance from tf to tt at the rate and inflation in force at tf.
                    var result = new Saving.Builder()
                        .WithDayCountConvention(dayCountConvention)
                        .WithDiscountFactors(discountFactors)
                        .WithInterestRateConvention(interestRateConvention)
                        .WithInflation(rateAndInflation.inflation)
                        .WithRate(rateAndInflation.rate)
                        .WithStartBalance(openingBalance)
                        .Build()
                        .Calculate(tf, tt);
                    var depositBalanceBefore = 0m;
                    var depositPremium = 0m;
                    var depositBalance = 0m;

                    // A deposit that ended where this interval begins pays nothing in it.
                    foreach (var depositEntry in deposits[tf].Where(x => x.Interval.To != tf))
                    {
                        var depositBuilder = depositEntry.Deposit.MakeBuilder()
                            .WithDayCountConvention(dayCountConvention)
                            .WithInflation(rateAndInflation.inflation)
                            .WithRate(rateAndInflation.rate)
                            .WithStartBoundary(PartialTerms.NoBrokenTerms)
                            .WithEndBoundary(PartialTerms.NoBrokenTerms)
                            .WithInterestRateConvention(interestRateConvention)
                            .WithDiscountFactors(discountFactors);
                        
                        // The boundaries are this deposit's own start and end, held within f and t as the points are.
                        var startsWithDeposit = (depositEntry.Interval.From <= f ? f : depositEntry.Interval.From) == tf;
                        // A broken term is allowed only at the deposit's own start and end
                        // boundaries; inside the deposit, whole terms are used.
                        if (startsWithDeposit)
                            depositBuilder = depositBuilder.WithStartBoundary(PartialTerms.AllowBrokenTerm);

                        var depositEnd = depositEntry.Interval.To >= t ? t : depositEntry.Interval.To;
                        // The end also counts as matched when the deposit's end lies one second
                        // after tt.
                        var endsWithDeposit = depositEnd == tt || depositEnd == tt.AddSeconds(1);

                        if (endsWithDeposit)
                            depositBuilder = depositBuilder.WithEndBoundary(PartialTerms.AllowBrokenTerm);

                        var depositCalculator = depositBuilder.Build();


                        // Deposit balance at tf, used only for the opening Balance statement
                        // shown.
                        var depResult = depositCalculator.CumulativeSum(tf, tf);
                        depositBalanceBefore += depResult.NominalBalance;

                        var depResultAt = depositCalculator.CumulativeSum(tf, tt);
                        depositPremium += depResultAt.NominalPremium;
                        depositBalance += depResultAt.NominalBalance;
                        

                        
                    }


                    // Interest is the saving's growth plus the deposits' growth beyond their
                    // premiums. For example, opening 1000, saving result 1010, deposit balance 205
                    // and premium 200 give 10 + 5 = 15.
                    var interestRate = result.NominalBalance - openingBalance + (depositBalance - depositPremium);
                    var depositPaymentPartially = depositPremium;

                    openingBalance = openingBalance + depositBalanceBefore;
                    // Continuing the example with 50 paid at the end: 1010 + 205 + 50 = 1265
                    // carries into the next sub-interval.
                    balance = result.NominalBalance + depositBalance + paidAtEndAmount;

                    // Yield order per sub-interval: start payments, opening balance, deposit,
                    // interest, end payments, closing balance.
                    if (paidAtStart != null)
                        foreach (var single in paidAtStart) yield return single;

                    // Balance statements appear only at points carrying a Summary, Start or End
                    // event.
                    if (interval.From.HasEvent(TimeEvent.Summary) || interval.From.HasEvent(TimeEvent.Start) ||
                        interval.From.HasEvent(TimeEvent.End))
                        yield return new Balance(interval.From, openingBalance, TermType.Balance);

                    yield return new DepositStatement(interval, depositPaymentPartially, TermType.Deposit);

                    yield return new InterestRate(interval, interestRate, TermType.Interest);
                    if (paidAtEnd != null)
                        foreach (var single in paidAtEnd) yield return single;
                    if (interval.To.HasEvent(TimeEvent.Summary) || interval.To.HasEvent(TimeEvent.Start) ||
                        interval.To.HasEvent(TimeEvent.End))
                        yield return new Balance(interval.To, balance, TermType.Balance);

                }
            }


        }

    }
}
