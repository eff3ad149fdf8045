/*
 * Shows a message box when the IAPManager singleton reports a purchase result: success shows a
 * localized text under the product's title, and failure shows the error text under a fixed title.
 * Start subscribes both handlers, so IAPManager.Instance must exist by then. Both messages are
 * skipped when no MenuManager is present.
 */
using UnityEngine;
using WelbeVel.IAP.Products;
using WelbeVel.UI;

namespace WelbeVel.IAP.UI
{
    [RequireComponent(typeof(IAPManager))]
    public class IAPMessage : MonoBehaviour
    {

        protected void Start()
        {
            IAPManager.Instance.OnPurchase.AddListener(ProductPurchase);
            IAPManager.Instance.OnFail.AddListener(FailPurchaseProduct);
        }

        protected void ProductPurchase(IAPProduct product)
        {
            DefaultProduct preMPProduct = (DefaultProduct)product;

            string titel = "IAP Product";

            if (preMPProduct != null)
            {
                titel = preMPProduct.Titel;
            }

            if (MenuManager.Instance != null)
            {
                string text = I2.Loc.ScriptLocalization.Get("Messages/Purchase Success Text");
                if (string.IsNullOrEmpty(text))
                    text = "Successfully purchased product ";
                // The localized title is used only when the chosen title is an empty string;
                // otherwise the default "IAP Product" or the product's own Titel is shown.
                string title = titel != string.Empty ? titel : I2.Loc.ScriptLocalization.Get("Messages/Purchase Title");
                
                MenuManager.Instance.MessageBox(text, title, WelbeVel.UI.MessageType.Okay, null, null);
            }

            // This runs after any successful purchase, whether or not a message could be shown.
            Account.Instance.CanShowAd = false;

        }

        protected void FailPurchaseProduct(string errorMessage, IAPProduct product)
        {
            if (MenuManager.Instance != null)
            {
                MenuManager.Instance.MessageBox(errorMessage, "IAP Error", WelbeVel.UI.MessageType.Okay, null, null);
            }
        }

    }
}
