// Stand-in for NGUI's UIRect: the base of NGUI's widgets and panels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
}
