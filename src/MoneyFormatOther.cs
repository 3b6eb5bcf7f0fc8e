using System;

/// <summary>
/// Short form of the fan and follower counters: 999 stays "999", 1234 shows "1.2K".
/// </summary>
public static class MoneyFormatOther
{
    private static readonly string[] suffixes = { "", "K", "M", "B", "T" };

    public static string Default(double count)
    {
        int suffix = 0;
        while (suffix < suffixes.Length - 1 && count >= Math.Pow(1000, suffix + 1))
        {
            suffix++;
        }
        if (suffix == 0)
        {
            return Math.Floor(count).ToString();
        }
        // Cut, not rounded, so 999999 shows "999.9K" rather than "1000.0K".
        return (Math.Floor(count / Math.Pow(1000, suffix) * 10) / 10).ToString("0.0") + suffixes[suffix];
    }
}
