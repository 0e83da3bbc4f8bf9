// Stand-in for NGUI's UIRoot: marks the top object of a user interface; it scales nothing here.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
