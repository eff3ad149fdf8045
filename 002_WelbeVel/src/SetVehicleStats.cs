using UnityEngine;

/// <summary>
/// Turns a ship's stat factors (0 to 1, from its upgrades and commander) into real values, each
/// a lerp over the range set here: damage, armour and the speed the ship sails at.
/// </summary>
public class SetVehicleStats : MonoBehaviour
{
    public Vector2 PrimaryDamage = new Vector2(50f, 200f);
    public Vector2 AutomaticDamage = new Vector2(5f, 20f);
    public Vector2 Armor = new Vector2(500f, 2000f);
    public Vector2 Speed = new Vector2(10f, 30f);

    public float GetPrimaryDamage(float factor)
    {
        return Mathf.Lerp(PrimaryDamage.x, PrimaryDamage.y, factor);
    }

    public float GetAutomaticDamage(float factor)
    {
        return Mathf.Lerp(AutomaticDamage.x, AutomaticDamage.y, factor);
    }

    public float GetArmor(float factor)
    {
        return Mathf.Lerp(Armor.x, Armor.y, factor);
    }

    /// <summary>
    /// Sets the ship's top speed, and the vehicle controller's forward maximum with it, so the
    /// speed it reports reads as a fraction of that top speed.
    /// </summary>
    public void PassVehicleSpeed(float factor)
    {
        float speed = Mathf.Lerp(Speed.x, Speed.y, factor);
        GetComponent<Ship>().Speed = speed;
        EVP.VehicleController controller = GetComponent<EVP.VehicleController>();
        if (controller != null)
        {
            controller.maxSpeedForward = speed;
        }
    }
}
