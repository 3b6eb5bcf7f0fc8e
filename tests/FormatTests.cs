/*
 * Checks the two number formatters at the edges of each scale. MoneyFormat.GetMoney splits an
 * amount into a number and a scale word, and MoneyFormatOther.Default gives a counter with a
 * letter suffix.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FormatTests
{
    /// <summary>
    /// 999999 expects 999.99 rather than 1000.00, so the digits are cut, not rounded; 999.9 shows
    /// with no decimals below a thousand.
    /// </summary>
    [Theory]
    [InlineData(999.9, "999", "")]
    [InlineData(1000, "1.00", "Thousand")]
    [InlineData(999999, "999.99", "Thousand")]
    [InlineData(1000000, "1.00", "Million")]
    public void PostCostTakesTheLargestThousandPowerNotAboveIt(double money, string number, string scale)
    {
        MoneyDetail detail = MoneyFormat.GetMoney(money);
        Assert.Equal(number, detail.FormattedNumber);
        Assert.Equal(scale, detail.Scale);
    }

    /// <summary>
    /// 999999 must read 999.9K, again cut, not rounded up to 1000.0K.
    /// </summary>
    [Theory]
    [InlineData(999, "999")]
    [InlineData(1000, "1.0K")]
    [InlineData(999999, "999.9K")]
    [InlineData(1000000, "1.0M")]
    public void CountersShowOneDecimalAndALetterFromAThousandUp(double count, string shown)
    {
        Assert.Equal(shown, MoneyFormatOther.Default(count));
    }
}
