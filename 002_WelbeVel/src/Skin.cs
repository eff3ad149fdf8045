using System;
using WelbeVel.Utility;

/// <summary>
/// A paint job of a tank, bought with gold.
/// </summary>
[Serializable]
public class Skin
{
	public string Id;
	public SpriteReference Sprite;
	/// <summary>The texture the tank's model is painted with.</summary>
	public UnityEngine.Texture Texture;
	public int Cost;
}
