/*
 * Names the two ad sizes that can be chosen.
 */
using UnityEngine;

public enum MobclixAndroidAd
{
	Size320x50,
	Size300x250
}
