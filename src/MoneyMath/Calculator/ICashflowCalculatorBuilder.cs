/*
 * Three fluent builder contracts, one per calculator type. Each With method returns the builder's
 * own interface so calls chain until Build. All three share settings for terms per year,
 * inflation, primo and ultimo actions with their stop rules, money rounding, day count, discount
 * factors and output format. The balance builder adds a rate calculator and interest rates, and
 * the growth builder adds growth. The context builder has every setting of both others plus growth
 * application frequency and events.
 */
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.MoneyMath.Calculator.DepositStop;
using Elvezo.Core.MoneyMath.Calculator.InterestRates;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates.DayCount;
using System;

namespace Elvezo.Core.MoneyMath.Calculator
{
    public interface ICashflowCalculatorContextBuilder
    {
        ICashflowCalculatorContextBuilder WithTermsPrYear(TermsPrYear tpa);
        ICashflowCalculatorContextBuilder WithInflationRates(PercentTimeSeries series);
        ICashflowCalculatorContextBuilder WithGrowth(PercentTimeSeries series);
        ICashflowCalculatorContextBuilder WithGrowthApply(TermsPrYear apply);
        /// <summary>
        /// Each action has its own stop setter, so the primo and ultimo actions can be given
        /// different IDepositStop rules.
        /// </summary>
        ICashflowCalculatorContextBuilder WithPrimo(ICashflowAction primo);
        ICashflowCalculatorContextBuilder WithPrimoStop(IDepositStop primoStop);
        ICashflowCalculatorContextBuilder WithUltimo(ICashflowAction ultimo);
        ICashflowCalculatorContextBuilder WithUltimoStop(IDepositStop ultimoStop);
        /// <summary>
        /// Rounding is a decimal-to-decimal delegate applied to monetary amounts.
        /// </summary>
        ICashflowCalculatorContextBuilder WithRoundingMoney(Rounding rounding);
        ICashflowCalculatorContextBuilder WithDayCountConvention(IDayCountConvention rounding);
        ICashflowCalculatorContextBuilder WithDiscountFactors(IDiscountFactors discountFactors);
        /// <summary>
        /// The two parameterless output-format methods select nominal or present-value output for
        /// the built calculator.
        /// </summary>
        ICashflowCalculatorContextBuilder WithOutputFormatNominal();
        ICashflowCalculatorContextBuilder WithOutputFormatPresentValue();
        ICashflowCalculatorContextBuilder WithRateCalculator(ICalculateRate calculator);
        ICashflowCalculatorContextBuilder WithInterestRates(PercentTimeSeries series);
        /// <summary>
        /// Takes one date per call, so marking several dates for the same event type takes repeated
        /// calls. TermType here resolves to the calculator's event enum (Summary, RateChange and so
        /// on) because this namespace is searched before Elvezo.Core.MoneyMath.
        /// </summary>
        ICashflowCalculatorContextBuilder WithEvents(TermType eventType, DateTime atDates);

        /// <summary>
        /// Build returns the concrete calculator type, not an interface.
        /// </summary>
        CashflowCalculatorContext Build();
    }

    /// <summary>
    /// Unlike the context builder, this one has no growth, growth-apply or event settings.
    /// </summary>
    public interface ICashflowCalculatorWithBalanceBuilder
    {
        ICashflowCalculatorWithBalanceBuilder WithTermsPrYear(TermsPrYear tpa);
        ICashflowCalculatorWithBalanceBuilder WithInflationRates(PercentTimeSeries series);
        ICashflowCalculatorWithBalanceBuilder WithPrimo(ICashflowAction primo);
        ICashflowCalculatorWithBalanceBuilder WithPrimoStop(IDepositStop primoStop);
        ICashflowCalculatorWithBalanceBuilder WithUltimo(ICashflowAction ultimo);
        ICashflowCalculatorWithBalanceBuilder WithUltimoStop(IDepositStop ultimoStop);
        ICashflowCalculatorWithBalanceBuilder WithRoundingMoney(Rounding rounding);
        ICashflowCalculatorWithBalanceBuilder WithDayCountConvention(IDayCountConvention rounding);
        ICashflowCalculatorWithBalanceBuilder WithDiscountFactors(IDiscountFactors discountFactors);
        ICashflowCalculatorWithBalanceBuilder WithOutputFormatNominal();
        ICashflowCalculatorWithBalanceBuilder WithOutputFormatPresentValue();
        ICashflowCalculatorWithBalanceBuilder WithRateCalculator(ICalculateRate calculator);
        ICashflowCalculatorWithBalanceBuilder WithInterestRates(PercentTimeSeries series);

        CashflowCalculatorWithBalance Build();
    }
    
    /// <summary>
    /// This builder takes growth but no rate calculator or interest rates.
    /// </summary>
    public interface ICashflowCalculatorGrowthBuilder
    {
        ICashflowCalculatorGrowthBuilder WithTermsPrYear(TermsPrYear tpa);
        ICashflowCalculatorGrowthBuilder WithInflationRates(PercentTimeSeries series);
        ICashflowCalculatorGrowthBuilder WithPrimo(ICashflowAction primo);
        ICashflowCalculatorGrowthBuilder WithPrimoStop(IDepositStop primoStop);
        ICashflowCalculatorGrowthBuilder WithUltimo(ICashflowAction ultimo);
        ICashflowCalculatorGrowthBuilder WithUltimoStop(IDepositStop ultimoStop);
        ICashflowCalculatorGrowthBuilder WithRoundingMoney(Rounding rounding);
        ICashflowCalculatorGrowthBuilder WithDayCountConvention(IDayCountConvention rounding);
        ICashflowCalculatorGrowthBuilder WithDiscountFactors(IDiscountFactors discountFactors);
        ICashflowCalculatorGrowthBuilder WithOutputFormatNominal();
        ICashflowCalculatorGrowthBuilder WithOutputFormatPresentValue();
        ICashflowCalculatorGrowthBuilder WithGrowth(PercentTimeSeries series);
    
        CashflowCalculatorGrowth Build();
    }
}
