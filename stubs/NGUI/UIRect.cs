// Stand-in for NGUI's UIRect: the base of NGUI's widgets and panels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    // NGUI places an anchored rectangle against its anchors here; nothing is anchored in the stand-in.
    public void UpdateAnchors()
    {
    }
}
