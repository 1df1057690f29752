/*
 * Holds the three balances from a deposit calculation together with the head, whole and tail term
 * split, and prints them as an aligned block.
 */
using System.Linq;

namespace Elvezo.Core.MoneyMath
{
    public class DepositResult
    {
        /// <summary>
        /// Parameter order is nominal balance, nominal premium, then real balance, which differs
        /// from the property order.
        /// </summary>
        public DepositResult(decimal nominalBalance, decimal nominalPremium, decimal realBalance,decimal head, decimal whole, decimal tail)
        {
            RealBalance = realBalance;
            NominalBalance = nominalBalance;
            Head = head;
            Whole = whole;
            Tail = tail;
            NominalPremium = nominalPremium;
        }
        public decimal RealBalance { get; }
        public decimal NominalBalance { get; }

        public decimal NominalPremium { get; }

        /// <summary>
        /// Unlike the balances, the term split can be changed after construction.
        /// </summary>
        public decimal Head { get; set; }

        public decimal Whole { get; set; }
        public decimal Tail { get; set; }

        public override string ToString()
        {
            // Invariant culture keeps the decimal point fixed; money uses four decimals and term
            // counts seven.
            var numbers = new []{  RealBalance.ToString("F4", System.Globalization.CultureInfo.InvariantCulture),
                NominalBalance.ToString("F4", System.Globalization.CultureInfo.InvariantCulture),
                NominalPremium.ToString("F4", System.Globalization.CultureInfo.InvariantCulture),
                Head.ToString("F7",System.Globalization.CultureInfo.InvariantCulture),Whole.ToString("F7", System.Globalization.CultureInfo.InvariantCulture),
                Tail.ToString("F7", System.Globalization.CultureInfo.InvariantCulture)};

            // Every number is padded to the longest one so the values right-align, e.g. 1234.5000
            // and 0.2500000 both take nine characters.
            var max = numbers.Select(x => x.Length).Max();

            return "      DepositResult:\n" +
                   "        RealBalance: " + numbers[0].PadLeft(max) + "\n" +
                   "     NominalBalance: " + numbers[1].PadLeft(max) + "\n" +
                   "     NominalPremium: " + numbers[2].PadLeft(max) + "\n" +
                   "               Head: " + numbers[3].PadLeft(max) + "\n" +
                   "              Whole: " + numbers[4].PadLeft(max) + "\n" +
                   "               Tail: " + numbers[5].PadLeft(max) + "\n";
        }
    }
}
