using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FormatTests
{
    [Theory]
    [InlineData(999.9, "999", "")]
    [InlineData(1000, "1.00", "Thousand")]
    [InlineData(999999, "999.99", "Thousand")]
    [InlineData(1000000, "1.00", "Million")]
    [InlineData(2500000000, "2.50", "Billion")]
    [InlineData(1e12, "1.00", "Trillion")]
    public void PostCostTakesTheLargestThousandPowerNotAboveIt(double money, string number, string scale)
    {
        MoneyDetail detail = MoneyFormat.GetMoney(money);
        Assert.Equal(number, detail.FormattedNumber);
        Assert.Equal(scale, detail.Scale);
    }

    [Theory]
    [InlineData(999, "999")]
    [InlineData(1000, "1.0K")]
    [InlineData(1234, "1.2K")]
    [InlineData(999999, "999.9K")]
    [InlineData(1500000, "1.5M")]
    [InlineData(3e9, "3.0B")]
    [InlineData(4e12, "4.0T")]
    public void CountersShowOneDecimalAndALetterFromAThousandUp(double count, string shown)
    {
        Assert.Equal(shown, MoneyFormatOther.Default(count));
    }
}
