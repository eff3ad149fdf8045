using System;
using UnityEngine;

/// <summary>
/// Where the garage camera stands for one tank: its place around the pivot and its field of view.
/// </summary>
[Serializable]
public class ShopCameraSettings
{
    public Vector3 Position = new Vector3(0, 3, -10);
    public float FieldOfView = 60;
}
