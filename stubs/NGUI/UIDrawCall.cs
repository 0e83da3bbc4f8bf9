// Stand-in for NGUI's UIDrawCall: the batch a widget is drawn in. Nothing is drawn here, so no widget has one.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public int finalRenderQueue;
}
