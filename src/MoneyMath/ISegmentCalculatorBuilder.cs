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

namespace Elvezo.Core.MoneyMath
{
    public interface ISegmentCalculatorBuilder
    {
        ISegmentCalculatorBuilder WithGeneralDayCountConvention(IDayCountConvention convention);
        ISegmentCalculatorBuilder WithSummaryAt(IDateGenerator summary);

        ISegmentCalculatorBuilder WithInterestRateConvention(IInterestRateConvention interestRateConvention);

        ISegmentCalculatorBuilder WithInterestRates(PercentTimeSeries rate);
        ISegmentCalculatorBuilder WithInterestRates(Percent rates);
        /// 
        ///  Same as WithInterestRate(PercentTimeSeries rate), but takes a rate and a start date
        /// 
        ISegmentCalculatorBuilder WithInterestRatesFrom(DateTime date, Percent rate);

        ISegmentCalculatorBuilder WithInflationRates(PercentTimeSeries rate);
        ISegmentCalculatorBuilder WithInflationRates(Percent rates);

        /// Same as WithInflationRate(PercentTimeSeries rate), but takes a rate and a start date.
        ISegmentCalculatorBuilder WithInflationRatesFrom(DateTime date, Percent rate);

        /// Optionally passed interfaces providing discount factors to this calculator. 
        // The same discount factors are used by the underlying cashflow calculator.
        // These discount factors override inflations given by a zero coupon curve or discount factors.
        ISegmentCalculatorBuilder WithDiscountFactors(IDiscountFactors discountFactors);


        /// Optionally passes a structure of single payments to the calculation. 
        // The PaymentAmountSeries is responsible to keep track of deposits and withdrawals in the balance.
        // The Payment might also refer to initial deposits, although there is an explicit method added for this.
        ISegmentCalculatorBuilder WithSinglePayments(PaymentAmountSeries amountSeries);
        ISegmentCalculatorBuilder WithSinglePayments(DateTime fromTime, Payment payment);
        ISegmentCalculatorBuilder WithSinglePayments(IEnumerable<IPaymentStatus> amountSeries);
        /// Optionally specifies a function which will (when the balance is negative) calculate
        // the date of when to stop the calculation.
        ISegmentCalculatorBuilder WithNegativBalanceAllowed(INegativBalanceHandler negativBalanceHandler);



        /// Optionally passes a series of deposits to the calculator instance.
        // The function also triggers WithSinglePayments internally.
        ISegmentCalculatorBuilder WithDeposits(DepositTimeSeries deposits);
        /// Passes a deposit that will be applied until a negative balance occurs.
        ISegmentCalculatorBuilder WithDeposit(Deposit deposit);
        /// Passes a deposit that will be applied from a specified date, until a negative balance occurs.
        ISegmentCalculatorBuilder WithDepositFrom(DateTime from, Deposit deposit);
        /// Passes a deposit that will be applied until a specified date, if no negative balance has occured.
        ISegmentCalculatorBuilder WithDepositUntil(DateTime until, Deposit deposit);
        /// Passes a deposit that will be applied from a specified date until a specified date, if no negative balance has occured.
        ISegmentCalculatorBuilder WithDepositBetween(DateTime from, DateTime to, Deposit deposit);
        /// Passes no deposit to be applied.
        ISegmentCalculatorBuilder WithNoDeposits();
        /// Passes a deposit that will be applied from start until the first single withdrawal.
        /// Having mixed cases where a deposit should be applied from start, and another one should be applied
        /// from some point (except the final point) is not allowed. In that case use
        /// WithDepositsFrom(startDate,deposit1) with WithDepositsUntil(endDate,deposit2)
        ISegmentCalculatorBuilder WithDeposits(Deposit deposit);
        ISegmentCalculatorBuilder WithShowAllEvents(bool showAllEvents);

        SegmentCalculator Build();
    }

    public enum PartialTermType
    {
        None, NoBrokenTerms, AllowBrokenTerms
    }

    /// A type of payment.
    //  Describes whether its a interest rate payment, payment of original amount or both.
    //  Describes a change of interest rate, or another event (like a summary from the segment builder,
    //  which automatically add these type of events, or balance, IE when the balance is positive or negative
    public enum TermType
    {
        NoneGiven = 0,
        Deposit = 1, Balance = 2,
        Interest = 7, SinglePayment = 8
    }

    public enum TimeEvent
    {
        Nothing = 0, ChangeRate = 1, ChangeInflation = 2, UpdateNominalPayment = 3,
        Summary = 4, Start = 5, End = 6, SingleDeposit = 7, DepositStart = 8,
        DepositEnd = 9, SingleWithdrawal = 10
    }

    public enum Summary
    {
        YearlyUltimo = 0, YearlyPrimo = 1, AllEvents = 2
    }
}
