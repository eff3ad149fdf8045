/*
 * Shows the special gun icon, with its glow, for the ship currently selected in the garage menu.
 * Both are hidden when the ship's SpecialGunId matches no entry in Database.SpecialGuns. The same
 * handler runs when the menu changes item and when the selected ship's stats change.
 */
using UnityEngine;

public class CurrentWeaponUI : MonoBehaviour
{
    public UnityEngine.UI.Image Image;
    public UnityEngine.UI.Image Glow;
    public WelbeVel.Garage.GarageMenu GarageMenu;

    protected GaragePlayer _garagePlayer;

    protected void OnEnable()
    {
        if(GarageMenu != null)
        {
            GarageMenu.OnItemChanged += OnItemChanged;
        }
    }

    protected void OnDisable()
    {
        if (GarageMenu != null)
        {
            GarageMenu.OnItemChanged -= OnItemChanged;
        }
    }

    protected void OnItemChanged()
    {
        // Unsubscribing from the previous ship first means only the current ship's stat changes
        // trigger a refresh, and rerunning this for the same ship never subscribes it twice.
        if (_garagePlayer != null)
        {
            _garagePlayer.OnShipStatsChanged -= OnItemChanged;
        }
        _garagePlayer = GarageMenu.CurrentItem;
        if (_garagePlayer != null)
        {
            _garagePlayer.OnShipStatsChanged += OnItemChanged;
            if (_garagePlayer != null)
            {
                string weaponID = _garagePlayer.ShipStats.SpecialGunId;
                SpecialGun specialGun = WelbeVel.Singleton<Database>.Instance.SpecialGuns.Find(a => a.ID == weaponID);
                if (specialGun != null)
                {
                    Glow.gameObject.SetActive(true);
                    Image.gameObject.SetActive(true);
                    Image.sprite = specialGun.Sprite.Value;
                }
                else
                {
                    Glow.gameObject.SetActive(false);
                    Image.gameObject.SetActive(false);
                }
            }

        }
    }
}
