/*
 * Two enum members, skill1334 at 0 and skill1335 at 1.
 */
using UnityEngine;

public enum DarkSkill
{
	skill1334,
	skill1335
}
