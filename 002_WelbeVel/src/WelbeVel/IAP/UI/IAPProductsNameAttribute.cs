/*
 * Marker attributes for inspector fields. IAPProductsNameAttribute carries a product type,
 * IAPProduct by default or one passed in, which a property drawer can read through ProductType.
 */
using UnityEngine;
using WelbeVel.IAP.Products;
using System;

namespace WelbeVel.IAP.UI
{
    public class IAPProductsNameAttribute : PropertyAttribute
    {
        protected Type productType;

        public IAPProductsNameAttribute()
        {
            productType = typeof(IAPProduct);
        }

        public IAPProductsNameAttribute(Type customType)
        {
            productType = customType;
        }

        public virtual Type ProductType
        {
            get
            {
                return productType;
            }
        }
    }

    /// <summary>
    /// Narrows the product type to SpecialOfferBase.
    /// </summary>
    public class IAPSpecialOfferMenuAttribute : IAPProductsNameAttribute
    {
        public IAPSpecialOfferMenuAttribute()
        {
            productType = typeof(SpecialOffers.SpecialOfferBase);
        }
    }

    /// <summary>
    /// Carries no data; only its presence on a field matters.
    /// </summary>
    public class IAPTypeAttribute : PropertyAttribute
    {
        public IAPTypeAttribute()
        {
        }
    }
}
