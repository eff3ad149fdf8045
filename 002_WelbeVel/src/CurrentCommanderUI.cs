/*
 * Shows whichever commander the account has selected. Each time the account changes while this is
 * enabled, it re-reads the selected index and redraws the lock state and the stats.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.UI;

public class CurrentCommanderUI : CommanderBase
{
	protected void OnEnable ()
	{
    Singleton<Account>.Instance.OnChanged += OnAccountChanged;
    OnAccountChanged();
	}

  protected void OnDisable()
  {
    Singleton<Account>.Instance.OnChanged -= OnAccountChanged;
  }

  protected void OnAccountChanged()
  {
    // Index must be updated before CommanderData is read, because that property looks the entry up
    // by index.
    index = Singleton<Account>.Instance.CurrentCommandorIndex;

    if (CommanderData.Locked)
    {
      UnLocked(Singleton<Account>.Instance.ContainsCommandor(index), CommanderData);
    }
    else
    {
      UnLocked(true, CommanderData);
    }

    SetCommanderUI(CommanderData);
  }
}
