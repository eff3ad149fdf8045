/*
 * A collectible that acts on the first trigger entry. It works out whether its type is a special
 * power and fixes the value for known types, adds one to the Account's count for specials, and
 * reports type and value through EventManager.Pickup. It then flies its first child to the
 * collider's parent and destroys itself after playing its sound. pickedUp blocks repeat triggers
 * while the tween runs, and SetPickup sets the value and clears that flag.
 */
using WelbeVel.Audio;
using UnityEngine;
using WelbeVel;
using DG.Tweening;

public class Pickup : MonoBehaviour {

    #region Members
    public PickupType Type; //Define the spawned pickup type
    //Special spawn stuff
    SpecialType special; //Special type
    bool isSpecial; //Is it a special?
    //Audio
    public AudioClip PickupSound; //Sound the pup makes

    public float Value; //Defines the bp or supremacy amount
    #endregion

    #region Inherited
    private bool pickedUp;
    #endregion
    
	public void SetPickup(float value)
    {
        this.Value = value;
        pickedUp = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (pickedUp)
            return;

        // This overwrites Value for every listed type, so a value given through SetPickup survives
        // only for other types; for example, a Cash pickup set to 50 still reports 200.
        IsPickupSpecial();

        if (isSpecial) //Adds one to the count
        {
            WelbeVel.Singleton<Account>.Instance.SpecialPowerAmounts[special] += 1;
            WelbeVel.Singleton<Account>.Instance.AccountChanged();
        }

        EventManager.Pickup(Type, Value); //Notifies the event manager

        pickedUp = true;

        // The entering collider must have a parent transform, because its position is the tween's
        // destination.
        TweenToPosition(other.transform.parent.position);
    }

    void TweenToPosition(Vector3 pos)
    {
        // Only the first child moves, linearly over 0.35 seconds; the root object stays in place
        // until CompleteTween destroys it.
        transform.GetChild(0).DOMove(pos, 0.35f).SetEase(Ease.Linear).OnComplete(CompleteTween);
    }

    void CompleteTween()
    {
        if (PickupSound != null)
            WelbeVel.Singleton<AudioManager>.Instance.PlayOneShot(PickupSound, 1f,SoundType.FX);

        Destroy(this.gameObject);
    }

    void IsPickupSpecial()
    {
        // The flag is reset on each call, so a non-special type never keeps an earlier result.
        isSpecial = false;

        switch (Type)
        {
            case PickupType.Airstrike:
                special = SpecialType.Airstrike;
                isSpecial = true;
                Value = 1;
                break;
            case PickupType.Repair:
                special = SpecialType.Repair;
                isSpecial = true;
                Value = 1;
                break;
            case PickupType.Torpedo:
                special = SpecialType.Torpedo;
                isSpecial = true;
                Value = 1;
                break;
            case PickupType.Flamethrower:
                special = SpecialType.Flamethrower;
                isSpecial = true;
                Value = 1;
                break;
            case PickupType.Cash:
                Value = 200f;
                break;
            case PickupType.Gold:
                Value = 5f;
                break;
        }
    }

    void OnSpecialAmountReceived(SpecialType type, int amount)
    {
        type = special;
        amount = 1;
    }

}
