// Stand-in for NGUI's UIPanel: the group that its widgets are drawn in, with a draw depth and a clipping
// rectangle (baseClipRegion: centre and size, moved by clipOffset). Nothing is drawn or clipped here.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField]
    private int mDepth;

    [SerializeField]
    private Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

    [SerializeField]
    private Vector2 mClipOffset = Vector2.zero;

    // The render queue of the panel's first draw call.
    public int startingRenderQueue = 3000;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    // The corners of the clipped area in world space: bottom-left, top-left, top-right, bottom-right.
    public Vector3[] worldCorners
    {
        get
        {
            float cx = mClipRange.x + mClipOffset.x;
            float cy = mClipRange.y + mClipOffset.y;
            float hw = mClipRange.z * 0.5f;
            float hh = mClipRange.w * 0.5f;
            Vector3 origin = transform.position;
            return new[]
            {
                origin + new Vector3(cx - hw, cy - hh),
                origin + new Vector3(cx - hw, cy + hh),
                origin + new Vector3(cx + hw, cy + hh),
                origin + new Vector3(cx + hw, cy - hh)
            };
        }
    }
}
