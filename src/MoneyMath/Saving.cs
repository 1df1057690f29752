/*
 * Grows a start balance at a yearly rate compounded per term, reporting a nominal balance and a
 * real one adjusted for inflation. Builder collects the inputs with defaults, and Build assembles
 * the date generator, the term length and, when none are given, the discount factors before
 * creating a Saving. Each built Saving keeps a reference to its builder.
 */
using System;
using Elvezo.Core.BasicTypes;
using Elvezo.Core.DiscountFactors;
using Elvezo.Core.InterestRates;
using Elvezo.Core.PaymentType;
using Elvezo.Core.Time;
using Elvezo.Core.Time.Dates;
using Elvezo.Core.Time.Dates.DateGenerator;
using Elvezo.Core.Time.Dates.DayCount;

namespace Elvezo.Core.MoneyMath
{
  public class Saving
  {
    private readonly IDateGenerator _dateGenerator;
    private readonly IDayCountConvention _dayCountConvention;
    private readonly Percent _rate;
    private readonly Percent _inflation;
    private readonly IInterestRateConvention _interestRateConvention;
    private readonly Payment _payment;
    private readonly IDiscountFactors _factors;
    private readonly bool _realBeregning;
    private readonly int _monthsInTerm;

    private Saving(IDayCountConvention dayCountConvention, Percent rate, Percent inflation,
      IInterestRateConvention interestRateConvention, Payment payment, IDiscountFactors factors, int monthsInTerm,
      IDateGenerator generator,
      ISavingBuilder builder)
    {
      _dateGenerator = generator;
      _dayCountConvention = dayCountConvention;
      _rate = rate;
      _inflation = inflation;
      _interestRateConvention = interestRateConvention;
      _payment = payment;
      _factors = factors;
      _monthsInTerm = monthsInTerm;
      GetBuilder = builder;
      // With zero inflation the real rate equals the nominal rate, so Calculate skips the second
      // growth step.
      _realBeregning = Percent.Zero != _inflation;
    }


    /// <summary>
    /// Fisher relation: nominal 5% and inflation 2% give 1.05/1.02 - 1, about 2.94%.
    /// </summary>
    public static Percent RealRate(Percent nr, Percent i)
    {
      return Percent.FromFraction((1m + nr) / (1m + i) - 1m);
    }

    public SavingResult Calculate(DateTime from, DateTime to)
    {
      // The start amount is the payment's nominal value at from, taken through the discount
      // factors.
      var startBalance = _payment.AsNominal(from, _factors).Amount;
      // The exponent is the period count the day-count convention returns from from to
      // to.AsPrimo() under the term generator; Math.Pow works in double, so results are cast back
      // to decimal.
      var years = _dayCountConvention.PeriodsFromTo(from, to.AsPrimo(), _dateGenerator);
      var realRatePrTerm = _interestRateConvention.TransformYearlyRateToTermRate(RealRate(_rate, _inflation).ToFraction,
        _monthsInTerm);
      var realBalance = startBalance * (decimal)Math.Pow(realRatePrTerm + 1, years);
      var nominalBalance = realBalance;

      // Without inflation, nominalBalance stays equal to realBalance.
      if (_realBeregning)
      {
        var nominalRatePrTerm = _interestRateConvention.TransformYearlyRateToTermRate(_rate.ToFraction, _monthsInTerm);
        nominalBalance = startBalance * (decimal)Math.Pow(nominalRatePrTerm + 1, years);
      }

      return new SavingResult(from, nominalBalance, realBalance, (decimal)years);
    }


    /// <summary>
    /// The builder that created this Saving, shared and still mutable, so changes to it affect
    /// later Build calls.
    /// </summary>
    public ISavingBuilder GetBuilder { get; }

    public class Builder : ISavingBuilder
    {
      private IDayCountConvention _dayCountConvention;
      private Percent _rate;
      private Percent _inflation;
      private IInterestRateConvention _interestRateConvention;
      private Payment _payment;
      private IDateGenerator _dateGenerator;
      private IDiscountFactors _factors;
      private TermsPrYear _termsPrYear;

      /// <summary>
      /// Defaults: actual/actual day count, zero rate and inflation, compounding to term, zero
      /// start balance, no discount factors and one term per year.
      /// </summary>
      public Builder()
      {
        _dayCountConvention = new DayCountConventionActualActual();
        _rate = Percent.Zero;
        _inflation = Percent.Zero;
        _interestRateConvention = new CompoundsToTermInterestRateConvention();
        _payment = decimal.Zero;
        _factors = default;
        _termsPrYear = TermsPrYear.One;
      }

      public Saving Build()
      {
        // With no factors supplied, a flat series of the inflation rate from DateTime.MinValue is
        // used; it is stored back in the builder, so a later Build reuses it even after
        // WithInflation.
        _factors = _factors ??
                   new DiscountFactorsRepository(new Series<DateTime, Percent>
                   {
                     {DateTime.MinValue, _inflation}
                   }.Build());

        // Integer division: a TermsPrYear whose value is 4 gives 3-month terms, and a value of 0
        // would throw DivideByZeroException.
        var monthsInTerm = 12 / (int) _termsPrYear;
        _dateGenerator =
          new DateGeneratorCache(new DateGenerator((int) _termsPrYear, 0, 0, FirstTermRules.PassThrough));

        return new Saving(_dayCountConvention, _rate, _inflation, _interestRateConvention, _payment, _factors,
          monthsInTerm, _dateGenerator,
          this);
      }

      public ISavingBuilder WithDayCountConvention(IDayCountConvention convention)
      {
        _dayCountConvention = convention;
        return this;
      }

      public ISavingBuilder WithInflation(Percent inflation)
      {
        _inflation = inflation;
        return this;
      }

      public ISavingBuilder WithRate(Percent rate)
      {
        _rate = rate;
        return this;
      }

      public ISavingBuilder WithStartBalance(Payment amount)
      {
        _payment = amount;
        return this;
      }

      public ISavingBuilder WithInterestRateConvention(IInterestRateConvention convention)
      {
        _interestRateConvention = convention;
        return this;
      }

      public ISavingBuilder WithDiscountFactors(IDiscountFactors factors)
      {
        _factors = factors;
        return this;
      }

      public ISavingBuilder WithCompoundingFrequency(TermsPrYear termsPrYear)
      {
        _termsPrYear = termsPrYear;
        return this;
      }
    }
  }
}
