/*
 * Spawns one copy of a button prefab for each in-app product picked when the component starts.
 * Start asks IAPManager for all products and keeps the DefaultProduct ones flagged ShowUI whose
 * runtime type is in the Types list, or all of them when that list is empty. It then sorts them by
 * price in the OrderBy direction and passes each to CreateIAPButton. CreateIAPButton instantiates
 * the prefab under SpawnParent and hands the product to the IAPButtonDefault it finds there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WelbeVel.IAP.Products;
using WelbeVel.Utility;



namespace WelbeVel.IAP.UI
{
	public class IAPLoadUIPrefabs : MonoBehaviour
	{
		/// <summary>
		/// Type names are resolved with Type.GetType in Start; a name that fails to resolve gives
		/// null and so matches no product.
		/// </summary>
		[IAPType]
		public string[] Types;
		public OrderPropertyType OrderProperty;
		public OrderByType OrderBy;
		public GameObject Prefab;
		public Transform SpawnParent;

    	public enum OrderByType
        {
            Ascend,
            Descend,
        }

        public enum OrderPropertyType
        {
            Price,
            Name,
            Id,
        }

        protected virtual void Start()
        {
            if (Prefab == null)
            {
                Debug.LogError("IAPButtonPrefab is NULL");
                return;
            }
            // Without a parent, the buttons spawn as children of this object.
            if (SpawnParent == null)
                SpawnParent = transform;

            var types = new Type[Types.Length];
            for (var i = 0; i < Types.Length; i++)
            {
                types[i] = Type.GetType(Types[i]);
            }
            var products = IAPManager.Instance.GetAllProducts();

            List<DefaultProduct> productsShowUI = new List<DefaultProduct>();
            foreach (var product in products)
            {
                var validProduct = product as DefaultProduct;
                if (validProduct != null && validProduct.ShowUI)
                {
                    // An empty Types list means no type filter, so every ShowUI product is kept.
                    if (Types.Length == 0)
                    {
                        productsShowUI.Add(validProduct);
                    }
                    else if (types.Contains(product.GetType()))
                    {
                        productsShowUI.Add( validProduct);
                    }
                }   
            }

            // Sorts on Price alone, and LINQ ordering is stable: prices 2, 1, 2 ascend to 1, 2, 2,
            // with the two products priced 2 left in the order GetAllProducts gave them.
            switch (OrderBy)
            {
                case OrderByType.Ascend:
                    productsShowUI = productsShowUI.OrderBy(x=>x.Price).ToList();
                    break;
                case OrderByType.Descend:
                    productsShowUI = productsShowUI.OrderByDescending(x => x.Price).ToList();
                    break;
            }
            
            foreach (var product in productsShowUI)
            {
                CreateIAPButton(product);
            }
        }
        
        /// <summary>
        /// Returns a new sorted list for each direction and property pair; an enum value outside
        /// the handled cases falls through to returning the input list itself, unsorted.
        /// </summary>
        protected virtual List<DefaultProduct> OrderList(List<DefaultProduct> products)
        {
            switch (OrderBy)
            {
                case OrderByType.Ascend:
                    switch (OrderProperty)
                    {
                        case OrderPropertyType.Price:
                            return products.OrderBy(x => x.Price).ToList();
                        case OrderPropertyType.Name:
                            return products.OrderBy(x => x.name).ToList();
                        case OrderPropertyType.Id:
                            return products.OrderBy(x => x.ID).ToList();
                        default:
                            break;
                    }
                    break;
                case OrderByType.Descend:
                    switch (OrderProperty)
                    {
                        case OrderPropertyType.Price:
                            return products.OrderByDescending(x => x.Price).ToList();
                        case OrderPropertyType.Name:
                            return products.OrderByDescending(x => x.name).ToList();
                        case OrderPropertyType.Id:
                            return products.OrderByDescending(x => x.ID).ToList();
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return products;
        }

        protected virtual void CreateIAPButton(IAPProduct product)
        {
            var go = Instantiate(Prefab.gameObject, SpawnParent);
            go.name = product.ID;

            // The cast throws unless the prefab's root carries a RectTransform, so the prefab must
            // be a UI object.
            var rt = (RectTransform)go.transform;
            rt.ResetLocalRectTransform();
    
            // The root is searched first, then its children, for the component that receives the
            // product.
            var iapComponent = go.GetComponent<IAPButtonDefault>() ?? go.GetComponentInChildren<IAPButtonDefault>();
            if (iapComponent != null)
                iapComponent.SetProduct(product);
        }
    }
}
