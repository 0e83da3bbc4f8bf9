// Stand-in for NGUI's UITexture: a widget showing a texture; "show" prints the texture's name.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [SerializeField]
    private Texture mTexture;

    [SerializeField]
    private Material mMat;

    public override Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public override Material material
    {
        get { return mMat; }
        set { mMat = value; }
    }

    public override void MakePixelPerfect()
    {
        if (mTexture != null)
        {
            width = mTexture.width;
            height = mTexture.height;
        }
    }
}
