/*
 * Variant of the current-offer button that picks a random special offer instead of the one for
 * ProductId. Each enable builds the list of offers whose product exists and is not yet bought,
 * then draws one, avoiding the previous draw when there is a choice. It then subscribes and fills
 * the button as the base class does.
 */
using UnityEngine;
using WelbeVel.IAP.SpecialOffers;
using WelbeVel.IAP.UI;
using System.Collections.Generic;

namespace WelbeVel.IAP.SpecialOffers.UI
{
    [IAPProductMenu(typeof(SpecialOfferBase), true)]
    public class IAPButtonRandomSpecialOffer : IAPButtonCurrentSpecialOffer
    {
        /// <summary>
        /// Index of the previous draw, used only to avoid repeating it; it starts at 0.
        /// </summary>
        private int lastOffer;

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Sets the special offer.
        /// </summary>
        protected override void SetSpecialOffer()
        {
            List<SpecialOfferBase> array = new List<SpecialOfferBase>();

            foreach (SpecialOfferBase item in IAPManager.Instance.GetSpecialOffers())
            {
                if (item == null) { continue; }

                var product = item.GetProduct();

                if (product != null && !product.IsPurchased)
                {
                    array.Add(item);
                }
            }

            if (array.Count > 0)
            {
                int random = 0;

                random = UnityEngine.Random.Range(0, array.Count);

                // With several candidates, the draw repeats until it differs from lastOffer. For
                // example, three offers with lastOffer 1 accept only 0 or 2. With a single
                // candidate, index 0 is used and lastOffer is kept.
                if(array.Count > 1)
                {
                    while (random == lastOffer)
                    {
                        random = UnityEngine.Random.Range(0, array.Count);
                    }

                    lastOffer = random;
                }

                specialOfferBase = array[random];
            }

            // If no candidate was found, specialOfferBase keeps its earlier value, and the button
            // is hidden only when that value is still null.
            if (specialOfferBase != null)
            {
                specialOfferBase.OnNewOffer += SetButtonInformation;
                SetButtonInformation(specialOfferBase, specialOfferBase.IsSpecialOffer);
            }
            else
            {
                SpecialOfferGameObject.SetActive(false);
            }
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
    }
}
