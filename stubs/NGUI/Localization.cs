// Stand-in for NGUI's Localization: the game's texts by key. No localization file exists here, so Get
// returns the key itself, as NGUI does for a key it does not know.
using System.Collections.Generic;

public static class Localization
{
    private static readonly Dictionary<string, string> s_Texts = new Dictionary<string, string>();

    public static string Get(string key)
    {
        string text;
        return key != null && s_Texts.TryGetValue(key, out text) ? text : key;
    }
}
