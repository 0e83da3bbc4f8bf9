/*
 * Door-plate panel whose label text and alpha-tween finish callback are set together.
 */
using UnityEngine;
using System;

public class Panel_DoorPlateShow : UISingleton<Panel_DoorPlateShow>
{
    [SerializeField]
    private UILabel  lab;
    public UISprite root_sp;
    public TweenAlpha ta;
    public TweenPosition tp;
    public void SetLab(string content, Action callBack)
    {
        lab.text = content;

        // Runs callBack when the alpha tween finishes, so both callers hide the panel there.
        ta.SetOnFinished(callBack.Invoke);
    }

    //重置
    public void Reset()
    {
        ta.ResetToBeginning();
        tp.ResetToBeginning();
    }
}
