/*
 * Seven actions numbered 0 to 6, Skill first and Pass last.
 */
using UnityEngine;

public enum MainAction
{
    Skill = 0,
    Capture,
    Item,
    Escape,
    Switch,
    Enter,
    Pass
}
