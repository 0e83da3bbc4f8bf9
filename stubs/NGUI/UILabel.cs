// Stand-in for NGUI's UILabel: a text widget; the host's "show" prints its text.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField]
    private string mText = "";

    [SerializeField]
    private Color mEffectColor = Color.black;

    [SerializeField]
    private Font mTrueTypeFont;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    // The colour of the shadow or outline.
    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    public Font trueTypeFont
    {
        get { return mTrueTypeFont; }
        set { mTrueTypeFont = value; }
    }
}
