/*
 * Two delegate types, both taking no arguments and returning nothing.
 */
using UnityEngine;

public delegate void InfoDelegate();
public delegate void ErrorEventDelegate();
