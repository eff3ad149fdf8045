/*
 * While enabled, tags purchase analytics with this offer type and its shown count; disabling
 * resets the tag to GUI.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Analytics;

public class SetAnalyticsPurchaseLocation : MonoBehaviour
{
	public string SpecialOfferType;

	void OnEnable ()
	{
        AnalyticsFacilitator.IAPLocation = SpecialOfferType + " Special Offer, " + Account.Instance.SpecialOfferShownCounter+" times shown";

    }
    void OnDisable()
    {
        AnalyticsFacilitator.IAPLocation = "GUI";

    }
}
