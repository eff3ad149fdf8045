using UnityEngine;

/// <summary>
/// Something dropped or fired that keeps moving along the direction it is given.
/// </summary>
public interface IDirectionMover
{
	Vector3 Direction { get; set; }
}
