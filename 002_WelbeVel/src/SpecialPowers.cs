/*
 * Binds special power buttons to the account's stored charges. A button click raises a special
 * click event with amount 1. The handler here spends charges when enough remain, broadcasts the
 * use and signals an account change. That change runs OnChanged, which redraws every label with
 * its count and colour. Subscriptions follow enable and disable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.UI;

public class SpecialPowers : MonoBehaviour {

    public Color NormalColor = Color.white;
    public Color EmptyColor = Color.red;

    [System.Serializable]
    public class Power {
        public SpecialType Type;
        public UIButton Button;
        public Text Label;
        public GameObject Infinity;
        [HideInInspector]
        public int Amount;
    }

    /// <summary>
    /// Entries are configured per power; Start wires each Button and OnChanged redraws each Label.
    /// </summary>
    public List<Power> Specials = new List<Power>();

    // Use this for initialization
    void Start() {
        foreach (Power p in Specials) {
            var temptype = p.Type;
            // The type is copied before the lambda so each button sends its own power.
            p.Button.onClick.AddListener(()=>Onclick(temptype)); 

            // Shows the infinity marker on the flamethrower only when the current ship's tank
            // entry has that ID; the count label is still drawn as usual.
            if (p.Type == SpecialType.Flamethrower && Singleton<Database>.Instance.Tanks[Singleton<Account>.Instance.CurrentShipIndex].ID == "UK_Crocodile") {
                p.Infinity.SetActive(true);
            }
        }
    }


    protected void OnEnable() {
        Singleton<Account>.Instance.OnChanged += OnChanged;
        EventManager.OnSpecialClick += OnSpecialClick;
        // Redraws at once so labels are correct on enable without waiting for an account change.
        OnChanged();
    }

    protected void OnDisable() {
        Singleton<Account>.Instance.OnChanged -= OnChanged;
        EventManager.OnSpecialClick -= OnSpecialClick;
    }

    private void Onclick(SpecialType type) {
        EventManager.SpecialClicked( type,1);
    }

    /// <summary>
    /// Spends the charges and uses the power; with too few charges nothing happens. The labels are
    /// redrawn after the use, so a power that refuses and refunds its charge shows it back.
    /// </summary>
    void OnSpecialClick(SpecialType type, int amount) {
        if (Singleton<Account>.Instance.SpecialPowerAmounts[type] >= amount) {
            Singleton<Account>.Instance.SpecialPowerAmounts[type] -= amount;
            EventManager.SpecialUsed(type, amount);
            Singleton<Account>.Instance.AccountChanged();
        }
    }

    void OnSpecialAmountReceived(SpecialType type, int amount) {
        Debug.Log("Special recieved: " + type);

        var power = Specials.Find(x => x.Type == type);
        if (power != null) {
            power.Amount = amount;
            power.Label.text = amount.ToString();
            power.Label.color = amount != 0 ? Color.white : Color.red;
            Singleton<Account>.Instance.AccountChanged();
        }
    }

    /// <summary>
    /// Types missing from the account's amounts show "0" in EmptyColor; a stored count shows
    /// NormalColor only when above zero.
    /// </summary>
    private void OnChanged() {
        foreach (Power p in Specials) {
            if (Singleton<Account>.Instance.SpecialPowerAmounts.ContainsKey(p.Type)) {
                int amount = Singleton<Account>.Instance.SpecialPowerAmounts[p.Type];
                p.Label.text = amount.ToString();
                p.Label.color = amount > 0 ? NormalColor : EmptyColor;
            }
            else {
                p.Label.text = "0";
                p.Label.color = EmptyColor;
            }
        }
    }
}
