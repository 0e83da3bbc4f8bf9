/*
 * Six grades A to F numbered 1 to 6; default value 0 matches none.
 */
using UnityEngine;

public enum ExpRare
{
	A = 1,
	B,
	C,
	D,
	E,
	F
}
