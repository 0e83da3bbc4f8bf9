// Stand-in for NGUI's UISprite: a widget showing a sprite of an atlas by name; "show" prints the name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField]
    private string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
