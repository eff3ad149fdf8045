/// <summary>
/// The weapon of a special power; its damage is set once from the ship's primary damage.
/// </summary>
public class SpecialFireable : Fireable
{
    public void InitializeSpecial(float specialDamage)
    {
        damage = specialDamage;
    }
}
