/*
 * Offers a rewarded video when the ship is destroyed: finishing it logs analytics, raises
 * EmergencyRepairShip through EventManager and closes the menu.
 */
using UnityEngine;
using UnityEngine.UI;

using WelbeVel.UI;
using WelbeVel.Analytics;

public class EmergencyRepair : MonoBehaviour
{
	public void WatchAd()
	{
        Debug.Log("+++ Video==============> 1");

        VideoAdHandler.Instance.ShowRewardVideo(OnAdComplete);
	}

	private void OnAdComplete()
	{
		WelbeVel.Analytics.AnalyticsManager.CreateEvent("VideoRewards", "Endless Emergency Repair");

		LoadInScenes.Instance.ShowAdvertisement = false;
		EventManager.EmergencyRepairShip();
		MenuManager.Instance.CloseMenu("EmergencyRepair");
	}

	/// <summary>
	/// Declining reports the kill, closes the menu and plays the death on any PlayerHealth found.
	/// </summary>
	public void Close()
	{
		EventManager.PlayerKilled();
		MenuManager.Instance.CloseMenu("EmergencyRepair");

		PlayerHealth player = FindObjectOfType<PlayerHealth>();
		if(player != null)
		{
			player.PlayDeath();
		}
	}

}
