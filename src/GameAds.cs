/*
 * Opens the full-version store listing with Application.OpenURL.
 */
using UnityEngine;

public class GameAds
{
	public static void BuyFullVersion()
	{
		Application.OpenURL("market://details?id=com.example.anb");
	}
}
