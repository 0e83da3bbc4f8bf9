/*
 * Three playback modes: Once 0, Loop 1, PingPong 2.
 */
using UnityEngine;

public enum PlayStyle
{
    Once, Loop, PingPong
};
