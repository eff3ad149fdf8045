/*
 * Base store button for a DefaultProduct: it fills price, title, description and image from the
 * product's store metadata and switches the button off once the product is bought. SetProduct
 * triggers the fill, and SetButtonState chooses between hiding the button and greying it out. A
 * purchase listener on the IAP manager, added while the product is unbought, ties the state to
 * later purchases, and ProductPurchase re-checks it.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.IAP.Products;
using WelbeVel.UI;
using UnityEngine.Purchasing;

namespace WelbeVel.IAP.UI
{
    [IAPProductMenu(typeof(DefaultProduct))]
    [RequireComponent(typeof(UIButton))]
    public class IAPButtonDefault : IAPButton
    {
        protected UIButton button;

        [Header("IAP Info")]
        public Text PriceText;
        public Text TitleText;
        public Text DescriptionText;
        public Image Image;

        protected override void Awake()
        {
            // Cached before base.Awake runs, so SetButtonState and the other overrides here can
            // use it if they are reached from that call.
            button = GetComponent<UIButton>();
            base.Awake();
        }

        /// <summary>
        /// OnEnable this instance.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            if(IAPProduct != null)
            {
                // Re-applies the purchased state each time the button is shown; for example, a
                // product bought while the button was hidden now shows disabled or hidden.
                SetButtonState(!IAPProduct.IsPurchased);

                if(!IAPProduct.IsPurchased)
                {
                    IAPManager.Instance.OnPurchase.AddListener(OnProductPurchase);
                }
            }
        }

        /// <summary>
        /// OnDisable this instance.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();

            // Removing the listener here keeps a disabled button from reacting to purchases.
            IAPManager.Instance.OnPurchase.RemoveListener(OnProductPurchase);
        }

        /// <summary>
        /// Sets the product.
        /// </summary>
        /// <param name="id">Identifier.</param>
        public override void SetProduct(string id)
        {
            base.SetProduct(id);

            // An empty id stops before the button is filled; the base call still runs first.
            if(id == string.Empty) { return; }

            SetButtonInfo();
        }

        /// <summary>
        /// Sets the product.
        /// </summary>
        /// <param name="product">Product.</param>
        public override void SetProduct(IAPProduct product)
        {
            base.SetProduct(product);

            // A null product is passed on to the base and then leaves the texts and image
            // unchanged.
            if (product == null) { return; }

            SetButtonInfo();
        }

        /// <summary>
        /// Sets text and images for the button.
        /// </summary>
        protected virtual void SetButtonInfo()
        {
            DefaultProduct defaultProduct = (DefaultProduct)IAPProduct;

            if (defaultProduct == null)
            {
                return;
            }

            //update text info
            defaultProduct.GetProductMetadata(SetProductInfo);

            //update image
            if (Image != null && defaultProduct.Sprite != null)
            {
                Image.sprite = defaultProduct.Sprite;
            }
        }

        /// <summary>
        /// Sets the product info.
        /// </summary>
        /// <param name="metadata">Metadata.</param>
        public virtual void SetProductInfo(ProductMetadata metadata)
        {
            // Called back with store metadata; each text field is optional and is left alone when
            // unassigned.
            if (PriceText != null)
            {
                PriceText.text = metadata.localizedPriceString;
            }

            if (TitleText != null)
            {
                TitleText.text = metadata.localizedTitle;
            }

            if (DescriptionText != null)
            {
                DescriptionText.text = metadata.localizedDescription;
            }
        }

        /// <summary>
        /// Product Purchased.
        /// Disable button if used.
        /// </summary>
        public override void ProductPurchase()
        {
            if (IAPProduct != null)
            {
                // Once the product is bought this passes false, which disables or hides the button
                // and removes the purchase listener.
                SetButtonState(!IAPProduct.IsPurchased);
            }
        }

        /// <summary>
        /// Sets the state of the button.
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        public override void SetButtonState(bool value)
        {
            // DisableObject deactivates the whole object, which also runs OnDisable;
            // DisableInteractable only greys the button out; states other than these two change
            // neither.
            switch(ProductPurchaseState)
            {
                case ButtonState.DisableObject:
                    button.Interactable = value;
                    gameObject.SetActive(value);
                    break;
                case ButtonState.DisableInteractable:
                    button.Interactable = value;
                    break;
            }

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
