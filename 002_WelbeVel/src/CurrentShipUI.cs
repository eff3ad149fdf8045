/*
 * Copies the garage's selected ship into the UI. On Start it takes the item selector registered as
 * "Shop" as a GarageMenu and subscribes to its item changes. It then fills each name text and flag
 * image from the current item's data.
 */
using UnityEngine;
using WelbeVel.Garage;
using WelbeVel;
using UnityEngine.UI;

public class CurrentShipUI : MonoBehaviour {

    public Text[] NameTexts;
    protected GarageMenu _garageMenu;
    public Image[] Flags;
	// Use this for initialization
	public void Start () 
    {
        // The as-cast yields null if the "Shop" instance is not a GarageMenu, and the next line
        // would then throw.
        _garageMenu = ItemSelect<GaragePlayer>.GetInstance("Shop") as GarageMenu;
        _garageMenu.OnItemChanged += OnItemChanged;
        OnItemChanged();
	}

    protected void OnItemChanged()
    {
        // With no current item, labels and flags keep what they last showed; null slots in either
        // array are skipped.
        if( _garageMenu.CurrentItem != null )
        {
            for( int i = 0; i < NameTexts.Length; i++ )
            {
                if( NameTexts[i] != null )
                {
                    NameTexts[i].text = _garageMenu.CurrentItem.Data.UIFriendlyName;
                }
            }

            for( int i = 0; i < Flags.Length; i++ )
            {
                if( Flags[i] != null )
                {
                    Flags[i].sprite = _garageMenu.CurrentItem.Data.UIFlag;
                }
            }
        }
    }
}
