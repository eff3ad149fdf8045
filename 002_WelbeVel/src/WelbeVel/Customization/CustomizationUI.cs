/*
 * Shared base for paged shop lists of cosmetic items. Awake loads the unlocked-id list from
 * SecurePlayerPrefs under the subclass's unLockSaveId, then builds TotalItems SkinItem slots wired
 * to the equip and preview handlers. OnEnable takes the shop menu's current garage player and ship
 * data and redraws the page through the virtual UpdateItems, which subclasses extend to fill the
 * slots. Paging moves _currentPageIndex between 0 and the last-page index returned by
 * CalcMaxPages, and slot i on page p shows item i + slotCount * p. _currentItemIndex is a slot
 * index on the current page, not an item index.
 */
using UnityEngine;
using System.Collections.Generic;
using WelbeVel.Analytics;
using WelbeVel.Garage;
using WelbeVel.Serialize;
using WelbeVel.UI;
using WelbeVel.Utility;
using UnityEngine.UI;

namespace WelbeVel.Customization {
    public abstract class CustomizationUI : MonoBehaviour {
        public Text PageCountText;
        public UIButton NextButton;
        public UIButton PreviewButton;
        public UIButton BuyButton;
        public Image CurrentCurrency;

        [Space]
        public int TotalItems;
        public Transform SpawnParent;
        public SkinItem SkinItemPrefab;

        [Space]
        public Sprite HardCurrencyIcon;
        public Sprite SoftCurrencyIcon;

        protected SkinItem[] ListItems;

        protected GarageMenu _garageMenu;
        protected GaragePlayer _garagePlayer;
        protected PlayerShipData _playerShipData;

        protected List<string> _unlockedItems;

        protected int _currentPageIndex;
        protected int _currentItemIndex;

        protected const string defaultSkinId = "Default";

        protected virtual string unLockSaveId
        {
            get { return string.Empty;}
        }

        protected virtual string analyticsId {
            get { return string.Empty; }
        }

