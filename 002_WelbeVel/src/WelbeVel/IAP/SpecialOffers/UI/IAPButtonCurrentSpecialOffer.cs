/*
 * Drives a store button for a special offer. On enable it finds the offer for ProductId,
 * subscribes to its OnNewOffer event and fills in price, title, image, discount and old price from
 * the offer's product. The subscription is dropped again on disable and destroy, so enable and
 * disable must stay paired. Update counts down to OfferEndTime every frame. ShowDefaultOffer picks
 * the mode: true keeps the product shown and toggles only the offer extras, while false routes
 * visibility through SetButtonState, which enables it only while the offer is active and its
 * product is unbought.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using WelbeVel.IAP.SpecialOffers;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.UI;
using UnityEngine.Purchasing;

namespace WelbeVel.IAP.SpecialOffers.UI
{
    [IAPProductMenu(typeof(SpecialOfferBase), true)]
    public class IAPButtonCurrentSpecialOffer : IAPButtonDefault
    {
        /// <summary>
        /// When true, the regular product stays on sale outside the offer window, and the discount,
        /// timer and old price objects show only while the offer runs.
        /// </summary>
        [Header("Special Offer Information")]
        public bool ShowDefaultOffer = false;
        public Text OldPriceText;
        public GameObject OldPriceObject;

        [Space]
        public Text TimerText;
        public GameObject TimerObject;

        [Space]
        public Text DiscountText;
        public GameObject DiscountGameObject;

        public GameObject SpecialOfferGameObject;

        /// <summary>
        /// A default DateTime lies far in the past, so the timer reads 00:00:00 until an offer sets
        /// a real end time.
        /// </summary>
        protected DateTime OfferEndTime = new DateTime();

        /// <summary>
        /// When set, the button hides itself for any offer whose product has a different ID.
        /// </summary>
        [IAPProductsName]
        public string SpecificProductId = string.Empty;

        public SpecialOfferBase specialOfferBase { get; protected set; }

        /// <summary>
        /// OnEnable this instance.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            SetSpecialOffer();
        }

        /// <summary>
        /// OnDisable this instance.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();

            if (specialOfferBase != null)
            {
                specialOfferBase.OnNewOffer -= SetButtonInformation;
            }
        }

        /// <summary>
        /// Sets the special offer.
        /// </summary>
        protected virtual void SetSpecialOffer()
        {
            // The lookup happens once; later enables reuse the cached offer and only subscribe
            // again.
            if (specialOfferBase == null)
            {
                specialOfferBase = IAPManager.Instance.GetSpecialOffer(ProductId);
            }

            if (specialOfferBase != null)
            {
                // Subscribing before the first fill keeps the button in step with later offers;
                // the matching removal is in OnDisable and OnDestroy.
                specialOfferBase.OnNewOffer += SetButtonInformation;
                SetButtonInformation(specialOfferBase, specialOfferBase.IsSpecialOffer);
            }
            else
            {
                SpecialOfferGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Sets button information.
        /// </summary>
        /// <param name="specialOffer">Special offer.</param>
        /// <param name="isSpecialOffer">If set to <c>true</c> the offer is active.</param>
        protected virtual void SetButtonInformation(SpecialOfferBase specialOffer, bool isSpecialOffer)
        {
            // The offer's product becomes the button's product and replaces any earlier one.
            IAPProduct = specialOffer.GetProduct();

            if (!string.IsNullOrEmpty(SpecificProductId) && IAPProduct != null && IAPProduct.ID != SpecificProductId)
            {
                SpecialOfferGameObject.SetActive(false);
                return;
            }

            if (ShowDefaultOffer)
            {
                if (DiscountGameObject != null)
                {
                    DiscountGameObject.SetActive(isSpecialOffer);
                }

                if (TimerObject != null)
                {
                    TimerObject.SetActive(isSpecialOffer);
                }

                if (OldPriceObject != null)
                {
                    OldPriceObject.SetActive(isSpecialOffer);
                }
            }
            else
            {
                if (DiscountGameObject != null)
                {
                    DiscountGameObject.SetActive(true);
                }

                if (TimerObject != null)
                {
                    TimerObject.SetActive(true);
                }

                // Here visibility and interactivity follow the offer: they are enabled only when
                // the offer is active and its product exists and is not yet bought. For example,
                // an expired offer gives false, and under DisableObject that hides
                // SpecialOfferGameObject.
                SetButtonState(isSpecialOffer && IAPProduct != null && !IAPProduct.IsPurchased);

                // Outside an offer, nothing more is filled in.
                if (!isSpecialOffer)
                {
                    return;
                }
            }

            if(IAPProduct == null)
            {
                SpecialOfferGameObject.SetActive(false);
                return;
            }

            DefaultProduct defaultProduct = (DefaultProduct)IAPProduct;

            if (defaultProduct == null)
            {
                return;
            }

            OfferEndTime = ((DailyOffer)specialOffer).GetEndTime();

            if (defaultProduct != null)
            {
                // Title, price and description arrive through the SetProductInfo callback.
                defaultProduct.GetProductMetadata(SetProductInfo);
                button.Interactable = !defaultProduct.IsPurchased;

                if (Image != null && defaultProduct.Sprite != null)
                {
                    Image.sprite = defaultProduct.Sprite;
                }

                if (OldPriceObject != null)
                {
                    OldPriceObject.SetActive(true);
                }

                // The highest-priced product in the same group is shown as the old price; for
                // example, a group at 1.99 and 9.99 shows 9.99 next to the offer.
                IAPProduct iapProduct = GetMostExpensiveIAP(defaultProduct.ProductGroup);

                if (iapProduct != null && OldPriceText != null)
                {
                    iapProduct.GetProductMetadata(meta => OldPriceText.text = meta.localizedPriceString);
                }
            }

            // Discount text comes only from products that implement ISpecialOffer.
            ISpecialOffer iSpecialOffer = IAPProduct as ISpecialOffer;

            if (DiscountText != null && iSpecialOffer != null)
            {
                DiscountText.text = iSpecialOffer.Discount;
            }
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        protected void Update()
        {
            if (TimerText != null)
            {
                // Remaining time until the offer ends; past the end the span is negative and is
                // clamped to zero.
                TimeSpan timer = OfferEndTime.Subtract(DateTime.Now);

                if (timer.Ticks < 0)
                {
                    timer = new TimeSpan();
                }

                // Example: 1 hour 5 minutes 9 seconds left formats as 01:05:09.
                TimerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timer.Hours, timer.Minutes, timer.Seconds);
            }
        }

        /// <summary>
        /// Gets the most expensive IAP.
        /// </summary>
        /// <returns>The most expensive IAP.</returns>
        /// <param name="groupName">Group name.</param>
        protected DefaultProduct GetMostExpensiveIAP(string groupName)
        {
            // Scans the group for the DefaultProduct with the highest Price, skipping products of
            // other types.
            IAPProduct[] array = IAPManager.Instance.GetProductGroup(groupName);
            DefaultProduct iapProduct = null;

            float Price = 0;

            foreach (IAPProduct item in array)
            {
                DefaultProduct defaultProductItem = item as DefaultProduct;

                if (defaultProductItem == null)
                {
                    continue;
                }

                // The comparison is strict and starts from zero, so on equal prices the first one
                // found wins, and a group with no price above zero yields null. For example, 0.99,
                // 4.99, 4.99 returns the first 4.99 item.
                if (defaultProductItem.Price > Price)
                {
                    Price = defaultProductItem.Price;
                    iapProduct = defaultProductItem;
                }
            }

            return iapProduct;
        }

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            if(specialOfferBase != null)
            {
                specialOfferBase.OnNewOffer -= SetButtonInformation;
            }
        }

        /// <summary>
        /// Sets the state of the button.
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        public override void SetButtonState(bool value)
        {
            // Unlike the base version, DisableObject toggles only SpecialOfferGameObject and
            // leaves this button's own object active, so Update and the offer subscription keep
            // running. States other than the two handled leave the button untouched.
            switch (ProductPurchaseState)
            {
                case ButtonState.DisableObject:
                    button.Interactable = value;
                    if(SpecialOfferGameObject != null)
                    {
                        SpecialOfferGameObject.SetActive(value);
                    }

                    if(SpecialOfferGameObject == null)
                    {
                        Debug.LogWarning("Special Offer GameObject is NULL");
                    }
                    break;
                case ButtonState.DisableInteractable:
                    button.Interactable = value;
                    break;
            }

            // While enabled, the button listens for purchases through OnProductPurchase; disabling
            // it removes that listener.
            if (value)
            {
                IAPManager.Instance.OnPurchase.AddListener(OnProductPurchase);
            }
            else
            {
                IAPManager.Instance.OnPurchase.RemoveListener(OnProductPurchase);
            }
        }
    }
}
