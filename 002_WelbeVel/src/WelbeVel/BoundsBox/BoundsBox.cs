using UnityEngine;

namespace WelbeVel.BoundsBox
{
	/// <summary>
	/// A box around a target, in its local space, so that guns and rockets aim at the nearest part
	/// of a long ship rather than at its pivot.
	/// </summary>
	public class BoundsBox : MonoBehaviour
	{
		public Vector3 Center;
		public Vector3 Size = Vector3.one;

		/// <summary>
		/// The point of the box nearest to position, in world space; position itself when it lies inside.
		/// </summary>
		public Vector3 ClosestPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position) - Center;
			Vector3 half = Size * 0.5f;
			local = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
			return transform.TransformPoint(local + Center);
		}
	}
}
