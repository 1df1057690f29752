using Elvezo.Core.DiscountFactors;
using Elvezo.Core.MoneyMath.Calculator.DepositStop;
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time.Dates.DayCount;
using System;
using System.Collections.Generic;

namespace Elvezo.Core.MoneyMath.Calculator
{
    /// <summary>
    /// Used to transform monetary amounts for a specific time.
    /// </summary>
    public delegate decimal Rounding(decimal payment);

    /// <summary>
    /// Base interface for cashflow calls.
    /// </summary>
    public interface ICashflowAction
    {
        /// <summary>
        /// Returns true if the action returns real amounts. Returns false if the action returns nominal amounts.
        /// Default implementation returns null, indicating that it really doesn't know, and thereby accepts answers from everywhere.
        /// </summary>
        /// <returns>A boolean indicating nominal or present value.</returns>
        bool? DefinedAsReal();

        ICashflowAction Transform(DateTime toDate, IDiscountFactors discountFactors, Rounding rounding);

        /// <summary>
        /// Returns the first time when an action (i.e. payment of interestrate) should take place.
        /// </summary>
        DateTime FirstTermDate(IDepositStop stopper, DateTime from, DateTime to);

        /// <summary>
        /// Returns the last date when a deposit is required (i.e. cost > 0)
        /// </summary>
        DateTime LastPaymentTerm(IDepositStop stopper, DateTime from, DateTime to);

        /// <summary>
        /// Returns a real payment, represented by a decimal number, for a given timestamp.
        /// </summary>
        /// <param name="start">Beginning of the deposit term</param>
        /// <param name="end">End of the deposit term</param>
        /// <param name="time">Current time</param>
        /// <param name="timeE">End of the current time period</param>
        /// <param name="events">A list of events for this time stamp</param>
        /// <param name="nrTerms">The number of periods that has been fully and 
        /// partially elapsed till now (expressed as a decimal number). I.e. 1.5 
        /// signifies that one year plus one and a half month has passed.</param>
        /// <param name="balance">The current balance of the cashflow for the time period</param>
        /// <param name="principal">The principal (constant) installment</param>
        /// <param name="interestRatePayment">
        /// If time is an interest rate changing event, then the current payment is calculated
        /// for the interest rate, because this might affect the amount paid.
        ///
        /// For events in general, where no such constraints needs to be checked,
        /// this value will be 0, in which case no effect is observed
        /// </param>
        /// <param name="rounding">Used to round to a certain number of decimals.</param>
        /// <param name="discountFactor">A discountFactor for the factor, 1.0 if no factors are needed.</param>
        /// <param name="growthFactor">A growthFactor for the growth, 1.0 if no growth is needed.</param>
        /// <param name="dayCount">The day count convention to be used</param>
        /// <returns>A payment.</returns>
        decimal GetPayment(DateTime start, DateTime end, DateTime time, DateTime timeE, ISet<TermType> events, decimal nrTerms, decimal balance,
                    decimal principal, decimal interestRatePayment, Rounding rounding,
                    decimal discountFactor, decimal growthFactor, IDayCountConvention dayCount);
    }
}
