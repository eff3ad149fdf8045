/*
 * Shows how many of one special power the account holds, coloured EmptyColor at zero or below. It
 * listens for account changes only while enabled, and it refreshes as soon as it is enabled. That
 * way a count that changed while it was disabled is still shown correctly.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialPowerNotification : MonoBehaviour
{
    public Text NotificationText;
    public SpecialType SpecialType;
    public Color NormalColor = Color.white;
    public Color EmptyColor = Color.red;

    private void OnEnable()
    {
        Account.Instance.OnChanged += OnChanged;
        OnChanged();
    }

    private void OnDisable()
    {
        Account.Instance.OnChanged -= OnChanged;
    }

    void OnChanged()
    {
        if (NotificationText != null)
        {
            // A power with no entry is treated as empty: it shows "0" in EmptyColor, just as a
            // stored 0 or negative count would.
            if (Account.Instance.SpecialPowerAmounts.ContainsKey(SpecialType))
            {
                int amount = Account.Instance.SpecialPowerAmounts[SpecialType];
                NotificationText.text = amount.ToString();
                // A count of 3 shows "3" in NormalColor, and a count of 0 shows "0" in EmptyColor.
                NotificationText.color = amount <= 0 ? EmptyColor : NormalColor;
            }
            else
            {
                NotificationText.text = "0";
                NotificationText.color = EmptyColor;
            }
        }
    }
}
