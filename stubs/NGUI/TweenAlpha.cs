// Stand-in for NGUI's TweenAlpha: fades the widget on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;

    public float to = 1f;

    // Fades the object's widget from its present alpha to the given one.
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        UIWidget w = go.GetComponent<UIWidget>();
        comp.from = w != null ? w.alpha : 1f;
        comp.to = alpha;
        return comp;
    }

    protected override void OnUpdate(float factor)
    {
        // Only a widget fades; NGUI's also fades a panel.
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            Color c = w.color;
            c.a = from + factor * (to - from);
            w.color = c;
        }
    }
}
