// Stand-in for NGUI's UISprite: a widget showing a sprite of an atlas by name; "show" prints the name. The atlas
// is an asset, not an object of the scene, so it is not filled in as a serialized field: it is null until set.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField]
    private string mSpriteName = "";

    [SerializeField]
    private float mFillAmount = 1f;

    private UIAtlas mAtlas;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
