/*
 * Maps each report onto a single Unity Analytics call and keeps no state, so the methods need no
 * setup and no call order.
 */
using System.Collections.Generic;

namespace WelbeVel.Analytics
{
	/// <summary>
	/// Sends the game's screens, events and purchases to Unity Analytics.
	/// </summary>
	public static class AnalyticsManager
	{
		public static void CreateScreen(string screenName)
		{
			// All screens share the one custom event "Screen" and differ only in its "name"
			// parameter.
			UnityEngine.Analytics.Analytics.CustomEvent("Screen", new Dictionary<string, object> { { "name", screenName } });
		}

		public static void CreateEvent(string category, string action)
		{
			// The category becomes the event's name, so each category is a separate event, with
			// the action as its only parameter.
			UnityEngine.Analytics.Analytics.CustomEvent(category, new Dictionary<string, object> { { "action", action } });
		}

		public static void Transaction(string productId, decimal amount, string currency)
		{
			UnityEngine.Analytics.Analytics.Transaction(productId, amount, currency);
		}
	}
}
