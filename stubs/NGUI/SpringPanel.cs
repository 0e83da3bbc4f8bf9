// Stand-in for NGUI's SpringPanel: springs a scroll view's panel to a target position. No drag starts one
// here; the game only switches it off.
using UnityEngine;

/// <summary>
/// Empty, unlike NGUI's, which moves the panel toward its target each update.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
}
