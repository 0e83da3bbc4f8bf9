// Stand-in for NGUI's UISlider: a progress bar that the player drags (the value is set here).
using UnityEngine;

public class UISlider : UIProgressBar
{
}
