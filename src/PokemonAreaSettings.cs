/*
 * Returns the current UTC time as whole seconds since the Unix epoch, with fractions truncated.
 */
using System;

/// <summary>
/// 区域设置：取当前时间戳（秒）
/// </summary>
public class PokemonAreaSettings
{
    public long GetStampTime()
    {
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }
}
