// Stand-in for Simple IAP System's product data (SIS IAPObject, IAPCurrency): one entry of Resources/IAPProducts.json.
using System;
using UnityEngine.Purchasing;

namespace SIS
{
    [Serializable]
    public class IAPCurrency
    {
        public string name;
        public int amount;
    }

    /// <summary>
    /// A product with a virtualPrice is paid with DBManager funds; one without is sold by the store
    /// for realPrice.
    /// </summary>
    [Serializable]
    public class IAPObject
    {
        public string id;
        public ProductType type;
        public string realPrice;
        public IAPCurrency[] virtualPrice;
    }
}
