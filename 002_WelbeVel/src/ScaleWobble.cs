using System;
using UnityEngine;

public class ScaleWobble : MonoBehaviour
{
	public float pulseScale;

	public Vector3 startScale;

	public float speed = 1f;

	private void Update()
	{
		Vector3 one = Vector3.one;
		// Unscaled time keeps the pulse going while paused. With startScale 1 and pulseScale 0.2,
		// each axis swings between 0.8 and 1.2.
		one.x = this.startScale.x + (float)(Math.Cos((double)(Time.unscaledTime * this.speed)) * (double)this.pulseScale);
		one.y = this.startScale.y + (float)(Math.Cos((double)(Time.unscaledTime * this.speed)) * (double)this.pulseScale);
		one.z = this.startScale.z + (float)(Math.Cos((double)(Time.unscaledTime * this.speed)) * (double)this.pulseScale);
		base.transform.localScale = one;
	}
}
