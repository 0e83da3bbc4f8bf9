// Stand-in for NGUI's UIWidget: the base of what is drawn (labels, sprites, textures): colour, size, depth.
using UnityEngine;

public class UIWidget : UIRect
{
    [SerializeField]
    protected Color mColor = Color.white;

    [SerializeField]
    protected int mWidth = 100;

    [SerializeField]
    protected int mHeight = 100;

    [SerializeField]
    protected int mDepth;

    private UIDrawCall mDrawCall;

    // The batch that its panel draws the widget in: none until the widget sits under a panel and has a
    // material or texture to draw. Here each such widget is a batch of its own, queued by its depth after
    // the panel's starting render queue.
    public UIDrawCall drawCall
    {
        get
        {
            UIPanel panel = GetComponentInParent<UIPanel>();
            if (panel == null || material == null && mainTexture == null)
            {
                return null;
            }
            if (mDrawCall == null)
            {
                mDrawCall = new UIDrawCall();
            }
            mDrawCall.finalRenderQueue = panel.startingRenderQueue + mDepth;
            return mDrawCall;
        }
    }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public virtual Material material
    {
        get { return null; }
        set { }
    }

    public virtual Texture mainTexture
    {
        get { return null; }
        set { }
    }

    public virtual void MakePixelPerfect()
    {
    }
}
