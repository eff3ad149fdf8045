/*
 * Keeps a text label in step with one balance of the Account singleton. While enabled it listens
 * to Account.OnChanged and redraws on each change. It also draws once on enable, so the label is
 * correct before the first event arrives.
 */
using UnityEngine;
using WelbeVel;
using UnityEngine.UI;
using WelbeVel.Utility;

public class CurrencyUI : MonoBehaviour {

    public CurrencyType Currency;
    public Text CurrencyText;
	
    protected void OnEnable()
    {
        Account.Instance.OnChanged += OnChanged;
        OnChanged();
    }
	
    protected void OnDisable()
    {
        Account.Instance.OnChanged -= OnChanged;
    }

    protected void OnChanged()
    {
        if( CurrencyText != null )
        {
            CurrencyText.text = GetCurrency(Currency);
        }
    }

    /// <summary>
    /// Hard currency is shown as a plain number and soft currency through ConvertToMoney; any other
    /// type shows "0".
    /// </summary>
    protected string GetCurrency(CurrencyType currency)
    {
        switch( currency )
        {
            case CurrencyType.HardCurrency:
                return Account.Instance.HardCurrency.ToString();
            case CurrencyType.SoftCurrency:
                return UtilityFunctions.ConvertToMoney(Account.Instance.SoftCurrency);
        }

        return "0";
    }
}
