/*
 * Every interface here extends ITerm's From–To span with one aspect of a cashflow term: balance,
 * costs, discount factors, events, growth, interest, payments or period length. Most aspects come
 * as a primo and ultimo pair for the start and end of the term. A term class can implement several
 * of these interfaces to carry several aspects.
 */
using Elvezo.Core.PaymentType;
using System;
using System.Collections.Generic;

namespace Elvezo.Core.MoneyMath.Calculator.Term
{
    public interface ITerm
    {
        DateTime From { get; }
        DateTime To { get; }
    }

    public interface ITermBalance : ITerm
    {
        Payment BalancePrimo { get; }
        Payment BalanceUltimo { get; }
    }

    public interface ITermCost : ITerm
    {
        Payment[] CostPrimo { get; }
        Payment[] CostUltimo { get; }
    }

    public interface ITermDiscountFactors : ITerm
    {
        decimal FactorPrimo { get; }
        decimal FactorUltimo { get; }
    }

    /// <summary>
    /// TermType resolves to the calculator's event enum, because Elvezo.Core.MoneyMath.Calculator
    /// is searched before Elvezo.Core.MoneyMath.
    /// </summary>
    public interface ITermEvents : ITerm
    {
        ISet<TermType> TypeFrom { get; }
        ISet<TermType> TypeTo { get; }
    }

    public interface ITermGrowthFactors : ITerm
    {
        decimal GrowthFactor { get; }
    }

    public interface ITermInterestRate : ITerm
    {
        Payment InterestRateUltimo { get; }
        Payment InterestRateAccrued { get; }
    }

    public interface ITermPayment : ITerm
    {
        Payment PaymentUltimo { get; }
        Payment PaymentPrimo { get; }
    }

    public interface ITermPeriodLength : ITerm
    {
        decimal PeriodLength { get; }
        decimal PeriodLengthAccrued { get; }
    }
}
