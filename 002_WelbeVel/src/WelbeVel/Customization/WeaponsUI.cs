/*
 * Runs the special-weapon page of the garage shop: it fills the item slots for the current page
 * from Database.SpecialGuns, previews a gun on the garage ship, buys or equips it, and shows its
 * name, timings and tweened damage and fire-rate bars. Two cannons can also be unlocked by
 * watching videos: Update polls the on-screen video icon, and each finished video counts down a
 * per-cannon PlayerPrefs counter until the gun unlocks. OnDisable puts the ship's saved gun back
 * so a preview does not stick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DG.Tweening;

using WelbeVel;
using WelbeVel.UI;

namespace WelbeVel.Customization
{
	public class WeaponsUI : CustomizationUI
	{
		[Header("Weapon info")]
		public Text NameText;
		public Text DescriptionText;
		public Text DurationText;
		public Text CoolDown;
		public Image Damage;
		public Image FireRate;

        private int index;

		/// <summary>
		/// Slot 0 holds the damage fill tween and slot 1 the fire-rate one; KillTweans stops both
		/// before a new preview starts its own.
		/// </summary>
		protected Tween[] _tweens = new Tween[2];


		protected override string unLockSaveId
		{
			get
			{
				return "UnlockedWeapons";
			}
		}

		protected override string analyticsId
		{
			get
			{
				return "WeaponsShop";
			}
		}

	
		/// <summary>
		/// A slot whose gun index is past the end of the list is hidden. guniIndex starts at 0, so
		/// if the equipped gun is not on this page the stats panel shows the first gun.
		/// </summary>
		protected override void UpdateItems(int index, bool resetSelection = false)
		{
			base.UpdateItems(index);
	
			int maxElements = Database.Instance.SpecialGuns.Count;
			int guniIndex = 0;
	
			for(int i = 0; i < ListItems.Length; i++)
			{
				int weaponIndex = GetIndex(i, index);
				SkinItem item = ListItems[i];
				if(weaponIndex < maxElements)
				{
					item.gameObject.SetActive(true);
	
					SpecialGun gun = Database.Instance.SpecialGuns[weaponIndex];
					bool unlocked = ItemUnlocked(gun.ID);
					bool selectedItem = _currentItemIndex == i;
					bool equipped = gun.ID == SkinId(_garagePlayer.ShipStats.SpecialGunId);

					item.SetCurrencyIcon(GetCurrencyIcon(gun.CurrencyType));
					item.SetIcon(gun.Sprite.Value);
					item.SetPrice(gun.Price);
					item.Equipped.Invoke(equipped);
					// With resetSelection the highlight moves to the equipped item, and the
					// equipped branch below also makes it the current slot.
					item.Selected.Invoke(resetSelection ? equipped : selectedItem);
					item.Unlocked.Invoke(!unlocked);
					
					if(equipped)
					{
						item.SetState(SkinItem.ButtonLocked.Selected);
						guniIndex = weaponIndex;

						if (resetSelection)
						{
							_currentItemIndex = i;
						}
					}
					else if(unlocked)
					{
						item.SetState(SkinItem.ButtonLocked.Equip);
					}
					else
					{
						item.SetState(SkinItem.ButtonLocked.Preview);
					}
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}

			SetWeaponStats(Database.Instance.SpecialGuns[guniIndex]);
	
		}

		/// <summary>
		/// Reapplies the saved SpecialGunId to the garage ship, undoing any gun shown by a preview.
		/// </summary>
		protected override void OnDisable()
		{
            if (_garageMenu != null && _garageMenu.CurrentItem != null)
            {
                _garageMenu.CurrentItem.SetSpecialGun(_garageMenu.CurrentItem.ShipStats.SpecialGunId);
            }
		}

		protected override void OnEquipClick(int index)
		{
			base.OnEquipClick(index);

			int weaponIndex = GetIndex(index);
			SpecialGun gun = Database.Instance.SpecialGuns[weaponIndex];

			// The id is stored and saved before the refresh, so UpdateItems below finds this gun
			// equipped and marks its slot Selected.
			_garagePlayer.ShipStats.SpecialGunId = gun.ID;
			_garagePlayer.Save();
			_garagePlayer.ShipStatsChanged();

            _garagePlayer.SetSpecialGun(gun.ID);

			SetWeaponStats(gun);

			//Update shop item selected
			UpdateItems(_currentPageIndex);
		}

		protected override void OnPreviewClick(int index)
		{
            Debug.Log("+++ WEAPON OnPreviewClick:" + index);

            // Kept for VideoCallback_CannonB, which reads it when a video finishes.
            this.index = index;


            if(index != 1 || index != 2)
            {
                Adunion4Unity.Instance.HiddenVideoIcon();
            }

            base.OnPreviewClick(index);

			KillTweans();

			int weaponIndex = GetIndex(index);
			SpecialGun gun = Database.Instance.SpecialGuns[weaponIndex];

			SetWeaponStats(gun);

			if (_garagePlayer != null)
			{
				_garagePlayer.SetSpecialGun(gun.ID);
			}

			if (BuyButton != null)
			{

                // The items in slots 1 and 2 are the video-unlockable cannons; each shows its own
                // variant of the video icon.
                if(index == 1)
                {
                    Adunion4Unity.Instance.ShowCannonIcon(true);
                }

                if(index == 2)
                {
                    Adunion4Unity.Instance.ShowCannonIcon(false);
                }

				// The buy button stays visible only while the gun is still locked.
				BuyButton.gameObject.SetActive(!ItemUnlocked(gun.ID));
				BuyButton.Text.text = gun.Price.ToString();

                if (CurrentCurrency != null)
                {
                    CurrentCurrency.sprite = GetCurrencyIcon(gun.CurrencyType);
                }
			}
		}

		protected virtual void SetWeaponStats(SpecialGun gun)
		{
			if (NameText != null)
			{
				NameText.text = gun.Name;
			}

			if (DescriptionText != null)
			{
				DescriptionText.text = gun.Description;
			}

			if (DurationText != null)
			{
				DurationText.text = (gun.Duration).ToString() + " sec";
			}

			if (CoolDown != null)
			{
				CoolDown.text = (gun.CoolDown).ToString() + " sec";
			}

			if (Damage != null)
			{
				_tweens[0] = Damage.DOFillAmount(gun.DamageUI, 1).SetUpdate(true).SetEase(Ease.InOutQuart);
			}

			if (FireRate != null)
			{
				_tweens[1] = FireRate.DOFillAmount(gun.FireRateUI, 1).SetUpdate(true).SetEase(Ease.InOutQuart);
			}
				
		}

		protected override void OnBuyClick(int index)
		{
            Debug.Log("+++ OnBuyClick:" + index);

            Adunion4Unity.Instance.HiddenVideoIcon();

			base.OnBuyClick(index);

			int weaponIndex = GetIndex(index);
			SpecialGun gun = Database.Instance.SpecialGuns[weaponIndex];
	
			// PurchaseItem reports success; only then is the gun unlocked and equipped.
			if (Account.Instance.PurchaseItem(gun.Price, gun.CurrencyType))
			{
				UnlockItem(gun.ID);

                OnEquipClick(index);

                // Zeroing the cannon's video counter makes later video callbacks for it return at
                // once.
                if(index == 1)
                {
                	PlayerPrefs.SetInt("Cannon2", 0);
                }
                else if(index == 2)
                {
                	PlayerPrefs.SetInt("Cannon3", 0);
            	}
			}
		}

		protected override int CalcMaxPages()
		{
			// The last page index: 7 guns in 3 slots make ceil(2.33) = 3 pages, so 2.
			return Mathf.CeilToInt((float)Database.Instance.SpecialGuns.Count / ListItems.Length) - 1;
		}

		protected void KillTweans()
		{
			foreach (Tween t in _tweens)
			{
				if (t != null)
				{
					t.Kill();
				}
			}
		}

        /// <summary>
        /// Counts videos down per cannon: slot 1 uses Cannon2 and any other slot Cannon3, both
        /// starting at 3. Video one toasts 2 more and stores 2, video two toasts 1 more and stores
        /// 1, and video three unlocks, previews and equips the gun and stores 0. From 0 on, the
        /// callback returns without change.
        /// </summary>
        private void VideoCallback_CannonB()
        {
            int config;
        
            if(index == 1)
            {
                config = PlayerPrefs.GetInt("Cannon2",3);
            }
            else
            {
                config = PlayerPrefs.GetInt("Cannon3", 3);
            }

            if (config == 3)
            {
                Adunion4Unity.Instance.Toast("Watch 2 more video to unlock !");
            }

            if (config == 2)
            {
                Adunion4Unity.Instance.Toast("Watch 1 more video to unlock !");
            }

            if(config == 1)
            {
                Adunion4Unity.Instance.Toast("Unlock successful !");
                if (BuyButton != null)
                {
                    BuyButton.gameObject.SetActive(false);
                }
                int weaponIndex = GetIndex(index);
                SpecialGun gun = Database.Instance.SpecialGuns[weaponIndex];
                UnlockItem(gun.ID);

                // Preview first refreshes the stats, the gun on the garage ship and the buy
                // button, then equip saves the gun and redraws the page.
                OnPreviewClick(index);
                OnEquipClick(index);

                Adunion4Unity.Instance.HiddenVideoIcon();
            }   
             

            if (config <= 0)
            {
                return;
            }
            else
            {
                if(index == 1)
                {
                    PlayerPrefs.SetInt("Cannon2", PlayerPrefs.GetInt("Cannon2", 3) - 1);
                    AdVedioCallBack.showIcon = true;
                    Adunion4Unity.Instance.ShowCannonIcon(true);
                }
                else
                {
                    PlayerPrefs.SetInt("Cannon3", PlayerPrefs.GetInt("Cannon3",3) - 1);
                    AdVedioCallBack.showIcon = true;
                    Adunion4Unity.Instance.ShowCannonIcon(false);
                }
            }
        }

        /// <summary>
        /// Checked every frame; while the video icon area reports a hit, a video is requested and
        /// VideoCallback_CannonB is set as its callback.
        /// </summary>
        private void Update()
        {
            if(Adunion4Unity.Instance.CheckInVideoIconArea())
            {
                Adunion4Unity.Instance.ShowVideoAd("19");
                AdVedioCallBack.Instance.SetCallback(VideoCallback_CannonB);
            }
        }

    }
}
