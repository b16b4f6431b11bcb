/*
 * Names seven screen anchor positions where an ad can be placed.
 */
using UnityEngine;

public enum MobclixAdPlacement
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}
