// Stand-in for NGUI's UICamera: sends touch events to the objects under the finger. The host's commands send
// the events instead, so no touch has a position: the last one stays at the origin.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Vector3 lastWorldPosition = Vector3.zero;
}
