using UnityEngine;

/// <summary>
/// A tank shown in the garage: the player's ship of that ID with its saved skin, flag and special
/// gun, which the shop menus preview and change.
/// </summary>
public class GaragePlayer : CharacterShip
{
    public PlayerShipData PlayerShipData { get; protected set; }

    public override bool IsPlayerController
    {
        get
        {
            return true;
        }
    }

    protected override void InitializeShip(ShipObject obj)
    {
        PlayerShipData = (PlayerShipData)obj.ShipData;
        base.InitializeShip(obj);
        SpawnFlag();
        SetSkin(ShipStats.SkinId);
        SetSpecialGun(ShipStats.SpecialGunId);
    }

    /// <summary>
    /// Paints the model with the tank's skin of that ID; an unknown ID changes nothing.
    /// </summary>
    public void SetSkin(string id)
    {
        Skin skin = System.Array.Find(PlayerShipData.Skins, s => s.Id == id);
        if (skin == null)
        {
            return;
        }
        foreach (Renderer rend in shipModel.GetComponentsInChildren<Renderer>())
        {
            if (rend.GetComponent<Flag>() == null)
            {
                rend.material.mainTexture = skin.Texture;
            }
        }
    }

    /// <summary>
    /// Shows the flag of that ID on the model's flags without saving it.
    /// </summary>
    public void SetFlag(string id)
    {
        foreach (Flag flag in GetComponentsInChildren<Flag>())
        {
            flag.SetFlag(id);
        }
    }

    /// <summary>
    /// Puts the saved skin back on the model, undoing a preview.
    /// </summary>
    public void ResetAllMaterials()
    {
        SetSkin(ShipStats.SkinId);
    }
}
