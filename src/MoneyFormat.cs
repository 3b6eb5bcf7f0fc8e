using System;

/// <summary>
/// A formatted amount split for display as "$ " + FormattedNumber + "  " + Scale.
/// </summary>
public class MoneyDetail
{
    public string FormattedNumber;
    public string Scale;
}

public static class MoneyFormat
{
    private static readonly string[] scales = { "", "Thousand", "Million", "Billion", "Trillion", "Quadrillion", "Quintillion" };

    /// <summary>
    /// Below a thousand the whole amount and no scale; from a thousand up the amount divided by
    /// the largest power of a thousand not above it, cut to two decimals, and that power's name.
    /// </summary>
    public static MoneyDetail GetMoney(double money)
    {
        int scale = 0;
        while (scale < scales.Length - 1 && money >= Math.Pow(1000, scale + 1))
        {
            scale++;
        }
        if (scale == 0)
        {
            return new MoneyDetail { FormattedNumber = Math.Floor(money).ToString(), Scale = "" };
        }
        double number = Math.Floor(money / Math.Pow(1000, scale) * 100) / 100;
        return new MoneyDetail { FormattedNumber = number.ToString("0.00"), Scale = scales[scale] };
    }
}
