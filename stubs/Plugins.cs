// Stand-ins for plug-ins that cannot run here: Android billing (the store answers unpaid; only a test's own
// call adds a purchase) and the Chartboost ad object's component, which logs each ad asked for.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidPurchases
{
	internal static HashSet<string> purchased = new HashSet<string>();

	public static void Load()
	{
	}

	public static bool HasPurchased(string item)
	{
		return purchased.Contains(item);
	}
}

public class ChartboostAds : MonoBehaviour
{
	void ShowChartboostAd()
	{
		Debug.Log("Chartboost ad shown");
	}

	void ShowChartboostAd_invoked()
	{
		ShowChartboostAd();
	}
}
