/*
 * Shop card for the commander at a fixed index. Awake draws the stats once, writes both prices
 * onto the purchase buttons and wires purchase and select clicks. While the card is enabled, it
 * follows the Account's OnChanged event to refresh the selection marker and the lock state. A
 * purchase calls Account.PurchaseItem and unlocks the commander only when that call returns true.
 */
using UnityEngine;
using WelbeVel;
using UnityEngine.UI;
using WelbeVel.UI;
using WelbeVel.Utility;

public class CommanderUI : CommanderBase
{

  public Image Selected;

  [Space] public UIButton HardCurrencyButton;
  public UIButton SoftCurrencyButton;
  public UIButton SelectButton;

  void Awake()
  {
    SetCommanderUI(CommanderData);

    if (HardCurrencyButton != null)
    {
      HardCurrencyButton.Text.text = CommanderData.HardCurrency.ToString();
      HardCurrencyButton.onClick.AddListener(() => { PurchaseCommander(CurrencyType.HardCurrency); });
    }

    if (SoftCurrencyButton != null)
    {
      // The soft price is shown through ConvertToMoney, while the hard price is shown as the raw
      // number.
      SoftCurrencyButton.Text.text = CommanderData.SoftCurrency.ConvertToMoney().ToString();
      SoftCurrencyButton.onClick.AddListener(() => { PurchaseCommander(CurrencyType.SoftCurrency); });
    }

    if (SelectButton != null)
    {
      SelectButton.onClick.AddListener(OnSelect);
    }
  }

  protected void OnEnable()
  {
    Singleton<Account>.Instance.OnChanged += OnAccountChanged;
    // Refreshes right away, because account changes made while the card was disabled were not
    // observed.
    OnAccountChanged();
  }

  protected void OnDisable()
  {
    // Unsubscribes so the singleton Account holds no handler for a disabled card.
    Singleton<Account>.Instance.OnChanged -= OnAccountChanged;
  }

  protected void OnAccountChanged()
  {
    if (Selected != null)
    {
      Selected.gameObject.SetActive(Singleton<Account>.Instance.CurrentCommandorIndex == index);
    }

    // A commander not marked Locked always counts as owned. A locked one counts as owned only when
    // the account contains this index.
    if (CommanderData.Locked)
    {
      UnLocked(Singleton<Account>.Instance.ContainsCommandor(index), CommanderData);
    }
    else
    {
      UnLocked(true, CommanderData);
    }
  }

  protected override void UnLocked(bool value, CommanderDataObject commanderData)
  {
    base.UnLocked(value, commanderData);

    if (SelectButton != null)
    {
      // The select button works only for an owned commander.
      SelectButton.Interactable = value;
    }

    if (HardCurrencyButton != null)
    {
      // A price button appears only while the commander is not owned and has a nonzero price in
      // that currency. A price of 0 hides that option.
      HardCurrencyButton.gameObject.SetActive(!value && CommanderData.HardCurrency != 0);
    }

    if (SoftCurrencyButton != null)
    {
      SoftCurrencyButton.gameObject.SetActive(!value && CommanderData.SoftCurrency != 0);
    }
  }

  protected void OnSelect()
  {
    Singleton<Account>.Instance.CurrentCommandorIndex = index;
  }

  protected void PurchaseCommander(CurrencyType currencyType)
  {
    // Charges the price that matches the chosen currency. The commander is unlocked only if
    // PurchaseItem reports success.
    if (Singleton<Account>.Instance.PurchaseItem(currencyType == CurrencyType.SoftCurrency ? CommanderData.SoftCurrency : CommanderData.HardCurrency, currencyType))
    {
      Singleton<Account>.Instance.UnlockCommandor(index);
    }
  }
}
