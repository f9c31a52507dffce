using System;

public class DateTimeUtil
{
    /// <summary>
    /// Seconds since 1970-01-01 UTC, with the fraction.
    /// </summary>
    public static double UnixTimeSeconds
    {
        get { return (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds; }
    }
}
