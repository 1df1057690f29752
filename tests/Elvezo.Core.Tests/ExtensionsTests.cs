/*
 * Checks the numeric sequence helpers Cumsum, Diff and AlmostEquals, the percent conversion and
 * the argument validation extensions.
 */
using System;
using Elvezo.Core.BasicTypes;
using Elvezo.Core.Extensions;
using Xunit;

namespace Elvezo.Core.Tests
{
    public class ExtensionsTests
    {
        [Fact]
        public void Numeric_helpers_and_validation()
        {
            Assert.Equal(new[] { 1, 3, 6 }, new[] { 1, 2, 3 }.Cumsum());
            // Diff yields the differences of neighbours, one fewer than its input: 3 − 1 = 2 and 6
            // − 3 = 3.
            Assert.Equal(new[] { 2, 3 }, new[] { 1, 2, 3 }.Cumsum().Diff());
            Assert.Equal(new[] { 0.5, 2.0 }, new[] { 0.5, 1.5 }.Cumsum());
            Assert.Equal(new[] { 1.0 }, new[] { 0.5, 1.5 }.Diff());
            Assert.Equal(new[] { 1.5m, 1.5m }, new[] { 1.5m, 0m }.Cumsum());
            Assert.Equal(new[] { -1.5m }, new[] { 1.5m, 0m }.Diff());
            // The default tolerance accepts a difference of 1e-15.
            Assert.True(1.0.AlmostEquals(1.0 + 1e-15));
            // The tolerance bound is inclusive: a difference of exactly 0.5 passes with tolerance
            // 0.5.
            Assert.True(1.0.AlmostEquals(1.5, 0.5));
            Assert.False(1.0.AlmostEquals(1.1, 0.05));
            Assert.Equal(Percent.FromPercent(12), 0.12m.AsPercent());

            6.ValidTermsPrYear("tpa");
            // 5 terms a year is refused, while 6 passes above.
            Assert.Throws<ArgumentException>(() => 5.ValidTermsPrYear("tpa"));
            12.ValidMonthAsInt("month");
            Assert.Throws<ArgumentException>(() => 13.ValidMonthAsInt("month"));
            // A null reference throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => ((string)null).ThrowIfNull("name"));
        }
    }
}
