using System;

// Unix time helpers (seconds since 1970-01-01 UTC).
public class FPDateUtils
{
    static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static long ConvertDateTimeInt(DateTime time)
    {
        return (long)(time.ToUniversalTime() - epoch).TotalSeconds;
    }

    /// <summary>Milliseconds since the epoch, used as a cache-busting value.</summary>
    public static long getTimeStamp(DateTime time)
    {
        return (long)(time.ToUniversalTime() - epoch).TotalMilliseconds;
    }

    /// <summary>Unix seconds as text to local "yyyy-MM-dd HH:mm:ss".</summary>
    public static string getTime1(string unixSeconds)
    {
        return epoch.AddSeconds(double.Parse(unixSeconds)).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
    }
}
