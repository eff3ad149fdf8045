/*
 * Drives a purchase button that normally shows one default product but switches to a special-offer
 * product from the same product group while that offer is active. SetButtonState(true) subscribes
 * to every offer's OnNewOffer event and to IAPManager.OnPurchase, and applies each offer's current
 * state at once; SetButtonState(false), OnDisable and OnDestroy unsubscribe.
 * SetSpecialOfferInformation toggles the discount, timer and default-price objects and refills the
 * text and sprite from whichever product is shown. Update counts the timer down to the offer's
 * end.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.IAP.Products;
using UnityEngine.Purchasing;
using WelbeVel.IAP.UI;

namespace WelbeVel.IAP.SpecialOffers.UI 
{
	public class IAPButtonSpecialOffer : IAPButtonDefault 
	{
		[Header("Special Offer Information")]
		public bool ShowDefaultOffer;

		[Space]
		public Text TimerText;
		public GameObject TimerObject;

		[Space]
		public Text DefaultPrice;
		public GameObject DefaultPriceGameObject;

		public Text DiscountText;
		public GameObject DiscountGameObject;

		/// <summary>
		/// The offer whose product is currently shown, or null while the default product is shown;
		/// Update runs the timer only while this is set.
		/// </summary>
		protected SpecialOfferBase currentSpecialOffer;
		protected DefaultProduct defaultProduct;

		/// <summary>
		/// End time of the current offer, read in SetSpecialOfferInformation when an offer is
		/// applied.
		/// </summary>
		protected DateTime OfferEndTime = new DateTime();

        public override void SetProduct(string id)
		{
			// Unsubscribes from the previous product's events before switching products.
			if (IAPProduct != null)
			{
				SetButtonState(false);
			}

            ProductId = id;

			// An empty id leaves the button cleared and unsubscribed.
			if (id == string.Empty)
			{
				return;
			}

            IAPProduct = Singleton<IAPManager>.Instance.GetProduct(id);
			// A product that is not a DefaultProduct makes this cast throw.
			defaultProduct = (DefaultProduct) IAPProduct;

			SetSpecialOfferInformation(false);

			if (IAPProduct != null)
			{
				SetButtonInfo();
                SetButtonState(!IAPProduct.IsPurchased && IAPProduct != null);
			}
		}

		public override void SetProduct(IAPProduct product) 
		{
			if (IAPProduct != null)
			{
				SetButtonState(false);
			}

			ProductId = product.ID;
			IAPProduct = product;
			defaultProduct = (DefaultProduct) IAPProduct ;

			SetSpecialOfferInformation(false);

            if (IAPProduct != null)
			{
				SetButtonInfo();
				SetButtonState(!IAPProduct.IsPurchased && IAPProduct != null);
			}
		}
			
		protected override void SetButtonInfo()
		{
			base.SetButtonInfo();

			if (defaultProduct != null)
			{
				// Fills the separate default-price label with the default product's price, which
				// is shown alongside an offer.
				defaultProduct.GetProductMetadata((ProductMetadata metaData) =>
				{
					if (DefaultPrice != null)
					{
						DefaultPrice.text = metaData.localizedPriceString;
					}
				});
			}
		}

		protected virtual void OnSpecialOffer(SpecialOfferBase specialOffer, bool isSpecialOffer)
		{
			IAPProduct product = specialOffer.GetProduct();

            // If the offer being reported is the one currently shown and it has ended or lost its
            // product, the button reverts to the default product.
            if (currentSpecialOffer != null && currentSpecialOffer == specialOffer)
			{
				if (product == null || isSpecialOffer == false)
				{
					IAPProduct = defaultProduct;
					SetSpecialOfferInformation(false);
					SetButtonInfo();

					currentSpecialOffer = null;

					return;
				}
			}

			// Offers apply only to a default product in the same, non-empty product group.
			if (product == null || defaultProduct == null || product.ProductGroup == string.Empty)
				return;

			if (product.ProductGroup == defaultProduct.ProductGroup)
			{
				if (isSpecialOffer)
				{
					IAPProduct = product;
					currentSpecialOffer = specialOffer;

					SetSpecialOfferInformation(true);
					currentSpecialOffer = specialOffer;
				}
			}
		}
		protected virtual void SetSpecialOfferInformation(bool isSpecialOffer)
		{
			if (DiscountGameObject != null)
			{
				DiscountGameObject.SetActive(isSpecialOffer);
			}

			if (TimerObject != null)
			{
				TimerObject.SetActive(isSpecialOffer);
			}
				
			if (DefaultPriceGameObject != null)
			{
				DefaultPriceGameObject.SetActive(isSpecialOffer);
			}

			// In offer mode this reads the current offer's product, so currentSpecialOffer must be
			// set before calling with true, as OnSpecialOffer does.
			IAPProduct product = isSpecialOffer == false ? this.defaultProduct : currentSpecialOffer.GetProduct();
			DefaultProduct defaultProduct = (DefaultProduct) product;

			// A purchased product hides the whole button object.
			if(product != null && product.IsPurchased)
			{
				this.gameObject.SetActive(false);
			}

			if (isSpecialOffer)
			{
				if (currentSpecialOffer != null)
				{
					// This cast requires the current offer to be a DailyOffer.
					OfferEndTime = ((DailyOffer) currentSpecialOffer).GetEndTime();
				}

				if (defaultProduct != null)
				{
					defaultProduct.GetProductMetadata(SetProductInfo);
					button.Interactable = !product.IsPurchased;

					if (Image != null && defaultProduct.Sprite != null)
					{
						Image.sprite = defaultProduct.Sprite;
					}
				}
				// Discount text comes only from products that implement ISpecialOffer, such as
				// IAPCurrencyProduct.
				ISpecialOffer specialOffer = product as ISpecialOffer;

				if (specialOffer != null && DiscountText != null)
				{
					DiscountText.text = specialOffer.Discount;
				}

			}
			else if (defaultProduct != null)
			{
				this.defaultProduct.GetProductMetadata(SetProductInfo);

				if (Image != null && defaultProduct.Sprite != null)
				{
					Image.sprite = defaultProduct.Sprite;
				}
			}
		
		}
	
		public override void ProductPurchase()
		{
			base.ProductPurchase();
			// After a purchase, the button returns to showing the default product.
			SetSpecialOfferInformation(false);
		}

		public override void SetButtonState(bool value)
		{
			switch (ProductPurchaseState)
			{
				case ButtonState.DisableObject:
					this.gameObject.SetActive(value);
					break;
				case ButtonState.DisableInteractable:
	
					button.Interactable = value;			
					break;
			}

			if (value)
			{
				// Removing before adding keeps one subscription per offer even if this runs
				// repeatedly; the direct call applies offers that are already active.
				foreach (SpecialOfferBase specialOffer in Singleton<IAPManager>.Instance.GetSpecialOffers())
				{
					specialOffer.OnNewOffer -= OnSpecialOffer;
					specialOffer.OnNewOffer += OnSpecialOffer;
					OnSpecialOffer(specialOffer, specialOffer.IsSpecialOffer);
				}

				Singleton<IAPManager>.Instance.OnPurchase.AddListener(OnProductPurchase);
			}
			else
			{
				foreach (SpecialOfferBase specialOffer in Singleton<IAPManager>.Instance.GetSpecialOffers())
				{
					specialOffer.OnNewOffer -= OnSpecialOffer;
		
				}
				Singleton<IAPManager>.Instance.OnPurchase.RemoveListener(OnProductPurchase);
			}

		}

		protected override void  OnEnable()
		{
			base.OnEnable();
				
			if (DiscountGameObject !=null)
			{
				DiscountGameObject.SetActive(false);
			}

			// A default product that is already bought skips offer subscription and resets the
			// offer display, which also hides the button.
			if (defaultProduct != null && defaultProduct.IsPurchased)
			{
				SetSpecialOfferInformation(false);	
			}
			else
			{
				SpecialOfferBase[] specialOffers = Singleton<IAPManager>.Instance.GetSpecialOffers();
				if (specialOffers != null)
				{
					foreach (SpecialOfferBase specialOffer in specialOffers)
					{
						specialOffer.OnNewOffer -= OnSpecialOffer;
						specialOffer.OnNewOffer += OnSpecialOffer;
						OnSpecialOffer(specialOffer, specialOffer.IsSpecialOffer);
					}
				}
			}
		}
		protected override void OnDisable()
		{
			base.OnDisable();
			SpecialOfferBase[] specialOffers = Singleton<IAPManager>.Instance.GetSpecialOffers();

			if (specialOffers != null)
			{
				foreach (SpecialOfferBase specialOffer in specialOffers)
				{
					specialOffer.OnNewOffer -= OnSpecialOffer;
				}
			}
		}

		protected void Update()
		{
			if (TimerText != null && currentSpecialOffer != null)
			{
				// Negative remaining time is clamped to zero; only the Hours, Minutes and Seconds
				// components are shown, so 26 h 3 m 4 s left displays as 02:03:04.
				TimeSpan difference = OfferEndTime.Subtract(DateTime.Now);

				if (difference.Ticks < 0)
					difference = new TimeSpan();
				
				SetTimeText(string.Format("{0:D2}:{1:D2}:{2:D2}",
					difference.Hours,
					difference.Minutes,
					difference.Seconds));
			}
		}

		protected virtual void SetTimeText(string time)
		{
			if (TimerText != null)
			{
				TimerText.text = time;
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			
			SpecialOfferBase[] specialOffers = Singleton<IAPManager>.Instance.GetSpecialOffers();

			if (specialOffers != null)
			{
				foreach (SpecialOfferBase specialOffer in specialOffers)
				{
					specialOffer.OnNewOffer -= OnSpecialOffer;
				}
			}
		}
	}

}
