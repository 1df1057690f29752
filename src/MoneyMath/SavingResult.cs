/*
 * Holds one saving calculation's date, nominal and real balances and period count, and prints them
 * as an aligned block.
 */
using System;
using System.Linq;

namespace Elvezo.Core.MoneyMath
{
  public class SavingResult
  {
    public DateTime PresentTime { get; }
    public decimal NominalBalance { get; }
    public decimal RealBalance { get; }

    public decimal Years { get; }


    public SavingResult(DateTime presentTime, decimal nominalBalance, decimal realBalance, decimal years)
    {
      PresentTime = presentTime;
      NominalBalance = nominalBalance;
      RealBalance = realBalance;
      Years = years;
    }

    public override string ToString()
    {
      // Balances use four decimals and years use seven, in the invariant culture, while the date
      // uses the current culture's short format; every value is left-padded to the longest so the
      // column lines up right-aligned.
      var s = new[]
      {
        PresentTime.ToShortDateString(), 
        NominalBalance.ToString("F4", System.Globalization.CultureInfo.InvariantCulture),
        RealBalance.ToString("F4", System.Globalization.CultureInfo.InvariantCulture),
        Years.ToString("F7", System.Globalization.CultureInfo.InvariantCulture)
      };
      var max = s.Select(x => x.Length).Max();
      return "       SavingResult:\n" +
             $"        PresentTime: {s[0].PadLeft(max)}\n" +
             $"     NominalBalance: {s[1].PadLeft(max)}\n" +
             $"        RealBalance: {s[2].PadLeft(max)}\n" +
             $"               Year: {s[3].PadLeft(max)}\n";
    }
  }
}
