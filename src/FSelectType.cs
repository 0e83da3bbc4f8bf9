/*
 * Five choices numbered 0 to 4, from Catch through Runaway.
 */
using UnityEngine;

public enum FSelectType
{
    Catch,
    Elves,
    Fight,
    Recover,
    Runaway
}
