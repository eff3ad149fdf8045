/*
 * Pulses the local scale every frame, adding the same cosine offset over unscaled time to each
 * axis of startScale.
 */
using System;
using UnityEngine;

public class ScaleWobble : MonoBehaviour
{
	public float pulseScale;

	public Vector3 startScale;

	public float speed = 1f;

	private void Update()
	{
		Vector3 scale = Vector3.one;
		// Unscaled time keeps the pulse running while timeScale is 0, and each axis swings between
		// startScale − pulseScale and startScale + pulseScale.
		scale.x = this.startScale.x + (float)(Math.Cos(Time.unscaledTime * this.speed) * this.pulseScale);
		scale.y = this.startScale.y + (float)(Math.Cos(Time.unscaledTime * this.speed) * this.pulseScale);
		scale.z = this.startScale.z + (float)(Math.Cos(Time.unscaledTime * this.speed) * this.pulseScale);
		base.transform.localScale = scale;
	}
}
