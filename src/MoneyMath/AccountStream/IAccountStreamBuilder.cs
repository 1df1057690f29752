/*
 * Fluent contract for assembling an AccountStream. Every With method returns an
 * IAccountStreamBuilder so calls can chain, and Build ends the chain. Interest and inflation rates
 * can each be given as a whole series, as a single rate, or as a single rate from a date on.
 * Payments and deposits also come in several overloads.
 */
using Elvezo.Core.BasicTypes;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.InterestRates;
using Elvezo.Core.NegativBalance;
using Elvezo.Core.PaymentStatus;
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time.Dates.DayCount;
using Elvezo.Core.Time.Dates.DateGenerator;
using System;
using System.Collections.Generic;

namespace Elvezo.Core.MoneyMath.AccountStream
{
    public interface IAccountStreamBuilder
    {
        IAccountStreamBuilder WithGeneralDayCountConvention(IDayCountConvention convention);
        IAccountStreamBuilder WithSummaryAt(IDateGenerator summary);
        IAccountStreamBuilder WithInterestRateConvention(IInterestRateConvention interestRateConvention);
        IAccountStreamBuilder WithInterestRates(PercentTimeSeries rate);
        IAccountStreamBuilder WithInterestRates(Percent rates);
        IAccountStreamBuilder WithInterestRatesFrom(DateTime date, Percent rate);
        IAccountStreamBuilder WithInflationRates(PercentTimeSeries rate);
        IAccountStreamBuilder WithInflationRates(Percent rates);
        IAccountStreamBuilder WithInflationRatesFrom(DateTime date, Percent rate);
        IAccountStreamBuilder WithDiscountFactors(IDiscountFactors discountFactors);
        IAccountStreamBuilder WithSinglePayments(PaymentAmountSeries amountSeries);
        IAccountStreamBuilder WithSinglePayments(DateTime fromTime, Payment payment);
        IAccountStreamBuilder WithSinglePayments(IEnumerable<IPaymentStatus> amountSeries);
        /// <summary>
        /// The handler's Calculate returns an optional date worked out from the savings and deposit
        /// calculators involved.
        /// </summary>
        IAccountStreamBuilder WithNegativBalanceAllowed(INegativBalanceHandler negativBalanceHandler);
        
        // Management of deposits.
        IAccountStreamBuilder WithDeposits(DepositTimeSeries deposits);
        /// <summary>
        /// The deposit overloads differ only in the time window given with the Deposit: none, a
        /// start date, an end date, or both. WithNoDeposits takes no deposit at all.
        /// </summary>
        IAccountStreamBuilder WithDeposit(Deposit deposit);
        IAccountStreamBuilder WithDepositFrom(DateTime from, Deposit deposit);
        IAccountStreamBuilder WithDepositUntil(DateTime until, Deposit deposit);
        IAccountStreamBuilder WithDepositBetween(DateTime from, DateTime to, Deposit deposit);
        IAccountStreamBuilder WithNoDeposits();
        IAccountStreamBuilder WithDeposits(Deposit deposit);
        
        IAccountStreamBuilder WithShowAllEvents(bool showAllEvents);
        /// <summary>
        /// Build is the only member that returns something other than the builder.
        /// </summary>
        AccountStream Build();
    }
}
