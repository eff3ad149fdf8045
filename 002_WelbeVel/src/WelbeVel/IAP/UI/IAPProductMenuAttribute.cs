/*
 * Class attribute that tags a button class with the product type it serves and with whether it
 * handles special offers; the one-argument constructor leaves SpecialOffer false.
 */
using System;
using UnityEngine;

namespace WelbeVel.IAP.UI
{
    [AttributeUsage(AttributeTargets.Class)]
    public class IAPProductMenuAttribute : Attribute
    {
        public readonly Type Type;
        public readonly bool SpecialOffer;

        public IAPProductMenuAttribute(Type type)
        {
            Type = type;
        }

        public IAPProductMenuAttribute(Type type, bool specialOffer)
        {
            Type = type;
            SpecialOffer = specialOffer;
        }
    }
}
