/*
 * Checks the arithmetic, comparisons and equality of Money and Percent by value.
 */
using Elvezo.Core.BasicTypes;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class BasicTypesTests
    {
        [Fact]
        public void Money_and_Percent_arithmetic()
        {
            var ten = new Money(10m, Currency.DKK);
            Assert.Equal(new Money(15m, Currency.DKK), ten + new Money(5m, Currency.DKK));
            Assert.Equal(new Money(-10m, Currency.DKK), -ten);
            Assert.Equal(new Money(2.5m, Currency.DKK), ten / 4m);
            // A Money compares with a plain decimal as well as with another Money.
            Assert.True(ten > 5m && ten <= new Money(10m, Currency.DKK));
            Assert.Equal(-1, ten.CompareTo(new Money(11m, Currency.DKK)));
            // Equal amounts in different currencies are not equal.
            Assert.NotEqual(ten, new Money(10m, Currency.EUR));
            Assert.Equal(new Money(7m, Currency.EUR), new Money(1m, Currency.EUR).NewAmount(7m));

            var twelve = Percent.FromPercent(12);
            Assert.Equal(0.12m, twelve.ToFraction);
            Assert.Equal(twelve, Percent.FromFraction(0.12m));
            Assert.Equal(110m, 100m + Percent.FromPercent(10));
            // Subtracting a percent divides it back out rather than taking 10% off, so 110 gives
            // 100, not 99.
            Assert.Equal(100m, 110m - Percent.FromPercent(10));
            Assert.Equal(12m, twelve * 100m);
            // Compounding 10% with 10% gives 1.1 × 1.1 − 1 = 21%, not 20%.
            Assert.Equal(Percent.FromPercent(21), Percent.FromPercent(10).CompoundWith(Percent.FromPercent(10)));
            Assert.Equal(twelve, Percent.FromPercent(-12).Abs());
            Assert.True(twelve > Percent.FromPercent(11));
        }
    }
}