        /// <summary>
        /// If deserialization yields null, an empty list is used instead, so _unlockedItems is
        /// never null after Awake. BuyButton starts hidden and appears only when a subclass preview
        /// shows a locked item.
        /// </summary>
        protected virtual void Awake()
        {
            _unlockedItems = SecurePlayerPrefs.GetString(unLockSaveId, string.Empty).XmlDeserializeFromString<List<string>>() ??
                             new List<string>();

            CreateButtons();
            if (BuyButton) BuyButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// If the shop menu or its current item is missing, nothing is redrawn, and the player
        /// fields keep whatever they held before. Passing true lets subclasses move the selection
        /// onto the equipped item.
        /// </summary>
        protected virtual void OnEnable()
        {
            _garageMenu = ItemSelect<GaragePlayer>.GetInstance("Shop") as GarageMenu;
            if (_garageMenu != null && _garageMenu.CurrentItem != null)
            {
                _garagePlayer = _garageMenu.CurrentItem;
                _playerShipData = _garagePlayer.PlayerShipData;
                UpdateItems(_currentPageIndex, true);
            }
        }

        /// <summary>
        /// Puts the saved SkinId back on the current item, undoing any skin that was only
        /// previewed.
        /// </summary>
        protected virtual void OnDisable()
        {
            if (_garageMenu != null && _garageMenu.CurrentItem != null)
            {
                _garageMenu.CurrentItem.SetSkin(_garageMenu.CurrentItem.ShipStats.SkinId);
            }
        }

        /// <summary>
        /// Any currency type other than these two returns null.
        /// </summary>
        protected Sprite GetCurrencyIcon(CurrencyType currencyType)
        {
            switch (currencyType)
            {
                case CurrencyType.HardCurrency:
                    return HardCurrencyIcon;
                case CurrencyType.SoftCurrency:
                    return SoftCurrencyIcon;
            }
            return null;
        }

        /// <summary>
        /// Slots are created once, in Awake. Each prefab copy is parented under SpawnParent and has
        /// its RectTransform reset. The equip button and both preview triggers call back into the
        /// virtual handlers with the slot's index.
        /// </summary>
        protected virtual void CreateButtons()
        {
            if (NextButton != null)
            {
                NextButton.onClick.AddListener(OnNextClick);
            }

            if (PreviewButton != null)
            {
                PreviewButton.onClick.AddListener(OnPreviousPageClick);
            }

            ListItems = new SkinItem[TotalItems];
            for (int i = 0; i < TotalItems; i++)
            {
                GameObject newItemGo = Instantiate(SkinItemPrefab.gameObject, SpawnParent);
                UtilityFunctions.ResetLocalRectTransform(newItemGo.transform as RectTransform);

                SkinItem newItem = newItemGo.GetComponent<SkinItem>();

                ListItems[i] = newItem;

                // If the prefab lacks a SkinItem component, the slot stays null in ListItems and
                // gets no listeners.
                if (newItem == null)
                    continue;

                // The loop variable i is shared by every closure created in this loop, so each
                // lambda captures its own copy of the slot number instead.
                int tempIndex = i;

                if (newItem.EquipButton)
                {
                    newItem.EquipButton.onClick.AddListener(() =>
                        {
                            OnEquipClick(tempIndex);
                            Test(tempIndex);
                        }
                    );
                }

                if (newItem.PreviewButton)
                {
                    newItem.PreviewButton.onClick.AddListener(() => OnPreviewClick(tempIndex));
                }

                if (newItem.SkinImageButton)
                {
                    newItem.SkinImageButton.onClick.AddListener(() => OnPreviewClick(tempIndex));
                }
            }


            if (BuyButton != null)
            {
                BuyButton.onClick.AddListener(() => { OnBuyClick(); });
            }
        }

        void Test(int value)
        {
           
        }

        protected virtual void UpdateItems(int index, bool resetSelection = false)
        {
            SetPageText();
            UpdateButtons();
        }

        /// <summary>
        /// Turns a slot index into an item index on the current page. For example, slot 1 on page 2
        /// with 4 slots gives 1 + 4 * 2 = 9.
        /// </summary>
        protected virtual int GetIndex(int index)
        {
            return index + ListItems.Length * _currentPageIndex;
        }

        /// <summary>
        /// Same mapping, but with the page given explicitly instead of read from _currentPageIndex.
        /// </summary>
        protected virtual int GetIndex(int index, int currentIndex)
        {
            return index + ListItems.Length * currentIndex;
        }

        /// <summary>
        /// Moves the selected highlight from the old slot to the new one. Subclasses call this
        /// first and then apply the actual equip.
        /// </summary>
        protected virtual void OnEquipClick(int index)
        {
            ListItems[_currentItemIndex].Selected.Invoke(false);
            _currentItemIndex = index;
            ListItems[_currentItemIndex].Selected.Invoke(true);
        }

        protected virtual void OnPreviewClick(int index)
        {
            ListItems[_currentItemIndex].Selected.Invoke(false);
            _currentItemIndex = index;
            ListItems[_currentItemIndex].Selected.Invoke(true);
            Adunion4Unity.Instance.plusLog("CustomizationUI.OnPreviewClick,unlockStringSave== "+SecurePlayerPrefs.GetString(unLockSaveId, "NULL"));
        }

        /// <summary>
        /// Buys whatever item the currently selected slot shows.
        /// </summary>
        protected virtual void OnBuyClick()
        {
            OnBuyClick(_currentItemIndex);
        }

        /// <summary>
        /// Logs the purchase event and hides BuyButton before subclasses attempt payment. If
        /// payment fails, the button stays hidden until the next preview shows it again.
        /// </summary>
        protected virtual void OnBuyClick(int index)
        {
            AnalyticsManager.CreateEvent(analyticsId, "Purchased " + index);
            if (BuyButton != null)
            {
                BuyButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Returns the zero-based index of the last page; the base value 0 means a single page.
        /// </summary>
        protected virtual int CalcMaxPages()
        {
            return 0;
        }

        /// <summary>
        /// Next is enabled while a later page exists and Previous while not on the first page.
        /// </summary>
        protected void UpdateButtons()
        {
            if (NextButton != null)
            {
                NextButton.Interactable = _currentPageIndex + 1 <= CalcMaxPages();
            }
            if (PreviewButton != null)
            {
                PreviewButton.Interactable = _currentPageIndex > 0;
            }
        }

        /// <summary>
        /// The new page is drawn without resetting the selection, so _currentItemIndex keeps the
        /// same slot position across pages.
        /// </summary>
        protected virtual void OnNextClick()
        {
            int maxPages = CalcMaxPages();
            if (_currentPageIndex + 1 <= maxPages)
            {
                _currentPageIndex++;
                UpdateItems(_currentPageIndex);
                if (PreviewButton != null)
                {
                    PreviewButton.Interactable = true;
                }
            }
            NextButton.Interactable = _currentPageIndex < maxPages;
        }

        /// <summary>
        /// Steps back one page only from page 1 or later and then re-enables Next. On the first
        /// page it just disables Previous.
        /// </summary>
        protected virtual void OnPreviousPageClick()
        {
            if (_currentPageIndex - 1 >= 0)
            {
                _currentPageIndex--;
                UpdateItems(_currentPageIndex);
                if (NextButton != null)
                {
                    NextButton.Interactable = true;
                }
            }
            else
            {
                PreviewButton.Interactable = false;
            }
        }

        /// <summary>
        /// Shows one-based numbers. For example, page index 0 with last-page index 2 reads PAGE
        /// 1/3.
        /// </summary>
        protected virtual void SetPageText()
        {
            if (PageCountText != null) {
                PageCountText.text = "PAGE " + (_currentPageIndex + 1) + "/" + (CalcMaxPages() + 1);
                Adunion4Unity.Instance.plusLog("CustomizationUI.SetPageText== " + PageCountText.text);
            }
        }

        /// <summary>
        /// The default id always counts as unlocked, even though it is never added to the saved
        /// list.
        /// </summary>
        protected virtual bool ItemUnlocked(string id)
        {
            if (id == defaultSkinId)
                return true;

            return _unlockedItems.Contains(id);
        }

        /// <summary>
        /// Treats a null or empty equipped id as the default id, so the default item shows as
        /// equipped.
        /// </summary>
        protected string SkinId(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return defaultSkinId;
            }
            return id;
        }

        /// <summary>
        /// Duplicate ids are ignored. Each new id causes the whole list to be serialized and
        /// written again under unLockSaveId.
        /// </summary>
        protected virtual void UnlockItem(string id)
        {
            if (!_unlockedItems.Contains(id))
            {
                _unlockedItems.Add(id);
                SecurePlayerPrefs.SetString(unLockSaveId, _unlockedItems.XmlSerializeToString());
            }
        }
    }
}
