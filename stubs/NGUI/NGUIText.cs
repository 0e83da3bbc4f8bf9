// Stand-in for NGUI's NGUIText: the colour codes of NGUI's text markup ([rrggbb]...[-]).
using UnityEngine;

public static class NGUIText
{
    // The colour as six hex digits, as the markup writes it.
    public static string EncodeColor24(Color c)
    {
        int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
        int g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
        int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
        return (r << 16 | g << 8 | b).ToString("X6");
    }

    // The colour written as six hex digits in the text from the offset on.
    public static Color ParseColor24(string text, int offset)
    {
        int r = HexToDecimal(text[offset]) << 4 | HexToDecimal(text[offset + 1]);
        int g = HexToDecimal(text[offset + 2]) << 4 | HexToDecimal(text[offset + 3]);
        int b = HexToDecimal(text[offset + 4]) << 4 | HexToDecimal(text[offset + 5]);
        float f = 1f / 255f;
        return new Color(f * r, f * g, f * b);
    }

    private static int HexToDecimal(char ch)
    {
        if (ch >= '0' && ch <= '9')
        {
            return ch - '0';
        }
        if (ch >= 'a' && ch <= 'f')
        {
            return ch - 'a' + 10;
        }
        if (ch >= 'A' && ch <= 'F')
        {
            return ch - 'A' + 10;
        }
        return 0xF;
    }
}
