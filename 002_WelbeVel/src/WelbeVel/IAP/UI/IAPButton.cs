using UnityEngine;
using WelbeVel.IAP.Products;
using WelbeVel.UI;

namespace WelbeVel.IAP.UI
{
	/// <summary>
	/// A button that sells one product: a click buys it through IAPManager, and a purchase lets the
	/// button show whether the product is bought.
	/// </summary>
	[RequireComponent(typeof(UIButton))]
	public abstract class IAPButton : MonoBehaviour
	{
		/// <summary>
		/// What a bought product does to its button.
		/// </summary>
		public enum ButtonState
		{
			DisableObject,
			DisableInteractable
		}

		public ButtonState ProductPurchaseState;

		[SerializeField, IAPProductsName]
		protected string productId = string.Empty;

		/// <summary>
		/// The id the button is set up with (the product's, or an offer's for offer buttons).
		/// </summary>
		public string ProductId
		{
			get { return productId; }
			set { productId = value; }
		}

		/// <summary>
		/// The product a click buys.
		/// </summary>
		public IAPProduct IAPProduct { get; set; }

		protected virtual void Awake()
		{
			GetComponent<UIButton>().onClick.AddListener(OnClick);
			SetProduct(ProductId);
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		public virtual void OnDestroy()
		{
		}

		/// <summary>
		/// Sets the product by its ID.
		/// </summary>
		public virtual void SetProduct(string id)
		{
			ProductId = id;
			IAPProduct = IAPManager.Instance.GetProduct(id);
		}

		/// <summary>
		/// Sets the product.
		/// </summary>
		public virtual void SetProduct(IAPProduct product)
		{
			IAPProduct = product;
			if (product != null)
				ProductId = product.ID;
		}

		/// <summary>
		/// Called after every purchase.
		/// </summary>
		public virtual void ProductPurchase()
		{
		}

		/// <summary>
		/// Sets the button usable (true) or not, as ProductPurchaseState says.
		/// </summary>
		public virtual void SetButtonState(bool value)
		{
		}

		/// <summary>
		/// IAPManager's OnPurchase listener.
		/// </summary>
		public void OnProductPurchase(IAPProduct product)
		{
			ProductPurchase();
		}

		protected void OnClick()
		{
			IAPManager.Instance.BuyProduct(IAPProduct.ID);
		}
	}
}
