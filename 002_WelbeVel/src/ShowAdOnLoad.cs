/*
 * Holds serialized ad-zone and timeout settings; no methods read them.
 */
using UnityEngine;

public class ShowAdOnLoad : MonoBehaviour
{
	public string zoneID;

	private float _startTime;

	public bool useTimeout = true;

	public float timeoutDuration = 15f;

	public float yieldTime = 0.5f;
}
