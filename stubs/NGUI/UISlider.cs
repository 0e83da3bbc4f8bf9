// Stand-in for NGUI's UISlider.
using UnityEngine;

public class UISlider : UIProgressBar
{
}
