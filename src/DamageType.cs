/*
 * Three damage kinds numbered from 1: Buff 1, Physical 2, Specific 3.
 */
using UnityEngine;

public enum DamageType
{
	Buff = 1,
	Physical,
	Specific,
}
