/*
 * Wraps Json.NET with its default settings; Deserialize and DeserializeNotEncrypt make the same
 * call and add no other step.
 */
using Newtonsoft.Json;

/// <summary>
/// JSON序列化工具
/// </summary>
public static class JCUtils
{
    public static string SerializeNotEncrypt(object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }

    public static T DeserializeNotEncrypt<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }

    public static T Deserialize<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }
}
