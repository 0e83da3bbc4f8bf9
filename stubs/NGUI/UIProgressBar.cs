// Stand-in for NGUI's UIProgressBar: a bar filled to a value from 0 to 1.
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    [SerializeField]
    protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
