/*
 * Skin shop page built on CustomizationUI. Items are the current ship's Skins array, each priced
 * at its own Cost in hard currency, and unlocks are saved under UnlockedSkins. Previewing applies
 * a skin to the garage player without saving it; equipping stores SkinId, saves and redraws the
 * page. The skin with id Digital gets a free-skin ad icon while it is locked, and Start registers
 * unlockDigital as that skin's video-ad reward.
 */
using UnityEngine;
using WelbeVel.Analytics;
using WelbeVel.UI;

namespace WelbeVel.Customization {
    public class SkinUI : CustomizationUI {
        protected override string unLockSaveId
        {
            get { return "UnlockedSkins"; }
        }

        protected override string analyticsId {
            get { return "SkinShop"; }
        }

        /// <summary>
        /// Restores the saved skin on the current item, undoing any preview, after the base has
        /// run.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            if (_garageMenu != null && _garageMenu.CurrentItem != null)
            {
                _garageMenu.CurrentItem.SetSkin(_garageMenu.CurrentItem.ShipStats.SkinId);
            }
        }

        /// <summary>
        /// With no ship data, itemCount is 0 and every slot is hidden. Otherwise slot i shows skin
        /// GetIndex(i, index), priced from that skin's own Cost, and receives the same equipped,
        /// unlocked and locked state logic as the flag list.
        /// </summary>
        protected override void UpdateItems(int index, bool resetSelection = false)
        {
            base.UpdateItems(index,false);

            int itemCount = _playerShipData != null ? _playerShipData.Skins.Length : 0;
            for (int i = 0; i < ListItems.Length; i++)
            {
                int newIndex = GetIndex(i, index);
                SkinItem item = ListItems[i];

                if (newIndex < itemCount)
                {
                    item.gameObject.SetActive(true);

                    Skin skin = _playerShipData.Skins[newIndex];
                    bool unlocked = ItemUnlocked(skin.Id);

                    bool selected = _currentItemIndex == i;
                    bool equipped = skin.Id == SkinId(_garagePlayer.ShipStats.SkinId);

                    item.SetIcon(skin.Sprite.Value);
                    item.SetPrice(skin.Cost);
                    // On a reset the highlight follows the equipped skin; otherwise it stays on
                    // the slot at _currentItemIndex.
                    item.Selected.Invoke(resetSelection ? equipped : selected);
                    item.Equipped.Invoke(equipped);
                    // The Unlocked event receives true when the skin is still locked.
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
        /// Stores the skin id in ShipStats and saves before applying the skin, then redraws the
        /// page so the equipped slot switches to its Selected button.
        /// </summary>
        protected override void OnEquipClick(int index)
        {
            base.OnEquipClick(index);
            int newIndex = GetIndex(index);
            Skin skin = _playerShipData.Skins[newIndex];
            _garagePlayer.ShipStats.SkinId = skin.Id;
            _garagePlayer.Save();
            _garagePlayer.SetSkin(skin.Id);
            UpdateItems(_currentPageIndex);
        }

        /// <summary>
        /// Applies the skin to the player without saving it. BuyButton appears, showing that skin's
        /// Cost, only while the skin is locked.
        /// </summary>
        protected override void OnPreviewClick(int index)
        {
            base.OnPreviewClick(index);
            int newIndex = GetIndex(index);
            Skin skin = _playerShipData.Skins[newIndex];
            _garagePlayer.SetSkin(skin.Id);
            if (BuyButton != null)
            {
                Adunion4Unity.Instance.plusLog("SkinUI.OnPreviewClick,skinID== "+skin.Id+" ,IsUnlocked== "+ItemUnlocked (skin.Id));
                // Only the locked Digital skin shows the free-skin ad icon; previewing any other
                // skin hides the video icon.
                if (skin.Id == "Digital" && !ItemUnlocked (skin.Id)) {
                    Adunion4Unity.Instance.showFreeSkinIcon();
                }else {
                    Adunion4Unity.Instance.HiddenVideoIcon();
                }
                BuyButton.gameObject.SetActive(!ItemUnlocked(skin.Id));
                BuyButton.Text.text = skin.Cost.ToString();
            }
        }

        /// <summary>
        /// The base hides BuyButton before payment. On a successful hard-currency purchase the skin
        /// is unlocked, the ad icon is shown if the skin is Digital, and the skin is then equipped.
        /// </summary>
        protected override void OnBuyClick(int index)
        {
            Adunion4Unity.Instance.plusLog("OnBuyClick:index== " + index);
            base.OnBuyClick(index);
            int newIndex = GetIndex(index);
            Skin skin = _playerShipData.Skins[newIndex];
            if (Singleton<Account>.Instance.PurchaseItem(skin.Cost, CurrencyType.HardCurrency))
            {
                UnlockItem(skin.Id);
                if (skin.Id == "Digital") {
                    Adunion4Unity.Instance.showFreeSkinIcon();
                }
                OnEquipClick(index);
            }
        }

        protected override int CalcMaxPages()
        {
            // The last page index: 8 skins in 4 slots make 2 pages, so 1; a tank without skins
            // still shows one page.
            return Mathf.Max(Mathf.CeilToInt((float)(_playerShipData != null ? _playerShipData.Skins.Length : 0) / ListItems.Length) - 1, 0);
        }

        /// <summary>
        /// Unlocks Digital and then equips slot 1 of the current page, which means whatever skin
        /// that slot maps to on the page being shown.
        /// </summary>
        void unlockDigital(){
            UnlockItem("Digital");
            OnEquipClick (1);
        }

        /// <summary>
        /// Hands unlockDigital to the ad callback once the component starts, so a finished Digital
        /// video unlocks that skin.
        /// </summary>
        void Start()
        {
            AdVedioCallBack.Instance.SetDigitalSkin (unlockDigital);
        }
    }
}
