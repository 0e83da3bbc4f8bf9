// Stand-in for NGUI's UIAtlas: the sprite sheet that sprites take their images from; only its name is read.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
