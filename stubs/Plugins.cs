// Stand-ins for two plug-ins that cannot run here: the Android billing plug-in (AndroidPurchases: the store
// answers unpaid for every item, and only a test's own call adds a purchase) and the Chartboost ad plug-in
// (the component of its "ChartboostPersistentObject", which logs each ad it is asked for).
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
