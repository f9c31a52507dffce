using System;

public class DateTimeUtil
{
    static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Seconds since 1970-01-01 UTC, with the fraction.
    /// </summary>
    public static double UnixTimeSpan
    {
        get { return (DateTime.UtcNow - UnixEpoch).TotalSeconds; }
    }
}
