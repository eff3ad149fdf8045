/*
 * Sends a purchase analytics event whose text joins the bought ID with the purchase location held
 * in the shared static IAPLocation.
 */
using WelbeVel.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine;
using WelbeVel;

public class AnalyticsFacilitator
{
	public static string IAPLocation;

	static readonly string [] ignoreScenes = new string []{"StartUpScene","GUI","Essentials","VictoryAnimation"};

	public static void LogPurchase(string ID)
	{
        AnalyticsManager.CreateEvent("Purchases", "Bought " + ID + " from: " + IAPLocation);
    }

}
