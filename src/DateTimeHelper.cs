/*
 * Produces millisecond Unix timestamps as strings, either from the local clock or by asking a
 * remote time service through HttpManager.
 */
using System;

/// <summary>
/// 时间戳：本机的毫秒时间戳，或从时间服务器取的（"0=毫秒数"）
/// </summary>
public static class DateTimeHelper
{
    public const string TimeUrl = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1";

    /// <summary>
    /// Request timeout in milliseconds, handed to HttpManager.
    /// </summary>
    private const int TimeoutMs = 3000;

    /// <summary>
    /// 本机时间的毫秒时间戳（1970 年起）
    /// </summary>
    public static string GetTimeStamp()
    {
        // Whole milliseconds since the Unix epoch in UTC, with the fraction dropped; one second
        // after the epoch gives "1000".
        return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString();
    }

    /// <summary>
    /// 向时间服务器取时间，回调 "0=毫秒数"；取不到时回调 null
    /// </summary>
    public static void GetTimeStamp(Action<string> callback)
    {
        HttpManager.Instance.SendRequest(TimeUrl, TimeoutMs, callback);
    }
}
