using UnityEngine;

/// <summary>
/// The house-ads interstitial; its bundle id is sent with every house-ads request.
/// </summary>
public class vg_interstitial : MonoBehaviour
{
	public static string GBundleId;
}
