/*
 * Moves the object to the UI camera's last touch world position every frame.
 */
using UnityEngine;

/// <summary>
/// 拖动时跟随手指（触摸点）移动
/// </summary>
public class FollowFinger : MonoBehaviour
{
    void Update()
    {
        transform.position = UICamera.lastWorldPosition;
    }
}
