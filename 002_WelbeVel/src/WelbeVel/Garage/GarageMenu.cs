/*
 * Runs the garage ship picker on top of ItemSelect. It spawns one inactive GaragePlayer per shop
 * tank in the database. Showing an item updates the name label, the lock and price UI, the ship's
 * materials and the shop camera, and saves the index to Account. The two currency buttons call
 * BuyItemCurrency, which unlocks the ship through ItemPurchased only when Account accepts the
 * payment. Lock, IAP-only and daily-reward state reach the scene through the serializable
 * BoolEvents that LockedEvent fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System;
using WelbeVel.Utility;
using WelbeVel.UI;

namespace WelbeVel.Garage
{
    public class GarageMenu : ItemSelect<GaragePlayer>
    {
        public GameObject BoatPrefab;
        public Text ItemName;
        public UpgradeItemUI[] UpgradeItemUI;
        public ShopCamera ShopCamera;

        [Header("Buttons")]
        public UIButton HardCurrencyButton;
        public UIButton SoftCurrencyButton;

        [Header("Menus")]
        [MenuName]
        public string ShopMenu;

        [Header("Event")]
        public BoolEvent ItemUnlocked;
        public BoolEvent Itemlocked;
        public BoolEvent IAPOnly;
        public BoolEvent IAPOnlyInvert;
        public BoolEvent DailyRewards;

        /// <summary>
        /// Static, so the count survives repeated loads of this menu for the life of the process;
        /// it starts at 1 and each Start adds one.
        /// </summary>
        private static int _menuLoadCount = 1;
        [SerializeField]
        private GameObject AdOffer;
        protected override void Start()
        {
            // Set before base.Start runs, so anything base.Start does with the current index
            // starts from the ship saved on Account.
            _currentItemIndex = Singleton<Account>.Instance.CurrentShipIndex;
            base.Start();

            if (Singleton<LoadInScenes>.Instance != null && Singleton<LoadInScenes>.Instance.ShowMissionScreen)
            {
                Singleton<LoadInScenes>.Instance.ShowMissionScreen = false;
                MenuManager.Instance.OpenMenu("Missions", true, true);
            }
            _menuLoadCount++;

            // The ad offer shows on every third Start. The first Start makes the count 2 and hides
            // it, the second makes it 3 and shows it, then it shows again at 6, 9 and so on.
            AdOffer.SetActive(_menuLoadCount % 3 == 0);

        }

        protected override void Update()
        {
            base.Update();
        }

        protected override void Awake()
        {
            base.Awake();
            if (HardCurrencyButton != null)
            {
                HardCurrencyButton.onClick.AddListener(() => BuyItemCurrency(CurrencyType.HardCurrency));
            }
            if (SoftCurrencyButton != null)
            {
                SoftCurrencyButton.onClick.AddListener(() => BuyItemCurrency(CurrencyType.SoftCurrency));
            }
        }

        protected override List<GaragePlayer> SpawnShopItems()
        {
            List<GaragePlayer> players = new List<GaragePlayer>();
            foreach (Database.Tank playerShipData in Singleton<Database>.Instance.Tanks)
            {
                // Tanks not marked as shop items are skipped, so item indices follow this filtered
                // order and can differ from positions in Database.Tanks.
                if (!playerShipData.ShopItem)
                {
                    continue;
                }

                    // Each ship is named by its ID, made kinematic, placed at ItemParent's origin
                    // with no local rotation, and deactivated until shown.
                    GameObject newItem = Instantiate(BoatPrefab, ItemParent);
                    newItem.name = playerShipData.ID;
                    GaragePlayer garagePlayer = newItem.GetComponent<GaragePlayer>();
                garagePlayer.Rigidbody.isKinematic = true;
                    garagePlayer.SpawnShip(playerShipData.ID);
                    newItem.transform.localRotation = Quaternion.identity;
                    newItem.transform.localPosition = Vector3.zero;
                    newItem.SetActive(false);
                    players.Add(garagePlayer);
            }
            return players;
        }

        protected override void ShowItem(int index)
        {
            base.ShowItem(index);
            GaragePlayer player = Items[index];
            if (ItemName != null)
            {
                ItemName.text = player.Data.UIFriendlyName;
            }
            Adunion4Unity.Instance.plusLog("Garagemenu.showItem== " + index + " ,T90 State String?== " + SecurePlayerPrefs.GetString("T90_Stats", ""));
            // LockedEvent takes the locked state, so Unlocked is negated here.
            LockedEvent(!player.ShipStats.Unlocked, player.PlayerShipData.IAPOnly, player.PlayerShipData.DailyRewards);
            SetPurchaseButtons();

            player.ResetAllMaterials();
            if (ShopCamera != null)
            {
                ShopCamera.SetCameraSettings(player.PlayerShipData.ShopCameraSettings);
            }

            // Storing the index here is what lets the next Start reopen on the last viewed ship.
            Singleton<Account>.Instance.CurrentShipIndex = index;
        }

        protected void SetPurchaseButtons()
        {
            if (HardCurrencyButton != null)
            {
                // Both price buttons are visible only while the current ship is locked; the soft
                // price goes through ConvertToMoney, and the hard price is shown as a plain
                // number.
                HardCurrencyButton.gameObject.SetActive(!CurrentItem.ShipStats.Unlocked);
                HardCurrencyButton.Text.text = CurrentItem.PlayerShipData.HardCurrency.ToString();
            }
            if (SoftCurrencyButton != null)
            {
                SoftCurrencyButton.gameObject.SetActive(!CurrentItem.ShipStats.Unlocked);
                SoftCurrencyButton.Text.text = UtilityFunctions.ConvertToMoney(CurrentItem.PlayerShipData.SoftCurrency).ToString();
            }
        }

        public void BuyItemCurrency(CurrencyType currencyType)
        {
            GaragePlayer player = Items[CurrentItemIndex];
            // The cost is read from the ship's data for the chosen currency, and the ship is
            // unlocked only if Account.PurchaseItem reports success.
            int cost = (currencyType == CurrencyType.SoftCurrency) ? player.PlayerShipData.SoftCurrency : player.PlayerShipData.HardCurrency;
            if (Singleton<Account>.Instance.PurchaseItem(cost, currencyType))
            {
                ItemPurchased(CurrentItemIndex);
            }
        }

        public void ItemPurchased(int value)
        {
            Adunion4Unity.Instance.plusLog("GarageMenu.ItemPurchased,id== " + value);
            GaragePlayer player = Items[value];
            // The stats are loaded before the unlock flag is set and saved.
            player.Load();
            player.ShipStats.Unlocked = true;
            player.Save();
            player.ResetAllMaterials();
            // The lock and price UI is refreshed only when the bought ship is the one on screen;
            // for any index above 0, the free tank icon is also shown if MainMenu is the open
            // menu.
            if (value == _currentItemIndex)
            {
                LockedEvent(false,false,false);
                SetPurchaseButtons();
            }
            if (value > 0)
            {
                if (WelbeVel.UI.MenuManager.Instance.GetCurrentMenu().Name == "MainMenu")
                {
                    Adunion4Unity.Instance.showFreeTankIcon();
                }
            }
        }

        /// <summary>
        /// value is the locked state. For daily-reward ships, IAPOnly is always false and
        /// IAPOnlyInvert follows !value; otherwise IAPOnly gets shopOnly and IAPOnlyInvert gets its
        /// negation. ItemUnlocked, Itemlocked and DailyRewards fire the same way in both cases.
        /// </summary>
        protected void LockedEvent(bool value, bool shopOnly, bool dailyRewards)
        {
            if (dailyRewards)
            {
                if (ItemUnlocked != null)
                {
                    ItemUnlocked.Invoke(!value);
                }
                if (Itemlocked != null)
                {
                    Itemlocked.Invoke(value);
                }

                if (IAPOnly != null)
                {
                    IAPOnly.Invoke(false);
                }

                if (IAPOnlyInvert != null)
                {
                    IAPOnlyInvert.Invoke(!value);
                }
            }
            else
            {
                if (ItemUnlocked != null)
                {
                    ItemUnlocked.Invoke(!value);
                }
                if (Itemlocked != null)
                {
                    Itemlocked.Invoke(value);
                }

                if (IAPOnly != null)
                {
                    IAPOnly.Invoke(shopOnly);
                }

                if (IAPOnlyInvert != null)
                {
                    IAPOnlyInvert.Invoke(!shopOnly);
                }
            }


            if (DailyRewards != null)
            {
                DailyRewards.Invoke(dailyRewards);
            }
        }
    }

    /// <summary>
    /// Serializable so these bool events can be wired up in the Unity Inspector.
    /// </summary>
    [Serializable]
    public class BoolEvent : UnityEvent<bool> { }
}
