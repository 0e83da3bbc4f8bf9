/*
 * Expands a localization key into NGUI-formatted text: name placeholders in the looked-up text are
 * replaced, then the text is split on '#' so that segments starting with 'k' are looked up and
 * coloured in turn. The Color overloads wrap the result in a colour tag.
 */
using System.Text;
using UnityEngine;

public static class LocalizationEx
{
    /// <summary>
    /// default text color format (nglocalization.Color.Gray001)
    /// </summary>
    public const string DFormat = "[3f2a2a]{0}[-]";

    private const string PNameKey = "#1#";
    private const string RNameKey = "#2#";
    private const string SNameKey = "#3#";

    private const string PNameFormat = "[ec3cca]{0}[-]";
    private const string RNameFormat = "[ec3cca]{0}[-]";
    private const string NNameFormat = "[ec3cca]{0}[-]";

    public static string Get(string key)
    {
        string str = Localization.Get(key);
        if (string.IsNullOrEmpty(str))
            return string.Empty;

        StringBuilder builder = new StringBuilder(str);
        // #1# and #2# become coloured player and rival names; #3# becomes one of two localized
        // strings chosen by player type, without colour.
        builder.Replace(PNameKey, string.Format(PNameFormat, DataManager.I.currData.playerName)).Replace(RNameKey, string.Format(RNameFormat, DataManager.I.currData.rivalName)).Replace(SNameKey, DataManager.I.currData.mType == PlayerType.Boy ? Localization.Get("k5128") : Localization.Get("k5129"));

        str = builder.ToString();

        // Example: "see #k10# now" splits into "see ", "k10" and " now"; the middle part becomes
        // its coloured translation and the '#' signs are dropped.
        string[] strs = str.Split('#');
        builder = new StringBuilder();

        for (int i = 0, imax = strs.Length; i < imax; i++)
        {
            str = strs[i];
            if (string.IsNullOrEmpty(str))
                continue;
            if (str.StartsWith("k"))
            {
                builder.AppendFormat(NNameFormat, Localization.Get(str));
            }
            else
            {
                builder.Append(str);
            }
        }

        return builder.ToString();
    }

    public static string Get(Color c, string key)
    {
        return string.Format("[{0}]{1}[-]", NGUIText.EncodeColor24(c), Get(key));
    }

    public static string Get(Color c, string key, string extend)
    {
        return string.Format("[{0}]{1}{2}[-]", NGUIText.EncodeColor24(c), Get(key), extend);
    }

}
