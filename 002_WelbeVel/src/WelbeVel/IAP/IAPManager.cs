/*
 * Connects the game's product catalogue to Unity Purchasing and to an external Pay call, and turns
 * completed purchases into granted rewards, listener events and analytics. The catalogue loads
 * lazily through IAPProductsData. Ini initializes special offers, and Start registers every
 * product with the store unless test mode is on. A purchase by product ID goes through the Pay
 * call, whose callback payCallback maps the ID back to an index and reaches ProductPurchase; that
 * method grants the product, raises OnPurchase and logs the transaction. Store-side purchases
 * arrive through ProcessPurchase instead, and failures at any step go through FailPurchaseProduct,
 * which raises OnFail.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using WelbeVel.IAP.Products;
using WelbeVel.IAP.SpecialOffers;

namespace WelbeVel.IAP 
{
	public class IAPManager : Singleton<IAPManager>, IStoreListener 
	{
		/// <summary>
		/// These are static, so the store references are shared and outlive any one manager
		/// instance; IsInitialized needs both of them set.
		/// </summary>
		protected static IStoreController m_StoreController;
		protected static IExtensionProvider m_StoreExtensionProvider;

		protected IAPInfo IAPInfo;

		protected bool dataLoaded = false;

		/// <summary>
		/// ID of the product bought last, read by LogTransaction when that product's metadata
		/// callback fires.
		/// </summary>
		private string lastID;
		public OnProductPurchaseEvent OnPurchase = new OnProductPurchaseEvent();
		public OnFailPurchaseProductEvent OnFail = new OnFailPurchaseProductEvent();
		public OnInitializeFailEvent OnInitializeFail = new OnInitializeFailEvent();

		protected IAPInfo IAPProductsData
		{
			get
			{
				if (IAPInfo == null)
				{
					// Loaded on first access; if LoadIAPInfo yields null, a newly created IAPInfo
					// is used instead.
					IAPInfo = WelbeVel.IAP.IAPInfo.LoadIAPInfo() ?? ScriptableObject.CreateInstance<IAPInfo>();
				}

				return IAPInfo;
			}

			set
			{
				IAPInfo = value;
			}
		}

		public IAPProduct GetProduct(string id)
		{
			if (IAPProductsData == null)
			{
				return null;
			}

            return IAPProductsData.GetIAPProduct(id);
		}

		public IAPProduct[] GetProductGroup(string groupName)
		{
			if (IAPProductsData == null)
			{
                return null;
			}

			return IAPProductsData.GetProductGroup(groupName);
		}

		public IAPProduct[] GetAllProducts()
		{
			if (IAPProductsData == null)
			{
				return null;
			}

            return IAPProductsData.IAPProducts;
		}

        public T GetProduct<T>(string id) where T: IAPProduct
		{
			// A hard cast: a product of another type throws InvalidCastException, while a missing
			// product gives null.
			return (T) GetProduct(id);           
		}

		public T[] GetIAPProducts<T>() where T: IAPProduct
		{
            if (IAPProductsData == null)
			{
				return null;
			}

            return IAPProductsData.GetIAPProducts<T>();
		}

		public IAPProduct[] GetIAPProducts()
		{
            return IAPProductsData.IAPProducts;
		}

		public SpecialOfferBase GetSpecialOffer(string id)
		{
            if (IAPProductsData == null)
			{
				return null;
			}

            return IAPProductsData.GetSpecialOffer(id);
		}

		public T GetSpecialOffer<T>(string id) where T : SpecialOfferBase
		{
			return (T) GetSpecialOffer(id);
		}

		public T[] GetSpecialOffers<T>() where T : SpecialOfferBase
		{
            if (IAPProductsData == null)
			{
				return null;
			}

            return IAPProductsData.GetSpecialOffers<T>();
		}

		public SpecialOfferBase[] GetSpecialOffers()
		{
            if (IAPProductsData == null)
            {
                return null;
            }

            return IAPProductsData.SpecialOffers;
		}

        public void BuyProduct(string productId)
		{
            Debug.Log("+++ IAPManager.BuyProduct,id== " + productId);
            if (IAPProductsData.IAPProducts==null)
            {
                Debug.Log("+++ IAPManager.BuyProduct,IAPProducts==NULL");
                return;
            }
            for (int i = 0; i < IAPProductsData.IAPProducts.Length; i++)
            {
                Adunion4Unity.Instance.plusLog("Index== " + i + " ,ID== " + IAPProductsData.IAPProducts[i].ID + " GlobalPlatformId== " + IAPProductsData.IAPProducts[i].GlobalPlatformId + " ProductGroup== " + IAPProductsData.IAPProducts[i].ProductGroup);
            }
            // This index into the catalogue array is what the Pay call receives, along with the
            // ID.
            var index = Array.FindIndex(IAPProductsData.IAPProducts, p => p.ID == productId);

            if (index < 0)
			{ 
                Debug.Log("+++ IAPManager.BuyProduct,IAPProduct index<0");
                FailPurchaseProduct("ProcessPurchase: FAIL. Unrecognized product name: " + productId, null);
				return;
			}
            // Indices above 23 return without paying and without raising OnFail.
            if (index > 23)
            {
                return;
            }
            // No reward is granted here; granting waits for payCallback, which is registered just
            // after the Pay call.
            Adunion4Unity.Instance.Pay(index, productId);
            AdPayCallback.Instance.SetCallback(payCallback);
        }
		public void BuyProduct(int index)
		{
            // A negative index, which payCallback passes when no product has the ID, fails through
            // FailPurchaseProduct.
            if (IAPProductsData.IAPProducts==null||index<0)
			{ 
				FailPurchaseProduct("ProcessPurchase: FAIL. Unrecognized product index: " + index, null);
				return;
			}
            BuyProduct(IAPProductsData.IAPProducts[index]);
		}

		public void BuyProduct(IAPProduct iapProduct) 
		{
            Debug.Log("IAPManager.BuyProduct(iapProduct)");
            if (iapProduct == null)
			{
                Debug.Log("IAPManager.BuyProduct,iapProduct== null");
                FailPurchaseProduct("ProcessPurchase: FAIL. Unrecognized product", null);
				return;
			}

            ProductPurchase(iapProduct);
		}
						
		public void RestorePurchases() 
		{
			if (!IsInitialized())
			{
				FailPurchaseProduct("RestorePurchases FAIL. Not initialized", null);
				return;
			}

			// ... otherwise ask the system to restore purchases
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) 
			{
				// ... begin restoring purchases
				Debug.Log("RestorePurchases started ...");
				var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();


				// Restored purchases arrive through ProcessPurchase; this callback only reports
				// that the restore request finished.
				apple.RestoreTransactions((result) => 
				{
					// ... the first phase until the SK is done reporting that the transactions have all been sent to the Apple Apps store for processing.
					Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				});
			} 
			else 
			{
				// Other platforms only log here; OnFail is not raised.
				Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
		}

		protected override void Ini()
		{
			if (IAPProductsData != null)
			{
				InitializeSpecialOffer();
			}
		}

		/// <summary>
		/// Test mode skips store initialization entirely, so IsInitialized stays false and
		/// RestorePurchases fails.
		/// </summary>
		protected virtual void Start()
		{
			// If we haven't set up the Unity Purchasing reference
			if (IAPProductsData != null && m_StoreController == null && !IAPProductsData.TestMode)
			{
				// Begin to configure our connection to Purchasing
				InitializePurchasing();

			}
		}

		protected bool IsInitialized()
		{
			// Only say we are initialized if both the Purchasing references are set.
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}

		protected virtual void InitializeSpecialOffer()
		{
			if (IAPProductsData.SpecialOffers == null)
			{
				return;
			}

			foreach (SpecialOfferBase specialOffer in IAPProductsData.SpecialOffers)
			{
				if (specialOffer == null)
					continue;

				// Each offer is handed the catalogue before its Initialize runs.
				specialOffer.IAPInfo = IAPProductsData;
				specialOffer.Initialize();
			}
		}
		protected virtual void InitializePurchasing() 
		{ 
			if (IsInitialized())
			{ 
				return; 
			}
				
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


			if (IAPProductsData == null)
			{
				return;
			}

			if (IAPProductsData.IAPProducts == null)
			{
                return;
			}

            foreach (IAPProduct iapproduct in IAPProductsData.IAPProducts)
			{
				if (iapproduct == null)
					continue;
				
				// Registers each product under its GlobalPlatformId, with store-specific IDs for
				// stores that use different ones.
				builder.AddProduct(iapproduct.GlobalPlatformId, 
                    iapproduct.productType, GetIDs(iapproduct.platformIds));
			}
            // Completion is asynchronous: Unity Purchasing later calls back either OnInitialized
            // or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
		}
			
		/// <summary>
		/// Maps each PlatformId to its store name; for example, Platform.Android with Id "x"
		/// becomes ("x", GooglePlay.Name). Platforms other than the three listed are skipped.
		/// </summary>
		protected IDs GetIDs(PlatformId[] IAPIds)
		{
			IDs id = new IDs();

			foreach (PlatformId platformId in IAPIds)
			{
				switch (platformId.Platform)
				{
					case Platform.Iphone:                        
					id.Add(platformId.Id, AppleAppStore.Name);
					break;

					case Platform.Android:
					id.Add(platformId.Id, GooglePlay.Name);
					break;

					case Platform.WindowsPhone:
					id.Add(platformId.Id, "WinRT");
					break;
				}

			}

			return id;
		}

		protected virtual void ProductPurchase(IAPProduct product)
		{
            if (IAPProductsData.ShowDebugLogs)
			{
                Debug.Log("+++ Purchasing product: " + product.GlobalPlatformId + " --------");
			}

			// Grants the product and marks it purchased before any listener hears of it, so
			// OnPurchase handlers already see IsPurchased as true.
			product.OnProductPurchase();
				
			if (OnPurchase != null)
			{
				OnPurchase.Invoke(product);
			}

            if (!Application.isEditor && IAPProductsData.TestMode == false)
			{
				// Analytics purchase logging is skipped in the editor and in test mode.
				AnalyticsFacilitator.LogPurchase(product.ID);
			}
			// lastID must be set before GetProductMetadata, because DefaultProduct can invoke
			// LogTransaction synchronously inside that call.
			lastID = product.ID;
			product.GetProductMetadata(LogTransaction);
		}

		public virtual void LogTransaction(ProductMetadata metadata)
		{
			WelbeVel.Analytics.AnalyticsManager.Transaction(lastID, metadata.localizedPrice, metadata.isoCurrencyCode);
		}

		/// <summary>
		/// The product's own failure hook runs before the OnFail listeners; with a null product,
		/// this only logs and raises OnFail.
		/// </summary>
		protected virtual void FailPurchaseProduct(string errorMessage, IAPProduct product = null)
		{
            if (IAPProductsData.ShowDebugLogs)
			{
				if (product != null)
				{
                    Debug.Log("--- FailPurchaseProduct:" + errorMessage + " product: " + product.GlobalPlatformId + " --------");
				}
				else
				{
                    Debug.Log("--- FailPurchaseProduct:" + errorMessage + "--------");
				}
			}

			if (product != null)
			{
				product.OnFailPurchaseProductEvent(errorMessage);
			}

			if (OnFail != null)
			{
				OnFail.Invoke(errorMessage, product);
			}
		}

		public virtual void InitializeFail(string errorMessage)
		{
			// An empty reason logs a generic message; OnInitializeFail receives the reason either
			// way.
			if (errorMessage != string.Empty)
			{
				Debug.Log("Initialize failed. FailureReason:" + errorMessage);
			}
			else
			{
				Debug.Log("In App Purchase initialize failed");
			}

			if (OnInitializeFail != null)
			{
				OnInitializeFail.Invoke(errorMessage);
			}
		}

		/// <summary>
		/// Called by Unity Purchasing for each completed or restored transaction. It returns
		/// Complete in every case, unrecognized products included, so the store does not deliver
		/// the same transaction again.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
            // Store purchases are matched by GlobalPlatformId, the ID each product was registered
            // under.
            var iapProduct = Array.Find(IAPProductsData.IAPProducts, p => p.GlobalPlatformId == args.purchasedProduct.definition.id);
            

            if (iapProduct != null)
			{	
				// The consumable item has been successfully purchased, add Money To Account, add item to save data ect.
				ProductPurchase(iapProduct);

			}
			else
			{
				// Or ... an unknown product has been purchased by this user. Fill in additional products here....
				FailPurchaseProduct("ProcessPurchase: FAIL. Unrecognized product: " + args.purchasedProduct.definition.id, null);
			}
				
			// Return a flag indicating whether this product has completely been received, or if the application needs 
			// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
			// saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			// Maps the store product back through GetProduct, so the matching catalogue product,
			// if found, gets its own failure hook called.
			FailPurchaseProduct("OnPurchaseFailed: FAIL. Product: " + product.definition.storeSpecificId + ", PurchaseFailureReason: " + failureReason, GetProduct(product.definition.id));
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
            if (IAPProductsData.ShowDebugLogs)
			{
                Debug.Log("OnInitialized: PASS");
			}

			// Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;

            // Links each catalogue product to the store product with the same GlobalPlatformId;
            // products the store did not return stay unlinked and are not initialized.
            foreach (IAPProduct iapProduct in IAPProductsData.IAPProducts)
			{
				if (iapProduct == null)
					continue;


				Product product = controller.products.WithID(iapProduct.GlobalPlatformId);

				if (product != null)
				{
					iapProduct.product = product;
					// For a DefaultProduct, this also delivers any metadata callbacks that were
					// queued before the link existed.
					iapProduct.Initialize();
				}
			}
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			InitializeFail(error.ToString());
		}

		/// <summary>
		/// Ticks every non-null special offer once per frame.
		/// </summary>
		protected void Update()
		{
			if (IAPProductsData != null && IAPProductsData.SpecialOffers != null)
			{
				foreach (SpecialOfferBase specialOffer in IAPProductsData.SpecialOffers)
				{
					if (specialOffer != null)
					{
						specialOffer.Update();
					}
				}
			}
		}
        /// <summary>
        /// Uses the same matching as the store callback, for purchases reported by ID from
        /// elsewhere; it has no result to return.
        /// </summary>
        public void ProcessPurchase(string defiID)
        {
            var iapProduct = Array.Find(IAPProductsData.IAPProducts, p => p.GlobalPlatformId == defiID);

            if (iapProduct != null)
            {
                Debug.Log("+++ IAPManager.iapproduct!=null");
                // The consumable item has been successfully purchased, add Money To Account, add item to save data ect.
                ProductPurchase(iapProduct);
            }
            else
            {
                Debug.Log("+++ IAPManager.iapproduct==null");
                // Or ... an unknown product has been purchased by this user. Fill in additional products here....
                FailPurchaseProduct("ProcessPurchase: FAIL. Unrecognized product: " + defiID, null);
            }
        }
        /// <summary>
        /// Called back after the Pay call; an unknown ID gives index -1, which BuyProduct(int)
        /// reports as a failure.
        /// </summary>
        public void payCallback(string productID)
        {
            BuyProduct(Array.FindIndex(IAPProductsData.IAPProducts, p => p.ID == productID));
        }
    }

	/// <summary>
	/// Concrete UnityEvent subclasses, so the events can be serialized and wired up in the
	/// inspector.
	/// </summary>
	[Serializable]
	public class OnProductPurchaseEvent : UnityEvent<IAPProduct>
	{
	}

	[Serializable]
	public class OnFailPurchaseProductEvent : UnityEvent<string, IAPProduct>
	{

	}

	[Serializable]
	public class OnInitializeFailEvent : UnityEvent<string>
	{
	}
}
