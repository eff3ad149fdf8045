/*
 * Flag shop page built on CustomizationUI. Items come from the Database singleton's Flags list,
 * each at the fixed FlagPrice in hard currency, and unlocks are saved under UnlockedFlags.
 * Previewing puts a flag on the garage player without saving it; equipping stores FlagId, saves
 * and redraws the page; disabling puts the saved flag back. Previewing a locked flag also
 * registers a video-ad callback that unlocks and equips it.
 */
using UnityEngine;
using WelbeVel.UI;
using System;

namespace WelbeVel.Customization
{
    public class FlagsUI : CustomizationUI
    {
        public int FlagPrice = 20;

        protected override string unLockSaveId
        {
            get { return "UnlockedFlags"; }
        }

        protected override string analyticsId {
            get {return "FlagsShop";}
        }

        /// <summary>
        /// base.Awake runs first, so the slots exist and unlocks are loaded before the database
        /// flags are initialized.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            Singleton<Database>.Instance.InitFlag(Singleton<Database>.Instance.Flags);
        }

        /// <summary>
        /// After the base restores the saved skin, this restores the saved flag as well, undoing
        /// any flag preview.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            if (_garagePlayer != null)
            {
                _garagePlayer.SetFlag(_garagePlayer.ShipStats.FlagId);
            }
        }

        /// <summary>
        /// Slot i shows flag GetIndex(i, index), and slots past the end of Flags are hidden. For
        /// example, 10 flags in 4 slots leave two slots hidden on the third page. Each visible slot
        /// gets Selected if its flag is equipped, Equip if it is unlocked, and Preview otherwise.
        /// resetSelection is handled here rather than passed to the base.
        /// </summary>
        protected override void UpdateItems(int index, bool resetSelection = false)
        {
            base.UpdateItems(index,false);

            int itemCount = Singleton<Database>.Instance.Flags.Count;
            for (int i = 0; i < ListItems.Length; i++)
            {
                int newIndex = GetIndex(i, index);
                SkinItem item = ListItems[i];

                if (newIndex < itemCount)
                {
                    item.gameObject.SetActive(true);

                    Database.Flag flag = Singleton<Database>.Instance.Flags[newIndex];
                    bool unlocked = ItemUnlocked(flag.ID);

                    bool selected = _currentItemIndex == i;
                    bool equipped = flag.ID == SkinId(_garagePlayer.ShipStats.FlagId);

                    item.SetIcon(flag.Icon);
                    item.SetPrice(FlagPrice);
                    // On a reset the highlight follows the equipped flag; otherwise it stays on
                    // the slot at _currentItemIndex.
                    item.Selected.Invoke(resetSelection ? equipped : selected);
                    item.Equipped.Invoke(equipped);
                    // The Unlocked event receives true when the flag is still locked.
                    item.Unlocked.Invoke(!unlocked);

                    if (equipped)
                    {
                        item.SetState(SkinItem.ButtonLocked.Selected);
                        if (resetSelection)
                        {
                            _currentItemIndex = i;
                        }
                    }
                    else
                    {
                        if (unlocked)
                        {
                            item.SetState(SkinItem.ButtonLocked.Equip);
                        }
                        else
                        {
                            item.SetState(SkinItem.ButtonLocked.Preview);
                        }
                    }
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The slot index maps through the current page. Only when the hard-currency payment of
        /// FlagPrice succeeds is the flag unlocked and then equipped through OnEquipClick.
        /// </summary>
        protected override void OnBuyClick(int index)
        {
            base.OnBuyClick(index);
            if (Singleton<Account>.Instance.PurchaseItem(FlagPrice, CurrencyType.HardCurrency))
            {
                int newIndex = GetIndex(index);
                Database.Flag flag = Singleton<Database>.Instance.Flags[newIndex];
                UnlockItem(flag.ID);

                OnEquipClick(index);
            }
        }

        /// <summary>
        /// Writes the flag id into ShipStats and saves before showing the flag, then redraws the
        /// page so the state buttons reflect the newly equipped flag.
        /// </summary>
        protected override void OnEquipClick(int index)
        {
            base.OnEquipClick(index);
            int newIndex = GetIndex(index);
            Database.Flag flag = Singleton<Database>.Instance.Flags[newIndex];
            _garagePlayer.ShipStats.FlagId = flag.ID;
            _garagePlayer.Save();
            _garagePlayer.SetFlag(flag.ID);
            UpdateItems(_currentPageIndex);
        }

        /// <summary>
        /// Shows the flag on the player without saving it. BuyButton appears, priced at FlagPrice,
        /// only while the flag is locked.
        /// </summary>
        protected override void OnPreviewClick(int index)
        {
            base.OnPreviewClick(index);
            int newIndex = GetIndex(index);
            Database.Flag flag = Singleton<Database>.Instance.Flags[newIndex];
            _garagePlayer.SetFlag(flag.ID);
            if (BuyButton != null)
            {
                if (!ItemUnlocked(flag.ID)) 
                {
                    Adunion4Unity.Instance.showFreeFlagIcon();
                    // A video of the free flag icon unlocks and equips this flag; the callback keeps
                    // this slot index and flag.
                    AdVedioCallBack.Instance.SetFreeFlag (() => {
                        UnlockItem (flag.ID);
                        OnEquipClick (index);
                    });
                } else {
                    Adunion4Unity.Instance.HiddenVideoIcon();
                }
                Adunion4Unity.Instance.plusLog("FlagsUI.OnPreviewClick,flagID== "+flag.ID+" ,IsUnlocked== "+ItemUnlocked (flag.ID));
                BuyButton.gameObject.SetActive(!ItemUnlocked(flag.ID));
                BuyButton.Text.text = FlagPrice.ToString();
            }
        }

        protected override int CalcMaxPages()
        {
            // The last page index: 10 flags in 4 slots make 3 pages, so 2.
            return Mathf.CeilToInt((float)Singleton<Database>.Instance.Flags.Count / ListItems.Length) - 1;
        }
    }
}
