// Stand-in for NGUI's TweenAlpha: fades the widget on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;

    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            Color c = w.color;
            c.a = from + factor * (to - from);
            w.color = c;
        }
    }
}
