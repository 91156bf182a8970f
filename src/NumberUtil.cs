using System;
using System.Globalization;

// Number text for labels: chip counts get K/M/B units, stones get thousands separators.
public class NumberUtil
{
    static readonly string[] units = { "K", "M", "B" };
    static readonly Random random = new Random();

    /// <summary>
    /// From 10000 up, shows the value in K/M/B cut (not rounded) to at most `decimals` places,
    /// e.g. ("1234567", 2) gives "1.23M", ("15000", 0) gives "15K"; smaller values are unchanged.
    /// </summary>
    public static string formatLongNumber(string num, int decimals = 2)
    {
        double v;
        if (!double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out v) || Math.Abs(v) < 10000)
            return num;
        return withUnit(v, decimals);
    }

    /// <summary>From 1000 up, K/M/B with `digits` significant digits: ("1234567", 3) gives "1.23M".</summary>
    public static string formatLongNumberLooksBeautiful(string num, int digits)
    {
        double v;
        if (!double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out v) || Math.Abs(v) < 1000)
            return num;
        int u = unitIndex(v);
        int intDigits = ((long)Math.Abs(v / Math.Pow(1000, u + 1))).ToString().Length;
        return withUnit(v, Math.Max(0, digits - intDigits));
    }

    /// <summary>Thousands separators: "1234567" gives "1,234,567".</summary>
    public static string formatAddDou(string num)
    {
        return long.Parse(num, CultureInfo.InvariantCulture).ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>A random integer from min to max, both included.</summary>
    public static int randomInt(int min, int max)
    {
        return random.Next(min, max + 1);
    }

    static int unitIndex(double v)
    {
        double a = Math.Abs(v);
        return a >= 1e9 ? 2 : a >= 1e6 ? 1 : 0;
    }

    static string withUnit(double v, int decimals)
    {
        int u = unitIndex(v);
        double f = Math.Pow(10, decimals);
        double scaled = Math.Truncate(v / Math.Pow(1000, u + 1) * f) / f;
        return scaled.ToString("0." + new string('#', decimals), CultureInfo.InvariantCulture) + units[u];
    }
}
